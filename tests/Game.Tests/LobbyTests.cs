/*
 * Drives the lobby through GameRun's text commands and reads the result back from its screen dump,
 * where each panel is a header line with indented lines under it. It also checks LJUserManager's
 * state directly through the U and CSV singletons. Buttons are pressed by component and method
 * name, and game time is waited out so that animations and saves finish. Restart quits and boots
 * again on the same save, which shows what persists. Tests that change shared CSV rows put them
 * back in a finally block.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>
/// The lobby's panels, driven as the Player drives them, then the rules they rest on: LJUserManager's data
/// through LJStorage and a restart, Release, prices and locks.
/// </summary>
public class LobbyTests
{
	/// <summary>
	/// Inst is read through a property on every use, so a value read after Restart comes from the
	/// singleton as it is then, not from a reference kept from before.
	/// </summary>
	static LJUserManager U { get { return GSingletonMono<LJUserManager>.Inst; } }
	static LJCSVManager CSV { get { return GSingleton<LJCSVManager>.Inst; } }

	static string Scene() { return UnityEngine.SceneManagement.SceneManager.GetActiveScene().name; }

	// Frame by frame, so a scene that passes within one "wait" is still seen.
	static void StepTo(string scene)
	{
		// Steps at most 900 times 0.034 s, about 30.6 s of game time, and stops as soon as the
		// scene matches; if it never does, the Assert fails.
		for(int i = 0; i < 900 && scene != Scene(); ++i) { GameRun.Do("wait 0.034"); }
		Assert.Equal(scene, Scene());
	}

	// LJStorage saves within 0.1 s; then the game starts again on the same save and runs into the lobby.
	static void Restart()
	{
		// The half-second wait covers LJStorage's save before quit; the extra second after the
		// lobby loads lets its panels fill in before they are read.
		GameRun.Do("wait 0.5", "quit");
		PlayerHost.Boot();
		GameRun.WaitScene("SceneLobby");
		GameRun.Do("wait 1");
	}

	// One panel's block of the screen: its line and the indented lines under it.
	static string Panel(string name)
	{
		string[] lines = GameRun.Screen().Split('\n');
		// The header must match a whole line exactly, so "LJUITimeReward" does not find
		// "LJUITimeRewardItem".
		int i = Array.IndexOf(lines, name);
		Assert.True(0 <= i, name + " is not shown");
		string block = string.Empty;
		// The block ends at the first line without two leading spaces; each kept line is trimmed
		// and ends in \n, so a panel with nothing under it gives an empty string.
		for(++i; i < lines.Length && lines[i].StartsWith("  "); ++i) { block += lines[i].Trim() + "\n"; }
		return block;
	}

	static string Printed(params string[] commands)
	{
		// Console.Out is put back in finally, so a failing command cannot leave later tests
		// writing into this StringWriter; the result is everything printed while the commands ran.
		TextWriter old = Console.Out;
		StringWriter sw = new StringWriter();
		Console.SetOut(sw);
		try { GameRun.Do(commands); }
		finally { Console.SetOut(old); }
		return sw.ToString();
	}

	//=====================================//
	// What the player does
	//=====================================//
	[Fact]
	public void LobbyShowsTheSavedFloorsGoldAndDonuts()
	{
		GameRun.ToLobby();
		U.highScore.nFloor = 42;
		U.totalScore.nFloor = 1234;
		U.userInfo.nGold = 2500;
		Restart();

		// Values over 999 get a thousands comma, so 1234 reads 1,234; the 5 donuts are what a
		// fresh save holds.
		Assert.Equal("label uiLabelScore: 42\nlabel uiLabelTotalScore: 1,234\n", Panel("LJUIBestScore"));
		Assert.Equal("label uiLabelGold: 2,500\nlabel uiLabelCash: 5\n", Panel("LJUIState"));
	}

	[Fact]
	public void ChoosingACharacterAndBuyingItCostsItsPriceAndIsKept()
	{
		GameRun.ToLobby();
		// The picker opens on the selected character: Red on a fresh save.
		GameRun.Do("press LJUIMenu OnClickCharacter", "wait 1");
		Assert.Contains("sprite listGoButton[2]: selected\nlabel labelName: Red", Panel("LJUICharacter"));
		// Pink costs 10 donuts, more than the 5 held: its buy button is off.
		GameRun.Do("press UICenterOnClick:4 OnClick", "wait 0.2");
		Assert.Contains("labelName: Pink", Panel("LJUICharacter"));
		Assert.Contains("button uiButtonBuy (disabled)", Panel("LJUICharacter"));

		// Yellow costs 500 gold: bought, then chosen by a tap on it.
		GameRun.Do("press UICenterOnClick:1 OnClick", "wait 0.2", "press LJUICharacter OnClickBuy", "wait 0.1");
		Assert.Contains("button listGoButton[1]", Panel("LJUICharacter"));
		// Buying alone does not choose Yellow: gold falls from 1000 to 500, and this tap is what
		// selects it, which the restart later shows as nSelCharID 1.
		GameRun.Do("press LJUICharacterItem:1 OnClickCharacter", "wait 0.1");
		Assert.Contains("sprite listGoButton[2]: selected", Panel("LJUICharacter"));
		Assert.Contains("uiLabelGold: 500", Panel("LJUIState"));
		// Left on Pink, closed and opened again, it is back on Yellow.
		GameRun.Do("press UICenterOnClick:4 OnClick", "wait 0.2", "press LJUICharacter OnclickClose", "wait 0.2", "press LJUIMenu OnClickCharacter", "wait 1");
		Assert.Contains("sprite listGoButton[2]: selected\nlabel labelName: Yellow", Panel("LJUICharacter"));

		Restart();
		Assert.Equal(1, U.userInfo.nSelCharID);
		Assert.True(U.HasCharacter(1));
		Assert.Equal(500, U.userInfo.nGold);
	}

	[Fact]
	public void BuyingABoosterTakesItsGoldAndAddsOne()
	{
		GameRun.ToLobby();
		GameRun.Do("press LJUIMenu OnClickBooster", "wait 0.2", "press LJUIBoosterItem:1 OnClickBuy", "wait 0.1");

		// The first booster costs 500 gold here, so 1000 becomes 500 and the row's owned count
		// reads 1.
		Assert.Contains("labelValue: 보유량: 1개", Panel("LJUIBoosterItem:1"));
		Assert.Equal(1, U.GetItemAmount(1));
		Assert.Contains("uiLabelGold: 500", Panel("LJUIState"));
	}

	[Fact]
	public void AnUpgradeRaisesTheLevelForItsPriceAndALockedOrMaxedRowRefuses()
	{
		GameRun.ToLobby();
		GameRun.Do("press LJUIMenu OnClickBooster", "wait 0.2", "press LJUIUpgradeItem:1 OnClickUpgrade", "wait 0.1");
		// The first Magnet level costs 100 gold, taking 1000 to 900, and the row's next price
		// becomes 200.
		Assert.Equal(1, U.GetUpgradeLevel(LJCSVUpgrade.E_TYPE.Magnet));
		Assert.Contains("uiLabelGold: 900", Panel("LJUIState"));
		Assert.Contains("uiLabelComplete: Magnet Lv. 1", Panel("LJUIUpgradeComplete"));
		Assert.Contains("labelPrice: 200", Panel("LJUIUpgradeItem:1"));
		// The toast slides in, stays two seconds and slides away.
		GameRun.Do("wait 5");
		Assert.DoesNotContain("LJUIUpgradeComplete", GameRun.Screen());

		// Balloon opens at floor 50: no buy button, the floor instead.
		Assert.DoesNotContain("button btnBuy", Panel("LJUIUpgradeItem:6"));
		Assert.Contains("labelLimit: Unlocks at floor 50", Panel("LJUIUpgradeItem:6"));

		// With gold to spare, six presses from level 1 buy levels 2 to 6 at 200, 400, 800, 1600
		// and 3200, each price double the last. The sixth press finds the row maxed and takes
		// nothing, which the gold sum checks.
		U.userInfo.nGold = 100000;
		for(int i = 0; i < 6; ++i) { GameRun.Do("press LJUIUpgradeItem:1 OnClickUpgrade"); }
		GameRun.Do("wait 0.1");
		Assert.Equal(6, U.GetUpgradeLevel(LJCSVUpgrade.E_TYPE.Magnet));
		Assert.Equal(100000 - 200 - 400 - 800 - 1600 - 3200, U.userInfo.nGold);
		Assert.Contains("sprite goMax: max", Panel("LJUIUpgradeItem:1"));
		Assert.DoesNotContain("button btnBuy", Panel("LJUIUpgradeItem:1"));
	}

	[Fact]
	public void TheTimeRewardIsClaimedWhenItsTimerIsDoneAndNotBefore()
	{
		GameRun.ToLobby();
		Assert.Contains("button btnItem", Panel("LJUITimeRewardItem"));
		GameRun.Do("press LJUITimeRewardItem OnClickSlot", "wait 1.5");
		// Reward 4: 200 gold or one Start Dash.
		bool IsGold = 1200 == U.userInfo.nGold;
		Assert.True(IsGold || 1 == U.GetItemAmount(1));
		Assert.Contains(IsGold ? "labelCount: 200" : "labelCount: 1", Panel("LJUITimeReward"));
		// The ad doubles it once: the Double button goes with its group.
		GameRun.Do("press LJUITimeReward OnClickDouble", "wait 1.5");
		Assert.Contains(IsGold ? "labelCount: 400" : "labelCount: 2", Panel("LJUITimeReward"));
		Assert.Contains("btnDouble is disabled", GameRun.Do("press LJUITimeReward OnClickDouble"));
		// Doubling adds the same again, 1200 to 1400 gold or 1 to 2 items. The second Double press
		// was refused because its button is disabled.
		Assert.True(IsGold ? 1400 == U.userInfo.nGold : 2 == U.GetItemAmount(1));
		int nGold = U.userInfo.nGold;

		GameRun.Do("press LJUITimeReward OnCLickTab", "wait 0.1");
		// After the claim the slot counts down from three hours; the last seconds digit is left
		// open because a few seconds pass between the claim and the read.
		Assert.Contains("lbReminingTime: 02:59:5", Panel("LJUITimeRewardItem"));
		Assert.DoesNotContain("button btnItem", Panel("LJUITimeRewardItem"));
		// Pressing the slot while it counts down opens no reward panel and pays nothing.
		GameRun.Do("press LJUITimeRewardItem OnClickSlot", "wait 0.5");
		Assert.DoesNotContain("LJUITimeReward\n", GameRun.Screen());
		Assert.Equal(nGold, U.userInfo.nGold);

		// The timer runs on across a restart, and once it is done the slot opens again.
		Restart();
		Assert.DoesNotContain("button btnItem", Panel("LJUITimeRewardItem"));
		// Moving the open time a minute into the past makes the timer done. It is set before
		// Restart so that the save carries it.
		U.timeReward.dtOpenTime = DateTime.Now.AddMinutes(-1);
		Restart();
		Assert.Contains("button btnItem", Panel("LJUITimeRewardItem"));
	}

	[Fact]
	public void TheChallengeShowsTheMissionFruitsAndAnEarlyChestWithoutDonutsSaysLackDonut()
	{
		GameRun.ToLobby();
		GameRun.Do("press LJUIMenuSub OnClickChallenge", "wait 0.2");
		string block = Panel("LJUIChallenge");
		LJUIChallenge challenge = GSingletonMono<GUIManager>.Inst.Get<LJUIChallenge>();
		Assert.True(0 < U.challenge.nMissionitemCount);
		for(int i = 0; i < U.challenge.nMissionitemCount; ++i)
		{
			// Each of the mission's fruits must appear with the sprite the panel itself picks for
			// that item id, so the check follows the panel's own mapping rather than fixed names.
			Assert.Contains("spFruit[" + i + "]: " + challenge.GetSpriteName(U.challenge.listItem[i].nID), block);
		}
		Assert.DoesNotContain("button btnItem", Panel("LJUIChallengeRewardItem"));

		// A silver chest won in play opens by itself in 8 hours; now it would cost 8 donuts.
		U.fortuneCookie.FortuneCookie = CSV.fortuneCookie.GetData(3);
		// By the time the chest is shown a little under 8 hours remain, so 7 whole hours plus one
		// gives 8 donuts, more than the 5 held. Reopening the challenge makes the panel read the
		// new chest.
		U.fortuneCookie.dtEndTime = DateTime.Now.AddHours(8);
		GameRun.Do("press LJUIChallenge OnClickClose", "press LJUIMenuSub OnClickChallenge", "wait 0.2");
		Assert.Contains("button btnItem", Panel("LJUIChallengeRewardItem"));
		GameRun.Do("press LJUIChallengeRewardItem OnClickSlot", "wait 0.1");
		Assert.Contains("uiLabelContents: Not enough donuts.", Panel("LJUIMessageBox"));
		Assert.Equal(5, U.userInfo.nCash);
	}

	[Fact]
	public void TheRankingListsThePlayerAmongTheFriendsHighestFirst()
	{
		GameRun.ToLobby();
		U.highScore.nFloor = 70;
		GameRun.Do("press LJUIMenu OnClickRanking", "wait 0.5");

		// At floor 70 the player comes third, below 250 and one more, and above Snail's 60;
		// nRivalRank is 2, one place above the player's 3.
		Assert.Contains("labelNickName: Butterfly\nlabel labelFloor: 250", Panel("LJUIRankItem:1"));
		Assert.Contains("labelNickName: Me\nlabel labelFloor: 70", Panel("LJUIRankItem:3"));
		Assert.Contains("labelNickName: Snail\nlabel labelFloor: 60", Panel("LJUIRankItem:4"));
		Assert.Equal(3, U.rank.nRank);
		Assert.Equal(2, U.rank.nRivalRank);
	}

	[Fact]
	public void AchievementsOpenTheGameServicesList()
	{
		GameRun.ToLobby();
		// Printed captures what the game services stub logs, so the list counts as opened once its
		// line appears.
		Assert.Contains("GameServices: achievements UI", Printed("press LJUIMenuSub OnClickAchieve"));
	}

	[Fact]
	public void OptionsKeepMusicOffAndTheLanguageAfterARestart()
	{
		GameRun.ToLobby();
		GameRun.Do("press LJUIMenuSub OnClickOption", "wait 0.1", "press LJUIOption OnClickMusic");
		Assert.Contains("listLabel[0]: Off", Panel("LJUIOption"));
		// Music off sets soundVolume to 0; language 0 then changes the labels, including character
		// names in another panel.
		Assert.Equal(0f, U.soundVolume);

		GameRun.Do("press LJUIOption OnClickLanguage", "press LJUIOption OnClickLanguageSelect 0", "wait 0.1");
		Assert.Contains("listLabel[0]: 끄기", Panel("LJUIOption"));
		Assert.Contains("labelLanguage: 한국어", Panel("LJUIOption"));
		GameRun.Do("key Escape", "press LJUIMenu OnClickCharacter", "wait 0.2");
		Assert.Contains("labelName: 빨강", Panel("LJUICharacter"));

		Restart();
		Assert.Equal(0f, U.soundVolume);
		GameRun.Do("press LJUIMenuSub OnClickOption", "wait 0.1");
		Assert.Contains("listLabel[0]: 끄기", Panel("LJUIOption"));
		Assert.Contains("labelLanguage: 한국어", Panel("LJUIOption"));

		// The Facebook login's notice slides in, then away.
		GameRun.Do("press LJUIOption OnClickFaceBook", "wait 1");
		Assert.Contains("LJUIFaceBookLog", GameRun.Screen());
		GameRun.Do("wait 5");
		Assert.DoesNotContain("LJUIFaceBookLog", GameRun.Screen());
	}

	[Fact]
	public void ResettingTheAccountGoesBackToLoginWithTheDefaults()
	{
		GameRun.ToLobby();
		U.userInfo.nGold = 50;
		U.userInfo.nCash = 1;
		U.SetCharacter(4);
		U.userInfo.nSelCharID = 4;
		U.UpgradeLevel(LJCSVUpgrade.E_TYPE.Giant);
		// The wait lets the changed data save first, so the reset is seen to replace saved values
		// and not only those in memory.
		GameRun.Do("wait 0.5", "press LJUIMenuSub OnClickOption", "press LJUIOption OnClickResetAccount");

		// The reset passes through the login scene and on to the lobby; StepTo moves frame by
		// frame so the short login scene is not missed.
		StepTo("SceneLogin");
		StepTo("SceneLobby");
		GameRun.Do("wait 1");
		// Reset defaults: 1000 gold shown as 1,000, 5 donuts, character 2 selected, character 4
		// not owned, upgrades at 0.
		Assert.Equal("label uiLabelGold: 1,000\nlabel uiLabelCash: 5\n", Panel("LJUIState"));
		Assert.Equal(2, U.userInfo.nSelCharID);
		Assert.False(U.HasCharacter(4));
		Assert.Equal(0, U.GetUpgradeLevel(LJCSVUpgrade.E_TYPE.Giant));
		// The menu's time reward slot came through the scene changes with it.
		Assert.Contains("button btnItem", Panel("LJUITimeRewardItem"));

		Restart();
		Assert.Equal(1000, U.userInfo.nGold);
		Assert.Equal(2, U.userInfo.nSelCharID);
	}

	[Fact]
	public void TheFreeShopPaysALinkOnceAndThePaidShopGivesOnlyWhatBillingPaid()
	{
		GameRun.ToLobby();
		GameRun.Do("press LJUIMenuSub OnClickFree", "wait 0.1", "press LJUIFreeItemShopItem:3 OnClickItem", "wait 0.1");
		Assert.Contains("labelShowType: Visited", Panel("LJUIFreeItemShopItem:3"));
		GameRun.Do("press LJUIFreeItemShopItem:3 OnClickItem", "wait 0.1");
		// After both presses gold is 1300, 300 over the start, so the link paid only once.
		Assert.Equal(1300, U.userInfo.nGold);

		// Billing answers unpaid: nothing is given.
		GameRun.Do("press LJUIShop OnClickDonut", "wait 0.1", "press LJUIShopItem:1 OnClickItem", "wait 0.2");
		Assert.Contains("uiLabelCash: 5", Panel("LJUIState"));
		Assert.Equal(0, U.buyCount);

		// Once billing reports donut_10 as paid, the same press adds 10 donuts, 5 to 15, and
		// buyCount counts one purchase.
		VoxelBusters.NativePlugins.Billing.SetPaid("donut_10");
		GameRun.Do("press LJUIShopItem:1 OnClickItem", "wait 0.2");
		Assert.Contains("uiLabelCash: 15", Panel("LJUIState"));
		Assert.Equal(1, U.buyCount);
	}

	[Fact]
	public void TheFreeShopsOfferwallPlaysNoVideoAndLeavesTheVideoRotationWhereItWas()
	{
		GameRun.ToLobby();
		Assert.Contains("AdColony: video", Printed("press LJUIMenuSub OnClickFree", "wait 0.1", "press LJUIFreeItemShopItem:1 OnClickItem", "wait 0.1"));
		// Shown or not, the offerwall is no video and does not move the rotation on.
		Assert.DoesNotContain("UnityAds", Printed("press LJUIFreeItemShopItem:2 OnClickItem", "wait 0.1"));
		Assert.Contains("UnityAds: rewardedVideo Finished", Printed("press LJUIFreeItemShopItem:1 OnClickItem", "wait 0.1"));
	}

	[Fact]
	public void EscapeWalksBackThroughTheMenusThenOffersToQuit()
	{
		GameRun.ToLobby();
		LJUIOption option = GSingletonMono<GUIManager>.Inst.Get<LJUIOption>();
		// Escape closes the option panel. With the language list open it closes only that list and
		// the panel stays shown; a second Escape then closes the panel.
		GameRun.Do("press LJUIMenuSub OnClickOption", "key Escape");
		Assert.False(option.isShow);
		GameRun.Do("press LJUIMenuSub OnClickOption", "press LJUIOption OnClickLanguage", "key Escape");
		Assert.False(option.goLanguage.activeSelf);
		Assert.True(option.isShow);
		GameRun.Do("key Escape");
		Assert.False(option.isShow);

		GameRun.Do("press LJUIMenuSub OnClickFree", "key Escape");
		Assert.False(GSingletonMono<GUIManager>.Inst.Get<LJUIShop>().isShow);

		// With nothing left open, Escape in the lobby asks to quit, and OK quits the game.
		GameRun.Do("key Escape", "wait 0.1");
		Assert.Contains("button btnQuit\nbutton btnCancel\nlabel uiLabelSubjects: Notice\nlabel uiLabelContents: Do you want to quit the game?", Panel("LJUIMessageBox"));
		Assert.Contains("the game quit", GameRun.Do("press LJUIMessageBox OnClickOK"));
	}

	[Fact]
	public void ACashPricedBoosterAndUpgradeCostDonutsNotGold()
	{
		GameRun.ToLobby();
		// The rows share their values with the tables: Start Dash and Magnet now cost 2 donuts each.
		LJCSVItem.S_Data item = CSV.item.GetData(1);
		LJCSVUpgrade.S_Data upgrade = CSV.upgrade.GetData(LJCSVUpgrade.E_TYPE.Magnet, 0);
		try
		{
			// GetData returns the table's own row objects, so setting them here changes what the
			// panels charge; that is why finally calls Release on both tables.
			item.ePriceType = LJCSVItem.E_PRICETYPE.Cash;
			item.nCash = 2;
			upgrade.ePriceType = LJCSVUpgrade.E_PRICETYPE.Cash;
			upgrade.nCash = 2;
			GameRun.Do("press LJUIMenu OnClickBooster", "wait 0.2", "press LJUIBoosterItem:1 OnClickBuy", "press LJUIUpgradeItem:1 OnClickUpgrade", "wait 0.1");
			// Both buys take 2 donuts each from the 5 held, leaving 1, while gold stays at 1000.
			Assert.Equal(new int[] { 1000, 1, 1, 1 }, new int[] { U.userInfo.nGold, U.userInfo.nCash, U.GetItemAmount(1), U.GetUpgradeLevel(LJCSVUpgrade.E_TYPE.Magnet) });
		}
		finally { CSV.item.Release(); CSV.upgrade.Release(); }
	}

	[Fact]
	public void TheChallengeRewardOffersItsDoubleAgainForTheNextChest()
	{
		GameRun.ToLobby();
		// Runs twice so that the second chest is checked too: its reward panel must offer Double
		// again after the first chest's Double was used.
		for(int i = 0; i < 2; ++i)
		{
			U.fortuneCookie.FortuneCookie = CSV.fortuneCookie.GetData(4);
			U.fortuneCookie.dtEndTime = DateTime.Now.AddMinutes(-1);
			GameRun.Do("press LJUIMenuSub OnClickChallenge", "wait 0.1", "press LJUIChallengeRewardItem OnClickSlot", "wait 1.5");
			Assert.Contains("button btnDouble", Panel("LJUIChallengeReward"));
			GameRun.Do("press LJUIChallengeReward OnClickDouble", "wait 1.5", "press LJUIChallengeReward OnCLickTab");
		}
	}

	[Fact]
	public void AShortRankingStaysInView()
	{
		GameRun.ToLobby();
		GameRun.Do("press LJUIMenu OnClickRanking", "wait 0.5");
		UIScrollView view = GSingletonMono<GUIManager>.Inst.Get<LJUIRank>().uiScrollView;
		// Six entries fit in the list, so the scroll view must sit at its start with no vertical
		// offset.
		Assert.Equal(6, U.rank.listRank.Count);
		Assert.Equal(new float[] { 0f, 0f }, new float[] { view.transform.localPosition.y, view.panel.clipOffset.y });
	}

	[Fact]
	public void ACharacterUnlockedInARunShowsItsOwnTexture()
	{
		GameRun.ToLobby();
		LJUILimit limit = GSingletonMono<GUIManager>.Inst.Get<LJUILimit>();
		// The texture an earlier popup left on the widget.
		Texture stale = new Texture();
		// The unlock popup must replace this planted texture with its own.
		limit.uiTexture.mainTexture = stale;
		// A total of 100 floors unlocks what sits at floors 50 and 100; leaving a paused run for
		// home makes the lobby show those popups one at a time.
		U.totalScore.nFloor = 100;
		GameRun.Do("press LJUIMenu OnClickStart");
		GameRun.WaitScene("ScenePlay");
		GameRun.Do("wait 3", "key Escape", "press LJUIPause OnClickHome");
		GameRun.WaitScene("SceneLobby");
		GameRun.Do("wait 1");

		// Balloon (floor 50) first, then Super Star and Violet (floor 100).
		Assert.Contains("Balloon is unlocked!", Panel("LJUILimit"));
		// Two presses step past Balloon and Super Star to Violet.
		GameRun.Do("press LJUILimit OnClickNextClear", "press LJUILimit OnClickNextClear");
		Assert.Contains("Violet is unlocked!", Panel("LJUILimit"));
		Assert.NotSame(stale, limit.uiTexture.mainTexture);
	}

	[Fact]
	public void StartLeadsToTheLoadingScene()
	{
		GameRun.ToLobby();
		GameRun.Do("press LJUIMenu OnClickStart");
		GameRun.WaitScene("SceneLoading", 5f);
	}

	//=====================================//
	// Rules
	//=====================================//
	static string[] Strings()
	{
		// These are the serialized forms of the user data; comparing them before and after a
		// restart shows both stable reads and a round trip through the save.
		return new string[] { U.charList, U.itemList, U.upgradeList, U.freeItemURLView, U.challenge.GetObjToStr(),
			U.fortuneCookie.GetObjToStr(), U.timeReward.GetObjToStr(), U.strTodayFirstLoginTime };
	}

	[Fact]
	public void EveryUserStringReadsTheSameUntilItsDataChangesAndComesBackAfterARestart()
	{
		GameRun.ToLobby();
		U.SetCharacter(5);
		U.SetItemAmount(2, 3);
		U.UpgradeLevel(LJCSVUpgrade.E_TYPE.Giant);
		U.UpgradeLevel(LJCSVUpgrade.E_TYPE.Giant);
		U.SetURLView(5, true);
		U.challenge.listItem[0].isGetItem = true;
		U.challenge.nCurrentGetFruitIndex = 1;
		U.fortuneCookie.SetFortuneCookie();
		U.timeReward.SetTimeReward();
		string[] before = Strings();
		// Reading twice with no change in between must give identical strings.
		Assert.Equal(before, Strings());
		Assert.Equal(U.todayFirstLoginTime.ToString(), U.strTodayFirstLoginTime);

		Restart();
		Assert.Equal(before, Strings());
		// Character 2 is the one a fresh save owns; SetCharacter(5) adds to it rather than
		// replacing it.
		Assert.True(U.HasCharacter(5) && U.HasCharacter(2));
		Assert.Equal(3, U.GetItemAmount(2));
		Assert.Equal(2, U.GetUpgradeLevel(LJCSVUpgrade.E_TYPE.Giant));
		Assert.True(U.IsURLView(5));
		Assert.False(U.IsURLView(4));
		Assert.True(U.challenge.listItem[0].isGetItem);
		Assert.NotEqual(0, U.fortuneCookie.FortuneCookie.nID);

		string strItem = U.itemList;
		// UpdateItemAmount adds to the count, 3 plus 1 making 4, and the serialized string must
		// change with it.
		U.UpdateItemAmount(2, 1);
		Assert.NotEqual(strItem, U.itemList);
		Assert.Equal(4, U.GetItemAmount(2));
	}

	[Fact]
	public void ReleaseGivesANewPlayersData()
	{
		GameRun.ToLobby();
		U.userInfo.nGold = 7;
		U.userInfo.nCash = 70;
		U.userInfo.nSelCharID = 5;
		U.SetCharacter(5);
		U.SetItemAmount(1, 2);
		U.UpgradeLevel(LJCSVUpgrade.E_TYPE.Shield);
		U.highScore.nFloor = 9;
		U.totalScore.nFloor = 99;
		U.buyCount = 3;
		U.soundVolume = 0f;
		U.todayADFirstShow = true;
		U.bFirstTimeLobby = true;
		U.fortuneCookie.SetFortuneCookie();
		U.timeReward.SetTimeReward();

		U.Release();
		// Release's defaults: 1000 gold, 5 donuts, no exp, character 2 selected, no pet or relay.
		Assert.Equal(new int[] { 1000, 5, 0, 2, 0, 0 }, new int[] { U.userInfo.nGold, U.userInfo.nCash, U.userInfo.nExp,
			U.userInfo.nSelCharID, U.userInfo.nSelPetID, U.userInfo.nSelRelayID });
		Assert.True(U.HasCharacter(2));
		Assert.False(U.HasCharacter(5));
		Assert.Equal(0, U.GetItemAmount(1));
		Assert.Equal(0, U.GetUpgradeLevel(LJCSVUpgrade.E_TYPE.Shield));
		Assert.Equal(0, U.highScore.nFloor + U.totalScore.nFloor + U.buyCount);
		Assert.Equal(1f, U.soundVolume);
		Assert.False(U.todayADFirstShow || U.bFirstTimeLobby);
		Assert.Equal(0, U.challenge.data.nID);
		Assert.Equal(0, U.fortuneCookie.FortuneCookie.nID);
		Assert.Equal(DateTime.MinValue, U.timeReward.dtOpenTime);
	}

	[Fact]
	public void CharacterPricesAndLocksFollowTheirPriceType()
	{
		GameRun.ToLobby();
		GameRun.Do("press LJUIMenu OnClickCharacter", "wait 0.2", "press UICenterOnClick:1 OnClick", "wait 0.1");
		LJUICharacter ch = GSingletonMono<GUIManager>.Inst.Get<LJUICharacter>();

		// Gold (Yellow, 500): on with 500, off with 499.
		U.userInfo.nGold = 499;
		ch.UpdateButton();
		Assert.Equal(UIButtonColor.State.Disabled, ch.uiButtonBuy.state);
		U.userInfo.nGold = 500;
		ch.UpdateButton();
		Assert.Equal(UIButtonColor.State.Normal, ch.uiButtonBuy.state);

		// Donuts (Pink, 10): the price comes out of the donuts, not the gold.
		U.userInfo.nCash = 10;
		GameRun.Do("press UICenterOnClick:4 OnClick", "wait 0.1");
		Assert.Equal(UIButtonColor.State.Normal, ch.uiButtonBuy.state);
		GameRun.Do("press LJUICharacter OnClickBuy");
		Assert.Equal(new int[] { 500, 0 }, new int[] { U.userInfo.nGold, U.userInfo.nCash });
		Assert.Equal(LJUICharacter.E_ButtonState.Select, ch.btnState);

		// Facebook (Brown): only through a Facebook login.
		GameRun.Do("press UICenterOnClick:3 OnClick", "wait 0.1");
		Assert.Equal(LJUICharacter.E_ButtonState.FaceBook, ch.btnState);

		// Limit (Violet, 3000 gold or floor 100): locked below both, free once the total reaches 100.
		GameRun.Do("press UICenterOnClick:5 OnClick", "wait 0.1");
		Assert.Equal(LJUICharacter.E_ButtonState.Limit, ch.btnState);
		Assert.Equal(UIButtonColor.State.Disabled, ch.buttonLimitBuy.state);
		// Reaching 100 total floors makes the next UpdateButton grant Violet for free: owned, set
		// to Select, and gold still 500.
		U.totalScore.nFloor = 100;
		ch.UpdateButton();
		Assert.True(U.HasCharacter(5));
		Assert.Equal(LJUICharacter.E_ButtonState.Select, ch.btnState);
		Assert.Equal(500, U.userInfo.nGold);
	}

	[Fact]
	public void AChestOpensEarlyForTheHoursLeftPlusOneAndAFinishedOneGivesItsRewardAndANewMission()
	{
		GameRun.ToLobby();
		U.userInfo.nCash = 20;
		U.fortuneCookie.FortuneCookie = CSV.fortuneCookie.GetData(1);
		// With 150 minutes left, 2 whole hours plus one gives the 3 donuts asked; the challenge is
		// marked complete, ready for a new mission.
		U.fortuneCookie.dtEndTime = DateTime.Now.AddMinutes(150);
		U.challenge.eChallengeState = LJUserManager.S_Challenge.E_ChallengeState.complete;
		GameRun.Do("press LJUIMenuSub OnClickChallenge", "wait 0.1", "press LJUIChallengeRewardItem OnClickSlot", "wait 0.1");
		Assert.Contains("uiLabelContents: Open it now for 3 donuts?", Panel("LJUIMessageBox"));

		GameRun.Do("press LJUIMessageBox OnClickOK", "wait 1.5");
		// At least 17: 20 less the 3 paid, or more if the reward itself is donuts.
		Assert.True(U.userInfo.nCash >= 17);
		Assert.Contains("labelTap: Tap to continue", Panel("LJUIChallengeReward"));
		Assert.Equal(0, U.fortuneCookie.FortuneCookie.nID);
		// Opening the chest clears it to nID 0 and moves the challenge from complete to material.
		Assert.Equal(LJUserManager.S_Challenge.E_ChallengeState.material, U.challenge.eChallengeState);
		// The ad doubles it (3 donuts, 300 gold or a Last Dash) once: the Double button goes with its group.
		GameRun.Do("press LJUIChallengeReward OnClickDouble", "wait 1.5");
		Assert.Contains("btnDouble is disabled", GameRun.Do("press LJUIChallengeReward OnClickDouble"));
		// Each possible reward doubled: 17 plus 2 × 3 donuts is 23, 1000 plus 2 × 300 gold is
		// 1600, or 2 of item 2.
		Assert.True(23 == U.userInfo.nCash || 1600 == U.userInfo.nGold || 2 == U.GetItemAmount(2));
		int nGold = U.userInfo.nGold, nCash = U.userInfo.nCash;

		// A chest whose time is up opens for nothing.
		U.fortuneCookie.FortuneCookie = CSV.fortuneCookie.GetData(4);
		U.fortuneCookie.dtEndTime = DateTime.Now.AddMinutes(-1);
		GameRun.Do("press LJUIChallengeReward OnCLickTab", "press LJUIMenuSub OnClickChallenge", "wait 0.1",
			"press LJUIChallengeRewardItem OnClickSlot", "wait 1.5");
		Assert.Contains("LJUIChallengeReward", GameRun.Screen());
		// Whichever reward came, gold, donuts or item 2 must have risen with no donuts paid.
		Assert.True(U.userInfo.nGold > nGold || U.userInfo.nCash > nCash || 0 < U.GetItemAmount(2));
		Assert.Equal(0, U.fortuneCookie.FortuneCookie.nID);
	}

	[Fact]
	public void ACharacterThePlayerCannotPayForIsNotBoughtThroughItsDisabledButton()
	{
		GameRun.ToLobby();
		// Pink costs 10 donuts, more than the 5 held.
		GameRun.Do("press LJUIMenu OnClickCharacter", "wait 0.2", "press UICenterOnClick:4 OnClick", "wait 0.2");
		Assert.Contains("labelName: Pink", Panel("LJUICharacter"));

		// GameRun reports a disabled button instead of calling its handler, so OnClickBuy never
		// runs, and gold, donuts and ownership stay as on a fresh save.
		Assert.Equal("button uiButtonBuy is disabled: OnClickBuy not called", GameRun.Do("press LJUICharacter OnClickBuy", "wait 0.1").Trim());
		Assert.Equal(new int[] { 1000, 5 }, new int[] { U.userInfo.nGold, U.userInfo.nCash });
		Assert.False(U.HasCharacter(4));
		Assert.Contains("button uiButtonBuy (disabled)", Panel("LJUICharacter"));
	}
}
