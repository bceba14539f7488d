using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// @brief   스테이지 CSV (CSV/Stage/&lt;맵ID&gt;) 를 읽어서 층별로 보관하는 클래스<br/>
/// Each row places one piece on one floor of the stage: "floor" is the floor index within the
/// stage (0 .. maxID), "type" the kind of piece (E_TYPE), "id" its row in the ground, wall, item
/// object or obstacle table, "x","y","z" its position and "rot_x","rot_y","rot_z" its rotation,
/// both relative to the stage's origin. A ground row also carries the floor's "ground_speed".
/// </summary>
/// @ingroup Unity_CSV
/// @{
public class LJCSVStage : GCSVParser
{
    /// <summary>
    /// Kind of piece a row places. Stored as an int in the "type" column.
    /// </summary>
    public enum E_TYPE
    {
        Ground = 0,
        Wall,
        Item,
        Obstacle,

        Total,
    }

    /// <summary>
    /// One placed piece: its table id and its pose within the stage.
    /// </summary>
    public struct S_Object
    {
        private GCryptValue<int> cvID;

        public Vector3 vPos;
        public Vector3 vRot;

        public int nID
        {
            set
            {
                if (null == cvID)
                    cvID = new GCryptValue<int>();
                cvID.value = value;
            }

            get
            {
                if (null == cvID)
                    cvID = new GCryptValue<int>();
                return cvID.value;
            }
        }
    } // S_Object

    /// <summary>
    /// Every piece of one floor. A class, so an empty floor still has empty lists.
    /// </summary>
    public class S_Data
    {
        public List<S_Object> listGround = new List<S_Object>();
        public List<S_Object> listWall = new List<S_Object>();
        public List<S_Object> listItem = new List<S_Object>();
        public List<S_Object> listObstacle = new List<S_Object>();

        private GCryptValue<float> cvGroundSpeed;

        public float fGroundSpeed
        {
            set
            {
                if (null == cvGroundSpeed)
                    cvGroundSpeed = new GCryptValue<float>();
                cvGroundSpeed.value = value;
            }

            get
            {
                if (null == cvGroundSpeed)
                    cvGroundSpeed = new GCryptValue<float>();
                return cvGroundSpeed.value;
            }
        }
    } // S_Data

    private Dictionary<int, S_Data> m_hashData;

    /// <summary>
    /// Highest floor index seen while loading; floors 0 .. maxID make up the stage.
    /// </summary>
    private int m_nMaxID = 0;
    public int maxID { get { return m_nMaxID; } }

    public LJCSVStage()
    {
        m_hashData = new Dictionary<int, S_Data>();

        SetCallback(OnCallback);
    }
    ~LJCSVStage()
    {
        Release();
    }

    public override void Release() { base.Release(); m_hashData.Clear(); m_nMaxID = 0; }

    /// <summary>
    /// 콜백 함수. Rows are grouped by floor, so a floor may be spread over several rows in any
    /// order.
    /// </summary>
    public void OnCallback(Dictionary<string, string> hashValue)
    {
        int nFloor = GetItem_Int(hashValue, "floor");

        S_Data data;
        if (false == m_hashData.TryGetValue(nFloor, out data))
        {
            data = new S_Data();
            m_hashData.Add(nFloor, data);
        }

        S_Object stObject = new S_Object();
        stObject.nID = GetItem_Int(hashValue, "id");
        stObject.vPos = new Vector3(GetItem_Float(hashValue, "x"), GetItem_Float(hashValue, "y"), GetItem_Float(hashValue, "z"));
        stObject.vRot = new Vector3(GetItem_Float(hashValue, "rot_x"), GetItem_Float(hashValue, "rot_y"), GetItem_Float(hashValue, "rot_z"));

        switch ((E_TYPE)GetItem_Int(hashValue, "type"))
        {
            case E_TYPE.Ground:
                data.listGround.Add(stObject);
                data.fGroundSpeed = GetItem_Float(hashValue, "ground_speed");
                break;
            case E_TYPE.Wall: data.listWall.Add(stObject); break;
            case E_TYPE.Item: data.listItem.Add(stObject); break;
            case E_TYPE.Obstacle: data.listObstacle.Add(stObject); break;
        }

        m_nMaxID = Mathf.Max(m_nMaxID, nFloor);
    }

    /// <summary>
    /// 층 인덱스로 데이터를 얻는다. An index outside the stage gives an empty floor, unless
    /// IsClamp asks for the nearest floor of the stage instead.
    /// </summary>
    /// <param name="nIndex">스테이지 안의 층 인덱스</param>
    /// <param name="IsClamp">범위 밖이면 가장 가까운 층을 쓴다</param>
    public S_Data GetData(int nIndex, bool IsClamp)
    {
        if (IsClamp)
            nIndex = Mathf.Clamp(nIndex, 0, m_nMaxID);

        S_Data data;
        if (m_hashData.TryGetValue(nIndex, out data))
            return data;

        return new S_Data();
    }

    /// <summary>
    /// The ground speed of the floor at this index. Outside the stage the current speed is kept.
    /// </summary>
    public float GetGroundSpeed(int nIndex, float fNowSpeed)
    {
        S_Data data;
        if (m_hashData.TryGetValue(nIndex, out data))
            return data.fGroundSpeed;

        return fNowSpeed;
    }
}
/// @}
