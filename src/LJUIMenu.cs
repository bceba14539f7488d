/*
 * Holds the lobby's sub-panels in a list whose positions match E_MENU values and switches between
 * them. Setting eMenu shows the matching panel and hides every other one. The start button sets
 * the static loading state and target scene before it switches to the loading scene.
 */
using UnityEngine;
using System.Collections.Generic;

public class LJUIMenu : GUIBase {

	public enum E_MENU
	{
		Rank			= 0,
		Booster			= 1,
		Challenge		= 2,
		Character		= 3,
		Option			= 4,
		ChallengeReward	= 5,
		TimeReward		= 6,
		Total			,
	}
	
	/// <summary>
	/// Total is one past the last panel index, so it names no panel.
	/// </summary>
	E_MENU				m_eMenu			= E_MENU.Total		;
	List<GUIBase> 		m_listMenu		= new List<GUIBase>();
	
	public E_MENU		eMenu
	{
		get { return m_eMenu; }
		set
		{
			m_eMenu = value;
			// Only the entry whose index equals the enum value is shown. Booster (1) shows list[1]
			// and hides the other six, while Total (7) matches no index and hides all.
			for(int i = 0; i < m_listMenu.Count; i++)
			{
				if(i == (int)m_eMenu)
				{
					m_listMenu[i].Show(true, E_SHOW_TYPE.Hide);
				}
				else
				{
					m_listMenu[i].Show(false, E_SHOW_TYPE.Hide);
				}
			}
		}
	}

	public 	List<GUIBase>	listMenu			{get { return m_listMenu; } }

	/// <summary>
	/// The order of the Add calls must follow the E_MENU values 0 to 6, because eMenu picks panels
	/// by index.
	/// </summary>
	public override void Awake( )
	{
		base.Awake();
		m_listMenu.Add(GSingletonMono<GUIManager>.Inst.Get<LJUIRank>());
		m_listMenu.Add(GSingletonMono<GUIManager>.Inst.Get<LJUIBooster>());
		m_listMenu.Add(GSingletonMono<GUIManager>.Inst.Get<LJUIChallenge>());
		m_listMenu.Add(GSingletonMono<GUIManager>.Inst.Get<LJUICharacter>());
		m_listMenu.Add(GSingletonMono<GUIManager>.Inst.Get<LJUIOption>());
		m_listMenu.Add(GSingletonMono<GUIManager>.Inst.Get<LJUIChallengeReward>());
		m_listMenu.Add(GSingletonMono<GUIManager>.Inst.Get<LJUITimeReward>());
	}
	
	public override void Show(bool IsShow, E_SHOW_TYPE eType = E_SHOW_TYPE.Hide)
	{
		base.Show(IsShow, eType);
		if(IsShow)
		{
		}
	}

	public void OnClickStart()
	{	
		LJSceneLoading.state = LJSceneLoading.E_STATE.Loading;
		LJSceneLoading.scene = "ScenePlay";
		GChangeScene.Run("SceneLoading", true);
	}

	public void OnClickRanking()
	{
		eMenu = E_MENU.Rank;
	}

	public void OnClickCharacter()
	{
		eMenu = E_MENU.Character;
	}

	public void OnClickBooster()
	{
		eMenu = E_MENU.Booster;
	}

	/// <summary>
	/// Total hides all the sub-panels.
	/// </summary>
	public void OnClickClose()
	{
		eMenu = E_MENU.Total;
	}
}
