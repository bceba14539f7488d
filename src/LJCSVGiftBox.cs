using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// @brief   선물상자에서 나오는 버프 (부모 타입별 가중치)<br/>
/// Columns: id, parent, type, rate.
/// parent and type are LJCSVUpgrade.E_TYPE values (14 = Total, the roll with no buff running).
/// Rows sharing a parent form one roll; rate is the row's weight in it.
/// </summary>
/// @ingroup Unity_CSV
/// @{
public class LJCSVGiftBox : GCSVParser
{
    public struct S_Data
    {
        private GCryptValue<int> cvParent;
        private GCryptValue<int> cvType;
        private GCryptValue<int> cvRate;

        public LJCSVUpgrade.E_TYPE eParent { get { if (cvParent == null) { cvParent = new GCryptValue<int>(); } return (LJCSVUpgrade.E_TYPE)cvParent.value; } set { if (cvParent == null) { cvParent = new GCryptValue<int>(); } cvParent.value = (int)value; } }
        public LJCSVUpgrade.E_TYPE eType { get { if (cvType == null) { cvType = new GCryptValue<int>(); } return (LJCSVUpgrade.E_TYPE)cvType.value; } set { if (cvType == null) { cvType = new GCryptValue<int>(); } cvType.value = (int)value; } }
        public int nRate { get { if (cvRate == null) { cvRate = new GCryptValue<int>(); } return cvRate.value; } set { if (cvRate == null) { cvRate = new GCryptValue<int>(); } cvRate.value = value; } }
    }

    /// <summary>
    /// Rows grouped by parent.
    /// </summary>
    private Dictionary<LJCSVUpgrade.E_TYPE, List<S_Data>> m_hashData;

    /// <summary>
    /// Types left out of every roll (set by UpdateRandomTable).
    /// </summary>
    private List<LJCSVUpgrade.E_TYPE> m_listExcept = new List<LJCSVUpgrade.E_TYPE>();

    public LJCSVGiftBox()
    {
        m_hashData = new Dictionary<LJCSVUpgrade.E_TYPE, List<S_Data>>();

        SetCallback(OnCallback);
    }
    ~LJCSVGiftBox()
    {
        Release();
    }

    public override void Release() { base.Release(); m_hashData.Clear(); }

    public void OnCallback(Dictionary<string, string> hashValue)
    {
        S_Data data = new S_Data();
        data.eParent = (LJCSVUpgrade.E_TYPE)GetItem_Int(hashValue, "parent");
        data.eType = (LJCSVUpgrade.E_TYPE)GetItem_Int(hashValue, "type");
        data.nRate = GetItem_Int(hashValue, "rate");

        List<S_Data> listData = null;
        if (false == m_hashData.TryGetValue(data.eParent, out listData))
        {
            listData = new List<S_Data>();
            m_hashData.Add(data.eParent, listData);
        }
        listData.Add(data);
    }

    /// <summary>
    /// The types still locked for the user (their upgrade's limit floor is not reached yet); the
    /// gift box never gives them.
    /// </summary>
    public void UpdateRandomTable(List<LJCSVUpgrade.E_TYPE> list)
    {
        m_listExcept.Clear();
        m_listExcept.AddRange(list);
    }

    /// <summary>
    /// Rolls one type among the rows of this parent, by weight, leaving out the locked types.
    /// Total when nothing can be rolled.
    /// </summary>
    public LJCSVUpgrade.E_TYPE GetData(LJCSVUpgrade.E_TYPE eParent)
    {
        List<S_Data> listData;
        if (false == m_hashData.TryGetValue(eParent, out listData))
            return LJCSVUpgrade.E_TYPE.Total;

        int nTotal = 0;
        for (int i = 0; i < listData.Count; ++i)
        {
            if (false == m_listExcept.Contains(listData[i].eType))
                nTotal += listData[i].nRate;
        }
        if (0 >= nTotal)
            return LJCSVUpgrade.E_TYPE.Total;

        int nRoll = Random.Range(0, nTotal);
        for (int i = 0; i < listData.Count; ++i)
        {
            if (m_listExcept.Contains(listData[i].eType))
                continue;
            nRoll -= listData[i].nRate;
            if (0 > nRoll)
                return listData[i].eType;
        }
        return LJCSVUpgrade.E_TYPE.Total;
    }
}
/// @}
