/*
 * Runs the timed free-reward panel. Showing it sets the state to Open and calls UpdateInfo.
 * UpdateInfo looks up the reward row, grants its amount once to cash, gold or an item, and counts
 * the label up with a sound. It then switches to Get and restarts the slot timer through
 * LJUITimeRewardItem. The double button plays an ad whose callback grants the same amount again
 * and counts the label from that amount to twice it. A tap in Get hides the panel, and both
 * buttons release the counting sound held in m_gSound.
 */
using UnityEngine;
using System.Collections;

public class LJUITimeReward : GUIBase
{
	public enum E_STATE
	{
		Open = 0,
		Get,

		total,
	}

	public GameObject goRewardBox;
	public UISprite spriteRewardIcon;
	public UILabel labelCount;
	public UIButton btnDouble;
	public GameObject goReward;
	public GameObject goDouble;
	public UILabel labelTap;
	/// <summary>
	/// Open means the reward has not been granted yet; Get means it has, so a tap closes the panel.
	/// </summary>
	public E_STATE eState;

	private GSound m_gSound = null;
	/// <summary>
	/// Reward row cached by UpdateInfo and reused by OnAdsMovieCB, so the ad grant matches the
	/// reward just shown.
	/// </summary>
	LJCSVReward.S_DataItem data = null;

	/// <summary>
	/// Delay before the count starts; nothing here changes it from 0.
	/// </summary>
	private float m_fLongCount = 0.0f;

	public override void Show( bool IsShow, E_SHOW_TYPE eType = E_SHOW_TYPE.Hide )
	{
		base.Show( IsShow, eType );
		
		if( IsShow )
		{
			GSingletonMono<GIgawManager>.Inst.retention("collect_free");
			// Set before UpdateInfo so that its grant branch runs for this showing.
			eState = E_STATE.Open;
			UpdateInfo();
		}
	}

	public void UpdateInfo()
	{
		data = GSingleton<LJCSVManager>.Inst.reward.GetRewardItem(LJConfig.RANDOMBOX_ID_TIME);
		goRewardBox.gameObject.SetActive(false);
		goReward.SetActive (true);
		goDouble.SetActive (true);

		if (data.eType == LJCSVReward.E_TYPE.Donut) 
		{
			spriteRewardIcon.spriteName = "ic_donut";
		}
		else if (data.eType == LJCSVReward.E_TYPE.Gold) 
		{
			spriteRewardIcon.spriteName = "ic_gold";
		}
		else 
		{
			spriteRewardIcon.spriteName = GSingleton<LJCSVManager>.Inst.item.GetData(data.nItemID).strSprite;
		}

		// Grants only in Open. The state then becomes Get, so a later UpdateInfo call refreshes
		// the icon and visibility but grants nothing.
		if( E_STATE.Open == eState )
		{
			if( data.eType == LJCSVReward.E_TYPE.Donut )
			{
				GSingletonMono<LJUserManager>.Inst.userInfo.nCash += data.nAmount;
			}
			else if( data.eType == LJCSVReward.E_TYPE.Gold )
			{
				GSingletonMono<LJUserManager>.Inst.userInfo.nGold += data.nAmount;
				
				if( GSingletonMono<VELROBEXGameServicesManager>.Inst.authenticated )
				{
					GSingletonMono<LJAchievementsManager>.Inst.UpdateProgress( LJCSVAchievements.E_TYPE.Coin_InGame, data.nAmount );
				}
			}
			else
			{
				GSingletonMono<LJUserManager>.Inst.UpdateItemAmount( data.nItemID, data.nAmount );
			}
			
			StartCoroutine( UpdateLabel(0,data.nAmount) );
			labelTap.text = Localization.Get("tap_to_continue");
			eState = E_STATE.Get;
			// Drops the pending notification and has the slot start a new countdown for the next
			// free reward.
			GSingletonMono<VELROBEXNotificationManager>.Inst.Remove( GSingletonMono<LJUserManager>.Inst.timeReward.strNotificationID );
			GSingletonMono<GUIManager>.Inst.Get<LJUITimeRewardItem>().SetTimeReward();
		}
	}

	public void OnCLickTab()
	{
		switch( eState )
		{
		case E_STATE.Open:
			break;
		case E_STATE.Get:
			Show(false);
			break;
		}
		_ReleaseSound();
	}

