using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Xunit;
using E_ITEM = LJCSVItemObject.E_TYPE;
using E_BUFF = LJCSVUpgrade.E_TYPE;

/// <summary>
/// The run: start, ready, running, jumping, items, fever, obstacles and deaths, and the stage rules
/// under them (floor streaming, landing, item effects, buff timing).
/// </summary>
public class PlayTests
{
	static LJStageManager Stage { get { return LJStageManager.Inst; } }
	static LJObjChar Char { get { return LJStageManager.Inst.objChar; } }
	static LJMap Map { get { return LJMap.Inst; } }
	static LJBuffManager Buffs { get { return LJBuffManager.Inst; } }

	// Runs frames until the condition holds, for at most the given game time.
	static bool Until(Func<bool> cond, float seconds)
	{
		for(float t = 0f; t < seconds; t += 1f / 30f)
		{
			if(cond()) return true;
			PlayerHost.Command("wait 0.03");
		}
		return cond();
	}

	// Lobby, tutorial already done, start, and run until the character runs.
	static void StartRun()
	{
		GameRun.ToLobby();
		LJTutorialManager.Inst.currentID = 0;
		GameRun.Do("press LJUIMenu OnClickStart");
		GameRun.WaitScene("ScenePlay");
		Assert.True(Until(() => LJStageManager.E_STATE.Play == Stage.state, 20));
		Assert.Equal(LJObjChar.E_STATE.Moving, Char.state);
	}

	static bool Grounded()
	{
		return LJObjChar.E_STATE.Moving == Char.state && LJObjChar.E_JUMP.Total == Char.jump;
	}

	static int ItemID(E_ITEM eType)
	{
		return GSingleton<LJCSVManager>.Inst.itemObject.GetID(eType);
	}

	// An item of the stage tables put where the character stands, on its floor.
	static LJObjItem PutItem(E_ITEM eType)
	{
		return Map.CreateItem(ItemID(eType), Map.floorNow, Char.tmCache.localPosition + new Vector3(0f, 0.3f, 0f), Vector3.zero, false);
	}

	// An obstacle put where the character stands, built the way the map builds the stage's.
	static LJObjObstacle PutObstacle(int nID)
	{
		MethodInfo create = typeof(LJMap).GetMethod("_CreateObstacle", BindingFlags.NonPublic | BindingFlags.Instance);
		return (LJObjObstacle)create.Invoke(Map, new object[] { nID, Map.floorNow, Char.tmCache.localPosition, Vector3.zero });
	}

	static bool Shows(string text)
	{
		return GameRun.Screen().Contains(text);
	}

	//=====================================//
	// What the player does
	//=====================================//
	[Fact]
	public void StartShowsLoadingThenTheReadySequenceThenPlay()
	{
		GameRun.ToLobby();
		GameRun.Do("press LJUIMenu OnClickStart", "wait 1");
		Assert.Contains("LJUILoading", GameRun.Screen());
		GameRun.WaitScene("ScenePlay");

		// A new player's first lesson talks during the intro; its two lines take two taps.
		Assert.True(Until(() => LJTutorialManager.Inst.play, 5));
		GameRun.Do("tap", "wait 0.5", "tap", "wait 0.1");
		Assert.False(LJTutorialManager.Inst.play);

		Assert.True(Until(() => Shows("LJUITextReady"), 5));
		Assert.Equal(LJStageManager.E_STATE.Ready, Stage.state);
		Assert.Equal(LJObjChar.E_STATE.Ready, Char.state);

		Assert.True(Until(() => LJStageManager.E_STATE.Play == Stage.state, 5));
		Assert.DoesNotContain("LJUITextReady", GameRun.Screen());
		Assert.Equal(LJObjChar.E_STATE.Moving, Char.state);
	}

	[Fact]
	public void TheCharacterRunsBetweenTheWallsAndTurnsAtThem()
	{
		StartRun();

		float fMin = float.MaxValue, fMax = float.MinValue, fLast = Char.tmCache.localPosition.x, fDir = 0f;
		int nTurns = 0;
		for(int i = 0; i < 60; ++i)
		{
			PlayerHost.Command("wait 0.1");
			float x = Char.tmCache.localPosition.x;
			fMin = Mathf.Min(fMin, x);
			fMax = Mathf.Max(fMax, x);
			float fStep = x - fLast;
			if(0.01f < Mathf.Abs(fStep))
			{
				if(0f != fDir && Math.Sign(fStep) != fDir) ++nTurns;
				fDir = Math.Sign(fStep);
			}
			fLast = x;
		}

		// The walls stand at +-2.75 with their faces at +-2.5; the body is 0.4 wide.
		Assert.True(2 <= nTurns, "turns " + nTurns);
		Assert.InRange(fMax, 2.2f, 2.5f);
		Assert.InRange(fMin, -2.5f, -2.2f);
		Assert.Equal(0, Map.floorNow);
	}

