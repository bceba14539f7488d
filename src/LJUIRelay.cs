/*
 * Runs the revive offer, which has a countdown bar, a free revive paid for by watching an ad, and
 * a donut revive whose price grows with each donut revive. When the countdown runs out, ResultNext
 * hides the panel and chooses the state LJUIResult gets. Counters on LJStageManager carry state
 * between offers: cashRelayUseCount sets the donut price, relayUseCount counts every revive and
 * picks the character image, and usedFreeRevive hides the free option once used.
 */
using UnityEngine;

public class LJUIRelay : GUIBase
{
	public		UIGrid											uiRelayGrid;
	public		GameObject										goFree;
	public		GameObject										goDonut;

	public		UIButton										btnFree;
	public		UIButton										btnDonut;

	public		UILabel											lbDonut;
	public		UIProgressBar									pbRelay;


	public		UISprite 										uiCharacter;
	public		UILabel 										userDonut;

	/// <summary>
	/// Seconds left before the offer expires, counted down in Update; Show and RefreshBtn reset it
	/// to LJConfig.RELAY_ABLE_TIME_MAX.
	/// </summary>
	private float					m_fRelayAbleTime;
	/// <summary>
	/// Last cash value written to userDonut; starting at -1 makes the first Update write the label.
	/// </summary>
	private int						m_nCash						= -1;
	public float fRelayAbleTime
	{
		set { m_fRelayAbleTime = value; }
	}


	// Base Method =========================================
	public override void Show(bool IsShow, E_SHOW_TYPE eType = E_SHOW_TYPE.Hide)
	{
		base.Show(IsShow, eType);

		if(IsShow == true)
		{
			m_fRelayAbleTime = LJConfig.RELAY_ABLE_TIME_MAX;


			// 무료 부활 횟수 사용 안했을때.. 보여준다..
			if(GSingletonMono<LJStageManager>.Inst.usedFreeRevive == false)
			{
				goFree.SetActive(true);
			}
			else
			{
				goFree.SetActive(false);
			}

			// Donut price is 1 for the first donut revive, then twice the number already bought,
			// e.g. counts 0, 1, 2, 3 cost 1, 2, 4, 6. OnClickDonutRelay and RefreshBtn use the
			// same formula, so all three must stay in step.
			int nNeedDonut = GSingletonMono<LJStageManager>.Inst.cashRelayUseCount == 0 ? 1 : GSingletonMono<LJStageManager>.Inst.cashRelayUseCount * 2;
			if(GSingletonMono<LJUserManager>.Inst.userInfo.nCash < nNeedDonut)
			{
				btnDonut.state = UIButtonColor.State.Disabled;
				btnDonut.GetComponent<BoxCollider>().enabled = false;
			}
			else
			{
				btnDonut.state = UIButtonColor.State.Normal;
				btnDonut.GetComponent<BoxCollider>().enabled = true;
			}

			// Repositions after goFree may have been hidden, so the remaining buttons are laid out
			// again.
			uiRelayGrid.Reposition();

			// Same price as nNeedDonut; the value is always a whole number, so CeilToInt does not
			// change it.
			float fPrice		= GSingletonMono<LJStageManager>.Inst.cashRelayUseCount == 0 ? 1 : 1 * (GSingletonMono<LJStageManager>.Inst.cashRelayUseCount * 2);
			int nPrice		= Mathf.CeilToInt(fPrice);
			lbDonut.text	= nPrice.ToString();


			// relayUseCount counts free and donut revives together; counts 0 and 1 each pick their
			// own image, and 2 or more share the third.
			if(GSingletonMono<LJStageManager>.Inst.relayUseCount == 0)
			{
				uiCharacter.spriteName 	= "img_again1";
			}
			else if(GSingletonMono<LJStageManager>.Inst.relayUseCount == 1)
			{
				uiCharacter.spriteName	= "img_again2";
			}
			else
			{
				uiCharacter.spriteName	= "img_again3";
			}
		}
	}


