/*
 * Drives the game end to end through GameRun script commands and checks what follows a run's end
 * or interruption: pause and resume, donut and ad revives, the chain of result panels, and how
 * best floor, total floor and gold are saved. Every test begins with ToPlay, which brings the
 * singleton-held stage into a running play scene. ToGameOver and WaitState then advance it to the
 * state a test needs. Checks read the live singletons directly and also match substrings in the
 * text dump from GameRun.Screen, so panel names and label texts must match it exactly.
 */
using UnityEngine;
using Xunit;

/// <summary>
/// What follows and interrupts a run: pause and continue, revive, the result panels, the saved records.
/// </summary>
public class ResultTests
{
	/// <summary>
	/// These accessors read Inst on every use rather than caching it.
	/// </summary>
	static LJStageManager Stage { get { return GSingletonMono<LJStageManager>.Inst; } }
	static LJUserManager User { get { return GSingletonMono<LJUserManager>.Inst; } }
	/// <summary>
	/// Fetches the panel of the given GUIBase type held by GUIManager.
	/// </summary>
	static T Panel<T>() where T : GUIBase { return GSingletonMono<GUIManager>.Inst.Get<T>(); }

	// From the lobby into a run that is playing; a returning player, so no tutorial talk takes the taps.
	static void ToPlay()
	{
		GameRun.ToLobby();
		GSingletonMono<LJTutorialManager>.Inst.currentID = 0;
		GameRun.Do("press LJUIMenu OnClickStart");
		GameRun.WaitScene("ScenePlay");
		// A run that has not reached Play within 30 seconds of half-second steps fails here.
		WaitState(LJStageManager.E_STATE.Play, 30f);
	}

	// Untapped, the character falls behind the rising camera and the run ends.
	static void ToGameOver()
	{
		WaitState(LJStageManager.E_STATE.GameOver, 120f);
	}

	/// <summary>
	/// Polls in half-second game steps until the stage reaches eState or the steps add up to
	/// maxSeconds, then asserts. A timeout therefore fails with the expected and actual state
	/// instead of hanging. For example, maxSeconds 30 allows at most 60 waits.
	/// </summary>
	static void WaitState(LJStageManager.E_STATE eState, float maxSeconds)
	{
		for(float t = 0f; t < maxSeconds && eState != Stage.state; t += 0.5f)
			GameRun.Do("wait 0.5");
		Assert.Equal(eState, Stage.state);
	}

	// One floor up: a tap, then the landing.
	static void ClimbOne()
	{
		GameRun.Do("tap", "wait 2.5");
		// Expecting floor 1 assumes the run started on floor 0, so this is called straight after
		// ToPlay.
		Assert.Equal(1, GSingletonMono<LJMap>.Inst.floorNow);
	}

	//=====================================//
	// What the player does
	//=====================================//
	[Fact]
	public void EscapePausesTheRunAndContinueCountsThreeTwoOne()
	{
		ToPlay();
		GameRun.Do("key Escape");
		Assert.Contains("LJUIPause", GameRun.Screen());
		// With timeScale at 0 the character must not move, which the position compared across a
		// one-second wait confirms.
		Assert.Equal(0f, Time.timeScale);
		Vector3 vPos = Stage.objChar.tmCache.localPosition;
		GameRun.Do("wait 1");
		Assert.Equal(vPos, Stage.objChar.tmCache.localPosition);

		GameRun.Do("press LJUIPause OnClickContinue");
		// The countdown shows 3 at once and 2 after 1.2 seconds while timeScale stays 0. By 3.4
		// seconds the count panel is gone and time runs again.
		Assert.Contains("uiLabelCount: 3", GameRun.Screen());
		GameRun.Do("wait 1.2");
		Assert.Contains("uiLabelCount: 2", GameRun.Screen());
		Assert.Equal(0f, Time.timeScale);
		GameRun.Do("wait 2.2");
		Assert.DoesNotContain("LJUIPauseCount", GameRun.Screen());
		Assert.Equal(1f, Time.timeScale);
		Assert.Equal(LJStageManager.E_STATE.Play, Stage.state);
	}

	[Fact]
	public void PauseButtonThenHomeGoesBackToTheLobby()
	{
		ToPlay();
		GameRun.Do("press LJUIIngame OnClickPause", "press LJUIPause OnClickHome");
		GameRun.WaitScene("SceneLobby");
		// Home must restore timeScale to 1, or the lobby would stay frozen from the pause.
		Assert.Equal(1f, Time.timeScale);
		GameRun.Do("wait 1");
		Assert.Contains("LJUIMenu", GameRun.Screen());
	}