	[Fact]
	public void ATapJumpsToTheNextFloorAndTheFloorCountRises()
	{
		StartRun();

		for(int nFloor = 1; nFloor <= 3; ++nFloor)
		{
			GameRun.Do("tap");
			Assert.Equal(LJObjChar.E_JUMP.Normal, Char.jump);
			Assert.True(Until(Grounded, 2));
			Assert.Equal(nFloor, Map.floorNow);
			// It stands on the ground of that floor.
			Assert.Equal(Map.FindGround(nFloor, Char.tmCache.localPosition), Map.objGroundNow);
			Assert.InRange(Char.tmCache.localPosition.y - Map.objGroundNow.tmCache.localPosition.y, 0f, 0.05f);
		}
		Assert.True(Until(() => Shows("labelFloor: 3"), 3));

		// A tap in the air does nothing.
		GameRun.Do("tap", "wait 0.1", "tap");
		Assert.True(Until(Grounded, 2));
		Assert.Equal(4, Map.floorNow);
	}

	[Fact]
	public void CoinsAndJellyFillTheFeverWhichBeginsAtSeventyFiveAndEnds()
	{
		StartRun();

		int nGold = Stage.gold, nFP = Stage.fp;
		PutItem(E_ITEM.Gold);
		Assert.True(Until(() => nGold + 1 == Stage.gold, 1));
		Assert.Equal(nFP + 1, Stage.fp);
		Assert.True(Until(() => Shows("labelGold: " + Stage.gold), 2));

		nGold = Stage.gold;
		nFP = Stage.fp;
		PutItem(E_ITEM.Jelly);
		Assert.True(Until(() => nFP + 5 == Stage.fp, 1));
		Assert.Equal(nGold, Stage.gold);

		// The coin that brings the points to 75 begins the fever: Giant for giant + fever time.
		Stage.fp = 74;
		PutItem(E_ITEM.Gold);
		Assert.True(Until(() => Buffs.HasBuff(E_BUFF.Giant), 1));
		Assert.Equal(75, Stage.fp);
		Assert.Equal(Stage.status.giantTime + Stage.status.feverTime, Buffs.GetBuff(E_BUFF.Giant).duration);
		Assert.Equal(LJFever.E_STATE.Begin, Char.fever.state);
		Assert.Equal(LJObjChar.E_MODEL.Hulk, Char.model);
		Assert.Contains("LJUITextFever", GameRun.Screen());

		// Points do not build during the fever.
		PutItem(E_ITEM.Jelly);
		GameRun.Do("wait 0.5");
		Assert.Equal(75, Stage.fp);

		Assert.True(Until(() => !Buffs.HasBuff(E_BUFF.Giant), 10));
		Assert.Equal(LJFever.E_STATE.End, Char.fever.state);
		Assert.Equal(LJObjChar.E_MODEL.Normal, Char.model);
		Assert.InRange(Stage.fp, 0, 4);
		Assert.True(Buffs.HasBuff(E_BUFF.Unbeatable));
	}

	[Fact]
	public void AGiftBoxFliesBetweenTheFloorsAndGivesABuff()
	{
		StartRun();
		GameRun.Do("tap");
		Assert.True(Until(Grounded, 2));

		LJObjItemGiftBox box = (LJObjItemGiftBox)PutItem(E_ITEM.GiftBox);
		// It comes up from five floors below (here floor 0) to the middle of its floor and the next,
		// where a jump meets it.
		Assert.True(Until(() => LJObjItemGiftBox.E_STATE.Moving == box.state, 2));
		Assert.Equal(Map.FindGroundPos(1, 0).y + 1.25f, box.tmCache.localPosition.y, 2);
		Assert.Contains(box, Map.hashFloor[1].listItem);

		box.tmCache.localPosition = Char.tmCache.localPosition + new Vector3(0f, 0.3f, 0f);
		E_BUFF[] arGift = { E_BUFF.Giant, E_BUFF.Magnet, E_BUFF.Shadow, E_BUFF.Shield, E_BUFF.ChangeItem, E_BUFF.Spring };
		Assert.True(Until(() => Array.Exists(arGift, Buffs.HasBuff), 1));
		Assert.DoesNotContain(box, Map.hashFloor[1].listItem);
		Assert.Contains("LJUIBuffItem", GameRun.Screen());
	}

