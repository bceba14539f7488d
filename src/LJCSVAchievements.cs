/*
 * Loads the achievement table row by row. OnCallback, which the constructor hands to the base
 * parser, turns one row into an S_Data and files it under its type. hashData therefore holds, per
 * type, that type's rows in the order they were read. Release empties the table, and the finalizer
 * calls it as well.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// @brief   업적<br/>
/// Columns: id, type, global_id, value.
/// type: 0 best floor, 1 coins taken in play, 2 games played; value is the threshold.
/// </summary>
/// @ingroup Unity_CSV
/// @{
public class LJCSVAchievements : GCSVParser
{
    /// <summary>
    /// Stored as its int in the save, so the values must stay as they are.
    /// </summary>
    public enum E_TYPE
    {
        MaxFloor = 0,
        Coin_InGame,
        Play,
    }

    public struct S_Data
    {
        private GCryptValue<int> cvType;
        private GCryptValue<string> cvGlobalID;
        private GCryptValue<int> cvValue;

        /// <summary>
        /// Each property makes its field on first get or set, since a struct's reference fields
        /// start null.
        /// </summary>
        public E_TYPE eType { get { if (cvType == null) { cvType = new GCryptValue<int>(); } return (E_TYPE)cvType.value; } set { if (cvType == null) { cvType = new GCryptValue<int>(); } cvType.value = (int)value; } }
        public string strGlobalID { get { if (cvGlobalID == null) { cvGlobalID = new GCryptValue<string>(); } return cvGlobalID.value; } set { if (cvGlobalID == null) { cvGlobalID = new GCryptValue<string>(); } cvGlobalID.value = value; } }
        public int nValue { get { if (cvValue == null) { cvValue = new GCryptValue<int>(); } return cvValue.value; } set { if (cvValue == null) { cvValue = new GCryptValue<int>(); } cvValue.value = value; } }
    }

    private Dictionary<E_TYPE, List<S_Data>> m_hashData;
    public Dictionary<E_TYPE, List<S_Data>> hashData { get { return m_hashData; } }

    public LJCSVAchievements()
    {
        m_hashData = new Dictionary<E_TYPE, List<S_Data>>();

        SetCallback(OnCallback);
    }
    ~LJCSVAchievements()
    {
        Release();
    }

    public override void Release() { base.Release(); m_hashData.Clear(); }

    public void OnCallback(Dictionary<string, string> hashValue)
    {
        S_Data data = new S_Data();
        // A type number outside E_TYPE is cast as it is and filed under a key of its own.
        data.eType = (E_TYPE)GetItem_Int(hashValue, "type");
        data.strGlobalID = GetItem_Str(hashValue, "global_id");
        data.nValue = GetItem_Int(hashValue, "value");

        List<S_Data> listData = null;
        // Rows of one type share a list, so a repeated type adds a row rather than throwing.
        if (false == m_hashData.TryGetValue(data.eType, out listData))
        {
            listData = new List<S_Data>();
            m_hashData.Add(data.eType, listData);
        }
        listData.Add(data);
    }
}
/// @}
