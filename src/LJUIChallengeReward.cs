/*
 * Runs the challenge-completion reward popup. Showing it draws a reward from the challenge
 * random-box table, credits it to the user as donuts, gold or an item amount, and counts the
 * amount up on a label. It then restarts the daily challenge mission, pushes the new fruit slots
 * to three other panels and resets the fortune-cookie record. The double button plays an ad, and
 * the ad callback credits the same reward row again. eState goes from Open to Get during
 * crediting, and a tap in Get closes the popup.
 */
using UnityEngine;
using System.Collections;

/// 챌린지 완료 보상 팝업
public class LJUIChallengeReward : GUIBase
{
	#region enum

	/// 상태
	public enum E_STATE
	{
		Open				= 0,			///< 아이템 뽑기
		Get					= 1,			///< 뽑힌 아이템

		total
	}

	#endregion


	#region public var

	public GameObject goRewardBox;			///< 보물상자 아이콘
	public UISprite spriteRewardIcon;		///< 보상 아이콘
	public UILabel labelCount;				///< 수량
	public UIButton btnDouble;				///< 광고 2배 보상받기 버튼
	public GameObject goReward;				///< 리워드
	/// <summary>
	/// Holder of the ad-doubling button. Every Show turns it on, and it is turned off after a
	/// double click that gets past the network check.
	/// </summary>
	public GameObject goDouble;
	/// <summary>
	/// Receives the localized "tap_to_continue" text once the reward has been credited.
	/// </summary>
	public UILabel labelTap;
	public E_STATE eState;					///< 상태

	#endregion


	#region private var

	GSound m_gSound;						///< 사운드
	float m_fLongCount;						///< 카운팅 기다리는 시간
	/// <summary>
	/// Reward row drawn by UpdateInfo. OnAdsMovieCB credits this same row a second time, so the
	/// doubled grant matches what the popup shows.
	/// </summary>
	LJCSVReward.S_DataItem data;

	#endregion


	#region public func

	public override void Show( bool IsShow, E_SHOW_TYPE eType = E_SHOW_TYPE.Hide )
	{
		base.Show(IsShow, eType);
		
		if(IsShow)
		{
			GSingletonMono<GIgawManager>.Inst.retention("collect_reward");

			// Resetting to Open before UpdateInfo is what makes UpdateInfo credit a fresh reward
			// each time the popup is shown.
			eState = E_STATE.Open;
			goDouble.SetActive(true);
			UpdateInfo();
		}
	}

