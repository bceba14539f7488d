/*
 * Drives the play scene. Start runs once to set defaults, initialize the stage from the user's
 * upgrade status and create the in-game panels. Update turns taps into jumps and turns Escape into
 * navigation: after game over Escape steps through the result screens, and at other times it
 * toggles pause. When the app comes back from the background, the pause panel is shown unless an
 * ad is showing or the game is over.
 */
using UnityEngine;

public class LJScenePlay : MonoBehaviour
{

	bool m_IsAutoJump = false;
	
	void Start ()
	{
		GSingletonMono<GGoogleAnalyticsManager>.Inst.Log("connect","Play");
		// The flag is set right after the first-time event is sent, so the event fires only while
		// the saved flag is still false.
		if(GSingletonMono<LJUserManager>.Inst.bFirstTimePlay == false)
		{
			GSingletonMono<GIgawManager>.Inst.firstTimeExperience("Play");
			GSingletonMono<LJUserManager>.Inst.bFirstTimePlay = true;
		}
		
		GSingletonMono<GUIManager>.Inst.resPath = "UI/Prefabs";
		
		// A selected character ID of zero means none was chosen, so the configured starting
		// character is used.
		if(GSingletonMono<LJUserManager>.Inst.userInfo.nSelCharID == 0)
		{
			GSingletonMono<LJUserManager>.Inst.userInfo.nSelCharID = LJConfig.INIT_CHARID;
		}
		
		// 스테이지 초기값 세팅
		GSingletonMono<LJStageManager>.Inst.Init(LJStatus.zero, GSingletonMono<LJUserManager>.Inst.GetUpgradeStatus());
		
		// 참여형 UI 생성
		GSingletonMono<GUIManager>.Inst.Get<LJUIRelay>().Show(false,GUIBase.E_SHOW_TYPE.Hide);
		GSingletonMono<GUIManager>.Inst.Get<LJUIShop>().Show(false,GUIBase.E_SHOW_TYPE.Hide);

		// 비참여형 UI 생성
		GSingletonMono<GUIManager>.Inst.Get<LJUIBuff>().Show(true,GUIBase.E_SHOW_TYPE.Hide);
		GSingletonMono<GUIManager>.Inst.Get<LJUIIngame>().Show(true,GUIBase.E_SHOW_TYPE.Hide);
		GSingletonMono<GUIManager>.Inst.Get<LJUIIngameRank>().Show(true,GUIBase.E_SHOW_TYPE.Hide);
		
		GSingletonMono<GIgawManager>.Inst.retention("stage_start");
	}


	void Update ()
	{
		if(GSingletonMono<LJTutorialManager>.Inst.play == false)
		{
			// F1 also reads the mouse position, so it jumps only while the pointer is inside the
			// camera's viewport.
			if(Input.GetKeyDown(KeyCode.F1) || Input.GetMouseButtonDown(0))
			{
				// Skips input that NGUI handled, so pressing a button does not also jump.
				if(GInputManager.IsCheckNGUIEvent() == false)
				{
					// Viewport coordinates run from 0 to 1 across the main camera's rect, so a
					// click at (1.2, 0.5) is dropped.
					Vector3 viewport = Camera.main.ScreenToViewportPoint(Input.mousePosition);
					if((0.0f <= viewport.x && 1.0f >= viewport.x) &&
						(0.0f <= viewport.y && 1.0f >= viewport.y))
					{
						GSingletonMono<LJStageManager>.Inst.Jump();
					}
				}
			}
		}

		if(Input.GetKeyDown(KeyCode.Escape))
		{
			// The topmost screen is handled first: an open shop is closed, then the relay screen
			// is advanced, then the current result step acts.
			if(GSingletonMono<LJStageManager>.Inst.state == LJStageManager.E_STATE.GameOver)
			{			
				if(GSingletonMono<GUIManager>.Inst.Get<LJUIShop>().isShow)
				{
					GSingletonMono<GUIManager>.Inst.Get<LJUIShop>().Show(false,GUIBase.E_SHOW_TYPE.Hide);
				}
				else if(GSingletonMono<GUIManager>.Inst.Get<LJUIRelay>().isShow)
				{
					GSingletonMono<GUIManager>.Inst.Get<LJUIRelay>().ResultNext();
				}
				else
				{
					switch(GSingletonMono<GUIManager>.Inst.Get<LJUIResult>().eResultState)
					{
					case LJUIResult.E_ResultState.ChallengeComplete:
						GSingletonMono<GUIManager>.Inst.Get<LJUIChallengeComplete>().OnCLickTab();
						break;
					case LJUIResult.E_ResultState.NewRecord:
						GSingletonMono<GUIManager>.Inst.Get<LJUIResultNewRecord>().OnClickTab();
						break;
					case LJUIResult.E_ResultState.OpenRandomBox:
						GSingletonMono<GUIManager>.Inst.Get<LJUIResultRandomBox>().OnCLickTab();
						break;
					case LJUIResult.E_ResultState.RankChange:
						GSingletonMono<GUIManager>.Inst.Get<LJUIResultRankChange>().OnClickOk();
						break;
					case LJUIResult.E_ResultState.Result:
						GSingletonMono<GUIManager>.Inst.Get<LJUIResult>().OnClickHome();
						break;
					}
				}
			}
			else
			{
				// Pressing Escape twice shows the pause panel and then hides it again.
				GSingletonMono<GUIManager>.Inst.Get<LJUIPause>().Show(!GSingletonMono<GUIManager>.Inst.Get<LJUIPause>().isShow,GUIBase.E_SHOW_TYPE.Hide);
			}		
		}
	}


	void OnApplicationPause( bool pause )
	{
		if(pause == false)
		{
			// Resuming from an ad also triggers this handler, so the pause panel is not forced
			// over the ad.
			if(GSingletonMono<LJAdsManager>.Inst.isShow)
			{
				return;
			}
			if(GSingletonMono<LJStageManager>.Inst.state != LJStageManager.E_STATE.GameOver)
			{
				GSingletonMono<GUIManager>.Inst.Get<LJUIPause>().Show(true,GUIBase.E_SHOW_TYPE.Hide);
			}
		}
	}

}
