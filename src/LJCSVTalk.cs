using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// @brief   튜토리얼 말풍선 대사<br/>
/// Columns: id, text, next_id.
/// text is a Localization key; next_id is the line that follows (0 = the talk ends).
/// </summary>
/// @ingroup Unity_CSV
/// @{
public class LJCSVTalk : GCSVParser
{
    public struct S_Data
    {
        private GCryptValue<int> cvID;
        private GCryptValue<string> cvText;
        private GCryptValue<int> cvNextID;

        public int nID { get { if (cvID == null) { cvID = new GCryptValue<int>(); } return cvID.value; } set { if (cvID == null) { cvID = new GCryptValue<int>(); } cvID.value = value; } }
        public string strText { get { if (cvText == null) { cvText = new GCryptValue<string>(); } return cvText.value; } set { if (cvText == null) { cvText = new GCryptValue<string>(); } cvText.value = value; } }
        public int nNextID { get { if (cvNextID == null) { cvNextID = new GCryptValue<int>(); } return cvNextID.value; } set { if (cvNextID == null) { cvNextID = new GCryptValue<int>(); } cvNextID.value = value; } }
    }

    /// <summary>
    /// Keyed by the "id" column and filled once per CSV row by OnCallback.
    /// </summary>
    private Dictionary<int, S_Data> m_hashData;

    public LJCSVTalk()
    {
        m_hashData = new Dictionary<int, S_Data>();

        SetCallback(OnCallback);
    }
    ~LJCSVTalk()
    {
        Release();
    }

    public override void Release() { base.Release(); m_hashData.Clear(); }

    public void OnCallback(Dictionary<string, string> hashValue)
    {
        S_Data data = new S_Data();
        data.nID = GetItem_Int(hashValue, "id");
        data.strText = GetItem_Str(hashValue, "text");
        data.nNextID = GetItem_Int(hashValue, "next_id");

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
