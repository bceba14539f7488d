/*
 * Runs the in-game random box panel. Showing it fetches a reward entry and shows its icon on a
 * closed box. The first tap grants the reward and counts its amount up from zero. The next tap
 * moves on to the rank change panel or the plain result. While the box is open, one watched ad can
 * grant the same reward again, counting from the amount up to double.
 */
using UnityEngine;
using System.Collections;

public class LJUIResultRandomBox : GUIBase 
{
	public enum E_STATE
	{
		Closed,
		Open,
		Get,
		total
	}
	
	public GameObject	goRewardBox;
	
	public UISprite		spriteRewardIcon;
	public UILabel		labelCount;
	public UIButton		btnDouble;
	
	public GameObject	goReward;
	public GameObject	goDouble;
	
	public UILabel		labelTap;
	
	public E_STATE		eState;
	
	/// <summary>
	/// Reward fetched in UpdateInfo; the same entry is paid when the box opens and again after a
	/// watched ad.
	/// </summary>
	LJCSVReward.S_DataItem data;
	
	GSound				m_gSound;
	
	float				m_fLongCount;
	
	public override void Show(bool IsShow, E_SHOW_TYPE eType=E_SHOW_TYPE.Hide)
	{
		base.Show (IsShow, eType);
		
		if(IsShow)
		{
			labelTap.text = Localization.Get("tap_to_open");
			GSingletonMono<GIgawManager>.Inst.retention("collect_randombox");
			
			eState = E_STATE.Closed;
			UpdateInfo();
		}
	}
	
	public void UpdateInfo()
	{
		// The reward is fetched again on every call, and the box view is reset to closed.
		data = GSingleton<LJCSVManager>.Inst.reward.GetRewardItem(LJConfig.RANDOMBOX_ID_INGAME);
		
		goRewardBox.gameObject.SetActive(true);
		goDouble.SetActive(false);
		
		// Donut and gold use fixed icons; any other type is an item whose sprite comes from the
		// item table by nItemID.
		if(data.eType == LJCSVReward.E_TYPE.Donut)
			spriteRewardIcon.spriteName = "ic_donut";
		else if(data.eType == LJCSVReward.E_TYPE.Gold)
			spriteRewardIcon.spriteName = "ic_gold";
		else
			spriteRewardIcon.spriteName = GSingleton<LJCSVManager>.Inst.item.GetData(data.nItemID).strSprite;
		
		goReward.SetActive(false);
	}
	
	public void OnCLickTab()
	{
		switch(eState)
		{
		case E_STATE.Closed:
			
			// Pays the reward on the first tap: donuts go to cash, gold goes to gold with
			// achievement progress when signed in, and anything else goes to the item count.
			if(data.eType == LJCSVReward.E_TYPE.Donut)
				GSingletonMono<LJUserManager>.Inst.userInfo.nCash += data.nAmount;
			else if(data.eType == LJCSVReward.E_TYPE.Gold)
			{
				GSingletonMono<LJUserManager>.Inst.userInfo.nGold += data.nAmount;
				if(GSingletonMono<VELROBEXGameServicesManager>.Inst.authenticated)
					GSingletonMono<LJAchievementsManager>.Inst.UpdateProgress(LJCSVAchievements.E_TYPE.Coin_InGame, data.nAmount);
			}
			else
				GSingletonMono<LJUserManager>.Inst.UpdateItemAmount(data.nItemID, data.nAmount);

			eState = E_STATE.Get;
			goRewardBox.gameObject.SetActive(false);
			goDouble.SetActive(true);
			goReward.SetActive(true);
			StartCoroutine(UpdateLabel(0, data.nAmount));	
			labelTap.text = Localization.Get("tap_to_continue");
		break;
		case E_STATE.Open:
			eState = E_STATE.Get;
		break;
		// From the Get state, the next tap leaves this panel: to rank change if the rank moved,
		// otherwise to the plain result.
		case E_STATE.Get:
			if(GSingletonMono<LJUserManager>.Inst.rank.isChange)
				GSingletonMono<GUIManager>.Inst.Get<LJUIResult>().eResultState = LJUIResult.E_ResultState.RankChange;
			else 
				GSingletonMono<GUIManager>.Inst.Get<LJUIResult>().eResultState = LJUIResult.E_ResultState.Result;
		break;
		}
		
		// Stops any counting sound still playing when the player taps.
		_ReleaseSound();
	}
	
