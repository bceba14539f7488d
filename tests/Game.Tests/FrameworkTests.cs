using System.IO;
using UnityEngine;
using Xunit;

/// <summary>
/// The framework the whole game stands on: singletons, panels and their pool, scene changes and the
/// encrypted save.
/// </summary>
public class FrameworkTests
{
	static GUIManager UI { get { return GSingletonMono<GUIManager>.Inst; } }

	// Frame by frame, so a scene that passes quickly is still seen.
	static void StepTo(string scene)
	{
		for(int i = 0; i < 600 && scene != UnityEngine.SceneManagement.SceneManager.GetActiveScene().name; ++i) { GameRun.Do("wait 0.034"); }
		Assert.Equal(scene, UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
	}

	[Fact]
	public void IntroFadesOutOnlyOnceItsLoaderIsDestroyed()
	{
		GameRun.Boot();
		LJSceneIntro intro = Object.FindObjectOfType<LJSceneIntro>();
		// The loader holds 4 s, then pads its own part to at least 3 s more before it destroys itself.
		GameRun.Do("wait 6.8");
		LJLoading loader = Object.FindObjectOfType<LJLoading>();
		Assert.True(null != loader);
		Assert.True(intro.enabled);

		GameRun.Do("wait 0.5");
		// The intro holds the loader and sees it compare equal to null once it is destroyed.
		Assert.True(null == loader);
		Assert.False(intro.enabled);
		Assert.Equal(AnimationOrTween.Direction.Reverse, UI.Get<LJUIIntro>().m_tweenAlpha.direction);
		Assert.Equal("SceneIntro", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
	}

	[Fact]
	public void SingletonsAreFoundOrMadeOnceAndOutliveSceneLoads()
	{
		GameRun.Boot();
		// The scene's own GUIManager is found, not made again.
		GUIManager introUI = Object.FindObjectOfType<GUIManager>();
		Assert.Same(introUI, UI);
		// A manager no scene holds is made on first use, and then found.
		LJUserManager user = GSingletonMono<LJUserManager>.Inst;
		Assert.Same(user, GSingletonMono<LJUserManager>.Inst);

		GameRun.WaitScene("SceneLobby");
		GameRun.Do("wait 1");
		Assert.True(null != user);
		Assert.Same(user, GSingletonMono<LJUserManager>.Inst);
		Assert.Single(Object.FindObjectsOfType<LJUserManager>());
		// Each new scene's GUIManager took over the panels; the old ones are gone.
		Assert.True(null == introUI);
		Assert.Single(Object.FindObjectsOfType<GUIManager>());
		Assert.Same(UI.tmCache, UI.Get<LJUIMenu>().tmCache.parent);
	}

	[Fact]
	public void PanelsShownToBeDestroyedGoAtTheNextLevelWhileTheIntroKeepsTheTitleUp()
	{
		GameRun.Boot();
		GameRun.Do("wait 1");
		LJUIIntro intro = UI.Get<LJUIIntro>();
		Assert.Same(intro, UI.Get<LJUIIntro>());

		StepTo("SceneLogin");
		// The intro changes scene without hiding the panels, so the title is still up as the login loads.
		LJUITitle title = UI.Get<LJUITitle>();
		Assert.True(title.isShow);
		GameRun.Do("wait 0.034");
		Assert.True(null == intro);

		// The login shows the title again to be destroyed, so it goes when the lobby loads.
		GameRun.WaitScene("SceneLobby");
		GameRun.Do("wait 0.1");
		Assert.True(null == title);
	}

	[Fact]
	public void SceneChangesFromTheMenuHideEveryPanel()
	{
		GameRun.ToLobby();
		Assert.True(UI.Get<LJUIMenu>().isShow);

		GameRun.Do("press LJUIMenu OnClickStart");
		Assert.Equal("(no panel shown)", GameRun.Screen());
		Assert.False(UI.Get<LJUIMenu>().isShow);
		Assert.False(UI.Get<LJUIMenu>().isUsed);
		GameRun.WaitScene("SceneLoading", 5);
	}

	[Fact]
	public void HiddenPoolRowsAreReusedWhenTheRankingOpensAgain()
	{
		GameRun.ToLobby();
		GameRun.Do("press LJUIMenu OnClickRanking", "wait 1");
		LJUIRankItem[] rows = Object.FindObjectsOfType<LJUIRankItem>();
		Assert.NotEmpty(rows);

		GameRun.Do("press LJUIRank OnClickClose", "wait 1", "press LJUIMenu OnClickRanking", "wait 1");
		Assert.Equal(rows.Length, UI.GetPoolList<LJUIRankItem>().Count);
		foreach(LJUIRankItem row in rows)
		{
			Assert.True(row.isUsed && row.isShow);
		}
		// While every row is in use, the pool makes a new one.
		Assert.DoesNotContain(UI.GetPool<LJUIRankItem>(false), rows);
	}

	[Fact]
	public void EncryptedSaveHidesKeysAndValuesAndReadsThemBackAfterARestart()
	{
		string dir = GameRun.Boot();
		GCryptPlayerPrefs.SetString("nickName", "Larva");
		GCryptPlayerPrefs.SetFloat("volume", 0.25f);
		GCryptPlayerPrefs.SetBool("tutorial", true);
		GCryptPlayerPrefs.Save();
		string file = File.ReadAllText(Path.Combine(dir, "prefs.txt"));
		Assert.DoesNotContain("nickName", file);
		Assert.DoesNotContain("Larva", file);

		PlayerHost.Boot();
		Assert.Equal("Larva", GCryptPlayerPrefs.GetString("nickName", "none"));
		Assert.Equal(0.25f, GCryptPlayerPrefs.GetFloat("volume", 1f));
		Assert.True(GCryptPlayerPrefs.GetBool("tutorial", false));
		Assert.Equal("none", GCryptPlayerPrefs.GetString("missing", "none"));
		Assert.Equal(7, GCryptPlayerPrefs.GetInt("nickName", 7));
	}

	[Fact]
	public void AnArrayHandedOutByToArrayIsNotOverwrittenByALaterTrim()
	{
		GBuffer<int> buffer = new GBuffer<int>();
		for(int i = 1; i <= 5; ++i) { buffer.Add(i); }
		int[] kept = buffer.ToArray();

		buffer.Add(6);
		buffer.RemoveAt(0);
		Assert.Equal(new int[] { 2, 3, 4, 5, 6 }, buffer.ToArray());
		Assert.Equal(new int[] { 1, 2, 3, 4, 5 }, kept);
	}

	[Fact]
	public void PathFindingTakesTheShortestPathWhenAnOpenCellIsReachedMoreCheaply()
	{
		// Rows from the top (y 2) down, '#' blocked; from (0,2) to the occupied (3,0) the shortest way is 3 moves.
		string[] rows = { "..#.", ".#.#", "...#" };
		GAStar astar = new GAStar((x, y) => 0 <= x && x < 4 && 0 <= y && y < 3 && '.' == rows[2 - y][x]);
		astar.SetRows(4, true);
		Assert.True(astar.GeneratePath(0, 2, 3, 0));
		Assert.Equal(3, astar.GetPath().Count);
	}
}
