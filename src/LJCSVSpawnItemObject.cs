/*
 * Loads, for each id, a list of item objects with offsets, read from numbered column groups on one
 * row. OnCallback takes one row as a column-name map, sizes itemList from item_count, fills it
 * from item_id<n> and item_x/y/z<n>, and stores it under id. GetData returns the stored row or a
 * default one.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// @brief   장애물이 바뀌는 아이템 목록<br/>
/// Columns: id, item_count, and for n = 1 .. item_count: item_id<n> (LJCSVItemObject id),
/// item_x<n>, item_y<n>, item_z<n> (offset from the obstacle).
/// </summary>
/// @ingroup Unity_CSV
/// @{
public class LJCSVSpawnItemObject : GCSVParser
{
    public struct S_Item
    {
        private GCryptValue<int> cvID;

        public int nID { get { if (cvID == null) { cvID = new GCryptValue<int>(); } return cvID.value; } set { if (cvID == null) { cvID = new GCryptValue<int>(); } cvID.value = value; } }
        /// <summary>
        /// Unlike nID, vPos is a plain field, so it stays zero until set.
        /// </summary>
        public Vector3 vPos;
    }

    public struct S_Data
    {
        private GCryptValue<int> cvID;
        private GCryptValue<int> cvItemCount;

        /// <summary>
        /// In a default S_Data itemList is null, so code reading an unknown id has to go by
        /// nItemCount 0 and not touch the array.
        /// </summary>
        public S_Item[] itemList;

        public int nID { get { if (cvID == null) { cvID = new GCryptValue<int>(); } return cvID.value; } set { if (cvID == null) { cvID = new GCryptValue<int>(); } cvID.value = value; } }
        public int nItemCount { get { if (cvItemCount == null) { cvItemCount = new GCryptValue<int>(); } return cvItemCount.value; } set { if (cvItemCount == null) { cvItemCount = new GCryptValue<int>(); } cvItemCount.value = value; } }
    }

    private Dictionary<int, S_Data> m_hashData;

    public LJCSVSpawnItemObject()
    {
        m_hashData = new Dictionary<int, S_Data>();

        SetCallback(OnCallback);
    }
    ~LJCSVSpawnItemObject()
    {
        Release();
    }

    public override void Release() { base.Release(); m_hashData.Clear(); }

    public void OnCallback(Dictionary<string, string> hashValue)
    {
        S_Data data = new S_Data();
        data.nID = GetItem_Int(hashValue, "id");
        data.nItemCount = GetItem_Int(hashValue, "item_count");
        // A negative item_count makes this allocation throw. With 0 the array is empty and the
        // loop below is skipped.
        data.itemList = new S_Item[data.nItemCount];

        // Column suffixes are 1-based: item_id1 and up.
        for (int i = 0; i < data.nItemCount; ++i)
        {
            string strIndex = (i + 1).ToString();
            // Array elements are variables, so these struct fields are written in place rather
            // than on a copy.
            data.itemList[i].nID = GetItem_Int(hashValue, "item_id" + strIndex);
            data.itemList[i].vPos.x = GetItem_Float(hashValue, "item_x" + strIndex);
            data.itemList[i].vPos.y = GetItem_Float(hashValue, "item_y" + strIndex);
            data.itemList[i].vPos.z = GetItem_Float(hashValue, "item_z" + strIndex);
        }

        m_hashData.Add(data.nID, data);
    }

    /// <summary>
    /// ID로 데이터를 얻는다. An unknown id gives a default row with item count 0.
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
