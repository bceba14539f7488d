using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// @brief   맵CSV 파일을 읽어서 메모리에 보관해 놓고 사용하기 위한 클래스<br/>
/// </summary>
/// @ingroup Unity_CSV
/// @{
public class LJCSVMap : GCSVParser
{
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
        /// <summary>
        /// Each field is wrapped in GCryptValue, created lazily on first access, as in the other
        /// tables.
        /// </summary>
        private GCryptValue<int> cvID;
        private GCryptValue<int> cvStageID;
        private GCryptValue<string> cvBG;
        private GCryptValue<int> cvMoveFloor;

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

        public int nStageID
        {
            set
            {
                if (null == cvStageID)
                    cvStageID = new GCryptValue<int>();
                cvStageID.value = value;
            }

            get
            {
                if (null == cvStageID)
                    cvStageID = new GCryptValue<int>();
                return cvStageID.value;
            }
        }

        public string strBG
        {
            set
            {
                if (null == cvBG)
                    cvBG = new GCryptValue<string>();
                cvBG.value = value;
            }

            get
            {
                if (null == cvBG)
                    cvBG = new GCryptValue<string>();
                return cvBG.value;
            }
        }

        public int nMoveFloor
        {
            set
            {
                if (null == cvMoveFloor)
                    cvMoveFloor = new GCryptValue<int>();
                cvMoveFloor.value = value;
            }

            get
            {
                if (null == cvMoveFloor)
                    cvMoveFloor = new GCryptValue<int>();
                return cvMoveFloor.value;
            }
        }
    } // S_Data

    /// <summary>
    /// Rows grouped by stage_id. One stage can have several rows, and GetData picks among them.
    /// </summary>
    private Dictionary<int, List<S_Data>> m_hashData;
    public Dictionary<int, List<S_Data>> hashData
    {
        get { return m_hashData; }
    }

    /// <summary>
    /// Highest stage_id seen while loading. Requests above it are clamped to it.
    /// </summary>
    private int m_nLastStageID = 0;

    public LJCSVMap()
    {
        m_hashData = new Dictionary<int, List<S_Data>>();

        SetCallback(OnCallback);
    }
    ~LJCSVMap()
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
        // A row's own id names its stage file (CSV/Stage/<id>); stage_id groups rows.
        data.nID = GetItem_Int(hashValue, "id");
        data.nStageID = GetItem_Int(hashValue, "stage_id");
        data.strBG = GetItem_Str(hashValue, "bg");
        data.nMoveFloor = GetItem_Int(hashValue, "move_floor");

        List<S_Data> hashList = null;
        if (false == m_hashData.TryGetValue(data.nStageID, out hashList))
        {
            hashList = new List<S_Data>();
            m_hashData.Add(data.nStageID, hashList);
        }
        hashList.Add(data);

        // Tracks the maximum as rows arrive, so it holds no matter what order the file lists them
        // in.
        m_nLastStageID = Mathf.Max(m_nLastStageID, data.nStageID);
    }

    /// <summary>
    /// 스테이지ID로 데이터를 얻는다. 같은 스테이지의 데이터 중 하나를 무작위로 고른다.
    /// </summary>
    /// <param name="nStageID">스테이지ID</param>
    /// <returns>데이터</returns>
    public S_Data GetData(int nStageID)
    {
        // Clamping makes every stage past the last reuse the last one. For example, with stages up
        // to 5, a request for 8 reads stage 5.
        nStageID = Mathf.Min(nStageID, m_nLastStageID);
        List<S_Data> listData;
        if (m_hashData.TryGetValue(nStageID, out listData))
        {
            // The upper bound of Random.Range(int, int) is exclusive, so the index is always a
            // valid list position.
            int nIndex = Random.Range(0, listData.Count);
            return listData[nIndex];
        }

        // A stage_id with no rows, such as 0 or below, gives a default row with id 0.
        return new S_Data();
    }
}
/// @}
