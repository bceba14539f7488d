/*
 * Runs the end-of-run result screen and switches between it and four follow-up panels. Showing it
 * settles the run. It may pay the rival bonus, stores and reports a new high score, adds the floor
 * to the running total and the run's gold to the wallet, then restarts the intro tweens and spawns
 * the character. After the slowest tween ends, the labels count up from zero. Follow-up panels set
 * eResultState to move on, and the buttons either leave for the lobby or start a retry.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class LJUIResult : GUIBase 
{
	public enum E_ResultState
	{
		Result,
		NewRecord,
		RankChange,
		ChallengeComplete,
		OpenRandomBox,
		Total,
	}
	
	/// <summary>
	/// Indexed by E_ResultState, so the order in Awake must match the enum: this screen, new
	/// record, rank change, challenge complete, random box, giving Total entries.
	/// </summary>
	private List<GUIBase> m_listResult	= new List<GUIBase>();
	
	public UILabel	labelFloor;
	public UILabel	labelGold;
	public UILabel	labelDonut;
	public UILabel	labelRival;
	
	public Transform	tmLarva;

	public TweenScale	tweenScaleResultLabel;
	public TweenScale	tweenScaleLefStar;
	public TweenScale	tweenScaleRightStar;
	public TweenScale	tweenScaleCloud;
	public TweenScale	tweenScaleScoreBox;
	public TweenScale	tweenScaleItemBox;
	
	public TweenPosition tweenPositionRival;
	public TweenPosition tweenPositiongoChar;
	
	public GameObject	goRival;
	
	GSound			m_gSound;
	
	List<TweenScale>	m_listTweenScale = new List<TweenScale>();
	List<TweenPosition>	m_listTweenPosition = new List<TweenPosition>();
	
	/// <summary>
	/// Seconds until every intro tween has ended, taken as the largest duration plus delay in Show;
	/// UpdateLabel waits this long before counting.
	/// </summary>
	float				m_fLongCount;
	
	E_ResultState 			m_eResultState;
	LJObjCharacterUI		m_objCharUI;
	
	public E_ResultState eResultState
	{
		set 
		{
			m_eResultState = value;
			// Shows the selected panel and hides every other one. Choosing Result calls this
			// screen's own Show(true), and any other state calls its Show(false), which stops the
			// counting sound.
			for(int i = 0; i < (int)E_ResultState.Total; ++i)
			{
				if (i == (int)m_eResultState)
					m_listResult[i].Show(true, GUIBase.E_SHOW_TYPE.Hide);
				else
					m_listResult[i].Show(false, GUIBase.E_SHOW_TYPE.Hide);
			}
		}
		get { return m_eResultState; }
	}
	
	public override void Awake() 
	{
		base.Awake ();
		m_listResult.Add(this);
		m_listResult.Add(GSingletonMono<GUIManager>.Inst.Get<LJUIResultNewRecord>());
		m_listResult.Add(GSingletonMono<GUIManager>.Inst.Get<LJUIResultRankChange>());
		m_listResult.Add(GSingletonMono<GUIManager>.Inst.Get<LJUIChallengeComplete>());
		m_listResult.Add(GSingletonMono<GUIManager>.Inst.Get<LJUIResultRandomBox>());

		m_listTweenScale.Add(tweenScaleLefStar);
		m_listTweenScale.Add(tweenScaleRightStar);
		m_listTweenScale.Add(tweenScaleCloud);
		m_listTweenScale.Add(tweenScaleScoreBox);
		m_listTweenScale.Add(tweenScaleItemBox);
		m_listTweenScale.Add(tweenScaleResultLabel);
		
		m_listTweenPosition.Add(tweenPositiongoChar);
		m_listTweenPosition.Add(tweenPositionRival);
	}
	
	public override void Show(bool IsShow, E_SHOW_TYPE eType = E_SHOW_TYPE.Hide)
	{
		base.Show (IsShow, eType);
		if(IsShow)
		{
			if(GSingletonMono<LJStageManager>.Inst.rival)
			{
				int nFloorNow = GSingletonMono<LJMap>.Inst.floorNow;
				// nRivalRank is 1-based, hence the minus one. The bonus is paid only when the
				// floor reached is strictly above the rival's score, so a tie pays nothing.
				GFaceBookManager.User sUser = GSingletonMono<LJUserManager>.Inst.rank.listRank[GSingletonMono<LJUserManager>.Inst.rank.nRivalRank-1];
				if(nFloorNow > sUser.score)
				{
					goRival.SetActive(true);
					GSingletonMono<LJUserManager>.Inst.userInfo.nCash += LJConfig.RIVAL_REWARD_DONUT;
					labelRival.text = LJConfig.RIVAL_REWARD_DONUT.ToString();
				}
				else
				{
					goRival.SetActive(false);
				}
			}
			else 
			{
				goRival.SetActive(false);
			}
			
			// 신기록
			if(GSingletonMono<LJUserManager>.Inst.highScore.nFloor < GSingletonMono<LJMap>.Inst.floorNow )
			{
				// Only a floor above the stored best counts; the score is posted when connected,
				// and SetRank runs after the new best is stored.
				GSingletonMono<LJUserManager>.Inst.highScore.nFloor = GSingletonMono<LJMap>.Inst.floorNow;
				if(GSingletonMono<GFaceBookManager>.Inst.connected)
					GSingletonMono<GFaceBookManager>.Inst.PostScore(GSingletonMono<LJMap>.Inst.floorNow, null);
				GSingletonMono<LJUserManager>.Inst.SetRank();
				// Game Center
				if(GSingletonMono<VELROBEXGameServicesManager>.Inst.authenticated)
				{
					GSingletonMono<VELROBEXGameServicesManager>.Inst.ReportScoreWithGlobalID("MaxFloor", GSingletonMono<LJMap>.Inst.floorNow, OnReportScoresCB);
					GSingletonMono<LJAchievementsManager>.Inst.UpdateProgress(LJCSVAchievements.E_TYPE.MaxFloor, GSingletonMono<LJMap>.Inst.floorNow);
				}
			}

			// 층 누적기록
			GSingletonMono<LJUserManager>.Inst.totalScore.nFloor += GSingletonMono<LJMap>.Inst.floorNow;
			
			// IGAWORKS
			GSingletonMono<GIgawManager>.Inst.retention(_GetDeathFloorIGAWorksID(GSingletonMono<LJMap>.Inst.floorNow));
			_ResetTween();
			
			// Gold is added before the character is created, so if creation fails the reward is
			// still kept but the count-up is skipped.
			GSingletonMono<LJUserManager>.Inst.userInfo.nGold += GSingletonMono<LJStageManager>.Inst.gold;
			if(GSingletonMono<VELROBEXGameServicesManager>.Inst.authenticated)
				GSingletonMono<LJAchievementsManager>.Inst.UpdateProgress(LJCSVAchievements.E_TYPE.Coin_InGame, GSingletonMono<LJStageManager>.Inst.gold);
			
			
			labelFloor.text	= "0";
			labelGold.text	= "0";
			
			// Removes the previous showing's character before a new one is placed under tmLarva; a
			// null result returns early and leaves the labels at zero.
			LJObjCharacterUI.Destroy(m_objCharUI);
			
			m_objCharUI = LJObjCharacterUI.Create(GSingletonMono<LJUserManager>.Inst.userInfo.nSelCharID, tmLarva, LJObjCharacterUI.E_STATE.Result);
			if(null == m_objCharUI)
				return;
			
			m_fLongCount = 0f;
			// Example: a tween with delay 0.5 and duration 1 gives 1.5, so counting starts once
			// the slowest tween has finished.
			for(int i=0; i<m_listTweenScale.Count; ++i)
			{
				if(m_fLongCount < m_listTweenScale[i].duration+m_listTweenScale[i].delay)
					m_fLongCount = m_listTweenScale[i].duration+m_listTweenScale[i].delay;
			}
			
			for(int i=0; i<m_listTweenPosition.Count; ++i)
			{
				if(m_fLongCount < m_listTweenPosition[i].duration+m_listTweenPosition[i].delay)
					m_fLongCount = m_listTweenPosition[i].duration+m_listTweenPosition[i].delay;
			}
			
			StartCoroutine(UpdateLabel());
		}
		else
		{
			_ReleaseSound();
		}
	}
	
	void _ResetTween()
	{
		for(int i = 0; i < m_listTweenScale.Count; ++i)
		{
			m_listTweenScale[i].ResetToBeginning();
			m_listTweenScale[i].PlayForward();
		}
		
		// The fixed indices follow the order in Awake: 0 is the character tween and 1 is the rival
		// tween.
		m_listTweenPosition[0].ResetToBeginning();
		m_listTweenPosition[0].PlayForward();
		
		m_listTweenPosition[1].ResetToBeginning();
		m_listTweenPosition[1].PlayForward();
	}
	
	void _ChangeSceneLobby()
	{
		LJSceneLobby.g_menuState		= LJUIMenu.E_MENU.Total;
		LJSceneLoading.state			= LJSceneLoading.E_STATE.Temp;
		LJSceneLoading.scene			= "SceneLobby";
		GChangeScene.Run("SceneLoading", true);
	}
	
	void _ReleaseSound()
	{
		// Does nothing when no sound is held, and clears the field so that a later count-up adds a
		// fresh sound.
		if(null != m_gSound)
		{
			GSingletonMono<GSoundManager>.Inst.Remove(m_gSound);
			m_gSound = null;
		}
	}
	
	IEnumerator UpdateLabel()
	{
		yield return new WaitForSeconds(m_fLongCount);
		
		int nTargetFloor	= GSingletonMono<LJMap>.Inst.floorNow;
		int nTargetDonut	= GSingletonMono<LJStageManager>.Inst.cp;
		int nTargetGold		= GSingletonMono<LJStageManager>.Inst.gold;
		int nTargetRival	= LJConfig.RIVAL_REWARD_DONUT;
		float fTime			= 0f;
		float fMaxTime		= 1f;
		
		// 숫자 증가 효과음
		int nSoundCount		= 0;
		// A sound is added only when none is held, so sounds don't stack; it is removed when the
		// loop ends or the screen hides.
		if(null == m_gSound)
			m_gSound		= GSingletonMono<GSoundManager>.Inst.Add("Audio/SFX/sfx_score_counting", true, transform);
		
		while(fTime <= fMaxTime)
		{
			yield return null;
			fTime += Time.deltaTime;
			
			if(nSoundCount != (int)fTime)
				nSoundCount = (int)fTime;
			
			// Mathf.Lerp clamps t to 0..1, so the last pass after fTime passes 1 shows the exact
			// targets; a target of 120 shows 60 at fTime 0.5, and N0 rounds to a whole number.
			labelFloor.text	= Mathf.Lerp(0, nTargetFloor, fTime).ToString("N0") + " " + Localization.Get("floor");
			labelGold.text	= Mathf.Lerp(0, nTargetGold, fTime).ToString("N0");
			labelRival.text	= Mathf.Lerp(0, nTargetRival, fTime).ToString("N0");
		}
		_ReleaseSound();
	}
	
	public void OnClickHome()
	{
		_ChangeSceneLobby();
		Show(false);
	}
	
	public void OnClickBooster()
	{
		_ChangeSceneLobby();
		// Overwrites the Total value that _ChangeSceneLobby just stored, so the booster menu is
		// requested instead.
		LJSceneLobby.g_menuState = LJUIMenu.E_MENU.Booster;
		Show(false);
	}
	
	public void OnClickReTry()
	{
		// Resets the stage before showing the in-game panels, hides this screen, then rebuilds the
		// random box table and calls GGC.gc.
		GSingletonMono<LJStageManager>.Inst.Init();
		GSingletonMono<GUIManager>.Inst.Get<LJUIIngame>().Show(true);
		GSingletonMono<GUIManager>.Inst.Get<LJUIIngameRank>().Show(true);
		GSingletonMono<GIgawManager>.Inst.retention("retry");
		Show(false);
		GSingletonMono<LJStageManager>.Inst.MakeRandomBoxTable();
		GGC.gc();
	}
	
	public void OnReportScoresCB(bool _success, string _error)
	{
		// An error string wins over the success flag: it is logged and the success message is
		// skipped.
		if(!string.IsNullOrEmpty(_error) )
		{
			Debug.LogError(_error);
			return;
		}
		
		if(_success)
		{
			Debug.Log("Request to report score to leaderboard finished successfully");
		}
	}
	
	string _GetDeathFloorIGAWorksID(int nFloor)
	{
		string strRet = "stage_record_";
		// Rounds up to steps of 50: floors 1 to 50 give 50, 51 gives 100, and 1000 gives 1000.
		// Integer division truncates toward zero, so 0 also maps to 50, and anything above 1000
		// becomes 1000+.
		int nBucketFloor = 50 + ((nFloor-1)/50)*50;
		
		if(nFloor <= 1000)
			strRet += nBucketFloor.ToString();
		else
			strRet += "1000+";

		return strRet;
	}
}
