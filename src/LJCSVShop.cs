/*
 * Loads the paid-shop product table into a dictionary keyed by id, one S_Data per CSV row. The
 * constructor registers OnCallback with the GCSVParser base via SetCallback, and OnCallback reads
 * the columns and adds the row. Callers read rows only through hashData, because this class has no
 * id lookup of its own. Release clears the rows and must run before the table is parsed a second
 * time.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// @brief   유료 상점 (결제 상품)<br/>
/// Columns: id, product, type, amount, name, sprite, price, iga_works.
/// </summary>
/// @ingroup Unity_CSV
/// @{
public class LJCSVShop : GCSVParser
{
    /// <summary>
    /// type column: what a purchase credits, 0 = donuts (cash), 1 = gold; amount is how many.
    /// </summary>
    public enum E_TYPE
    {
        /// <summary>
        /// type 0 casts to Donut and 1 to Gold; other integers are stored as unnamed values.
        /// </summary>
        Donut = 0,
        Gold,
    }

    /// <summary>
    /// Fields stay null until first touched, and each property creates its GCryptValue on the first
    /// get or set.
    /// </summary>
    public struct S_Data
    {
        private GCryptValue<int> cvID;
        private GCryptValue<string> cvProduct;
        private GCryptValue<int> cvType;
        private GCryptValue<int> cvAmount;
        private GCryptValue<string> cvName;
        private GCryptValue<string> cvSprite;
        /// <summary>
        /// price is kept as text and is never parsed to a number here, unlike amount.
        /// </summary>
        private GCryptValue<string> cvPrice;
        private GCryptValue<string> cvIGAWorks;

        public int nID { get { if (cvID == null) { cvID = new GCryptValue<int>(); } return cvID.value; } set { if (cvID == null) { cvID = new GCryptValue<int>(); } cvID.value = value; } }
        public string strProduct { get { if (cvProduct == null) { cvProduct = new GCryptValue<string>(); } return cvProduct.value; } set { if (cvProduct == null) { cvProduct = new GCryptValue<string>(); } cvProduct.value = value; } }
        public E_TYPE eType { get { if (cvType == null) { cvType = new GCryptValue<int>(); } return (E_TYPE)cvType.value; } set { if (cvType == null) { cvType = new GCryptValue<int>(); } cvType.value = (int)value; } }
        public int nAmount { get { if (cvAmount == null) { cvAmount = new GCryptValue<int>(); } return cvAmount.value; } set { if (cvAmount == null) { cvAmount = new GCryptValue<int>(); } cvAmount.value = value; } }
        public string strName { get { if (cvName == null) { cvName = new GCryptValue<string>(); } return cvName.value; } set { if (cvName == null) { cvName = new GCryptValue<string>(); } cvName.value = value; } }
        public string strSprite { get { if (cvSprite == null) { cvSprite = new GCryptValue<string>(); } return cvSprite.value; } set { if (cvSprite == null) { cvSprite = new GCryptValue<string>(); } cvSprite.value = value; } }
        public string strPrice { get { if (cvPrice == null) { cvPrice = new GCryptValue<string>(); } return cvPrice.value; } set { if (cvPrice == null) { cvPrice = new GCryptValue<string>(); } cvPrice.value = value; } }
        public string strIGAWorks { get { if (cvIGAWorks == null) { cvIGAWorks = new GCryptValue<string>(); } return cvIGAWorks.value; } set { if (cvIGAWorks == null) { cvIGAWorks = new GCryptValue<string>(); } cvIGAWorks.value = value; } }
    }

    /// <summary>
    /// Keyed by the "id" column and filled once per CSV row by OnCallback.
    /// </summary>
    private Dictionary<int, S_Data> m_hashData;
    /// <summary>
    /// With no GetData here, reading hashData[id] for a missing id throws KeyNotFoundException;
    /// TryGetValue avoids that.
    /// </summary>
    public Dictionary<int, S_Data> hashData { get { return m_hashData; } }

    public LJCSVShop()
    {
        // The dictionary exists before SetCallback so that OnCallback always has somewhere to add
        // rows.
        m_hashData = new Dictionary<int, S_Data>();

        SetCallback(OnCallback);
    }
    ~LJCSVShop()
    {
        Release();
    }

    /// <summary>
    /// Runs the base Release, then empties the rows; the finalizer calls this too.
    /// </summary>
    public override void Release() { base.Release(); m_hashData.Clear(); }

    public void OnCallback(Dictionary<string, string> hashValue)
    {
        S_Data data = new S_Data();
        data.nID = GetItem_Int(hashValue, "id");
        data.strProduct = GetItem_Str(hashValue, "product");
        // The cast keeps whatever integer the column holds; for example, 1 becomes Gold.
        data.eType = (E_TYPE)GetItem_Int(hashValue, "type");
        data.nAmount = GetItem_Int(hashValue, "amount");
        data.strName = GetItem_Str(hashValue, "name");
        data.strSprite = GetItem_Str(hashValue, "sprite");
        data.strPrice = GetItem_Str(hashValue, "price");
        data.strIGAWorks = GetItem_Str(hashValue, "iga_works");

        // Dictionary.Add throws on a duplicate id.
        m_hashData.Add(data.nID, data);
    }
}
/// @}