	[Fact]
	public void DonutReviveSpendsDonutsAndJumpsOnFiveFloors()
	{
		ToPlay();
		ToGameOver();
		string screen = GameRun.Screen();
		Assert.Contains("LJUIRelay", screen);
		// The first revive costs 1 donut out of a balance of 5, and the balance shown as userDonut
		// is nCash.
		Assert.Contains("lbDonut: 1", screen);
		Assert.Contains("userDonut: 5", screen);

		GameRun.Do("press LJUIRelay OnClickDonutRelay", "wait 3");
		Assert.Equal(4, User.userInfo.nCash);
		Assert.Equal(LJStageManager.E_STATE.Play, Stage.state);
		Assert.Equal(LJObjChar.E_STATE.Moving, Stage.objChar.state);
		Assert.Equal(5, GSingletonMono<LJMap>.Inst.floorNow);

		// A second revive from higher up lands five floors above again.
		ToGameOver();
		screen = GameRun.Screen();
		// The second revive costs 2, taking nCash from 4 to 2.
		Assert.Contains("lbDonut: 2", screen);
		Assert.Contains("userDonut: 4", screen);
		int nFloor = GSingletonMono<LJMap>.Inst.floorNow;
		GameRun.Do("press LJUIRelay OnClickDonutRelay", "wait 3");
		Assert.Equal(2, User.userInfo.nCash);
		Assert.Equal(nFloor + 5, GSingletonMono<LJMap>.Inst.floorNow);
		Assert.Equal(LJObjChar.E_STATE.Moving, Stage.objChar.state);
	}

	[Fact]
	public void EachDonutReviveRaisesThePriceByTwo()
	{
		ToPlay();
		// With 20 donuts, three revives spend 1, 2 and 4, leaving 13, and the fourth price shown
		// is 6.
		User.userInfo.nCash = 20;
		for(int i = 0; i < 3; ++i)
		{
			ToGameOver();
			GameRun.Do("press LJUIRelay OnClickDonutRelay", "wait 3");
		}
		ToGameOver();
		Assert.Contains("lbDonut: 6", GameRun.Screen());
		Assert.Equal(20 - 1 - 2 - 4, User.userInfo.nCash);
	}

	[Fact]
	public void FreeReviveAfterTheAdIsOfferedOnce()
	{
		ToPlay();
		ToGameOver();
		Assert.True(Panel<LJUIRelay>().goFree.activeSelf);
		GameRun.Do("press LJUIRelay OnClickFreeRelay");
		Assert.DoesNotContain("LJUIRelay", GameRun.Screen());
		GameRun.Do("wait 1.5");
		Assert.Equal(LJStageManager.E_STATE.Play, Stage.state);
		// The ad revive spends no donuts, so nCash stays at 5.
		Assert.Equal(5, User.userInfo.nCash);

		ToGameOver();
		Assert.True(Panel<LJUIRelay>().isShow);
		// The free offer is used up, so its group is hidden and pressing its button reports it
		// disabled.
		Assert.False(Panel<LJUIRelay>().goFree.activeSelf);
		Assert.Contains("disabled", GameRun.Do("press LJUIRelay OnClickFreeRelay"));
	}

	[Fact]
	public void ResultPanelsFollowInOrder()
	{
		ToPlay();
		ClimbOne();
		ToGameOver();
		// These flags are set after game over but before the revive timer runs out, so every
		// optional result panel is pending when the chain starts.
		User.challenge.eChallengeState = LJUserManager.S_Challenge.E_ChallengeState.gain_fortunecookie;
		Stage.isGetRandomBox = true;
		User.rank.isChange = true;
		int nGold = User.userInfo.nGold;

		// The revive time runs out.
		GameRun.Do("wait 3.5");
		// The panels come in this order: new record, challenge complete, random box, rank change,
		// then the final result.
		Assert.Contains("LJUIResultNewRecord\n  label uiLabelFloor: 1", GameRun.Screen());
		GameRun.Do("press LJUIResultNewRecord OnClickTab");
		Assert.Contains("LJUIChallengeComplete", GameRun.Screen());
		Assert.Equal(LJUserManager.S_Challenge.E_ChallengeState.complete, User.challenge.eChallengeState);
		GameRun.Do("press LJUIChallengeComplete OnCLickTab");
		Assert.Contains("labelTap: Tap to open", GameRun.Screen());
		Assert.DoesNotContain("spriteRewardIcon", GameRun.Screen());
		GameRun.Do("press LJUIResultRandomBox OnCLickTab", "wait 1.5");
		Assert.Contains("labelCount: 100", GameRun.Screen());
		// Opening the box pays its 100 gold at once, before the result adds the run's gold.
		Assert.Equal(nGold + 100, User.userInfo.nGold);
		// The ad doubles it once: the Double button goes with its group.
		GameRun.Do("press LJUIResultRandomBox OnClickDouble", "wait 1.5");
		Assert.Contains("btnDouble is disabled", GameRun.Do("press LJUIResultRandomBox OnClickDouble"));
		Assert.Equal(nGold + 200, User.userInfo.nGold);
		GameRun.Do("press LJUIResultRandomBox OnCLickTab");
		Assert.Contains("LJUIResultRankChange", GameRun.Screen());
		GameRun.Do("press LJUIResultRankChange OnClickOk", "wait 2.5");
		string screen = GameRun.Screen();
		Assert.Contains("LJUIResult\n  label labelFloor: 1 F", screen);
		Assert.Contains("label labelGold: " + Stage.gold, screen);
		Assert.Equal(1, User.highScore.nFloor);
		Assert.Equal(1, User.totalScore.nFloor);
		// The run's gold is added when the result shows.
		Assert.Equal(nGold + 200 + Stage.gold, User.userInfo.nGold);
	}