	private void Update()
	{
		// The countdown pauses while the shop or a message box is open, so the player is not timed
		// out while buying donuts.
		if(GSingletonMono<GUIManager>.Inst.Get<LJUIShop>().isShow ||
		   GSingletonMono<GUIManager>.Inst.Get<LJUIMessageBox>().isShow)
			return;

		if(m_fRelayAbleTime > 0.0f)
		{
			// Elapsed time is scaled by the stage's timeScale, and pbRelay shows the remaining
			// fraction, e.g. 3 of 10 seconds left gives 0.3.
			m_fRelayAbleTime -= Time.deltaTime * GSingletonMono<LJStageManager>.Inst.timeScale; 
			pbRelay.value = m_fRelayAbleTime / LJConfig.RELAY_ABLE_TIME_MAX;

			if(m_nCash != GSingletonMono<LJUserManager>.Inst.userInfo.nCash)
			{
				m_nCash = GSingletonMono<LJUserManager>.Inst.userInfo.nCash;
				userDonut.text = m_nCash.ToString("N0");
			}
		}
		else
		{
			// When time runs out the offer lapses and the result state is chosen.
			ResultNext();
		}
	}

	public void ResultNext()
	{
		Show(false);

		// Checks run in priority order and only the first match is used: a new best floor, then a
		// pending challenge reward, then a random box, else the plain result.
		if(GSingletonMono<LJMap>.Inst.floorNow > GSingletonMono<LJUserManager>.Inst.highScore.nFloor)
		{
			// 최고기록을 경신 했습니다!
			GSingletonMono<GUIManager>.Inst.Get<LJUIResult>().eResultState = LJUIResult.E_ResultState.NewRecord;
		}
		else if(GSingletonMono<LJUserManager>.Inst.challenge.eChallengeState == LJUserManager.S_Challenge.E_ChallengeState.gain_fortunecookie)
		{
			// 먼저 과자 조각을 받으세요~!!! 
			GSingletonMono<GUIManager>.Inst.Get<LJUIResult>().eResultState = LJUIResult.E_ResultState.ChallengeComplete;
		}
		else if(GSingletonMono<LJStageManager>.Inst.isGetRandomBox == true)
		{
			// [튜토리얼]포춘쿠키 조각을 획득했습니다!
			GSingletonMono<GUIManager>.Inst.Get<LJUIResult>().eResultState = LJUIResult.E_ResultState.OpenRandomBox;
		}
		else
		{
			GSingletonMono<GUIManager>.Inst.Get<LJUIResult>().eResultState = LJUIResult.E_ResultState.Result;
		}
	}



	// Callback Method =====================================
	public void OnClickDonutRelay()
	{
		// The price is taken from the count before it is incremented, e.g. the third donut revive
		// costs 4 and raises the count to 3. No balance check is made here; Show and RefreshBtn
		// disable the button when cash is below this price.
		int nMinDonut = GSingletonMono<LJStageManager>.Inst.cashRelayUseCount == 0 ? 1 : (2 * GSingletonMono<LJStageManager>.Inst.cashRelayUseCount);
		GSingletonMono<LJUserManager>.Inst.userInfo.nCash -= nMinDonut;	

		// 도넛으로 부활을 했을 경우 부활 횟수를 증가 해준다..
		GSingletonMono<LJStageManager>.Inst.cashRelayUseCount++;

		GSingletonMono<LJStageManager>.Inst.relayUseCount++;
		// Unlike the free revive, the donut revive sets the Revive state at once.
		GSingletonMono<LJStageManager>.Inst.state = LJStageManager.E_STATE.Revive;
		
		// 1 ~ 10번 강제 저장
		if(GSingletonMono<LJStageManager>.Inst.relayUseCount <= LJConfig.MAX_IGAWORKS_RELAY_COUNT)
		{
			// 이어하기
			GSingletonMono<GIgawManager>.Inst.retention(string.Format("dou_re_{0}", GSingletonMono<LJStageManager>.Inst.relayUseCount));
		}

		GSingletonMono<GUIManager>.Inst.Get<LJUIRelay>().Show(false);
	}
	
