/*
 * Shows the ad reward box and grants its reward once, when the panel opens. Show(true) sets the
 * Open state, starts a one-second timer that switches the state to Get, and calls UpdateInfo while
 * the state is still Open, so the reward is paid at that moment. Taps close the panel only in the
 * Get state. A looping count-up sound plays during the animation and is released when the count
 * ends or the panel hides.
 */
using UnityEngine;
using System.Collections;

public class LJUIADReward : GUIBase
{
	public enum E_STATE
	{
		Open, Get,
		total,
	};
	public GameObject goRewardBox;
	public UISprite spriteRewardIcon;
	public UILabel labelCount;
	public GameObject goReward;
	public UILabel labelTap;
	
	public E_STATE		eState;

	GSound m_gSound = null;

	/// <summary>
	/// Delay before the count-up starts; it is zero unless changed.
	/// </summary>
	float				m_fLongCount = 0.0f;

	LJCSVReward.S_DataItem data;
	
	public override void Show( bool IsShow, E_SHOW_TYPE eType = E_SHOW_TYPE.Hide)
	{
		base.Show(IsShow,eType);
		
		if(IsShow)
		{
			eState = E_STATE.Open;
			// The state flips to Get after one second, so a tap right after opening cannot dismiss
			// the reward.
			StartCoroutine(ChangeState());
			UpdateInfo();
		}
		else
		{
			_ReleaseSound();
		}
	}


	public void UpdateInfo()
	{	
		data = GSingleton<LJCSVManager>.Inst.reward.GetRewardItem(LJConfig.RANDOMBOX_ID_AD);
		goRewardBox.gameObject.SetActive(false);
		goReward.SetActive(true);
		if(data.eType == LJCSVReward.E_TYPE.Donut)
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

		// Calling this again after the state has become Get only refreshes the icon and does not
		// grant the reward a second time.
		if(eState == E_STATE.Open)
		{
			if(data.eType == LJCSVReward.E_TYPE.Donut)
			{
				GSingletonMono<LJUserManager>.Inst.userInfo.nCash += data.nAmount;
			}
			else if (data.eType == LJCSVReward.E_TYPE.Gold)
			{
				GSingletonMono<LJUserManager>.Inst.userInfo.nGold += data.nAmount;

				// Achievement progress counts only while signed in to the game services.
				if(GSingletonMono<VELROBEXGameServicesManager>.Inst.authenticated)
				{
					GSingletonMono<LJAchievementsManager>.Inst.UpdateProgress(LJCSVAchievements.E_TYPE.Coin_InGame, data.nAmount);
				}
			}
			else
			{
				GSingletonMono<LJUserManager>.Inst.UpdateItemAmount(data.nItemID,data.nAmount);
			}
			
			StartCoroutine(UpdateLabel(0,data.nAmount));
			labelTap.text = Localization.Get("tap_to_continue");
		}
	}


	public void OnCLickTab()
	{
		if(eState == E_STATE.Get)
		{
			Show(false,E_SHOW_TYPE.Hide);
		}
	}
	
	
	IEnumerator ChangeState()
	{
		yield return new WaitForSeconds(1.0f);
		eState = E_STATE.Get;
	}
	
	IEnumerator UpdateLabel(int nStartAmount, int nEndAmount)
	{
		// The label counts from start to end over about one second.
		yield return new WaitForSeconds(m_fLongCount);
		
		int nTargetAmount = nEndAmount;
		
		float fTime = 0.0f;
		float fMaxTime = 1.0f;
		
		int nSoundCount = 0;

		if(null == m_gSound)
		{
			m_gSound = GSingletonMono<GSoundManager>.Inst.Add("Audio/SFX/sfx_score_counting",true,transform,0.0f);
		}
		
		while(fTime <= fMaxTime)
		{
			yield return null;
			
			fTime += Time.deltaTime;
			
			if(nSoundCount != (int)fTime)
			{
				nSoundCount = (int)fTime;
			}
			
			// Lerp clamps t to the range 0 to 1, so with an end of 500 the label shows "250" at
			// 0.5 s and exactly "500" on the last frame past 1 s.
			labelCount.text = Mathf.Lerp(nStartAmount,nTargetAmount,fTime).ToString("N0");
		}
		_ReleaseSound();
	}
	
	void _ReleaseSound()
	{
		// Nulling the handle makes repeated calls harmless; this runs both on hide and at the end
		// of the count.
		if(null != m_gSound)
		{
			GSingletonMono<GSoundManager>.Inst.Remove(m_gSound);
			m_gSound = null;
		}
	}
}
