/*
 * Drives the options panel: music, effect and Facebook toggles, language choice, legal links and
 * account reset. Property setters store a flag and rewrite the matching label or button state, and
 * OnLocalize re-runs them so the labels follow a language change. Show loads the current values
 * from the user and Facebook managers. Hiding tells the lobby to redraw the selected character.
 * Facebook login, logout and reset each finish in a callback or coroutine that updates the panel
 * and shows the Facebook log panel.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class LJUIOption : GUIBase {
	public enum E_Language
	{
		Korean						= 0	,
		English						= 1	,
		Japanese					= 2	,
		Chinese1					= 3	,
		Chinese2					= 4	,
		German						= 5	,
		French						= 6	,
		Spanish						= 7	,
		Total							,
	}

	public enum E_Option
	{
		Music						= 0	,
		Effect						= 1	,
		FaceBook					= 2	,
	}
	
	/// <summary>
	/// listLabel is indexed by E_Option, so its order must be Music, Effect, FaceBook.
	/// </summary>
	public List<UILabel>		listLabel					;
	public List<UIToggle>		listToggle					;
	public List<UIToggle>		listToggleLanguage			;
	public UILabel				labelLanguage				;
	public UILabel				labelVersion				;
	public GameObject        	goLanguage                  ;
	public GameObject[] 		buttonFaceBook				;
	public UIFont				m_font;

	/// <summary>
	/// The flags live only here. Each setter rewrites its label from the flag, which lets
	/// OnLocalize refresh the text.
	/// </summary>
	bool 						m_isMusic			= true	;
	bool 						m_isEffect			= true	;
	bool 						m_isFaceBook				;
    E_Language                  m_eLanguage					;

	/// <summary>
	/// m_listLanguage holds the names Localization uses and m_listLocalLanguage the display names.
	/// Both follow the E_Language order, so one enum index selects from either list.
	/// </summary>
	List<string>		        m_listLanguage	    = new List<string>();
	List<string>		        m_listLocalLanguage = new List<string>();
	public bool isMusic
	{
	    set
        {
            m_isMusic = value;
            if (!m_isMusic)
            {
                listLabel[(int)E_Option.Music].text = Localization.Get("off");
			} 
			else if (m_isMusic)
			{ 
                listLabel[(int)E_Option.Music].text = Localization.Get("on");
            }
        }
	}
		
	public bool isEffect
	{
	    set
        {
            m_isEffect = value;
            if (!m_isEffect)
            {
                listLabel[(int)E_Option.Effect].text = Localization.Get("off");
            }
            else
            {
                listLabel[(int)E_Option.Effect].text = Localization.Get("on");
            }
        }
	}

	public bool isFaceBook
	{
	    set
		{
			m_isFaceBook = value;
			if (!m_isFaceBook)
			{
				listLabel[(int)E_Option.FaceBook].text = Localization.Get("로그인");
				// buttonFaceBook needs at least two entries: 0 is shown while logged out and 1
				// while logged in.
				buttonFaceBook[0].SetActive(true);
				buttonFaceBook[1].SetActive(false);
			}
			else
			{
				listLabel[(int)E_Option.FaceBook].text = Localization.Get("로그아웃");
				buttonFaceBook[0].SetActive(false);
				buttonFaceBook[1].SetActive(true);
			}
        }

	}

	public E_Language language
    {
        get
        {
            return m_eLanguage;
        }
        set
        {
            m_eLanguage = value;
			// The language toggles must follow the enum order. Exactly the toggle at the enum's
			// index is turned on.
			for (int i = 0; i < listToggleLanguage.Count; i++)
			{
				if ((int)m_eLanguage == i)
                {
					listToggleLanguage[i].value = true;
                }
                else
                {
					listToggleLanguage[i].value = false;	
                }
            }
			labelLanguage.text = m_listLocalLanguage[(int)m_eLanguage];
        }
	}

	public override void Awake( )
    {
        base.Awake();

        m_listLanguage.Add("Korean");
        m_listLanguage.Add("English");
        m_listLanguage.Add("Japanese");
        m_listLanguage.Add("Chinese1");
        m_listLanguage.Add("Chinese2");
        m_listLanguage.Add("German");
        m_listLanguage.Add("French");
        m_listLanguage.Add("Spanish");


        m_listLocalLanguage.Add("한국어");
        m_listLocalLanguage.Add("English");
        m_listLocalLanguage.Add("日本語");
        m_listLocalLanguage.Add("简体中文");
        m_listLocalLanguage.Add("繁體中文");
        m_listLocalLanguage.Add("Deutsch");
        m_listLocalLanguage.Add("Français");
        m_listLocalLanguage.Add("Español");
    }
	
	public override void Show(bool IsShow, E_SHOW_TYPE eType = E_SHOW_TYPE.Hide)
    {
        base.Show(IsShow, eType);
        if (IsShow)
        {
			// Music counts as on only when the stored volume is about 1. Any other volume shows it
			// off.
			isFaceBook = GSingletonMono<GFaceBookManager>.Inst.connected;
			
			bool isValue = Mathf.Approximately(GSingletonMono<LJUserManager>.Inst.soundVolume, 1f);
			listToggle[(int)E_Option.Music].value = isValue;
			isMusic = isValue;
			
			// Enum.Parse throws unless Localization.language is exactly one of the E_Language
			// names.
			language = (E_Language)Enum.Parse(typeof(E_Language), Localization.language);
		}
		else
		{
			// Hiding refreshes the lobby character when a lobby exists, which picks up the
			// Facebook character set after login.
			if(null != LJSceneLobby.Inst)
			{
				LJSceneLobby.Inst.SetCharacter(GSingletonMono<LJUserManager>.Inst.userInfo.nSelCharID);
			}
		}
	}
	
	/// <summary>
	/// Closing goes through the menu, whose eMenu = Total hides this panel along with the others.
	/// </summary>
	public void OnClickClose()
	{
		GSingletonMono<GUIManager>.Inst.Get<LJUIMenu>().OnClickClose();
	}
	
	public void OnClickMusic()
	{
        // The toggle writes a volume of exactly 1 or 0, matching the check Show uses to read it
        // back.
        isMusic = !m_isMusic;
        if (m_isMusic)
        {
            GSingletonMono<LJUserManager>.Inst.soundVolume = 1f;
        }
        else
        {
            GSingletonMono<LJUserManager>.Inst.soundVolume = 0f;
		}
	}
	
	public void OnClickEffect()
	{
        // Only the flag and its label change here. No manager value is written.
        isEffect = !m_isEffect;
	}

	public void OnClickLanguage()
	{
		// Reassigning the current language resyncs the toggles and label before the picker opens.
		goLanguage.SetActive(true);
		language = m_eLanguage;
		Localization.language = m_eLanguage.ToString();
	}

	public void OnClickFaceBook()
	{
        // Logout is confirmed by polling. Login needs a network, and without one an OK message box
        // is shown instead.
        if (GSingletonMono<GFaceBookManager>.Inst.connected)
        {
			GSingletonMono<GFaceBookManager>.Inst.Logout();
			StartCoroutine(OnFacebookLogoutCheck());
        }
        else
        {
			// 네크워크에 접속하세요.
			if( GNetworkUtil.getConnectivityStatus() == GNetworkUtil.E_STATUS.None)
			{
				GSingletonMono<GUIManager>.Inst.Get<LJUIMessageBox>().type = LJUIMessageBox.E_TYPE.OK;
				GSingletonMono<GUIManager>.Inst.Get<LJUIMessageBox>().uiLabelSubjects.text = Localization.Get("messagebox");
				GSingletonMono<GUIManager>.Inst.Get<LJUIMessageBox>().uiLabelContents.text = Localization.Get("network_disconnect");
				GSingletonMono<GUIManager>.Inst.Get<LJUIMessageBox>().Show(true, E_SHOW_TYPE.Hide);
				return;
			}

			// The wait panel stays up until OnFacebookLoginCB hides it.
			GSingletonMono<GUIManager>.Inst.Get<LJUIWait>().Show(true, E_SHOW_TYPE.Hide);
			GSingletonMono<GFaceBookManager>.Inst.Login(OnFacebookLoginCB, true);
        }	
	}
		
	public void OnClickAgrement()
	{
		Application.OpenURL("http://legal.example/legal_policy.html");
	}

	public void OnClickPolicy()
	{
		Application.OpenURL("http://legal.example/legal_policy.html");
	}

	public void OnClickCloseLanguage()
	{
		goLanguage.SetActive(false);
	}

	public void OnClickLanguageSelect(string strIndex)
	{
		// strIndex comes from the button and is parsed as an E_Language index. For example, "2"
		// selects Japanese and sets Localization.language to "Japanese".
		int nIndex = GValueParse.IntParse(strIndex);
		language = (E_Language)nIndex;
		if( nIndex < m_listLanguage.Count)
		{
			Localization.language = m_listLanguage[nIndex];
		}
		goLanguage.SetActive(false);
	}
	
	public void OnClickResetAccount()
	{
		// The reset completes in OnCloudServiceResetCB, which signs out and returns to the login
		// scene.
		GSingletonMono<LJStorage>.Inst.Reset(OnCloudServiceResetCB);
	}

	void OnFacebookLoginCB(string error, bool IsCancelled)
	{
		// The wait panel is hidden first on every path, and on error the loading circle is hidden
		// too.
		GSingletonMono<GUIManager>.Inst.Get<LJUIWait>().Show(false, E_SHOW_TYPE.Hide);
		if(!string.IsNullOrEmpty(error))
		{
			GSingletonMono<GUIManager>.Inst.Get<LJUILoadingCircle>().Show(false, E_SHOW_TYPE.Hide);
			GSingletonMono<GUIManager>.Inst.Get<LJUIMessageBox>().type = LJUIMessageBox.E_TYPE.OK;
			GSingletonMono<GUIManager>.Inst.Get<LJUIMessageBox>().uiLabelSubjects.text = Localization.Get("messagebox");
			GSingletonMono<GUIManager>.Inst.Get<LJUIMessageBox>().uiLabelContents.text = string.Format(Localization.Get("FacebookError"), error);
			GSingletonMono<GUIManager>.Inst.Get<LJUIMessageBox>().Show(true, E_SHOW_TYPE.Hide);
		}
		else
		{
			// A cancelled login with no error is treated as a logout.
			if(IsCancelled)
			{
				GSingletonMono<GFaceBookManager>.Inst.Logout();
			}
			else
			{
				// On success it requests profile and friends, refreshes the Facebook label and
				// switches the selected character to the Facebook one.
				GSingletonMono<GFaceBookManager>.Inst.GetMyInfo(null);
				GSingletonMono<GFaceBookManager>.Inst.LoadFriend(null);
				GSingletonMono<GUIManager>.Inst.Get<LJUIFaceBookLog>().Show(true, E_SHOW_TYPE.Hide);
				isFaceBook = GSingletonMono<GFaceBookManager>.Inst.connected;
				GSingletonMono<LJUserManager>.Inst.userInfo.nSelCharID = LJConfig.SET_CHARACTER_FACEBOOK;
				GSingletonMono<GIgawManager>.Inst.retention("fb_connect");
			}
		}
    }

    /// <summary>
    /// Checks every 0.1 seconds until the manager reports disconnected, then updates the label and
    /// shows the Facebook log panel.
    /// </summary>
    IEnumerator OnFacebookLogoutCheck()
    {
        while (GSingletonMono<GFaceBookManager>.Inst.connected)
        {
            yield return new WaitForSeconds(0.1f);
        }
        isFaceBook = GSingletonMono<GFaceBookManager>.Inst.connected;
		GSingletonMono<GUIManager>.Inst.Get<LJUIFaceBookLog>().Show(true, E_SHOW_TYPE.Hide);
    }
	
	void OnCloudServiceResetCB()
	{
		// Signs out of the game service and Facebook only when each is signed in, then reloads the
		// login scene.
		if(GSingletonMono<VELROBEXGameServicesManager>.Inst.authenticated)
		{
			GSingletonMono<VELROBEXGameServicesManager>.Inst.Logout(null);
		}

		if(GSingletonMono<GFaceBookManager>.Inst.connected)
		{
			GSingletonMono<GFaceBookManager>.Inst.Logout();
			GSingletonMono<GUIManager>.Inst.Get<LJUIFaceBookLog>().Show(true, E_SHOW_TYPE.Hide);
		}
		
		GChangeScene.Run("SceneLogin", true);
	}

    public override void OnLocalize()
    {
        base.OnLocalize();

        // Re-running the setters re-fetches the on, off and login label text in the new language.
        isMusic = m_isMusic;
        isEffect = m_isEffect;
        isFaceBook = m_isFaceBook;
    }
}
