using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// @brief   일일 미션 (모을 과일)<br/>
/// Columns: id, item_count, item_id1 .. item_id<item_count>.
/// </summary>
/// @ingroup Unity_CSV
/// @{
public class LJCSVDailyMission : GCSVParser
{
    public struct S_Data
    {
        private GCryptValue<int> cvID;
        private GCryptValue<int> cvItemCount;

        /// <summary>
        /// Fruit item ids (LJCSVItemObject, 14 to 19) to collect, item_count of them.
        /// </summary>
        public int[] arrItemID;

        /// <summary>
        /// The index-th fruit id; 0 past the list.
        /// </summary>
        public int GetItemID(int nIndex) { return (null != arrItemID && 0 <= nIndex && nIndex < arrItemID.Length) ? arrItemID[nIndex] : 0; }

        public int nID { get { if (cvID == null) { cvID = new GCryptValue<int>(); } return cvID.value; } set { if (cvID == null) { cvID = new GCryptValue<int>(); } cvID.value = value; } }
        public int nItemCount { get { if (cvItemCount == null) { cvItemCount = new GCryptValue<int>(); } return cvItemCount.value; } set { if (cvItemCount == null) { cvItemCount = new GCryptValue<int>(); } cvItemCount.value = value; } }
    }

    /// <summary>
    /// Keyed by the "id" column and filled once per CSV row by OnCallback.
    /// </summary>
    private Dictionary<int, S_Data> m_hashData;

    public LJCSVDailyMission()
    {
        m_hashData = new Dictionary<int, S_Data>();

        SetCallback(OnCallback);
    }
    ~LJCSVDailyMission()
    {
        Release();
    }

    public override void Release() { base.Release(); m_hashData.Clear(); }

    public void OnCallback(Dictionary<string, string> hashValue)
    {
        S_Data data = new S_Data();
        data.nID = GetItem_Int(hashValue, "id");
        data.nItemCount = GetItem_Int(hashValue, "item_count");
        data.arrItemID = new int[data.nItemCount];
        // Column suffixes are 1-based: item_id1 and up.
        for (int i = 0; i < data.nItemCount; ++i)
            data.arrItemID[i] = GetItem_Int(hashValue, "item_id" + (i + 1).ToString());

        // Dictionary.Add throws on a duplicate id.
        m_hashData.Add(data.nID, data);
    }

    /// <summary>
    /// A mission id picked at random among the rows; 0 when the table is empty.
    /// </summary>
    public int GetID()
    {
        if (0 == m_hashData.Count)
            return 0;

        int nIndex = Random.Range(0, m_hashData.Count);
        foreach (KeyValuePair<int, S_Data> pair in m_hashData)
        {
            if (0 == nIndex--)
                return pair.Key;
        }
        return 0;
    }

    /// <summary>
    /// ID로 데이터를 얻는다. An unknown id gives a default row (id 0) rather than null.
    /// </summary>
    public S_Data GetData(int nID)
    {
        S_Data data;
        if (m_hashData.TryGetValue(nID, out data))
            return data;

        return new S_Data();
    }
}
/// @}
