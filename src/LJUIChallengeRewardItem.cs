/*
 * Drives one fortune-cookie chest slot through Empty, Open and Complete, using the user's
 * fortuneCookie record as the lasting copy of its state. OpenFortuneCookie sets a tier-based
 * deadline in CompleteTime, stores it on the record and schedules a local notification. OnEnable
 * rebuilds the state from that stored deadline. Update counts the remaining time down and switches
 * to Complete when it reaches zero. OnClickSlot either offers an early open paid in donuts (Open)
 * or switches the menu to the challenge reward (Complete). Reset returns the slot to its empty
 * look.
 */
using UnityEngine;
using System;

public class LJUIChallengeRewardItem : GUIBase 
{
	public enum E_STATE
	{
		Empty = 0, // empty
		Stand_by, // Shake
		Open, // Reward
		Complete, // message OK
	}

	/// <summary>
	/// remainTime is shown during the countdown, and openMessage is shown once the chest is
	/// complete.
	/// </summary>
	public GameObject remainTime, openMessage;

	public UISprite imgChest;
	public UILabel lbReminingTime;
	/// <summary>
	/// Shows the record's nCompleteImmediateDonut value, refreshed each frame while Open.
	/// </summary>
	public UILabel lbImmediateDonutAmount;

	
	public GameObject btnItem;

	public GameObject rewardBox;
	public GameObject goImmediateText;
	public GameObject goImmediateInfo;

	public int nSlotIndex;

	E_STATE	m_eState;
	float 	m_fRemainingTime;

	// DateTime
	DateTime	OpenTime;
	/// <summary>
	/// Deadline of the open chest. It is copied to fortuneCookie.dtEndTime so OnEnable can restore
	/// it.
	/// </summary>
	DateTime	CompleteTime;

	LJCSVFortuneCookie.S_Data	m_data;

	public LJCSVFortuneCookie.S_Data data
	{
		get
		{
			return m_data;
		}
		
		set
		{
			m_data = value;
		}
	}

	void Start()
	{
	}

	public override void OnEnable ()
	{
		base.OnEnable ();


		// A cookie nID of 0 means no chest is held, which leads to the empty reset below.
		if( GSingletonMono<LJUserManager>.Inst.fortuneCookie.FortuneCookie.nID != 0)
		{				
			if(!btnItem.activeInHierarchy)
				btnItem.SetActive(true);
			
			imgChest.gameObject.SetActive(false);
			rewardBox.gameObject.SetActive(true);
			remainTime.SetActive(true);
			openMessage.SetActive(false);
			goImmediateInfo.SetActive (true);

			// 오픈 상태에서 앱을 다시 시작했을 경우
			
			CompleteTime = 	GSingletonMono<LJUserManager>.Inst.fortuneCookie.dtEndTime;
			
			
			// A deadline still in the future resumes the countdown. One already passed goes
			// straight to Complete.
			if((CompleteTime - DateTime.Now).TotalSeconds > 0)
			{
				m_eState = LJUIChallengeRewardItem.E_STATE.Open;
			}
			// 오픈상태에서 얼마 안되서 끝난 경우
			else
			{
				m_eState = LJUIChallengeRewardItem.E_STATE.Complete;
			}

		}

		else
		{
			m_eState = E_STATE.Empty;
			Reset ();
		}
	}

	void Update()
	{

		if( E_STATE.Open == m_eState )
		{

			// Remaining time until the deadline, recomputed from the clock every frame.
			TimeSpan taken = CompleteTime - DateTime.Now; 
			
			// Only the hours, minutes and seconds components are formatted. For example, 1 h 5 min
			// 9 s shows "01:05:09".
			lbReminingTime.text = string.Format( "{0:D2}:{1:D2}:{2:D2}", taken.Hours, taken.Minutes, taken.Seconds );

			lbImmediateDonutAmount.text = GSingletonMono<LJUserManager>.Inst.fortuneCookie.nCompleteImmediateDonut.ToString();
			
			if( taken.TotalSeconds <= 0 )
			{
				m_eState = E_STATE.Complete;
				
				// When the time runs out, the challenge window's open-slot index is cleared to -1.
				GSingletonMono<GUIManager>.Inst.Get<LJUIChallenge> ().nOpenSlotIndex = -1;
				
			}
		}
		else if( E_STATE.Complete == m_eState )
		{
			// The Complete layout is applied again on every frame while in that state.
			remainTime.SetActive(false);
			goImmediateInfo.SetActive (false);
			openMessage.SetActive(true);
		}
	}

