/*
 * Turns each row of the item CSV into an S_Data and keeps the rows in a dictionary by id. The
 * constructor hands OnCallback to the GCSVParser base with SetCallback. OnCallback builds one row
 * and adds it, and GetData or hashData read the result. Release empties the dictionary, so it must
 * run before the same table is parsed a second time, because a second pass would meet ids that are
 * already present.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// @brief   부스터/보상 아이템<br/>
/// Columns: id, name, info, sprite, price_type, gold, cash.
/// </summary>
/// @ingroup Unity_CSV
/// @{
public class LJCSVItem : GCSVParser
{
    /// <summary>
    /// price_type column: 0 = gold, 1 = cash (donuts).
    /// </summary>
    public enum E_PRICETYPE
    {
        /// <summary>
        /// Values come from casting the column's integer, so price_type 1 reads as Cash, and a
        /// number with no member here, such as 2, is kept as it is.
        /// </summary>
        Gold = 0,
        Cash,
    }

    /// <summary>
    /// Each column lives in a GCryptValue field, and a default S_Data has every field null.
    /// </summary>
    public struct S_Data
    {
        private GCryptValue<int> cvID;
        private GCryptValue<string> cvName;
        private GCryptValue<string> cvInfo;
        private GCryptValue<string> cvSprite;
        private GCryptValue<int> cvPriceType;
        private GCryptValue<int> cvGold;
        private GCryptValue<int> cvCash;

        /// <summary>
        /// Every property creates its wrapper on the first get or set, so reading a default row,
        /// such as the one GetData gives for an unknown id, does not fail on null.
        /// </summary>
        public int nID { get { if (cvID == null) { cvID = new GCryptValue<int>(); } return cvID.value; } set { if (cvID == null) { cvID = new GCryptValue<int>(); } cvID.value = value; } }
        public string strName { get { if (cvName == null) { cvName = new GCryptValue<string>(); } return cvName.value; } set { if (cvName == null) { cvName = new GCryptValue<string>(); } cvName.value = value; } }
        public string strInfo { get { if (cvInfo == null) { cvInfo = new GCryptValue<string>(); } return cvInfo.value; } set { if (cvInfo == null) { cvInfo = new GCryptValue<string>(); } cvInfo.value = value; } }
        public string strSprite { get { if (cvSprite == null) { cvSprite = new GCryptValue<string>(); } return cvSprite.value; } set { if (cvSprite == null) { cvSprite = new GCryptValue<string>(); } cvSprite.value = value; } }
        /// <summary>
        /// The enum goes in and out of an int wrapper by plain casts, with no range check.
        /// </summary>
        public E_PRICETYPE ePriceType { get { if (cvPriceType == null) { cvPriceType = new GCryptValue<int>(); } return (E_PRICETYPE)cvPriceType.value; } set { if (cvPriceType == null) { cvPriceType = new GCryptValue<int>(); } cvPriceType.value = (int)value; } }
        public int nGold { get { if (cvGold == null) { cvGold = new GCryptValue<int>(); } return cvGold.value; } set { if (cvGold == null) { cvGold = new GCryptValue<int>(); } cvGold.value = value; } }
        public int nCash { get { if (cvCash == null) { cvCash = new GCryptValue<int>(); } return cvCash.value; } set { if (cvCash == null) { cvCash = new GCryptValue<int>(); } cvCash.value = value; } }
    }

    /// <summary>
    /// Keyed by the "id" column and filled once per CSV row by OnCallback.
    /// </summary>
    private Dictionary<int, S_Data> m_hashData;
    public Dictionary<int, S_Data> hashData { get { return m_hashData; } }

    public LJCSVItem()
    {
        m_hashData = new Dictionary<int, S_Data>();

        SetCallback(OnCallback);
    }
    ~LJCSVItem()
    {
        Release();
    }

    public override void Release() { base.Release(); m_hashData.Clear(); }

    public void OnCallback(Dictionary<string, string> hashValue)
    {
        S_Data data = new S_Data();
        data.nID = GetItem_Int(hashValue, "id");
        data.strName = GetItem_Str(hashValue, "name");
        data.strInfo = GetItem_Str(hashValue, "info");
        data.strSprite = GetItem_Str(hashValue, "sprite");
        data.ePriceType = (E_PRICETYPE)GetItem_Int(hashValue, "price_type");
        data.nGold = GetItem_Int(hashValue, "gold");
        data.nCash = GetItem_Int(hashValue, "cash");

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

        // The miss case builds a fresh value on each call, and nothing is added to the dictionary.
        return new S_Data();
    }
}
/// @}
