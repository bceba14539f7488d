/*
 * Holds the lobby's secondary buttons. Challenge and Option switch the main menu panel through
 * LJUIMenu.eMenu, and Free opens the shop on tab 2. Achievements open straight away when the game
 * service is authenticated. Otherwise a login runs first, and its callback loads achievements and
 * their descriptions before it opens the achievements UI.
 */
using UnityEngine;
using VoxelBusters.NativePlugins;
using VoxelBusters.NativePlugins.GameServices;

public class LJUIMenuSub : GUIBase {
	public UISprite        ic_achivements;

	public override void Show(bool IsShow, E_SHOW_TYPE eType = E_SHOW_TYPE.Hide)
	{
		base.Show(IsShow, eType);
		if(IsShow)
		{
			UpdateInfo();
		}
	}

	public void UpdateInfo()
    {
		ic_achivements.spriteName = "ic_achievements";
    }

	public void OnClickChallenge()
	{
		GSingletonMono<GUIManager>.Inst.Get<LJUIMenu>().eMenu = LJUIMenu.E_MENU.Challenge;
	}
	
	public void OnClickMission()
	{
	}
	
	public void OnClickOption()
	{
		GSingletonMono<GUIManager>.Inst.Get<LJUIMenu>().eMenu = LJUIMenu.E_MENU.Option;
	}

	/// <summary>
	/// Without authentication the login is started with OnGameServiceLoginCB, which opens the UI
	/// once login succeeds.
	/// </summary>
	public void OnClickAchieve()
	{
		if(GSingletonMono<VELROBEXGameServicesManager>.Inst.authenticated)
		{
			GSingletonMono<VELROBEXGameServicesManager>.Inst.ShowAchievementsUI(OnAchievementsUICB);
		}
		else
		{
			GSingletonMono<VELROBEXGameServicesManager>.Inst.Login(OnGameServiceLoginCB, 0f);
		}
	}
	
	/// <summary>
	/// The shop index is set and its contents refreshed before Show, so the panel opens already on
	/// tab 2.
	/// </summary>
	public void OnClickFree()
	{
		GSingletonMono<GUIManager>.Inst.Get<LJUIShop>().nCurrentShop = 2;
		GSingletonMono<GUIManager>.Inst.Get<LJUIShop>().UpdateInfo();
		GSingletonMono<GUIManager>.Inst.Get<LJUIShop>().Show(true, E_SHOW_TYPE.Hide);
	}

	public void OnGameServiceLoginCB(bool success, string error)
	{
		// A non-empty error ends the handler even when success is true.
		if(!string.IsNullOrEmpty(error)){
			Debug.LogError("OnGameServiceLoginCB: "+error);
			return;
		}

		// Once login is done, load achievements 
		if (success){
			GSingletonMono<VELROBEXGameServicesManager>.Inst.LoadAchievements(null);
			GSingletonMono<VELROBEXGameServicesManager>.Inst.LoadAchievementDescriptions(null);
			GSingletonMono<VELROBEXGameServicesManager>.Inst.ShowAchievementsUI(OnAchievementsUICB);
		}
	}
	void OnAchievementsUICB (string _error)
	{
		if(!string.IsNullOrEmpty(_error))
		{
			// This block is executed if there is an issue in showing achievement UI. 
			return;
		}
	}
}
