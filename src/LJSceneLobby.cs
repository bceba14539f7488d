/*
 * Sets up the lobby scene. Start resets the time scale, logs the visit and first-time events,
 * shows the main menu UIs, assigns a daily challenge when none is set, updates challenge and ad
 * flags, shows the selected character, and shows a notice placement on the first lobby entry of
 * the run. Update treats Escape as a layered back button: the ad reward, then the shop, then
 * per-menu handling, and finally a quit confirmation. It also moves any positive GTapJoyManager
 * currency balance into the user's gold. Awake stores the instance for the static Inst, and static
 * g_menuState lets another scene ask for the Booster menu on the next entry.
 */
using UnityEngine;
using VoxelBusters.NativePlugins;

public class LJSceneLobby : MonoBehaviour
{
	/// <summary>
	/// Set in Awake, so Inst returns null until a lobby has woken.
	/// </summary>
	private static LJSceneLobby g_Inst;
	public Transform tmParentChar;

	private LJObjCharacterUI m_objCharUI;

    /// <summary>
    /// Starts at -1 so the first SetCharacter call always creates a model.
    /// </summary>
    private int m_nSelectCharID = -1;

	public static LJSceneLobby Inst
	{
		get
		{
			return g_Inst;
		}
	}

    /// <summary>
    /// Total means no request. Start reads Booster once, applies it, and resets the field to Total.
    /// </summary>
    public static LJUIMenu.E_MENU g_menuState = LJUIMenu.E_MENU.Total;

    /// <summary>
    /// Static, so it stays false after the first lobby Start for the rest of the run; the notice
    /// shows once.
    /// </summary>
    private static bool g_IsNotice = true;