	public void OnClickDouble()
	{
		if( GNetworkUtil.getConnectivityStatus() == GNetworkUtil.E_STATUS.None )
		{
			GSingletonMono<GUIManager>.Inst.Get<LJUIMessageBox>().type = LJUIMessageBox.E_TYPE.OK;
			GSingletonMono<GUIManager>.Inst.Get<LJUIMessageBox>().uiLabelSubjects.text = Localization.Get("messagebox");
			GSingletonMono<GUIManager>.Inst.Get<LJUIMessageBox>().uiLabelContents.text = Localization.Get("network_disconnect");
			GSingletonMono<GUIManager>.Inst.Get<LJUIMessageBox>().Show( true );
			return;
		}

		if( GSingletonMono<LJAdsManager>.Inst.IsReady() )
		{
			GSingletonMono<LJAdsManager>.Inst.Show( 0, OnAdsMovieCB );
		}
		else
		{
			GSingletonMono<GUIManager>.Inst.Get<LJUIMessageBox>().type = LJUIMessageBox.E_TYPE.OK;
			GSingletonMono<GUIManager>.Inst.Get<LJUIMessageBox>().uiLabelSubjects.text = Localization.Get("messagebox");
			GSingletonMono<GUIManager>.Inst.Get<LJUIMessageBox>().uiLabelContents.text = Localization.Get("no_ad");
			GSingletonMono<GUIManager>.Inst.Get<LJUIMessageBox>().Show( true );
		}
		
		// Reached only with a network connection; the double button is hidden whether or not an ad
		// was ready.
		goDouble.SetActive(false);
		
		_ReleaseSound();
	}
	
	private void OnAdsMovieCB( bool error, int nRewardQty )
	{
		// On an ad error nothing is granted and the label is left as it is.
		if( error )
			return;
		
		if( data.eType == LJCSVReward.E_TYPE.Donut )
		{
			GSingletonMono<LJUserManager>.Inst.userInfo.nCash += data.nAmount;
		}
		else if( data.eType == LJCSVReward.E_TYPE.Gold )
		{
			GSingletonMono<LJUserManager>.Inst.userInfo.nGold += data.nAmount;
			
			if( GSingletonMono<VELROBEXGameServicesManager>.Inst.authenticated )
			{
				GSingletonMono<LJAchievementsManager>.Inst.UpdateProgress( LJCSVAchievements.E_TYPE.Coin_InGame, data.nAmount );
			}
		}
		else
		{
			GSingletonMono<LJUserManager>.Inst.UpdateItemAmount( data.nItemID, data.nAmount );
		}

		GSingletonMono<GIgawManager>.Inst.retention("double_reward_2");

		// Counts from the first grant up to double it; for example, nAmount 50 counts from 50 to
		// 100.
		StartCoroutine(UpdateLabel(data.nAmount,data.nAmount*2));
	}

	/// <summary>
	/// Animates labelCount from nStartAmount to nEndAmount over about one second of frames, then
	/// frees the sound.
	/// </summary>
	IEnumerator UpdateLabel(int nStartAmount, int nEndAmount)
	{
		yield return new WaitForSeconds(m_fLongCount);
		int nTargetAmount = nEndAmount;
		float fTime = 0.0f;
		float fMaxTime = 1.0f;
		
		int nSoundCount = 0;
		
		if( null == m_gSound )
		{
			// Created only when none is held; later runs reuse it until _ReleaseSound clears the
			// field.
			m_gSound = GSingletonMono<GSoundManager>.Inst.Add("Audio/SFX/sfx_score_counting", true, transform, 0);
		}
		
		while( fTime <= fMaxTime )
		{
			yield return null;
			
			fTime += Time.deltaTime;
			
			if( nSoundCount != (int)fTime )
			{		
				nSoundCount = (int)fTime;
			}
			
			// fTime is the Lerp factor, and Lerp clamps it to 1. The last frame, where fTime has
			// passed 1, therefore shows exactly the target. For example, 0 to 200 at fTime 0.5
			// shows 100.
			labelCount.text = Mathf.Lerp( nStartAmount, nTargetAmount, fTime ).ToString("N0");
		}
		
		_ReleaseSound();
	}
	
	/// <summary>
	/// Removes the sound once and nulls the field, so repeated calls do nothing.
	/// </summary>
	private void _ReleaseSound()
	{
		if( null != m_gSound )
		{
			GSingletonMono<GSoundManager>.Inst.Remove(m_gSound);
			m_gSound = null;
		}
	}
}
