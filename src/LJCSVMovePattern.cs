using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// @brief   이동 패턴 CSV 파일을 읽어서 메모리에 보관해 놓고 사용하기 위한 클래스<br/>
/// </summary>
/// @ingroup Unity_CSV
/// @{
public class LJCSVMovePattern : GCSVParser
{
    /// <summary>
    /// Codes read from the "type" column. Patrol has its return path generated at load time.
    /// </summary>
    public enum E_TYPE
    {
        Once = 0,       // 횟수. 또는 이동거리값으로 끝
        Loop,           // 무한반복. 또는 이동거리값으로 무한반복
        Patrol,         // 정방향 후 역방향

        Total
    }

    public struct S_WayPoint
    {
        public Vector3 vMovement;
        public Vector3 vRotate;
        private GCryptValue<float> cvDelay;
        private GCryptValue<float> cvSpeed;
        private GCryptValue<float> cvAccSpeed;

        public float fDelay
        {
            set
            {
                if (null == cvDelay)
                    cvDelay = new GCryptValue<float>();
                cvDelay.value = value;
            }
            get
            {
                if (null == cvDelay)
                    cvDelay = new GCryptValue<float>();
                return cvDelay.value;
            }
        }

        public float fSpeed
        {
            set
            {
                if (null == cvSpeed)
                    cvSpeed = new GCryptValue<float>();
                cvSpeed.value = value;
            }
            get
            {
                if (null == cvSpeed)
                    cvSpeed = new GCryptValue<float>();
                return cvSpeed.value;
            }
        }
        public float fAccSpeed
        {
            set
            {
                if (null == cvAccSpeed)
                    cvAccSpeed = new GCryptValue<float>();
                cvAccSpeed.value = value;
            }
            get
            {
                if (null == cvAccSpeed)
                    cvAccSpeed = new GCryptValue<float>();
                return cvAccSpeed.value;
            }
        }
    } // S_WayPoint

    /// <summary>
    /// 데이터 구조체.<br/>
    /// @note 작성 규칙:
    /// @code
    /// // 필수로 사용되는 구조체 변수 (ObjectName-File.csv에서 사용되는 변수로 초기화)
    /// private GCryptValue<int> cvID;     // * m_nID* 만들어 줄 필요가 없다면 선언하지 않아도 된다.
    /// private GCryptValue<string> cvName; // * str* 만들어 줄 필요가 없다면 선언하지 않아도 된다.
    /// 
    /// // 프로퍼티 추가(ObjectName-File.csv에서 사용되는 멤버 변수만큼 추가할 수 있다.)
    /// // Tip, 클래스와 달리 구조체는 = 연산을 수행하면 값이 참조되는 것이 아니라 복사된다. 그래서 구조체 변수를 12칸 이하로 만드는 것이 조으다.
    /// public int nID {
    ///     set {
    ///         if( null == cvID )
    ///             cvID = new GCryptValue<int>();
    ///         cvID.value = value;
    ///     }
    /// 
    ///     get {
    ///         if( null == cvID )
    ///             cvID = new GCryptValue<int>();
    ///         return cvID.value;
    ///     }
    /// } // nID
    /// @endcode
    /// </summary>
    public struct S_Data
    {
        private GCryptValue<int> cvID;
        private GCryptValue<string> cvName;
        private GCryptValue<int> cvType;
        private GCryptValue<float> cvStartDelay;
        private GCryptValue<bool> cvDirRotate;
       
        /// <summary>
        /// Waypoints in travel order. For Patrol the array also holds the generated return leg.
        /// </summary>
        public S_WayPoint[] stWayPoint;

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

        public string strName
        {
            set
            {
                if (null == cvName)
                    cvName = new GCryptValue<string>();
                cvName.value = value;
            }
            get
            {
                if (null == cvName)
                    cvName = new GCryptValue<string>();
                return cvName.value;
            }
        }

        public E_TYPE eType
        {
            set
            {
                if (null == cvType)
                    cvType = new GCryptValue<int>();
                cvType.value = (int)value;
            }
            get
            {
                if (null == cvType)
                    cvType = new GCryptValue<int>();
                return (E_TYPE)cvType.value;
            }
        }

        public float fStartDelay
        {
            set
            {
                if (null == cvStartDelay)
                    cvStartDelay = new GCryptValue<float>();
                cvStartDelay.value = value;
            }
            get
            {
                if (null == cvStartDelay)
                    cvStartDelay = new GCryptValue<float>();
                return cvStartDelay.value;
            }
        }

