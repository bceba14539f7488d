using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// @brief   보상 (보상 id별 가중치 목록)<br/>
/// Columns: id, reward_id, type, item_id, amount, rate.
/// reward_id: 1 result random box, 2 challenge (fortune cookie) reward, 3 ad reward, 4 time reward.
/// type: 0 donuts, 1 gold, 2 an item of LJCSVItem (item_id). rate is the row's weight within its
/// reward_id.
/// </summary>
/// @ingroup Unity_CSV
/// @{
public class LJCSVReward : GCSVParser
{
    public enum E_TYPE
    {
        Donut = 0,
        Gold,
        Item,
    }

    /// <summary>
    /// A class: callers keep a reference that starts as null.
    /// </summary>
    public class S_DataItem
    {
        private GCryptValue<int> cvRewardID;
        private GCryptValue<int> cvType;
        private GCryptValue<int> cvItemID;
        private GCryptValue<int> cvAmount;
        private GCryptValue<int> cvRate;

        public int nRewardID { get { if (cvRewardID == null) { cvRewardID = new GCryptValue<int>(); } return cvRewardID.value; } set { if (cvRewardID == null) { cvRewardID = new GCryptValue<int>(); } cvRewardID.value = value; } }
        public E_TYPE eType { get { if (cvType == null) { cvType = new GCryptValue<int>(); } return (E_TYPE)cvType.value; } set { if (cvType == null) { cvType = new GCryptValue<int>(); } cvType.value = (int)value; } }
        public int nItemID { get { if (cvItemID == null) { cvItemID = new GCryptValue<int>(); } return cvItemID.value; } set { if (cvItemID == null) { cvItemID = new GCryptValue<int>(); } cvItemID.value = value; } }
        public int nAmount { get { if (cvAmount == null) { cvAmount = new GCryptValue<int>(); } return cvAmount.value; } set { if (cvAmount == null) { cvAmount = new GCryptValue<int>(); } cvAmount.value = value; } }
        public int nRate { get { if (cvRate == null) { cvRate = new GCryptValue<int>(); } return cvRate.value; } set { if (cvRate == null) { cvRate = new GCryptValue<int>(); } cvRate.value = value; } }
    }

    private Dictionary<int, List<S_DataItem>> m_hashData;

    public LJCSVReward()
    {
        m_hashData = new Dictionary<int, List<S_DataItem>>();

        SetCallback(OnCallback);
    }
    ~LJCSVReward()
    {
        Release();
    }

    public override void Release() { base.Release(); m_hashData.Clear(); }

    public void OnCallback(Dictionary<string, string> hashValue)
    {
        S_DataItem data = new S_DataItem();
        data.nRewardID = GetItem_Int(hashValue, "reward_id");
        data.eType = (E_TYPE)GetItem_Int(hashValue, "type");
        data.nItemID = GetItem_Int(hashValue, "item_id");
        data.nAmount = GetItem_Int(hashValue, "amount");
        data.nRate = GetItem_Int(hashValue, "rate");

        List<S_DataItem> listData = null;
        if (false == m_hashData.TryGetValue(data.nRewardID, out listData))
        {
            listData = new List<S_DataItem>();
            m_hashData.Add(data.nRewardID, listData);
        }
        listData.Add(data);
    }

    /// <summary>
    /// Rolls one entry of the reward by weight. An unknown reward id gives a default entry
    /// (0 donuts), never null.
    /// </summary>
    public S_DataItem GetRewardItem(int nRewardID)
    {
        List<S_DataItem> listData;
        if (m_hashData.TryGetValue(nRewardID, out listData) && 0 < listData.Count)
        {
            int nTotal = 0;
            for (int i = 0; i < listData.Count; ++i)
                nTotal += listData[i].nRate;

            int nRoll = Random.Range(0, Mathf.Max(nTotal, 1));
            for (int i = 0; i < listData.Count; ++i)
            {
                nRoll -= listData[i].nRate;
                if (0 > nRoll)
                    return listData[i];
            }
            return listData[0];
        }
        return new S_DataItem();
    }
}
/// @}