	public void OnClickFreeRelay()
	{
		if(GNetworkUtil.getConnectivityStatus() == GNetworkUtil.E_STATUS.None)
		{
			GSingletonMono<GUIManager>.Inst.Get<LJUIMessageBox>().type = LJUIMessageBox.E_TYPE.OK;
			GSingletonMono<GUIManager>.Inst.Get<LJUIMessageBox>().uiLabelSubjects.text = Localization.Get("messagebox");
			GSingletonMono<GUIManager>.Inst.Get<LJUIMessageBox>().uiLabelContents.text = Localization.Get("network_disconnect");
			GSingletonMono<GUIManager>.Inst.Get<LJUIMessageBox>().Show(true);

			return;
		}

		if(GSingletonMono<LJAdsManager>.Inst.IsReady() == false)
		{
			GSingletonMono<GUIManager>.Inst.Get<LJUIMessageBox>().type = LJUIMessageBox.E_TYPE.OK;
			GSingletonMono<GUIManager>.Inst.Get<LJUIMessageBox>().uiLabelSubjects.text = Localization.Get("messagebox");
			GSingletonMono<GUIManager>.Inst.Get<LJUIMessageBox>().uiLabelContents.text = Localization.Get("no_ad");
			GSingletonMono<GUIManager>.Inst.Get<LJUIMessageBox>().Show(true);

			return;
		}

		// Disabling this component stops Update, so the countdown cannot expire while the ad
		// plays; OnAdsMovieCB enables it again.
		enabled = false;

		GSingletonMono<LJAdsManager>.Inst.Show(0, OnAdsMovieCB);
	}

	public void RefreshBtn()
	{
		if(isShow == false)
			return;

		// 도넛으로 부활
		int nNeedDonut = GSingletonMono<LJStageManager>.Inst.cashRelayUseCount == 0 ? 1 : GSingletonMono<LJStageManager>.Inst.cashRelayUseCount * 2;
		// Only turns the donut button on, and restarts the countdown when it does; if the price is
		// still out of reach the button is left as it was.
		if(GSingletonMono<LJUserManager>.Inst.userInfo.nCash >= nNeedDonut)
		{
			m_fRelayAbleTime	= LJConfig.RELAY_ABLE_TIME_MAX;
			btnDonut.enabled	= true;
			btnDonut.GetComponent<BoxCollider>().enabled = true;
			btnDonut.state		= UIButtonColor.State.Normal;
		}
	}

	private void OnAdsMovieCB(bool error, int nRewardQty)
	{
		enabled = true;

		// On an ad error the panel stays open and the countdown resumes from where it stopped.
		if(error == true)
		{
			return;
		}

		GSingletonMono<GUIManager>.Inst.Get<LJUIRelay>().Show(false);	// 부활창 닫기...

		// 무료 부활 횟수 체크...
		GSingletonMono<LJStageManager>.Inst.relayUseCount ++;
		GSingletonMono<LJStageManager>.Inst.usedFreeRevive = true;

		// Revive is called by name after LJConfig.RELAY_DELAY_TIME seconds, so renaming it breaks
		// this call without a compile error.
		Invoke("Revive", LJConfig.RELAY_DELAY_TIME);
	}

	public void OnClickDonut()
	{
		GSingletonMono<GUIManager>.Inst.Get<LJUIShop>().nCurrentShop = 3;
		GSingletonMono<GUIManager>.Inst.Get<LJUIShop>().Show(true);
	}

	private void Revive()
	{
		GSingletonMono<LJStageManager>.Inst.state = LJStageManager.E_STATE.Revive;
	}
}
