/*
 * Loads loading-screen tips keyed by id and hands out one at random. OnCallback stores each row it
 * receives, and Dictionary.Add throws on a repeated id. GetData picks a position in the map and
 * walks the map to the entry at that position.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// @brief   로딩 화면 팁<br/>
/// Columns: id, texture, text.
/// </summary>
/// @ingroup Unity_CSV
/// @{
public class LJCSVTip : GCSVParser
{
    public struct S_Data
    {
        private GCryptValue<int> cvID;
        private GCryptValue<string> cvTexture;
        private GCryptValue<string> cvText;

        public int nID { get { if (cvID == null) { cvID = new GCryptValue<int>(); } return cvID.value; } set { if (cvID == null) { cvID = new GCryptValue<int>(); } cvID.value = value; } }
        public string strTexture { get { if (cvTexture == null) { cvTexture = new GCryptValue<string>(); } return cvTexture.value; } set { if (cvTexture == null) { cvTexture = new GCryptValue<string>(); } cvTexture.value = value; } }
        public string strText { get { if (cvText == null) { cvText = new GCryptValue<string>(); } return cvText.value; } set { if (cvText == null) { cvText = new GCryptValue<string>(); } cvText.value = value; } }
    }

    private Dictionary<int, S_Data> m_hashData;

    public LJCSVTip()
    {
        m_hashData = new Dictionary<int, S_Data>();

        SetCallback(OnCallback);
    }
    ~LJCSVTip()
    {
        Release();
    }

    public override void Release() { base.Release(); m_hashData.Clear(); }

    public void OnCallback(Dictionary<string, string> hashValue)
    {
        S_Data data = new S_Data();
        data.nID = GetItem_Int(hashValue, "id");
        data.strTexture = GetItem_Str(hashValue, "texture");
        data.strText = GetItem_Str(hashValue, "text");

        m_hashData.Add(data.nID, data);
    }

    /// <summary>
    /// One tip per loading screen, picked at random among the rows. An empty table gives a default
    /// row.
    /// </summary>
    public S_Data GetData()
    {
        if (0 == m_hashData.Count)
            return new S_Data();

        // With int arguments Random.Range excludes the upper bound, so nIndex runs from 0 to Count
        // - 1. With 3 tips, a roll of 2 returns the third entry enumerated.
        int nIndex = Random.Range(0, m_hashData.Count);
        foreach (KeyValuePair<int, S_Data> pair in m_hashData)
        {
            // Post-decrement compares before it subtracts. For nIndex 1, the first pair sees 1 and
            // the second sees 0 and is returned.
            if (0 == nIndex--)
                return pair.Value;
        }
        // Not reached while the map holds Count entries, since nIndex is below Count. It keeps
        // every path returning a value.
        return new S_Data();
    }
}
/// @}
