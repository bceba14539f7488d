/*
 * Holds wall rows parsed by the GCSVParser base, keyed by id. The constructor hands OnCallback to
 * SetCallback. OnCallback turns one column-name-to-value map into an S_Data, notes the id of a
 * fever row, and stores the entry. GetData looks entries up and returns a default for ids that are
 * missing.
 */
using System.Collections.Generic;

public class LJCSVWall : GCSVParser
{
	/// <summary>
	/// Filled only by OnCallback and emptied by Release; hashData exposes this same dictionary, not
	/// a copy.
	/// </summary>
	private Dictionary<int, LJCSVWall.S_Data> m_hashData;

	public LJCSVWall()
	{
        m_hashData = new Dictionary<int, S_Data>();
        SetCallback(this.OnCallback);
	}

	~LJCSVWall()
	{
		Release();
	}

    /// <summary>
    /// If several rows have fever set, the row handled last wins, since each one overwrites this
    /// value.
    /// </summary>
    public int feverID { get; set; }

    public Dictionary<int, LJCSVWall.S_Data> hashData { get { return m_hashData; } }

    public override void Release()
	{
        base.Release();
        m_hashData.Clear();
	}

    public void OnCallback(Dictionary<string, string> hashValue)
	{
		LJCSVWall.S_Data kData = new LJCSVWall.S_Data();

        kData.nID = GetItem_Int(hashValue, "id");
        kData.strName = GetItem_Str(hashValue, "name");
        kData.strPrefab = GetItem_Str(hashValue, "prefab");
        kData.IsTheme = GetItem_Bool(hashValue, "theme");
        kData.IsFever = GetItem_Bool(hashValue, "fever");

        if(kData.IsFever)
        {
            feverID = kData.nID;
        }

        // Dictionary.Add throws ArgumentException when an id repeats, so ids in the table must be
        // unique.
        m_hashData.Add(kData.nID, kData);
	}

    public S_Data GetData(int nID)
    {
        S_Data kData;

        if (m_hashData.TryGetValue(nID, out kData))
        {
            return kData;
        }

        // Unknown ids give a default struct with null wrappers; its properties create wrappers on
        // first read instead of throwing.
        return new S_Data();
    }

	public struct S_Data
	{
        private GCryptValue<int> cvID;
        private GCryptValue<string> cvName;
        private GCryptValue<string> cvPrefab;
        private GCryptValue<bool> cvTheme;
        private GCryptValue<bool> cvFever;

        public int nID { get { if (cvID == null) { cvID = new GCryptValue<int>(); } return cvID.value; } set { if(cvID == null) { cvID = new GCryptValue<int>(); } cvID.value = value; } }
        public string strName { get { if (cvName == null) { cvName = new GCryptValue<string>(); } return cvName.value; } set { if(cvName == null) { cvName = new GCryptValue<string>(); } cvName.value = value; } }
        public string strPrefab { get { if (cvPrefab == null) { cvPrefab = new GCryptValue<string>(); } return cvPrefab.value; } set { if(cvPrefab == null) { cvPrefab = new GCryptValue<string>(); } cvPrefab.value = value; } }
        public bool IsTheme { get { if (cvTheme == null) { cvTheme = new GCryptValue<bool>(); } return cvTheme.value; } set { if(cvTheme == null) { cvTheme = new GCryptValue<bool>(); } cvTheme.value = value; } }
        public bool IsFever { get { if (cvFever == null) { cvFever = new GCryptValue<bool>(); } return cvFever.value; } set { if(cvFever == null) { cvFever = new GCryptValue<bool>(); } cvFever.value = value; } }
	}
}