	[Fact]
	public void TheGraveOnStageOnesFirstFloorShowsTheGhostAndGivesShadow()
	{
		StartRun();
		GameRun.Do("tap");
		Assert.True(Until(Grounded, 2));
		Assert.Equal(1, Map.floorNow);

		Assert.True(Until(() => Buffs.HasBuff(E_BUFF.Shadow), 3));
		Assert.Equal(Stage.status.shadowTime, Buffs.GetBuff(E_BUFF.Shadow).duration);
		Assert.Equal(LJObjChar.E_MODEL.Ghost, Char.model);
		string screen = GameRun.Screen();
		Assert.Contains("LJUITextGhost", screen);
		Assert.Contains("labelDesc: Ghost!", screen);
	}

	[Fact]
	public void ASpringMakesNormalJumpsClimbTwoFloors()
	{
		StartRun();

		PutItem(E_ITEM.Spring);
		Assert.True(Until(() => Buffs.HasBuff(E_BUFF.Spring), 1));
		Assert.Equal(Stage.status.springTime, Buffs.GetBuff(E_BUFF.Spring).leftTime, 0);
		Assert.True(Stage.goBalloon.activeSelf);

		GameRun.Do("tap");
		Assert.True(Until(Grounded, 2));
		Assert.Equal(LJConfig.JUMP_UP_FLOOR_NORMAL + Stage.status.jumpNormalFloor, Map.floorNow);
		Assert.Equal(2, Map.floorNow);
	}

	[Fact]
	public void ARandomBoxSlidesAcrossItsFloorAndIsTaken()
	{
		StartRun();

		LJObjItem box = PutItem(E_ITEM.RandomBox);
		GameRun.Do("wait 0.1");
		// It starts at one of the walls.
		Assert.InRange(Mathf.Abs(box.tmCache.localPosition.x), 2.4f, 2.6f);
		Assert.False(Stage.isGetRandomBox);

		Assert.True(Until(() => Stage.isGetRandomBox, 4));
		Assert.False(box.gameObject.activeSelf);
	}

	[Fact]
	public void SuperBoxesAndTheMegaJumpLandWhereLJConfigCountsSay()
	{
		StartRun();

		// Five points of super boxes make a super jump.
		Stage.sp = 4;
		int nFloor = Map.floorNow, nGold = Stage.gold;
		PutItem(E_ITEM.SuperBox);
		Assert.True(Until(() => LJObjChar.E_JUMP.Super == Char.jump, 1));
		// It pays its gold (coins met on the way add to it).
		Assert.True(Stage.gold >= nGold + Stage.status.jumpSuperGold);
		Assert.True(Until(Grounded, 3));
		Assert.Equal(nFloor + LJConfig.JUMP_UP_FLOOR_SUPER, Map.floorNow);
		Assert.Equal(0, Stage.sp);
		Assert.True(Buffs.HasBuff(E_BUFF.Unbeatable));

		// The mega jump box slides in from a wall; meeting it jumps twenty floors.
		nFloor = Map.floorNow;
		PutItem(E_ITEM.SSuperBox);
		Assert.True(Until(() => LJObjChar.E_JUMP.Star == Char.jump, 4));
		Assert.True(Until(Grounded, 5));
		Assert.Equal(nFloor + LJConfig.JUMP_UP_FLOOR_STAR, Map.floorNow);
		Assert.Equal(1f, Stage.timeScale);
	}