        public bool IsDirRotate
        {
            set
            {
                if (null == cvDirRotate)
                    cvDirRotate = new GCryptValue<bool>();
                cvDirRotate.value = value;
            }
            get
            {
                if (null == cvDirRotate)
                    cvDirRotate = new GCryptValue<bool>();
                return cvDirRotate.value;
            }
        }
    }

    private Dictionary<int, S_Data> m_hashData;

    public LJCSVMovePattern()
    {
        m_hashData = new Dictionary<int, S_Data>();

        SetCallback(OnCallback);
    }
    ~LJCSVMovePattern()
    {
        Release();
    }

    public override void Release() { base.Release(); m_hashData.Clear(); }

    /// <summary>
    /// 콜백 함수.<br/>
    /// 파일의 값을 읽어서 조작하려면 이 함수를 수정해야 할 수 있다.
    /// </summary>
    /// <param name="hashValue">
    /// 최대갯수 : ObjectName-File.csv에서 기술한 크기
    /// </param>
    public void OnCallback(Dictionary<string, string> hashValue)
    {
        S_Data data = new S_Data();
        data.nID = GetItem_Int(hashValue, "id");
        data.strName = GetItem_Str(hashValue, "name");
        // Read as a float and truncated to the enum, so a value like 2.0 in the file becomes
        // Patrol.
        data.eType = (E_TYPE)GetItem_Float(hashValue, "type");
        data.fStartDelay = GetItem_Float(hashValue, "start_delay");
        data.IsDirRotate = GetItem_Bool(hashValue, "dir_rotate");

        int nMovementCount = GetItem_Int(hashValue, "movement_count");
        // Patrol adds nMovementCount - 2 return points, leaving out both ends so they are not
        // visited twice. Four points give an array of 6. Patrol needs at least 2 points.
        data.stWayPoint = new S_WayPoint[nMovementCount + ((data.eType == E_TYPE.Patrol) ? nMovementCount - 2 : 0) ];

        for (int i = 0; i < nMovementCount; ++i)
        {
            // Column suffixes are 1-based: movement_x1 and up.
            string strIndex = (i + 1).ToString();
            data.stWayPoint[i].vMovement.x = GetItem_Float(hashValue, "movement_x" + strIndex);
            data.stWayPoint[i].vMovement.y = GetItem_Float(hashValue, "movement_y" + strIndex);
            data.stWayPoint[i].vMovement.z = GetItem_Float(hashValue, "movement_z" + strIndex);

            data.stWayPoint[i].fDelay = GetItem_Float(hashValue, "movement_delay" + strIndex);
            data.stWayPoint[i].fSpeed = GetItem_Float(hashValue, "movement_speed" + strIndex);
            data.stWayPoint[i].fAccSpeed = GetItem_Float(hashValue, "movement_acc_speed" + strIndex);

            data.stWayPoint[i].vRotate.x = GetItem_Float(hashValue, "movement_rotx" + strIndex);
            data.stWayPoint[i].vRotate.y = GetItem_Float(hashValue, "movement_roty" + strIndex);
            data.stWayPoint[i].vRotate.z = GetItem_Float(hashValue, "movement_rotz" + strIndex);
        }

        // 정방향 후 역방향은 CSV를 추가하기 번거로우니 소스코드에서 돌아오는 길을 추가해준다.
        if (data.stWayPoint.Length != nMovementCount)
        {
            for (int i = nMovementCount; i < data.stWayPoint.Length; ++i)
            {
                // Mirrors the forward points back toward the start. With 4 points, slots 4 and 5
                // copy points 2 and 1, so the full path runs 0,1,2,3,2,1.
                int nRevIndex = nMovementCount + (nMovementCount - i - 2);
                data.stWayPoint[i].vMovement = data.stWayPoint[nRevIndex].vMovement;
                data.stWayPoint[i].fDelay = data.stWayPoint[nRevIndex].fDelay;
                data.stWayPoint[i].fSpeed = data.stWayPoint[nRevIndex].fSpeed;
                data.stWayPoint[i].fAccSpeed = data.stWayPoint[nRevIndex].fAccSpeed;
                data.stWayPoint[i].vRotate = data.stWayPoint[nRevIndex].vRotate;
            }
        }

        // Dictionary.Add throws on a duplicate id.
        m_hashData.Add(data.nID, data);
    }

    /// <summary>
    /// ID로 데이터를 얻는다.
    /// </summary>
    /// <param name="nID">ID</param>
    /// <returns>데이터</returns>
    public S_Data GetData(int nID)
    {
        S_Data data;
        if (m_hashData.TryGetValue(nID, out data))
            return data;

        // An unknown id gives a default row with a null stWayPoint array, so callers must check it
        // before indexing.
        return new S_Data();
    }
}
/// @}