	[Fact]
	public void BestFloorTotalAndGoldAreShownInTheLobbyAfterARestart()
	{
		ToPlay();
		ClimbOne();
		ToGameOver();
		// The expected gold is taken before the result panel adds Stage.gold.
		int nGold = User.userInfo.nGold + Stage.gold;
		GameRun.Do("wait 3.5", "press LJUIResultNewRecord OnClickTab", "wait 2.5", "press LJUIResult OnClickHome");
		GameRun.WaitScene("SceneLobby");
		GameRun.Do("wait 1", "quit");

		// A fresh boot shows that the lobby labels come from the saved records rather than from
		// memory.
		PlayerHost.Boot();
		GameRun.WaitScene("SceneLobby");
		GameRun.Do("wait 1");
		string screen = GameRun.Screen();
		Assert.Contains("uiLabelScore: 1\n", screen);
		Assert.Contains("uiLabelTotalScore: 1\n", screen);
		// Gold is shown with the N0 format, so large amounts carry group separators.
		Assert.Contains("uiLabelGold: " + nGold.ToString("N0"), screen);
	}

	[Fact]
	public void RetryStartsANewRun()
	{
		ToPlay();
		ToGameOver();
		GameRun.Do("wait 3.5");
		Assert.Contains("LJUIResult", GameRun.Screen());
		GameRun.Do("press LJUIResult OnClickReTry");
		Assert.DoesNotContain("LJUIResult", GameRun.Screen());
		// Retry passes through Ready before Play, and the floor starts again at 0.
		Assert.Equal(LJStageManager.E_STATE.Ready, Stage.state);
		WaitState(LJStageManager.E_STATE.Play, 30f);
		Assert.Equal(LJObjChar.E_STATE.Moving, Stage.objChar.state);
		Assert.Equal(0, GSingletonMono<LJMap>.Inst.floorNow);
	}

	//=====================================//
	// Rules
	//=====================================//
	[Fact]
	public void BestFloorIsKeptOnlyWhenHigherAndTotalsAreAdded()
	{
		ToPlay();
		// Records are seeded by hand and Show(true) is called with no run. Each call keeps the
		// higher best floor and adds floorNow to the total and Stage.gold to gold. Floor 3 keeps
		// best 7 and makes the total 13; floor 9 makes best 9 and the total 22; the gold rises by
		// 20 + 5.
		User.highScore.nFloor = 7;
		User.totalScore.nFloor = 10;
		int nGold = User.userInfo.nGold;

		GSingletonMono<LJMap>.Inst.floorNow = 3;
		Stage.gold = 20;
		Panel<LJUIResult>().Show(true);
		Assert.Equal(7, User.highScore.nFloor);
		Assert.Equal(13, User.totalScore.nFloor);
		Assert.Equal(nGold + 20, User.userInfo.nGold);

		GSingletonMono<LJMap>.Inst.floorNow = 9;
		Stage.gold = 5;
		Panel<LJUIResult>().Show(true);
		Assert.Equal(9, User.highScore.nFloor);
		Assert.Equal(22, User.totalScore.nFloor);
		Assert.Equal(nGold + 25, User.userInfo.nGold);
	}

	[Fact]
	public void RunEndShowsTheFirstPendingPanel()
	{
		ToPlay();
		LJUIRelay relay = Panel<LJUIRelay>();
		LJUIResult result = Panel<LJUIResult>();
		User.highScore.nFloor = 5;

		// Floor 5 only equals the best of 5, so it is no new record and the random box is the only
		// pending panel.
		GSingletonMono<LJMap>.Inst.floorNow = 5;
		Stage.isGetRandomBox = true;
		relay.ResultNext();
		Assert.Equal(LJUIResult.E_ResultState.OpenRandomBox, result.eResultState);

		User.challenge.eChallengeState = LJUserManager.S_Challenge.E_ChallengeState.gain_fortunecookie;
		// A pending challenge outranks the random box.
		relay.ResultNext();
		Assert.Equal(LJUIResult.E_ResultState.ChallengeComplete, result.eResultState);

		// Floor 6 beats 5, so the new record outranks both and only its panel is shown.
		GSingletonMono<LJMap>.Inst.floorNow = 6;
		relay.ResultNext();
		Assert.Equal(LJUIResult.E_ResultState.NewRecord, result.eResultState);
		Assert.True(Panel<LJUIResultNewRecord>().isShow);
		Assert.False(Panel<LJUIChallengeComplete>().isShow);
	}
}
