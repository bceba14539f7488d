using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// @brief   튜토리얼 단계 (currentID = id, 1부터)<br/>
/// Columns: id, state, talk_id, next_id.
/// state: the event the lesson waits for, as the int of LJTutorialManager.E_STATE (0 GetCoin,
/// 1 Fever, 2 GetSP, 3 GetItem). talk_id: the first LJCSVTalk line shown. next_id: the lesson after
/// it (0 = the tutorial ends).
/// </summary>
/// @ingroup Unity_CSV
/// @{
public class LJCSVTutorial : GCSVParser
{
    public struct S_Data
    {
        private GCryptValue<int> cvID;
        private GCryptValue<int> cvState;
        private GCryptValue<int> cvTalkID;
        private GCryptValue<int> cvNextID;

        public int nID { get { if (cvID == null) { cvID = new GCryptValue<int>(); } return cvID.value; } set { if (cvID == null) { cvID = new GCryptValue<int>(); } cvID.value = value; } }
        public int nState { get { if (cvState == null) { cvState = new GCryptValue<int>(); } return cvState.value; } set { if (cvState == null) { cvState = new GCryptValue<int>(); } cvState.value = value; } }
        public int nTalkID { get { if (cvTalkID == null) { cvTalkID = new GCryptValue<int>(); } return cvTalkID.value; } set { if (cvTalkID == null) { cvTalkID = new GCryptValue<int>(); } cvTalkID.value = value; } }
        public int nNextID { get { if (cvNextID == null) { cvNextID = new GCryptValue<int>(); } return cvNextID.value; } set { if (cvNextID == null) { cvNextID = new GCryptValue<int>(); } cvNextID.value = value; } }
    }

    /// <summary>
    /// Keyed by the "id" column and filled once per CSV row by OnCallback.
    /// </summary>
    private Dictionary<int, S_Data> m_hashData;

    public LJCSVTutorial()
    {
        m_hashData = new Dictionary<int, S_Data>();

        SetCallback(OnCallback);
    }
    ~LJCSVTutorial()
    {
        Release();
    }

    public override void Release() { base.Release(); m_hashData.Clear(); }

    public void OnCallback(Dictionary<string, string> hashValue)
    {
        S_Data data = new S_Data();
        data.nID = GetItem_Int(hashValue, "id");
        data.nState = GetItem_Int(hashValue, "state");
        data.nTalkID = GetItem_Int(hashValue, "talk_id");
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