	/// 보상 갱신
	public void UpdateInfo()
	{
		// A new row is drawn on every call, even in Get, where only the icon below is refreshed.
		data = GSingleton<LJCSVManager>.Inst.reward.GetRewardItem(LJConfig.RANDOMBOX_ID_CHALLENGE);

		goRewardBox.gameObject.SetActive(false);
		goReward.SetActive(true);

		// Donut and gold use fixed sprites; any other type takes the sprite of the item with
		// nItemID from the item table.
		if( LJCSVReward.E_TYPE.Donut ==  data.eType )
		{
			spriteRewardIcon.spriteName = "ic_donut";
		}
		else if( LJCSVReward.E_TYPE.Gold ==  data.eType )
		{
			spriteRewardIcon.spriteName = "ic_gold";
		}
		else
		{
			spriteRewardIcon.spriteName = GSingleton<LJCSVManager>.Inst.item.GetData(data.nItemID).strSprite;
		}

		// Crediting runs only in Open, and eState becomes Get a few lines below. A second call
		// during the same showing therefore redraws the icon without paying again.
		if( E_STATE.Open == eState )
		{
			if( LJCSVReward.E_TYPE.Donut ==  data.eType )
			{
				GSingletonMono<LJUserManager>.Inst.userInfo.nCash += data.nAmount;
			}
			else if( LJCSVReward.E_TYPE.Gold ==  data.eType )
			{
				GSingletonMono<LJUserManager>.Inst.userInfo.nGold += data.nAmount;

				// Gold also advances the in-game coin achievement, but only while the
				// game-services login is authenticated.
				if( GSingletonMono<VELROBEXGameServicesManager>.Inst.authenticated )
					GSingletonMono<LJAchievementsManager>.Inst.UpdateProgress (LJCSVAchievements.E_TYPE.Coin_InGame, data.nAmount);
			}
			else
			{
				GSingletonMono<LJUserManager>.Inst.UpdateItemAmount(data.nItemID, data.nAmount );
			}

			// Counts the label from 0 up to the credited amount, for example 0 to 300 over about
			// one second.
			StartCoroutine(UpdateLabel(0, data.nAmount));

			labelTap.text = Localization.Get("tap_to_continue");

			eState = E_STATE.Get;

			// 노티 삭제
			GSingletonMono<VELROBEXNotificationManager>.Inst.Remove( GSingletonMono<LJUserManager>.Inst.fortuneCookie.strNotificationID);

			// 도전미션 재시작, 열매 셋팅
			GSingletonMono<LJUserManager>.Inst.challenge.SetMission(GSingleton<LJCSVManager>.Inst.dailyMission.GetID());
			// The fruit collection index restarts at the first slot of the mission just set.
			GSingletonMono<LJUserManager>.Inst.challenge.nCurrentGetFruitIndex = 0;

			// Slots below the new mission's item count get that item's ID, and the rest get -1.
			// For example, 3 mission items and 5 slots give IDs in slots 0 to 2 and -1 in slots 3
			// and 4. The same values go to the challenge, in-game and challenge-complete panels.
			for(int i=0; i<LJConfig.MAX_CHALLENGE_ITEM_COUNT; ++i)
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

				// SetTimelabel is called once per slot pass, not once after the loop.
				GSingletonMono<GUIManager>.Inst.Get<LJUIChallenge>().SetTimelabel();
			}

			// 결과 Reset
			GSingletonMono<LJUserManager>.Inst.fortuneCookie.Reset();
		}
	}

	#endregion


	#region event func
	
	/// 탭눌렀을때
	public void OnCLickTab()
	{
		// In Open a tap does nothing; in Get it closes the popup.
		switch( eState )
		{
		case E_STATE.Open:
			break;
		case E_STATE.Get:
			Show(false, GUIBase.E_SHOW_TYPE.Hide);
			// Resets the shared chest slot, so it returns to its empty look for the next
			// challenge.
			GSingletonMono<GUIManager>.Inst.Get<LJUIChallengeRewardItem> ().Reset ();
			break;
		}

		// Any tap stops the counting sound, even while the label is still counting.
		_ReleaseSound();
	}

	/// Double 버튼 눌렀을때 광고 보여준다
	public void OnClickDouble()
	{
		// Offline returns before goDouble is hidden, so the button stays available to retry.
		if (GNetworkUtil.getConnectivityStatus() == GNetworkUtil.E_STATUS.None)
		{
			GSingletonMono<GUIManager>.Inst.Get<LJUIMessageBox>().type = LJUIMessageBox.E_TYPE.OK;
			GSingletonMono<GUIManager>.Inst.Get<LJUIMessageBox>().uiLabelSubjects.text = Localization.Get("messagebox");
			GSingletonMono<GUIManager>.Inst.Get<LJUIMessageBox>().uiLabelContents.text = Localization.Get("network_disconnect");
			GSingletonMono<GUIManager>.Inst.Get<LJUIMessageBox>().Show(true, E_SHOW_TYPE.Hide);
			return;
		}

		else if (GSingletonMono<LJAdsManager>.Inst.IsReady())
		{
			// Nothing is credited here; the extra reward is granted only in OnAdsMovieCB after the
			// ad reports back.
			GSingletonMono<LJAdsManager>.Inst.Show(0, new LJAdsManager.funcShowAd(OnAdsMovieCB));
		}
		else
		{
			GSingletonMono<GUIManager>.Inst.Get<LJUIMessageBox>().type = LJUIMessageBox.E_TYPE.OK;
			GSingletonMono<GUIManager>.Inst.Get<LJUIMessageBox>().uiLabelSubjects.text = Localization.Get("messagebox");
			GSingletonMono<GUIManager>.Inst.Get<LJUIMessageBox>().uiLabelContents.text = Localization.Get("no_ad");
			GSingletonMono<GUIManager>.Inst.Get<LJUIMessageBox>().Show(true, E_SHOW_TYPE.Hide);
		}

		// Reached from both the ad-ready and the no-ad branches, so the button disappears after
		// one attempt either way.
		goDouble.SetActive(false);

		_ReleaseSound();
	}
	
	#endregion



	#region private func

	/// 동영상 광고 콜백
	void OnAdsMovieCB(bool error, int nRewardQty)
	{
		// An errored ad grants nothing and starts no count.
		if( true == error ) return;

		if( LJCSVReward.E_TYPE.Donut ==  data.eType )
		{
			GSingletonMono<LJUserManager>.Inst.userInfo.nCash += data.nAmount;
		}
		else if( LJCSVReward.E_TYPE.Gold ==  data.eType )
		{
			GSingletonMono<LJUserManager>.Inst.userInfo.nGold += data.nAmount;

			if( GSingletonMono<VELROBEXGameServicesManager>.Inst.authenticated )
				GSingletonMono<LJAchievementsManager>.Inst.UpdateProgress (LJCSVAchievements.E_TYPE.Coin_InGame, data.nAmount);
		}
		else
		{
			GSingletonMono<LJUserManager>.Inst.UpdateItemAmount(data.nItemID, data.nAmount );
		}


		// Logs the doubling event after the second credit has been applied.
		GSingletonMono<GIgawManager>.Inst.retention("double_reward_1");

		// Double 된 보상개수 표시
		StartCoroutine(UpdateLabel(data.nAmount, data.nAmount * 2));
	}

	/// 수량 변경 애니메이션
	IEnumerator UpdateLabel(int nStartAmount, int nEndAmount)
	{
		// Delays the count by m_fLongCount seconds before any label change or sound.
		yield return new WaitForSeconds(m_fLongCount);

		int nTargetAmount = nEndAmount;

		float fTime = 0f;
		float fMaxTime = 1f;

		int nSoundCount = 0;

		// 사운드 스타트
		if( null == m_gSound )
		{	
			// The sound is created only when none is held, so overlapping counts share one
			// instance.
			m_gSound = GSingletonMono<GSoundManager>.Inst.Add("Audio/SFX/sfx_score_counting", true, transform);
		}

		// Runs for about one second of frame time. Mathf.Lerp clamps t to 0..1, so the last frame,
		// where fTime passes 1, shows exactly nEndAmount. For example, 100 to 200 at fTime 0.5
		// shows "150".
		while( fTime <= fMaxTime )
		{
			yield return null;

			fTime += Time.deltaTime;

			if( nSoundCount != (int)fTime )
			{
				nSoundCount = (int)fTime;
			}
			
			// "N0" prints whole numbers with group separators, such as 1,500.
			labelCount.text = Mathf.Lerp(nStartAmount, nTargetAmount, fTime).ToString("N0");
		}

		// 사운드 스탑
		_ReleaseSound();
	}

	#endregion



	#region unity func

	void _ReleaseSound()
	{
		// The null check and reset make repeat calls harmless, since the tap, the double click and
		// the end of the count can each call this.
		if( null != m_gSound )
		{
			GSingletonMono<GSoundManager>.Inst.Remove(m_gSound);
			m_gSound = null;
		}
	}

	#endregion
}
