using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// @brief   펫<br/>
/// Columns: id, name, prefab, and the status columns of LJCSVCharacter.
/// </summary>
/// @ingroup Unity_CSV
/// @{
public class LJCSVPet : GCSVParser
{
    public struct S_Data
    {
        private GCryptValue<int> cvID;
        private GCryptValue<string> cvPrefab;

        /// <summary>
        /// Bonus totals read from the status columns; created on first read, so a default row
        /// adds nothing.
        /// </summary>
        private LJStatus m_status;
        public LJStatus status { get { if (m_status == null) { m_status = new LJStatus(); } return m_status; } set { m_status = value; } }

        public int nID { get { if (cvID == null) { cvID = new GCryptValue<int>(); } return cvID.value; } set { if (cvID == null) { cvID = new GCryptValue<int>(); } cvID.value = value; } }
        public string strPrefab { get { if (cvPrefab == null) { cvPrefab = new GCryptValue<string>(); } return cvPrefab.value; } set { if (cvPrefab == null) { cvPrefab = new GCryptValue<string>(); } cvPrefab.value = value; } }
    }

    /// <summary>
    /// Keyed by the "id" column and filled once per CSV row by OnCallback.
    /// </summary>
    private Dictionary<int, S_Data> m_hashData;

    public LJCSVPet()
    {
        m_hashData = new Dictionary<int, S_Data>();

        SetCallback(OnCallback);
    }
    ~LJCSVPet()
    {
        Release();
    }

    public override void Release() { base.Release(); m_hashData.Clear(); }

    public void OnCallback(Dictionary<string, string> hashValue)
    {
        S_Data data = new S_Data();
        data.nID = GetItem_Int(hashValue, "id");
        data.strPrefab = GetItem_Str(hashValue, "prefab");
        data.status = LJCSVCharacter.GetStatus(this, hashValue);

        // Dictionary.Add throws on a duplicate id.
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