	[Fact]
	public void AnObstacleEndsTheRunAndAShieldSavesOneHit()
	{
		StartRun();

		Buffs.Add(E_BUFF.Shield, 10f);
		Assert.Equal(LJObjChar.E_MODEL.Ball, Char.model);

		// A plant: the shield takes the hit and leaves two seconds of unbeatable.
		PutObstacle(1);
		Assert.True(Until(() => !Buffs.HasBuff(E_BUFF.Shield), 1));
		Assert.True(Buffs.HasBuff(E_BUFF.Unbeatable));
		Assert.Equal(LJObjChar.E_MODEL.Normal, Char.model);
		Assert.NotEqual(LJObjChar.E_STATE.Death, Char.state);

		// Once that is over, the plant kills it on the next pass.
		Assert.True(Until(() => !Buffs.HasBuff(E_BUFF.Unbeatable), 3));
		Assert.True(Until(() => LJObjChar.E_STATE.Death == Char.state, 6));
		Assert.Contains(Char.deathType, new[] { LJObjChar.E_DEATH.CollisionLeft, LJObjChar.E_DEATH.CollisionRight });
		Assert.True(Until(() => LJStageManager.E_STATE.GameOver == Stage.state, 5));
	}

	[Fact]
	public void ARunnerTheCameraLeavesBehindFallsAndTheRunEnds()
	{
		StartRun();

		// The camera keeps scrolling up while the character runs on floor 0.
		float fCamera = Stage.mapCamera.tmCache.localPosition.y;
		GameRun.Do("wait 5");
		Assert.True(Stage.mapCamera.tmCache.localPosition.y > fCamera + 1f);

		Assert.True(Until(() => LJObjChar.E_STATE.Moving != Char.state, 40));
		Assert.Equal(LJObjChar.E_DEATH.FloorDrop, Char.deathType);
		Assert.True(Until(() => LJStageManager.E_STATE.GameOver == Stage.state, 10));
	}

	//=====================================//
	// Stage rules
	//=====================================//
	[Fact]
	public void FloorsAreBuiltAheadOfTheCameraAndDroppedBehindIt()
	{
		StartRun();

		// Floors are 2.5 apart; those within 11 of the camera are built, with the character's
		// ground on floor 0.
		float fCamera = Stage.mapCamera.tmCache.localPosition.y;
		int nTop = Mathf.FloorToInt((fCamera + LJConfig.LOAD_DISTANCE_FLOOR) / 2.5f);
		for(int i = 0; i <= nTop; ++i)
			Assert.True(Map.hashFloor.ContainsKey(i), "floor " + i);
		Assert.False(Map.hashFloor.ContainsKey(nTop + 1));
		Assert.Equal(Map.FindGround(0, Vector3.zero), Map.objGroundNow);
		Assert.Null(Map.FindGround(nTop + 1, Vector3.zero));

		// A floor far above is found from the stage tables (stages past the last repeat it).
		int nIndex;
		Vector3 vFar = Map.FindGroundPos(500, Vector3.zero, out nIndex);
		Assert.Equal(0, nIndex);
		Assert.Equal(1250f, vFar.y, 2);

		// After a mega jump the floors below the camera are gone and the new ones are built.
		Map.CreateItem(ItemID(E_ITEM.SSuperBox), 0, new Vector3(0f, 0.3f, 0f), Vector3.zero, false);
		Assert.True(Until(() => LJObjChar.E_JUMP.Star == Char.jump, 4));
		Assert.True(Until(Grounded, 5));
		GameRun.Do("wait 0.5");
		fCamera = Stage.mapCamera.tmCache.localPosition.y;
		List<int> listFloor = new List<int>(Map.hashFloor.Keys);
		listFloor.Sort();
		Assert.True(listFloor[0] * 2.5f > fCamera - 16f, "lowest floor " + listFloor[0]);
		Assert.False(Map.hashFloor.ContainsKey(0));
		Assert.True(listFloor[listFloor.Count - 1] * 2.5f > fCamera + LJConfig.LOAD_DISTANCE_FLOOR - 2.5f);
		Assert.Equal(Map.FindGround(Map.floorNow, Char.tmCache.localPosition), Map.objGroundNow);
	}

