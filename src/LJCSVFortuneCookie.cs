using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// @brief   포춘쿠키 (도전 보상 상자)<br/>
/// Columns: id, type, rate.
/// </summary>
/// @ingroup Unity_CSV
/// @{
public class LJCSVFortuneCookie : GCSVParser
{
    /// <summary>
    /// type column: 0 Basic, 1 Bronze, 2 Silver, 3 Gold (how long the chest takes to open).
    /// </summary>
    public enum E_TYPE
    {
        Basic = 0,
        Bronze,
        Silver,
        Gold,
    }

    public struct S_Data
    {
        private GCryptValue<int> cvID;
        private GCryptValue<int> cvType;
        private GCryptValue<int> cvRate;

        public int nID { get { if (cvID == null) { cvID = new GCryptValue<int>(); } return cvID.value; } set { if (cvID == null) { cvID = new GCryptValue<int>(); } cvID.value = value; } }
        public E_TYPE eType { get { if (cvType == null) { cvType = new GCryptValue<int>(); } return (E_TYPE)cvType.value; } set { if (cvType == null) { cvType = new GCryptValue<int>(); } cvType.value = (int)value; } }
        public int nRate { get { if (cvRate == null) { cvRate = new GCryptValue<int>(); } return cvRate.value; } set { if (cvRate == null) { cvRate = new GCryptValue<int>(); } cvRate.value = value; } }
    }

    /// <summary>
    /// Keyed by the "id" column and filled once per CSV row by OnCallback.
    /// </summary>
    private Dictionary<int, S_Data> m_hashData;

    public LJCSVFortuneCookie()
    {
        m_hashData = new Dictionary<int, S_Data>();

        SetCallback(OnCallback);
    }
    ~LJCSVFortuneCookie()
    {
        Release();
    }

    public override void Release() { base.Release(); m_hashData.Clear(); }

    public void OnCallback(Dictionary<string, string> hashValue)
    {
        S_Data data = new S_Data();
        data.nID = GetItem_Int(hashValue, "id");
        data.eType = (E_TYPE)GetItem_Int(hashValue, "type");
        data.nRate = GetItem_Int(hashValue, "rate");

        // Dictionary.Add throws on a duplicate id.
        m_hashData.Add(data.nID, data);
    }

    /// <summary>
    /// A cookie rolled by the rows' rate weights; a default row (id 0, no cookie) when the table
    /// is empty.
    /// </summary>
    public S_Data GetRandomData()
    {
        int nTotal = 0;
        foreach (KeyValuePair<int, S_Data> pair in m_hashData)
            nTotal += pair.Value.nRate;

        int nRoll = Random.Range(0, Mathf.Max(nTotal, 1));
        foreach (KeyValuePair<int, S_Data> pair in m_hashData)
        {
            nRoll -= pair.Value.nRate;
            if (0 > nRoll)
                return pair.Value;
        }
        foreach (KeyValuePair<int, S_Data> pair in m_hashData)
            return pair.Value;
        return new S_Data();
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
