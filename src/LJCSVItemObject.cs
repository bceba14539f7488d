/*
 * Holds the item table as a dictionary of S_Data keyed by item id. The constructor hands
 * OnCallback to SetCallback, and OnCallback turns each dictionary of column values into one
 * S_Data, storing every field through a GCryptValue wrapper, then adds it under its id. GetData
 * looks an item up by id, and GetID scans for the first item of a given type. Release, which the
 * finalizer also runs, clears the table after the base class release.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// @brief   아이템타입<br/>
/// </summary>
/// @ingroup Unity_CSV
/// @{
public class LJCSVItemObject : GCSVParser
{
    /// <summary>
    /// Values start at Gold = 1, so no type has the value 0. Total is 15, one past Grave = 14, so
    /// the valid types run from 1 to Total - 1.
    /// </summary>
    public enum E_TYPE
    {
        Gold = 1,
        Jelly,
        SuperBox,
        Candy,
        SuperCandy,
        GiftBox,
        SSuperBox,
        ClearBox,
        CreateCoin,
        ObstacleToItem,
        Spring,
        Fruit,
        RandomBox,
        Grave,

        Total,
    }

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
        /// Each property keeps its value inside a wrapper that the getter or setter creates on
        /// first use, since a new S_Data starts with every wrapper null. The null checks show the
        /// wrappers are references, so copies of an S_Data share the wrappers made before the copy:
        /// setting a property on one copy changes the others. A wrapper that is still null at copy
        /// time is made separately in each copy.
        /// </summary>
        private GCryptValue<int> cvID;
        private GCryptValue<string> cvName;
        private GCryptValue<int> cvType;
        private GCryptValue<string> cvPrefab;
        private GCryptValue<int> cvValue;
        private GCryptValue<int> cvCount;
        private GCryptValue<float> cvHeight;
        private GCryptValue<bool> cvRandom;
        private GCryptValue<string> cvSoundGetItem;
        private GCryptValue<int> cvFeverItemID;

        public int nID
        { set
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
        /// <summary>
        /// The type is kept as its int value and cast back on read, so a number outside the enum
        /// range comes back unchanged as an unnamed E_TYPE.
        /// </summary>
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

        public string strName
        { set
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
        public string strPrefab
        {
            set
            {
                if (null == cvPrefab)
                    cvPrefab = new GCryptValue<string>();
                cvPrefab.value = value;
            }
            get
            {
                if (null == cvPrefab)
                    cvPrefab = new GCryptValue<string>();
                return cvPrefab.value;
            }
        }

        public int nValue
        {
            set
            {
                if (null == cvValue)
                    cvValue = new GCryptValue<int>();
                cvValue.value = value;
            }
            get
            {
                if (null == cvValue)
                    cvValue = new GCryptValue<int>();
                return cvValue.value;
            }
        }
        public int nCount
        {
            set
            {
                if (null == cvCount)
                    cvCount = new GCryptValue<int>();
                cvCount.value = value;
            }
            get
            {
                if (null == cvCount)
                    cvCount = new GCryptValue<int>();
                return cvCount.value;
            }
        }

        public float fHeight
        {
            set
            {
                if (null == cvHeight)
                    cvHeight = new GCryptValue<float>();
                cvHeight.value = value;
            }
            get
            {
                if (null == cvHeight)
                    cvHeight = new GCryptValue<float>();
                return cvHeight.value;
            }
        }
        public bool IsRandom
        {
            set
            {
                if (null == cvRandom)
                    cvRandom = new GCryptValue<bool>();
                cvRandom.value = value;
            }
            get
            {
                if (null == cvRandom)
                    cvRandom = new GCryptValue<bool>();
                return cvRandom.value;
            }
        }
        public string strSoundGetItem
        {
            set
            {
                if (null == cvSoundGetItem)
                    cvSoundGetItem = new GCryptValue<string>();
                cvSoundGetItem.value = value;
            }
            get
            {
                if (null == cvSoundGetItem)
                    cvSoundGetItem = new GCryptValue<string>();
                return cvSoundGetItem.value;
            }
        }
        public int nFeverItemID
        {
            set
            {
                if (null == cvFeverItemID)
                    cvFeverItemID = new GCryptValue<int>();
                cvFeverItemID.value = value;
            }
            get
            {
                if (null == cvFeverItemID)
                    cvFeverItemID = new GCryptValue<int>();
                return cvFeverItemID.value;
            }
        }
    }

    /// <summary>
    /// Maps item id to row. hashData hands out this same dictionary, so callers see later loads and
    /// also see Release clearing it.
    /// </summary>
    private Dictionary<int, S_Data> m_hashData;
    public Dictionary<int, S_Data> hashData
    {
        get { return m_hashData; }
    }

    /// <summary>
    /// The callback is registered here, before any parsing, because OnCallback is the only method
    /// in this class that fills m_hashData.
    /// </summary>
    public LJCSVItemObject()
    {
        m_hashData = new Dictionary<int, S_Data>();

        SetCallback(OnCallback);
    }
    ~LJCSVItemObject()
    {
        Release();
    }

    /// <summary>
    /// Runs base.Release first and then empties the table; the finalizer calls this too.
    /// </summary>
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
        // A fresh S_Data on every call, so separate rows never share wrappers.
        S_Data data = new S_Data();
        data.nID = GetItem_Int(hashValue,"id");
        data.strName = GetItem_Str(hashValue, "name");
        // The file's integer type column is cast to E_TYPE without a range check.
        data.eType = (E_TYPE)GetItem_Int(hashValue, "type");
        data.strPrefab = GetItem_Str(hashValue, "prefab");
        data.nValue = GetItem_Int(hashValue, "value");
        data.nCount = GetItem_Int(hashValue, "count");
        data.fHeight = GetItem_Float(hashValue, "height");
        data.IsRandom = GetItem_Bool(hashValue, "random");
        data.strSoundGetItem = GetItem_Str(hashValue, "sound_get_item");
        data.nFeverItemID = GetItem_Int(hashValue, "fever_item_id");

        // Dictionary.Add throws ArgumentException when the id is already present, so a duplicate
        // id in the file stops at that row instead of replacing the earlier one.
        m_hashData.Add(data.nID, data);
    }

    /// <summary>
    /// ID로 데이터를 얻는다.
    /// </summary>
    /// <param name="nID">ID</param>
    /// <returns>데이터</returns>
    public S_Data GetData(int nID)
    {
        // A missing id yields a new, empty S_Data rather than an error; its properties create
        // their wrappers on first read.
        S_Data data;
        if (m_hashData.TryGetValue(nID, out data))
            return data;

        return new S_Data();
    }

    public int GetID(E_TYPE eType)
    {
        // Linear scan over all items. When several items share a type, the one returned depends on
        // the dictionary's enumeration order. 0 is returned when none matches, which callers
        // cannot tell apart from an item whose id is 0.
        foreach (KeyValuePair<int, S_Data> pair in m_hashData)
        {
            S_Data stItem = pair.Value;
            if (stItem.eType == eType)
                return pair.Key;
        }
        return 0;
    }
}
/// @}