	[Fact]
	public void BuffsRunOutByTimeAndAFewLeaveUnbeatableTime()
	{
		StartRun();

		Assert.Equal(1f, Buffs.GetBuffValue(E_BUFF.MoveSpeed));
		Assert.Equal(E_BUFF.Total, Buffs.GetBuffType());
		Assert.Null(Buffs.GetBuff(E_BUFF.Magnet));

		Buffs.Add(E_BUFF.Magnet, 1f);
		LJBuff magnet = Buffs.GetBuff(E_BUFF.Magnet);
		GameRun.Do("wait 0.5");
		Assert.InRange(magnet.leftTime, 0.4f, 0.6f);
		// Adding it again gives its time back on the same buff.
		Buffs.Add(E_BUFF.Magnet, 1f);
		Assert.Same(magnet, Buffs.GetBuff(E_BUFF.Magnet));
		Assert.Equal(1f, magnet.leftTime);
		GameRun.Do("wait 1.1");
		Assert.False(Buffs.HasBuff(E_BUFF.Magnet));
		Assert.Equal(0f, magnet.leftTime);
		Assert.False(Buffs.HasBuff(E_BUFF.Unbeatable));

		// Shield makes the ball; when it runs out the character is unbeatable for a while.
		Buffs.Add(E_BUFF.Shield, 1f);
		Assert.Equal(E_BUFF.Shield, Buffs.GetBuffType());
		Assert.Equal(LJObjChar.E_MODEL.Ball, Char.model);
		GameRun.Do("wait 1.1");
		Assert.Equal(LJObjChar.E_MODEL.Normal, Char.model);
		Assert.Equal(LJConfig.TIME_UNBEATABLE_SHIELD, Buffs.GetBuff(E_BUFF.Unbeatable).duration);
		Assert.True(0f < Char.unbeatableTime);
		Assert.True(Until(() => !Buffs.HasBuff(E_BUFF.Unbeatable), 2.5f));
		Assert.Equal(0f, Char.unbeatableTime);

		// Taken away (a shield that took a hit) it leaves nothing.
		Buffs.Add(E_BUFF.Shadow, 5f);
		Assert.Equal(LJObjChar.E_MODEL.Ghost, Char.model);
		Buffs.Remove(E_BUFF.Shadow);
		Assert.False(Buffs.HasBuff(E_BUFF.Unbeatable));
		Assert.Equal(LJObjChar.E_MODEL.Normal, Char.model);
	}

	[Fact]
	public void AHitOnAMoverPopsTheCharacterOffTheScreenAndEndsTheRun()
	{
		StartRun();
		GameRun.Do("tap");
		Assert.True(Until(Grounded, 2));

		PutObstacle(2);
		Assert.True(Until(() => LJObjChar.E_STATE.Death == Char.state, 1));
		Assert.Equal(LJObjChar.E_DEATH.Normal, Char.deathType);
		Assert.False(Stage.mapCamera.enabled);
		// It pops up, then falls until it is out of sight below the camera.
		float fY = Char.tmCache.localPosition.y;
		GameRun.Do("wait 1");
		Assert.True(Char.tmCache.localPosition.y > fY);
		Assert.True(Until(() => LJStageManager.E_STATE.GameOver == Stage.state, 15));
		Assert.True(Stage.mapCamera.tmCache.localPosition.y - Char.tmCache.localPosition.y > Char.destroyDistance - 1f);
	}

	//=====================================//
	// Fever steps and bar, drops, the moved map, obstacles
	//=====================================//
	[Fact]
	public void FeverStepsRunEnabledGiveTheTimeBackAndTheBarShowsPointsAfter()
	{
		StartRun();
		LJUIIngame ingame = GSingletonMono<GUIManager>.Inst.Get<LJUIIngame>();

		// The growing steps run with the component on and time stopped.
		Stage.fp = 74;
		PutItem(E_ITEM.Gold);
		Assert.True(Until(() => Buffs.HasBuff(E_BUFF.Giant), 1));
		Assert.True(Char.fever.enabled);
		Assert.Equal(0f, Time.timeScale);

		// After the fever the points show on the bar again.
		Assert.True(Until(() => !Buffs.HasBuff(E_BUFF.Giant), 12));
		GameRun.Do("wait 2");
		PutItem(E_ITEM.Jelly);
		Assert.True(Until(() => Mathf.Approximately(ingame.progressFever.value, 5f / 75f), 1));

		// Ended during the growing steps (a death removes every buff), it shrinks back and time runs.
		Vector3 vScale = Char.tmCache.localScale;
		Stage.fp = 74;
		PutItem(E_ITEM.Gold);
		Assert.True(Until(() => Buffs.HasBuff(E_BUFF.Giant), 1));
		Buffs.Remove(E_BUFF.Giant);
		GameRun.Do("wait 2");
		Assert.Equal(1f, Time.timeScale);
		Assert.Equal(vScale.x, Char.tmCache.localScale.x, 3);

		// The character put away during a step leaves time running.
		Stage.fp = 74;
		PutItem(E_ITEM.Gold);
		Assert.True(Until(() => Buffs.HasBuff(E_BUFF.Giant), 1));
		Char.gameObject.SetActive(false);
		Assert.Equal(1f, Time.timeScale);
	}

