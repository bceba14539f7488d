/*
 * Holds the free-shop table. OnCallback turns each parsed row, a map from column name to text,
 * into an S_Data and files it under its id. Rows are read one at a time through GetData, or all
 * together through hashData. hashData is the dictionary itself rather than a copy, so listing the
 * shop means walking it and keeping the rows whose IsShow is set. Release, which the finalizer
 * also runs, clears the base parser's state and then the table.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// @brief   무료 상점<br/>
/// A row with show = 1 is listed in the shop; a row reached only through next_id (what an ad row
/// becomes after the first ad of the day) has show = 0.
/// Columns: id, icon, name, amount, action_text, type, action_type, iga_works, next_id, link_url, show.
/// </summary>
/// @ingroup Unity_CSV
/// @{
public class LJCSVFreeItemShop : GCSVParser
{
    /// <summary>
    /// type column: 0 donuts, 1 gold, 2 random box, 3 ad.
    /// </summary>
    public enum E_TYPE
    {
        /// <summary>
        /// Values follow the type column, which OnCallback casts straight to this enum; a number
        /// past AD stays an unnamed enum value rather than an error.
        /// </summary>
        Donut = 0,
        Gold,
        RandomBox,
        AD,
    }

    /// <summary>
    /// action_type column: 0 watch an ad, 1 offerwall, 2 visit link_url.
    /// </summary>
    public enum E_ACTIONTYPE
    {
        /// <summary>
        /// Like E_TYPE, this is filled by a plain cast of the action_type number, so the order here
        /// must stay in step with the table.
        /// </summary>
        Show_ad = 0,
        FreeCharge,
        URLView,
    }

    /// <summary>
    /// Every accessor creates its holder on first use, so the default S_Data that GetData returns
    /// on a miss can still be read without a null error.
    /// </summary>
    public struct S_Data
    {
        private GCryptValue<int> cvID;
        private GCryptValue<string> cvIconName;
        private GCryptValue<string> cvName;
        private GCryptValue<int> cvAmount;
        private GCryptValue<string> cvActionText;
        private GCryptValue<int> cvType;
        private GCryptValue<int> cvActionType;
        private GCryptValue<string> cvIGAWorks;
        private GCryptValue<int> cvNextID;
        private GCryptValue<string> cvLinkURL;
        private GCryptValue<bool> cvShow;

        public int nID { get { if (cvID == null) { cvID = new GCryptValue<int>(); } return cvID.value; } set { if (cvID == null) { cvID = new GCryptValue<int>(); } cvID.value = value; } }
        public string strIconName { get { if (cvIconName == null) { cvIconName = new GCryptValue<string>(); } return cvIconName.value; } set { if (cvIconName == null) { cvIconName = new GCryptValue<string>(); } cvIconName.value = value; } }
        public string strName { get { if (cvName == null) { cvName = new GCryptValue<string>(); } return cvName.value; } set { if (cvName == null) { cvName = new GCryptValue<string>(); } cvName.value = value; } }
        public int nAmount { get { if (cvAmount == null) { cvAmount = new GCryptValue<int>(); } return cvAmount.value; } set { if (cvAmount == null) { cvAmount = new GCryptValue<int>(); } cvAmount.value = value; } }
        public string strActionText { get { if (cvActionText == null) { cvActionText = new GCryptValue<string>(); } return cvActionText.value; } set { if (cvActionText == null) { cvActionText = new GCryptValue<string>(); } cvActionText.value = value; } }
        public E_TYPE eType { get { if (cvType == null) { cvType = new GCryptValue<int>(); } return (E_TYPE)cvType.value; } set { if (cvType == null) { cvType = new GCryptValue<int>(); } cvType.value = (int)value; } }
        public E_ACTIONTYPE eActionType { get { if (cvActionType == null) { cvActionType = new GCryptValue<int>(); } return (E_ACTIONTYPE)cvActionType.value; } set { if (cvActionType == null) { cvActionType = new GCryptValue<int>(); } cvActionType.value = (int)value; } }
        public string strIGAWorks { get { if (cvIGAWorks == null) { cvIGAWorks = new GCryptValue<string>(); } return cvIGAWorks.value; } set { if (cvIGAWorks == null) { cvIGAWorks = new GCryptValue<string>(); } cvIGAWorks.value = value; } }
        /// <summary>
        /// Holds the id of another row in this table, not a list index; GetData with an id that has
        /// no row returns a default row.
        /// </summary>
        public int nNextID { get { if (cvNextID == null) { cvNextID = new GCryptValue<int>(); } return cvNextID.value; } set { if (cvNextID == null) { cvNextID = new GCryptValue<int>(); } cvNextID.value = value; } }
        public string strLinkURL { get { if (cvLinkURL == null) { cvLinkURL = new GCryptValue<string>(); } return cvLinkURL.value; } set { if (cvLinkURL == null) { cvLinkURL = new GCryptValue<string>(); } cvLinkURL.value = value; } }
        public bool IsShow { get { if (cvShow == null) { cvShow = new GCryptValue<bool>(); } return cvShow.value; } set { if (cvShow == null) { cvShow = new GCryptValue<bool>(); } cvShow.value = value; } }
    }

    private Dictionary<int, S_Data> m_hashData;
    /// <summary>
    /// Callers get the live dictionary. Adding a row while a caller enumerates it throws, and any
    /// change a caller makes is seen by every other user of the table.
    /// </summary>
    public Dictionary<int, S_Data> hashData { get { return m_hashData; } }

    public LJCSVFreeItemShop()
    {
        m_hashData = new Dictionary<int, S_Data>();

        SetCallback(OnCallback);
    }
    ~LJCSVFreeItemShop()
    {
        Release();
    }

    /// <summary>
    /// The base Release runs before the table is cleared. The finalizer calls this too, so it may
    /// run again after an explicit call.
    /// </summary>
    public override void Release() { base.Release(); m_hashData.Clear(); }

    public void OnCallback(Dictionary<string, string> hashValue)
    {
        S_Data data = new S_Data();
        data.nID = GetItem_Int(hashValue, "id");
        data.strIconName = GetItem_Str(hashValue, "icon");
        data.strName = GetItem_Str(hashValue, "name");
        data.nAmount = GetItem_Int(hashValue, "amount");
        data.strActionText = GetItem_Str(hashValue, "action_text");
        data.eType = (E_TYPE)GetItem_Int(hashValue, "type");
        data.eActionType = (E_ACTIONTYPE)GetItem_Int(hashValue, "action_type");
        data.strIGAWorks = GetItem_Str(hashValue, "iga_works");
        data.nNextID = GetItem_Int(hashValue, "next_id");
        data.strLinkURL = GetItem_Str(hashValue, "link_url");
        data.IsShow = GetItem_Bool(hashValue, "show");

        // A repeated id makes Dictionary.Add throw, and that row is not stored.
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
