using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// @brief   업그레이드 (타입별 레벨 행)<br/>
/// Columns: type, level, use, order, limit_floor, name, info, simple_info, sprite, price_type, gold, cash, iga_works, and the status columns of LJCSVCharacter (the bonus at that level).
/// </summary>
/// @ingroup Unity_CSV
/// @{
public class LJCSVUpgrade : GCSVParser
{
    /// <summary>
    /// type column. Types 0 to 13 are real; Total means none (the gift box's default parent).
    /// </summary>
    public enum E_TYPE
    {
        Fever = 0,
        Magnet,
        Giant,
        Shadow,
        Shield,
        ChangeItem,
        Spring,
        SuperStar,
        JumpSuper,
        JumpMega,
        Gold,
        ShieldPassive,
        Unbeatable,
        MoveSpeed,

        Total,
    }

    /// <summary>
    /// use column: 0 = a normal upgrade (listed, upgradable, may come out of the gift box);
    /// 1 = a buff only (never listed).
    /// </summary>
    public enum E_USE
    {
        Default = 0,
        Buff,
    }

    /// <summary>
    /// price_type column: 0 = gold, 1 = cash (donuts).
    /// </summary>
    public enum E_PRICETYPE
    {
        Gold = 0,
        Cash,
    }

    public struct S_Data
    {
        private GCryptValue<int> cvType;
        private GCryptValue<int> cvLevel;
        private GCryptValue<int> cvUse;
        private GCryptValue<int> cvOrder;
        private GCryptValue<int> cvLimitFloor;
        private GCryptValue<string> cvName;
        private GCryptValue<string> cvInfo;
        private GCryptValue<string> cvSimpleInfo;
        private GCryptValue<string> cvSprite;
        private GCryptValue<int> cvPriceType;
        private GCryptValue<int> cvGold;
        private GCryptValue<int> cvCash;
        private GCryptValue<string> cvIGAWorks;

        /// <summary>
        /// Bonus totals read from the status columns; created on first read, so a default row
        /// adds nothing.
        /// </summary>
        private LJStatus m_status;
        public LJStatus status { get { if (m_status == null) { m_status = new LJStatus(); } return m_status; } set { m_status = value; } }

        public E_TYPE eType { get { if (cvType == null) { cvType = new GCryptValue<int>(); } return (E_TYPE)cvType.value; } set { if (cvType == null) { cvType = new GCryptValue<int>(); } cvType.value = (int)value; } }
        public int nLevel { get { if (cvLevel == null) { cvLevel = new GCryptValue<int>(); } return cvLevel.value; } set { if (cvLevel == null) { cvLevel = new GCryptValue<int>(); } cvLevel.value = value; } }
        public E_USE eUse { get { if (cvUse == null) { cvUse = new GCryptValue<int>(); } return (E_USE)cvUse.value; } set { if (cvUse == null) { cvUse = new GCryptValue<int>(); } cvUse.value = (int)value; } }
        public int nOrder { get { if (cvOrder == null) { cvOrder = new GCryptValue<int>(); } return cvOrder.value; } set { if (cvOrder == null) { cvOrder = new GCryptValue<int>(); } cvOrder.value = value; } }
        public int nLimitFloor { get { if (cvLimitFloor == null) { cvLimitFloor = new GCryptValue<int>(); } return cvLimitFloor.value; } set { if (cvLimitFloor == null) { cvLimitFloor = new GCryptValue<int>(); } cvLimitFloor.value = value; } }
        public string strName { get { if (cvName == null) { cvName = new GCryptValue<string>(); } return cvName.value; } set { if (cvName == null) { cvName = new GCryptValue<string>(); } cvName.value = value; } }
        public string strInfo { get { if (cvInfo == null) { cvInfo = new GCryptValue<string>(); } return cvInfo.value; } set { if (cvInfo == null) { cvInfo = new GCryptValue<string>(); } cvInfo.value = value; } }
        public string strSimpleInfo { get { if (cvSimpleInfo == null) { cvSimpleInfo = new GCryptValue<string>(); } return cvSimpleInfo.value; } set { if (cvSimpleInfo == null) { cvSimpleInfo = new GCryptValue<string>(); } cvSimpleInfo.value = value; } }
        public string strSprite { get { if (cvSprite == null) { cvSprite = new GCryptValue<string>(); } return cvSprite.value; } set { if (cvSprite == null) { cvSprite = new GCryptValue<string>(); } cvSprite.value = value; } }
        public E_PRICETYPE ePriceType { get { if (cvPriceType == null) { cvPriceType = new GCryptValue<int>(); } return (E_PRICETYPE)cvPriceType.value; } set { if (cvPriceType == null) { cvPriceType = new GCryptValue<int>(); } cvPriceType.value = (int)value; } }
        public int nGold { get { if (cvGold == null) { cvGold = new GCryptValue<int>(); } return cvGold.value; } set { if (cvGold == null) { cvGold = new GCryptValue<int>(); } cvGold.value = value; } }
        public int nCash { get { if (cvCash == null) { cvCash = new GCryptValue<int>(); } return cvCash.value; } set { if (cvCash == null) { cvCash = new GCryptValue<int>(); } cvCash.value = value; } }
        public string strIGAWorks { get { if (cvIGAWorks == null) { cvIGAWorks = new GCryptValue<string>(); } return cvIGAWorks.value; } set { if (cvIGAWorks == null) { cvIGAWorks = new GCryptValue<string>(); } cvIGAWorks.value = value; } }
    }