	public void Start()
	{
		// Resets time to normal speed, whatever value the previous scene left.
		Time.timeScale = 1.0f;

        GSingletonMono<GGoogleAnalyticsManager>.Inst.Log("connect", "Lobby");

        // The first-time event is sent once, then the flag stops it from being sent again.
        if (GSingletonMono<LJUserManager>.Inst.bFirstTimeLobby == false)
        {
            GSingletonMono<GIgawManager>.Inst.firstTimeExperience("Lobby");
            GSingletonMono<LJUserManager>.Inst.bFirstTimeLobby = true;
        }

		// Set before the Get calls below.
		GSingletonMono<GUIManager>.Inst.resPath = "UI/Prefabs";

		GSingletonMono<GUIManager>.Inst.Get<LJUIMenu>().Show();
        GSingletonMono<GUIManager>.Inst.Get<LJUIMenuSub>().Show();
        GSingletonMono<GUIManager>.Inst.Get<LJUIState>().Show();
        GSingletonMono<GUIManager>.Inst.Get<LJUIBestScore>().Show();
        GSingletonMono<GUIManager>.Inst.Get<LJUILimit>().Show();

        if (g_menuState == LJUIMenu.E_MENU.Booster)
        {
            GSingletonMono<GUIManager>.Inst.Get<LJUIMenu>().eMenu = LJUIMenu.E_MENU.Booster;
            g_menuState = LJUIMenu.E_MENU.Total;
        }
		// A mission ID of 0 means no challenge is set. For example, with a 2-item mission, slots 0
		// and 1 get the item IDs and every later slot up to MAX_CHALLENGE_ITEM_COUNT gets -1, in
		// all three challenge UIs.
		if (GSingletonMono<LJUserManager>.Inst.challenge.data.nID == 0)
		{
			GSingletonMono<LJUserManager>.Inst.challenge.SetMission(GSingleton<LJCSVManager>.Inst.dailyMission.GetID());
			GSingletonMono<LJUserManager>.Inst.challenge.nCurrentGetFruitIndex = 0;

			int nFruitMaxCount = LJConfig.MAX_CHALLENGE_ITEM_COUNT;
			for (int i = 0; i < nFruitMaxCount; ++i)
			{
				if (i < GSingletonMono<LJUserManager>.Inst.challenge.nMissionitemCount)
				{
					GSingletonMono<GUIManager>.Inst.Get<LJUIChallenge>().SetFruit(i, GSingletonMono<LJUserManager>.Inst.challenge.listItem[i].nID);
					GSingletonMono<GUIManager>.Inst.Get<LJUIIngame>().SetFruit(i, GSingletonMono<LJUserManager>.Inst.challenge.listItem[i].nID);
                    GSingletonMono<GUIManager>.Inst.Get<LJUIChallengeComplete>().SetFruit(i, GSingletonMono<LJUserManager>.Inst.challenge.listItem[i].nID);
				}
				else
				{
					GSingletonMono<GUIManager>.Inst.Get<LJUIChallenge>().SetFruit(i, -1);
					GSingletonMono<GUIManager>.Inst.Get<LJUIIngame>().SetFruit(i, -1);
                    GSingletonMono<GUIManager>.Inst.Get<LJUIChallengeComplete>().SetFruit(i, -1);
				}
			}

			GSingletonMono<GUIManager>.Inst.Get<LJUIChallenge>().SetTimelabel();
		}

		// If a fortune cookie is held while the challenge is still at gain_fortunecookie, the
		// challenge is moved to complete.
		if (GSingletonMono<LJUserManager>.Inst.fortuneCookie.FortuneCookie.nID != 0)
		{
			if (GSingletonMono<LJUserManager>.Inst.challenge.eChallengeState == LJUserManager.S_Challenge.E_ChallengeState.gain_fortunecookie)
			{
				GSingletonMono<LJUserManager>.Inst.challenge.eChallengeState = LJUserManager.S_Challenge.E_ChallengeState.complete;
			}
		}

        // On the first login of a day, todayADFirstShow is reset to false.
        if (GSingletonMono<LJUserManager>.Inst.isFirstLoginToday == true)
        {
            GSingletonMono<LJUserManager>.Inst.todayADFirstShow = false;
        }

        GSingletonMono<LJStorage>.Inst.isEnabled = true;

        // 0 means no character is chosen, so the default character ID is stored before display.
        if (GSingletonMono<LJUserManager>.Inst.userInfo.nSelCharID == 0)
        {
            GSingletonMono<LJUserManager>.Inst.userInfo.nSelCharID = LJConfig.INIT_CHARID;
        }

        SetCharacter(GSingletonMono<LJUserManager>.Inst.userInfo.nSelCharID);

        if (g_IsNotice)
        {
            GSingletonMono<GTapJoyManager>.Inst.ShowPlacement("Notice");
            g_IsNotice = false;
        }
	}