	public void OnClickDouble()
	{
		// With no network, the method returns before hiding the double button, so the player can
		// try again.
		if(GNetworkUtil.getConnectivityStatus() == GNetworkUtil.E_STATUS.None)
		{
			GSingletonMono<GUIManager>.Inst.Get<LJUIMessageBox>().type						= LJUIMessageBox.E_TYPE.OK;
			GSingletonMono<GUIManager>.Inst.Get<LJUIMessageBox>().uiLabelSubjects.text		= Localization.Get("messagebox");
			GSingletonMono<GUIManager>.Inst.Get<LJUIMessageBox>().uiLabelContents.text		= Localization.Get("network_disconnect");
			GSingletonMono<GUIManager>.Inst.Get<LJUIMessageBox>().Show(true);
			// 참고 : 광고 호출부에서 네트워크 연결 유무 체크
			return;
		}
		
		if(GSingletonMono<LJAdsManager>.Inst.IsReady())
			GSingletonMono<LJAdsManager>.Inst.Show(0, OnAdsMovieCB);
		else
		{
			GSingletonMono<GUIManager>.Inst.Get<LJUIMessageBox>().type						= LJUIMessageBox.E_TYPE.OK;
			GSingletonMono<GUIManager>.Inst.Get<LJUIMessageBox>().uiLabelSubjects.text		= Localization.Get("messagebox");
			GSingletonMono<GUIManager>.Inst.Get<LJUIMessageBox>().uiLabelContents.text		= Localization.Get("no_ad");
			GSingletonMono<GUIManager>.Inst.Get<LJUIMessageBox>().Show(true);
		}
		// Hidden both after the ad is shown and when it is unavailable, so each box allows one
		// attempt.
		goDouble.SetActive(false);
	}
	
	void OnAdsMovieCB(bool error, int nRewardQty)
	{
		// A failed ad grants nothing.
		if(error)
			return;
		
		if(data.eType == LJCSVReward.E_TYPE.Donut)
			GSingletonMono<LJUserManager>.Inst.userInfo.nCash += data.nAmount;
		else if(data.eType == LJCSVReward.E_TYPE.Gold)
		{
			GSingletonMono<LJUserManager>.Inst.userInfo.nGold += data.nAmount;
			if(GSingletonMono<VELROBEXGameServicesManager>.Inst.authenticated)
				GSingletonMono<LJAchievementsManager>.Inst.UpdateProgress(LJCSVAchievements.E_TYPE.Coin_InGame, data.nAmount);
		}
		else
			GSingletonMono<LJUserManager>.Inst.UpdateItemAmount(data.nItemID, data.nAmount);
		
		GSingletonMono<GIgawManager>.Inst.retention("double_reward_3");
		// Counts from the amount to its double, for example from 30 to 60.
		StartCoroutine(UpdateLabel(data.nAmount, data.nAmount*2));
	}
	
	IEnumerator UpdateLabel(int nStartAmount, int nEndAmount)
	{
		yield return new WaitForSeconds(m_fLongCount);
		
		float fTime			= 0f;
		float fMaxTime		= 1f;
		
		// 숫자 증가 효과음
		int nSoundCount		= 0;
		if(null == m_gSound)
			m_gSound		= GSingletonMono<GSoundManager>.Inst.Add("Audio/SFX/sfx_score_counting", true, transform);
		
		while(fTime <= fMaxTime)
		{
			yield return null;
			fTime += Time.deltaTime;
			
			if(nSoundCount != (int)fTime)
				nSoundCount = (int)fTime;
			
			// Lerp clamps t at 1, so the label ends exactly on nEndAmount.
			labelCount.text	= Mathf.Lerp(nStartAmount, nEndAmount, fTime).ToString("N0");
		}
		_ReleaseSound();
	}
	
	void _ReleaseSound()
	{
		if(null != m_gSound)
		{
			GSingletonMono<GSoundManager>.Inst.Remove(m_gSound);
			m_gSound = null;
		}
	}
}