    /// <summary>
    /// Rows by type, then by level.
    /// </summary>
    private Dictionary<E_TYPE, Dictionary<int, S_Data>> m_hashData;

    public LJCSVUpgrade()
    {
        m_hashData = new Dictionary<E_TYPE, Dictionary<int, S_Data>>();

        SetCallback(OnCallback);
    }
    ~LJCSVUpgrade()
    {
        Release();
    }

    public override void Release() { base.Release(); m_hashData.Clear(); }

    public void OnCallback(Dictionary<string, string> hashValue)
    {
        S_Data data = new S_Data();
        data.eType = (E_TYPE)GetItem_Int(hashValue, "type");
        data.nLevel = GetItem_Int(hashValue, "level");
        data.eUse = (E_USE)GetItem_Int(hashValue, "use");
        data.nOrder = GetItem_Int(hashValue, "order");
        data.nLimitFloor = GetItem_Int(hashValue, "limit_floor");
        data.strName = GetItem_Str(hashValue, "name");
        data.strInfo = GetItem_Str(hashValue, "info");
        data.strSimpleInfo = GetItem_Str(hashValue, "simple_info");
        data.strSprite = GetItem_Str(hashValue, "sprite");
        data.ePriceType = (E_PRICETYPE)GetItem_Int(hashValue, "price_type");
        data.nGold = GetItem_Int(hashValue, "gold");
        data.nCash = GetItem_Int(hashValue, "cash");
        data.strIGAWorks = GetItem_Str(hashValue, "iga_works");
        data.status = LJCSVCharacter.GetStatus(this, hashValue);

        Dictionary<int, S_Data> hashLevel = null;
        if (false == m_hashData.TryGetValue(data.eType, out hashLevel))
        {
            hashLevel = new Dictionary<int, S_Data>();
            m_hashData.Add(data.eType, hashLevel);
        }
        // Dictionary.Add throws if a type lists the same level twice.
        hashLevel.Add(data.nLevel, data);
    }

    /// <summary>
    /// The row of a type at a level. An unknown type or level gives a default row (type Fever,
    /// level 0, no lock, price 0).
    /// </summary>
    public S_Data GetData(E_TYPE eType, int nLevel)
    {
        Dictionary<int, S_Data> hashLevel;
        S_Data data;
        if (m_hashData.TryGetValue(eType, out hashLevel) && hashLevel.TryGetValue(nLevel, out data))
            return data;

        return new S_Data();
    }

    /// <summary>
    /// Highest level listed for the type (levels run from 0); 0 for a type with no rows.
    /// </summary>
    public int GetMaxLevel(E_TYPE eType)
    {
        int nMax = 0;
        Dictionary<int, S_Data> hashLevel;
        if (m_hashData.TryGetValue(eType, out hashLevel))
        {
            foreach (KeyValuePair<int, S_Data> pair in hashLevel)
                nMax = Mathf.Max(nMax, pair.Key);
        }
        return nMax;
    }
}
/// @}
