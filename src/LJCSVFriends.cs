/*
 * Loads a friend ranking table into a map keyed by id and serves rows by id. The constructor gives
 * OnCallback to the base parser. Each call of OnCallback receives one row as a column-name-to-text
 * map, builds an S_Data and stores it. GetData and hashData read the map later. Release empties
 * it, and the finalizer calls Release.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// @brief   랭킹의 더미 친구 (id = 랭킹 유저 id; id 0 names the player)<br/>
/// Columns: id, icon, name, score.
/// </summary>
/// @ingroup Unity_CSV
/// @{
public class LJCSVFriends : GCSVParser
{
    /// <summary>
    /// A value type whose fields are holder references, so a copy made before a property is first
    /// touched gets its own lazily created holder, while copies made after that share it.
    /// </summary>
    public struct S_Data
    {
        private GCryptValue<int> cvID;
        private GCryptValue<string> cvIcon;
        private GCryptValue<string> cvName;
        private GCryptValue<int> cvScore;

        public int nID { get { if (cvID == null) { cvID = new GCryptValue<int>(); } return cvID.value; } set { if (cvID == null) { cvID = new GCryptValue<int>(); } cvID.value = value; } }
        public string strIcon { get { if (cvIcon == null) { cvIcon = new GCryptValue<string>(); } return cvIcon.value; } set { if (cvIcon == null) { cvIcon = new GCryptValue<string>(); } cvIcon.value = value; } }
        public string strName { get { if (cvName == null) { cvName = new GCryptValue<string>(); } return cvName.value; } set { if (cvName == null) { cvName = new GCryptValue<string>(); } cvName.value = value; } }
        public int nScore { get { if (cvScore == null) { cvScore = new GCryptValue<int>(); } return cvScore.value; } set { if (cvScore == null) { cvScore = new GCryptValue<int>(); } cvScore.value = value; } }
    }

    private Dictionary<int, S_Data> m_hashData;
    public Dictionary<int, S_Data> hashData { get { return m_hashData; } }

    public LJCSVFriends()
    {
        m_hashData = new Dictionary<int, S_Data>();

        SetCallback(OnCallback);
    }
    ~LJCSVFriends()
    {
        Release();
    }

    public override void Release() { base.Release(); m_hashData.Clear(); }

    public void OnCallback(Dictionary<string, string> hashValue)
    {
        S_Data data = new S_Data();
        data.nID = GetItem_Int(hashValue, "id");
        data.strIcon = GetItem_Str(hashValue, "icon");
        data.strName = GetItem_Str(hashValue, "name");
        data.nScore = GetItem_Int(hashValue, "score");

        // Dictionary.Add throws on a repeated id, so each id may appear on only one row.
        m_hashData.Add(data.nID, data);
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