	[Fact]
	public void AFeverWithNoGroundCopyKeepsTheGroundAndCopiesTheWalls()
	{
		StartRun();
		LJCSVGround grounds = GSingleton<LJCSVManager>.Inst.ground;
		int nFeverID = grounds.feverID;
		LJObjMapGround ground = Map.objGroundNow;
		// A ground table with no fever row.
		grounds.feverID = 0;
		try
		{
			Buffs.Add(E_BUFF.Giant, 5f);
			GameRun.Do("wait 0.1");
			Assert.Same(ground, Map.objGroundNow);
			Assert.Contains(Map.hashFloor[Map.floorNow].listWall, w => null != w.objWall);
		}
		finally
		{
			grounds.feverID = nFeverID;
		}
	}

	[Fact]
	public void ADropWithTheFloorWithinAStepLandsOnIt()
	{
		StartRun();
		GameRun.Do("tap");
		Assert.True(Until(Grounded, 2));
		LJObjMapGround ground = Map.objGroundNow;

		// A drop that begins a little above floor 1 reaches it within its first steps.
		Char.tmCache.localPosition += new Vector3(0f, 0.026f, 0f);
		Char.state = LJObjChar.E_STATE.Drop;
		Assert.True(Until(() => LJObjChar.E_STATE.Moving == Char.state, 1));
		Assert.Same(ground, Map.objGroundNow);
		Assert.Equal(1, Map.floorNow);
		Assert.InRange(Char.tmCache.localPosition.y - ground.tmCache.localPosition.y, 0f, 0.05f);
	}

	[Fact]
	public void ARandomBoxOnAMovedMapStartsAtItsWall()
	{
		StartRun();
		Map.tmCache.position = new Vector3(1f, 0f, 0f);

		LJObjItem box = PutItem(E_ITEM.RandomBox);
		GameRun.Do("wait 0.1");
		Assert.InRange(Mathf.Abs(box.tmCache.localPosition.x), 2.4f, 2.6f);
	}

	// An obstacle made out of the character's way, with its data set before it is switched on.
	static LJObjObstacle PutObstacleAside(int nID, Action<LJObjObstacle> setData)
	{
		LJObjObstacle obstacle = PutObstacle(nID);
		obstacle.gameObject.SetActive(false);
		obstacle.tmCache.localPosition += new Vector3(0f, 0f, 5f);
		setData(obstacle);
		obstacle.gameObject.SetActive(true);
		return obstacle;
	}

	[Fact]
	public void MoversPatrolSpinAtAStandingWaypointAndAnAlertBegunInStoppedTimeEnds()
	{
		StartRun();

		// The mover walks its first waypoint, three to the right at 1.5 a second.
		LJObjObstacle mover = PutObstacleAside(2, o => { });
		float fX = mover.tmCache.localPosition.x;
		GameRun.Do("wait 1");
		Assert.Equal(fX + 1.5f, mover.tmCache.localPosition.x, 1);

		// A waypoint of speed zero spins at its own rate: 90 degrees a second.
		LJCSVMovePattern.S_WayPoint stPoint = new LJCSVMovePattern.S_WayPoint();
		stPoint.vRotate = new Vector3(0f, 0f, 90f);
		LJCSVMovePattern.S_Data stSpin = new LJCSVMovePattern.S_Data();
		stSpin.eType = LJCSVMovePattern.E_TYPE.Loop;
		stSpin.stWayPoint = new[] { stPoint };
		LJObjObstacle spinner = PutObstacleAside(2, o => o.dataMovePattern = stSpin);
		GameRun.Do("wait 0.5");
		Assert.Equal(45f, spinner.tmCache.localRotation.eulerAngles.z, 0);

		// An alert begun while the stage time is stopped ends once it runs again.
		FieldInfo alert = typeof(LJObjObstacle).GetField("m_stParticle", BindingFlags.NonPublic | BindingFlags.Instance);
		Stage.timeScale = 0f;
		LJObjObstacle plant = PutObstacleAside(1, o => o.dataAlert = GSingleton<LJCSVManager>.Inst.alert.GetData(1));
		GameRun.Do("wait 0.1");
		Stage.timeScale = 1f;
		Assert.NotNull(alert.GetValue(plant));
		Assert.True(Until(() => null == alert.GetValue(plant), 2));
	}
}
