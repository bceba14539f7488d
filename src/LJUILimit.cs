/*
 * Announces characters and upgrades that unlock at a given floor. Awake gathers every locked entry
 * from the character table and from each upgrade type's row for argument 0, marking an entry clear
 * when the user's floor already reaches its limit. Show(true) compares the current floor again and
 * moves newly reached entries into m_listClear, sorted so the lowest floor sits last. It then
 * starts OnClickNextClear, which shows one entry per call from the end of that list and hides the
 * panel once the list is empty.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class LJUILimit : GUIBase
{
    public GameObject goMessageBox;
    public UISprite uiSpriteIcon;
    public UITexture uiTexture;
    public UILabel uiLabelName;

    /// <summary>
    /// Built once in Awake. Show writes cleared flags back into it, so each entry is announced at
    /// most once per instance, and entries already clear in Awake are never announced.
    /// </summary>
    private List<S_Data>  m_listData = new List<S_Data>();

    /// <summary>
    /// Queue of entries to announce, consumed from its end by OnClickNextClear.
    /// </summary>
    private List<S_Data> m_listClear = new List<S_Data>();

	public LJUILimit()
	{
	}

    public List<S_Data> listData{set{m_listData = value;} get{ return m_listData; }}

	public override void Awake()
	{
		base.Awake();

        int floor = GSingletonMono<LJUserManager>.Inst.totalScore.nFloor;

        {
            foreach (KeyValuePair<int, LJCSVCharacter.S_Data> pair in GSingleton<LJCSVManager>.Inst.character.hashData)
            {
                if(0 < pair.Value.nLimitFloor)
                {
                    S_Data kData = new S_Data();
                    kData.strName = pair.Value.strName;
                    kData.strsprite = pair.Value.strTexture;
                    kData.nFloor = pair.Value.nLimitFloor;
                    kData.strType = "character";
                    // An entry counts as clear when floor is at least its limit: with floor 120, a
                    // limit of 100 is clear and a limit of 150 is not.
                    kData.isClear = (floor < pair.Value.nLimitFloor) ? false : true;

                    m_listData.Add(kData);
                }       
            }
        }
        
        for(int i = 0; i < (int)LJCSVUpgrade.E_TYPE.Total; ++i)
        {
            LJCSVUpgrade.S_Data kData = GSingleton<LJCSVManager>.Inst.upgrade.GetData((LJCSVUpgrade.E_TYPE)i, 0);

            if(0 < kData.nLimitFloor)
            {
                S_Data kLocalData = new S_Data();

                kLocalData.strName = kData.strName;
                kLocalData.strsprite = kData.strSprite;
                kLocalData.nFloor = kData.nLimitFloor;
                kLocalData.strType = "upgrades";
                kLocalData.isClear = (floor < kData.nLimitFloor) ? false : true;

                m_listData.Add(kLocalData);
            }
        }
	}

    public override void Show(bool IsShow, GUIBase.E_SHOW_TYPE eType = GUIBase.E_SHOW_TYPE.Hide)
	{
        base.Show(IsShow, eType);

        if (IsShow == true)
        {
            goMessageBox.SetActive(false);
            m_listClear.Clear();

            int floor = GSingletonMono<LJUserManager>.Inst.totalScore.nFloor;
            
            for (int i = 0, max = m_listData.Count; i < max; ++i)
            {
                if(m_listData[i].isClear == false)
                {
                    if(floor >= m_listData[i].nFloor)
                    {
                        S_Data kData = m_listData[i];
                        kData.isClear = true;
                        // List indexing returns a copy of the struct, so the changed copy is
                        // stored back before it is queued.
                        m_listData[i] = kData;
                        m_listClear.Add(m_listData[i]);
                    }
                }
            }

            if (0 < m_listClear.Count)
            {
                // Swaps whenever the entry at i has a higher floor than the one at j, over all
                // pairs, which leaves the list highest first. For example, 1, 3, 2 becomes 3, 2,
                // 1, so the lowest floor ends up last and is shown first.
                for (int i = 0, max = m_listClear.Count; i < max; ++i)
                {
                    for (int j = 0, max2 = m_listClear.Count; j < max; ++j)
                    {
                        if (m_listClear[i].nFloor > m_listClear[j].nFloor)
                        {
                            S_Data kData = m_listClear[i];
                            m_listClear[i] = m_listClear[j];
                            m_listClear[j] = kData;
                        }
                    }
                }

                this.OnClickNextClear();
            }
        }
	}

    public void OnClickNextClear()
    {
        if (m_listClear.Count == 0)
        {
            Show(false);
            return;
        }

        goMessageBox.SetActive(true);

        // Takes the last entry, which is the lowest remaining floor after the sort in Show.
        int nIndex = m_listClear.Count - 1;

        // Only the widget for the entry's kind stays active, so a texture from an earlier
        // character never shows alongside an upgrade sprite.
        if("character" == m_listClear[nIndex].strType)
        {
            // For characters the texture is loaded from the table's texture path.
            uiTexture.name = m_listClear[nIndex].strsprite;
            uiTexture.mainTexture = Resources.Load( m_listClear[nIndex].strsprite ) as Texture;
            uiTexture.gameObject.SetActive(true);
            uiSpriteIcon.gameObject.SetActive(false);
        }
        else
        {
            uiSpriteIcon.spriteName = m_listClear[nIndex].strsprite;
            uiTexture.gameObject.SetActive(false);
            uiSpriteIcon.gameObject.SetActive(true);
        }

        // The localized template gets the localized entry name as its first argument.
        uiLabelName.text = String.Format(Localization.Get("unlock_alarm_desc"), Localization.Get(m_listClear[nIndex].strName));

        m_listClear.RemoveAt(nIndex);
    }

    public struct S_Data
    {
        private GCryptValue<string> cvSprite;
        private GCryptValue<string> cvName;
        private GCryptValue<string> cvType;
        private GCryptValue<int> cvFloor;
        private GCryptValue<bool> cvClear;

        public string strsprite { get { if (cvSprite == null) { cvSprite = new GCryptValue<string>(); } return cvSprite.value; } set { if (cvSprite == null) { cvSprite = new GCryptValue<string>(); } cvSprite.value = value; } }
        public string strName { get { if (cvName == null) { cvName = new GCryptValue<string>(); } return cvName.value; } set { if (cvName == null) { cvName = new GCryptValue<string>(); } cvName.value = value; } }
        public string strType { get { if (cvType == null) { cvType = new GCryptValue<string>(); } return cvType.value; } set { if (cvType == null) { cvType = new GCryptValue<string>(); } cvType.value = value; } }
        public int nFloor { get { if (cvFloor == null) { cvFloor = new GCryptValue<int>(); } return cvFloor.value; } set { if (cvFloor == null) { cvFloor = new GCryptValue<int>(); } cvFloor.value = value; } }
        public bool isClear { get { if (cvClear == null) { cvClear = new GCryptValue<bool>(); } return cvClear.value; } set { if (cvClear == null) { cvClear = new GCryptValue<bool>(); } cvClear.value = value; } }
    }

}