	void Update()
	{
		if (Input.GetKeyDown(KeyCode.Escape))
		{
            // Escape closes the ad reward first, then the shop; only when neither is shown does
            // the menu state decide.
            if (GSingletonMono<GUIManager>.Inst.Get<LJUIADReward>().isShow == true)
            {
                GSingletonMono<GUIManager>.Inst.Get<LJUIADReward>().OnCLickTab();
                GSingletonMono<GUIManager>.Inst.Get<LJUIADReward>().Show(false);
            }
            else
            {
                if (GSingletonMono<GUIManager>.Inst.Get<LJUIShop>().isShow == true)
                {
                    GSingletonMono<GUIManager>.Inst.Get<LJUIShop>().Show(false);
                }
                else
                {
                    switch (GSingletonMono<GUIManager>.Inst.Get<LJUIMenu>().eMenu)
                    {
                        // On the main menu, Escape toggles the quit confirmation; its OK button
                        // calls OnMessageBoxOKExit.
                        case LJUIMenu.E_MENU.Total:
                            if (GSingletonMono<GUIManager>.Inst.Get<LJUIMessageBox>().isShow)
                            {
                                GSingletonMono<GUIManager>.Inst.Get<LJUIMessageBox>().Show(false);
                            }
                            else
                            {
                                GSingletonMono<GUIManager>.Inst.Get<LJUIMessageBox>().callbackOK = OnMessageBoxOKExit;
                                GSingletonMono<GUIManager>.Inst.Get<LJUIMessageBox>().type = LJUIMessageBox.E_TYPE.QuitCancel;
                                GSingletonMono<GUIManager>.Inst.Get<LJUIMessageBox>().uiLabelSubjects.text = Localization.Get("messagebox");
                                GSingletonMono<GUIManager>.Inst.Get<LJUIMessageBox>().uiLabelContents.text = Localization.Get("quit_desc");
                                GSingletonMono<GUIManager>.Inst.Get<LJUIMessageBox>().Show();
                            }
                            break;
                        // The language panel closes first; a second Escape returns to the main
                        // menu.
                        case LJUIMenu.E_MENU.Option:
                            if (GSingletonMono<GUIManager>.Inst.Get<LJUIOption>().goLanguage.activeSelf)
                            {
                                GSingletonMono<GUIManager>.Inst.Get<LJUIOption>().goLanguage.SetActive(false);
                            }
                            else
                            {
                                GSingletonMono<GUIManager>.Inst.Get<LJUIMenu>().eMenu = LJUIMenu.E_MENU.Total;
                            }
                            break;
                        // Escape is ignored while the loading circle is shown.
                        case LJUIMenu.E_MENU.Rank:
                            if (GSingletonMono<GUIManager>.Inst.Get<LJUILoadingCircle>().isShow == false)
                            {
                                GSingletonMono<GUIManager>.Inst.Get<LJUIMenu>().eMenu = LJUIMenu.E_MENU.Total;
                            }
                            break;
                        case LJUIMenu.E_MENU.ChallengeReward:
                            GSingletonMono<GUIManager>.Inst.Get<LJUIChallengeReward>().OnCLickTab();
                            GSingletonMono<GUIManager>.Inst.Get<LJUIMenu>().eMenu = LJUIMenu.E_MENU.Total;
                            break;
                        case LJUIMenu.E_MENU.TimeReward:
                            GSingletonMono<GUIManager>.Inst.Get<LJUITimeReward>().OnCLickTab();
                            GSingletonMono<GUIManager>.Inst.Get<LJUIMenu>().eMenu = LJUIMenu.E_MENU.Total;
                            break;
                        default:
                            GSingletonMono<GUIManager>.Inst.Get<LJUIMenu>().eMenu = LJUIMenu.E_MENU.Total;
                            break;
                    }
                }
            }
		}

        // The whole balance is added to gold, spent through the manager and set to zero locally.
        // This happens only when a request is flagged and the balance is positive.
        if (GSingletonMono<GTapJoyManager>.Inst.reqCurrency == true)
        {
            if (0 < GSingletonMono<GTapJoyManager>.Inst.currencyBalance)
            {
                GSingletonMono<LJUserManager>.Inst.userInfo.nGold += GSingletonMono<GTapJoyManager>.Inst.currencyBalance;
                GSingletonMono<GTapJoyManager>.Inst.SpendCurrency(GSingletonMono<GTapJoyManager>.Inst.currencyBalance);
                GSingletonMono<GTapJoyManager>.Inst.currencyBalance = 0;
            }
        }
	}

    void Awake()
    {
        g_Inst = this;
    }

    /// <summary>
    /// A repeat of the current ID does nothing. Otherwise the old model is destroyed and a new one
    /// is created under tmParentChar. The ID is recorded before creation, so if Create fails,
    /// calling again with the same ID still returns early.
    /// </summary>
    public void SetCharacter(int nSelectCharID)
    {
        if (m_nSelectCharID == nSelectCharID)
        {
            return;
        }

        m_nSelectCharID = nSelectCharID;

        LJObjCharacterUI.Destroy(m_objCharUI);

        if (null == (m_objCharUI = LJObjCharacterUI.Create(m_nSelectCharID, tmParentChar, LJObjCharacterUI.E_STATE.Lobby)))
        {
            return;
        }
    }

    /// <summary>
    /// Quit callback used by the Escape confirmation box.
    /// </summary>
    public void OnMessageBoxOKExit()
    {
        Application.Quit();
    }
}