	public void OnClickSlot()
	{
		if( E_STATE.Open == m_eState )
		{
			//즉시 보상 받기
			GSingletonMono<GUIManager>.Inst.Get<LJUIMessageBox>().callbackOK = OnMessageBoxOKChallenge;

			// The affordability check uses the hours-based price from GetImmediateRewardUseDonut,
			// while the message text shows the record's nCompleteImmediateDonut.
			if( GSingletonMono<LJUserManager>.Inst.userInfo.nCash >= GSingletonMono<GUIManager>.Inst.Get<LJUIChallengeRewardItem> ().GetImmediateRewardUseDonut () )
			{
				GSingletonMono<GUIManager>.Inst.Get<LJUIMessageBox>().type = LJUIMessageBox.E_TYPE.YesNo;
				GSingletonMono<GUIManager>.Inst.Get<LJUIMessageBox>().uiLabelYesbtn.text = Localization.Get("open");
				GSingletonMono<GUIManager>.Inst.Get<LJUIMessageBox>().uiLabelNobtn.text = Localization.Get("cancel");
				GSingletonMono<GUIManager>.Inst.Get<LJUIMessageBox>().uiLabelSubjects.text = Localization.Get("Challenge_Reward_open");
				GSingletonMono<GUIManager>.Inst.Get<LJUIMessageBox>().uiLabelContents.text = string.Format(Localization.Get("Challenge_Use_Donut"),GSingletonMono<LJUserManager>.Inst.fortuneCookie.nCompleteImmediateDonut);
			}
			else
			{
				GSingletonMono<GUIManager>.Inst.Get<LJUIMessageBox>().type = LJUIMessageBox.E_TYPE.OK;
				GSingletonMono<GUIManager>.Inst.Get<LJUIMessageBox>().uiLabelSubjects.text = Localization.Get("Challenge_Reward_open");
				GSingletonMono<GUIManager>.Inst.Get<LJUIMessageBox>().uiLabelContents.text = Localization.Get("lack_donut");
				
			}
			// The box is shown with whichever layout was set: YesNo with OnMessageBoxOKChallenge
			// as its OK handler, or a plain OK notice.
			GSingletonMono<GUIManager>.Inst.Get<LJUIMessageBox>().Show(true, E_SHOW_TYPE.Hide);
		}

		else if( E_STATE.Complete == m_eState )
		{

			// The event name carries the stage manager's relayUseCount, for example "dou_re_2".
			GSingletonMono<GIgawManager>.Inst.retention(string.Format("dou_re_{0}", GSingletonMono<LJStageManager>.Inst.relayUseCount));


			// Only switches LJUIMenu to ChallengeReward. The chest state here is not changed.
			GSingletonMono<GUIManager>.Inst.Get<LJUIMenu>().eMenu = LJUIMenu.E_MENU.ChallengeReward;

			
			// 보상 받기
		}

	}

	/// 보물상자 시작하기
	public void OpenFortuneCookie()
	{
		long nSec = 0;
		TimeSpan timeResult = new TimeSpan();
		string strDynamicText = string.Empty;
		
		
		if( GSingletonMono<LJUserManager>.Inst.fortuneCookie.FortuneCookie.nID != 0)
		{
			
			// 오픈한 타입에 따라서
			switch( GSingletonMono<LJUserManager>.Inst.fortuneCookie.FortuneCookie.eType )
			{
			// Each tier picks its own duration in minutes from LJConfig and its own notification
			// text. A type with no case leaves CompleteTime as it was.
			case LJCSVFortuneCookie.E_TYPE.Basic:

				CompleteTime = DateTime.Now.AddMinutes( LJConfig.MAX_CHALLENGE_REMAININGTIME_BASIC_MIN );

				strDynamicText = Localization.Get( "challenge_reward_desc_basic" );

				break;
			case LJCSVFortuneCookie.E_TYPE.Bronze:

				CompleteTime = DateTime.Now.AddMinutes( LJConfig.MAX_CHALLENGE_REMAININGTIME_BRONZE_MIN );

				strDynamicText = Localization.Get( "challenge_reward_desc_bronze" );

				break;
			case LJCSVFortuneCookie.E_TYPE.Silver:

				CompleteTime = DateTime.Now.AddMinutes( LJConfig.MAX_CHALLENGE_REMAININGTIME_SILVER_MIN );

				strDynamicText = Localization.Get( "challenge_reward_desc_silver" );

				break;
			case LJCSVFortuneCookie.E_TYPE.Gold:

				CompleteTime = DateTime.Now.AddMinutes( LJConfig.MAX_CHALLENGE_REMAININGTIME_GOLD_MIN );

				strDynamicText = Localization.Get( "challenge_reward_desc_gold" );

				break;
			}
			
			// Storing the deadline on the user record lets OnEnable restore the countdown later.
			GSingletonMono<LJUserManager>.Inst.fortuneCookie.dtEndTime = CompleteTime;
			
			timeResult = CompleteTime.Subtract(DateTime.Now);
			// The whole seconds until the notification, rounded up. For example, a 30-minute tier
			// gives 1800.
			nSec = Mathf.CeilToInt ((float)timeResult.TotalSeconds);
			
			// The returned ID is kept on the record so LJUIChallengeReward can remove this
			// notification when the reward is collected.
			GSingletonMono<LJUserManager>.Inst.fortuneCookie.strNotificationID = GSingletonMono<VELROBEXNotificationManager>.Inst.Add(string.Empty,
			                                                                                                                     string.Empty,
			                                                                                                                     Localization.Get( "flying_larva" ),
			                                                                                                                     strDynamicText,
			                                                                                                                     string.Empty,
			                                                                                                                     nSec);
			
			m_eState = E_STATE.Open;
		}
		
		
	}

	public int GetImmediateRewardUseDonut()
	{
		// Price is the remaining whole hours plus one. For example, 2 h 40 min costs 3 donuts, and
		// 15 min costs 1.
		return (CompleteTime - DateTime.Now).Hours + 1;
	}

	public void Reset()
	{
		
		imgChest.gameObject.SetActive(true);
		// Setting the deadline to now makes the hours-based price 1 while the slot is empty.
		CompleteTime = DateTime.Now;
		remainTime.SetActive(false);
		rewardBox.gameObject.SetActive (false);
		
		m_eState = E_STATE.Empty;
		
		btnItem.SetActive (false);
		goImmediateInfo.SetActive (false);
		openMessage.SetActive (false);
	}

	/// OK 버튼을 눌렀을 경우 이 이벤트가 실행되면
	void OnMessageBoxOKChallenge()
	{
		// donut - 보물 상자 종류에 따른 시간당 도넛 차감
		if( GSingletonMono<LJUserManager>.Inst.userInfo.nCash >= GSingletonMono<GUIManager>.Inst.Get<LJUIChallengeRewardItem>().GetImmediateRewardUseDonut() )
		{
			// Cash is checked again at confirm time, then the same hours-based price is deducted
			// before the menu switches.
			GSingletonMono<LJUserManager>.Inst.userInfo.nCash -= GSingletonMono<GUIManager>.Inst.Get<LJUIChallengeRewardItem>().GetImmediateRewardUseDonut();

			// 보물 상자 즉시 오픈
			GSingletonMono<GUIManager>.Inst.Get<LJUIMenu>().eMenu = LJUIMenu.E_MENU.ChallengeReward;

			// close
			GSingletonMono<GUIManager>.Inst.Get<LJUIMessageBox>().Show(false, E_SHOW_TYPE.Hide);
		}
		else
			GSingletonMono<GUIManager>.Inst.Get<LJUIMessageBox>().gameObject.SetActive(false);
	}
}
