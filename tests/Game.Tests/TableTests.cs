using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using Xunit;

/// <summary>
/// The table layer: the intro's loading of every table, stage and the localization file, and the
/// parsing and registry rules the tables rest on, read from the game's own data files.
/// </summary>
public class TableTests
{
	/// <summary>
	/// Keeps every row it is handed, to see the cells as the parser splits them.
	/// </summary>
	class RowParser : GCSVParser
	{
		public List<Dictionary<string, string>> rows = new List<Dictionary<string, string>>();
		public RowParser() { SetCallback(rows.Add); }
	}

	/// <summary>
	/// Host.Reset does not reach the plain singletons or the localization texts; without this a
	/// table or text loaded by an earlier test would hide a loading that no longer happens.
	/// </summary>
	static void ForgetLoadedData()
	{
		typeof(GSingleton<LJCSVManager>).GetField("g_Instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
		Localization.loadFunction = null;
		typeof(Localization).GetField("s_IsLoaded", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, false);
		((IDictionary)typeof(Localization).GetField("s_hashText", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null)).Clear();
	}

	[Fact]
	public void TheIntroLoadsEveryTableAndStageAndTheTitleShowsItsLoadingText()
	{
		ForgetLoadedData();
		GameRun.Boot();
		GameRun.Do("wait 7");

		// "Loading" is Localization.csv's text; the bare key "loading" would mean it was not read.
		Assert.Contains("label uiLabelLoading: Loading", GameRun.Screen());

		LJCSVManager csv = GSingleton<LJCSVManager>.Inst;
		// Nothing is left to read and the stages were registered: the intro read every file.
		Assert.False(csv.csv.Load());
		Assert.False(csv.LoadAllStage());

		Assert.Equal(2, csv.character.GetData(2).nID);
		Assert.True(1 < csv.character.hashData.Count);
		Assert.True(0 < csv.upgrade.GetMaxLevel(LJCSVUpgrade.E_TYPE.Magnet));
		Assert.NotEmpty(csv.item.hashData);
		Assert.NotEmpty(csv.ground.hashData);
		Assert.NotEmpty(csv.wall.hashData);
		Assert.NotEmpty(csv.obstacle.hashData);
		Assert.NotEmpty(csv.map.hashData);
		foreach (KeyValuePair<int, List<LJCSVMap.S_Data>> pair in csv.map.hashData)
		{
			foreach (LJCSVMap.S_Data row in pair.Value)
			{
				LJCSVStage stage = csv.GetStage(row.nID);
				Assert.True(stage.isLoaded);
				Assert.True(0 < stage.maxID);
				Assert.NotEmpty(stage.GetData(stage.maxID, false).listGround);
			}
		}
	}

	[Fact]
	public void TypedCellsReadTheSameInAnyCultureAndBlankOrAbsentCellsReadEmpty()
	{
		CultureInfo old = CultureInfo.CurrentCulture;
		try
		{
			// A comma is the decimal mark here; the tables' "0.5" must still read as a half.
			CultureInfo.CurrentCulture = new CultureInfo("de-DE");
			GCSVParser parser = new GCSVParser();
			Dictionary<string, string> row = new Dictionary<string, string>
			{
				{ "int", "12" }, { "float", "0.5" }, { "truncated", "2.0" }, { "one", "1" }, { "true", "true" },
				{ "zero", "0" }, { "text", "Start Dash" }, { "blank", "" },
			};

			Assert.Equal(12, parser.GetItem_Int(row, "int"));
			Assert.Equal(0.5f, parser.GetItem_Float(row, "float"));
			Assert.Equal(2, parser.GetItem_Int(row, "truncated"));
			Assert.True(parser.GetItem_Bool(row, "one"));
			Assert.True(parser.GetItem_Bool(row, "true"));
			Assert.False(parser.GetItem_Bool(row, "zero"));
			Assert.Equal("Start Dash", parser.GetItem_Str(row, "text"));

			foreach (string key in new string[] { "blank", "absent" })
			{
				Assert.Equal(0, parser.GetItem_Int(row, key));
				Assert.Equal(0f, parser.GetItem_Float(row, key));
				Assert.False(parser.GetItem_Bool(row, key));
				Assert.Equal(string.Empty, parser.GetItem_Str(row, key));
			}
		}
		finally
		{
			CultureInfo.CurrentCulture = old;
		}
	}

	[Fact]
	public void QuotedCellsKeepTheirCommasAndBlankCellsStayInTheirColumn()
	{
		GCSVManager manager = new GCSVManager();
		RowParser text = new RowParser();
		RowParser shop = new RowParser();
		manager.Add(text, "CSV/Localization");
		manager.Add(shop, "CSV/LJCSVFreeItemShop");
		while (manager.Load()) ;

		Dictionary<string, string> gold = text.rows.Find(r => r["KEY"] == "shop_gold_5000");
		Assert.Equal("5,000 Gold", gold["English"]);
		Assert.Equal("5,000 Gold", gold["Spanish"]);

		// The first row's link_url is blank; the column after it is still "show".
		Dictionary<string, string> first = shop.rows[0];
		Assert.Equal(string.Empty, first["link_url"]);
		Assert.Equal("1", first["show"]);
	}

	[Fact]
	public void LoadReadsOneFileACallAMissingFileCountsAsReadAndAnUnknownParserIsIgnored()
	{
		GCSVManager manager = new GCSVManager();
		LJCSVWall wall = new LJCSVWall();
		RowParser missing = new RowParser();
		LJCSVItem item = new LJCSVItem();
		manager.Add(wall, "CSV/LJCSVWall");
		manager.Add(missing, "CSV/NoSuchTable");
		manager.Add(item, "CSV/LJCSVItem");

		Assert.True(manager.Load());
		Assert.True(wall.isLoaded);
		Assert.NotEmpty(wall.hashData);
		Assert.False(missing.isLoaded);
		Assert.False(item.isLoaded);

		// Asked for ahead of its turn, a table is read then and leaves the queue.
		manager.Load(item);
		int nItems = item.hashData.Count;
		Assert.True(0 < nItems);

		Assert.False(manager.Load());
		Assert.True(missing.isLoaded);
		Assert.Empty(missing.rows);
		Assert.False(manager.Load());
		manager.Load(item);
		Assert.Equal(nItems, item.hashData.Count);

		LJCSVWall unknown = new LJCSVWall();
		manager.Load(unknown);
		Assert.False(unknown.isLoaded);
		Assert.Empty(unknown.hashData);
	}

	[Fact]
	public void ReleasedTableIsReadAgainFromItsLatestPathWithoutOldRows()
	{
		LJCSVManager csv = new LJCSVManager();
		csv.stageFileTool = "1";
		LJCSVStage stage = csv.stageTool;
		int nMax = stage.maxID;
		int nGround = stage.GetData(nMax, false).listGround.Count;
		Assert.True(0 < nMax && 0 < nGround);

		csv.stageFileTool = "NoSuchStage";
		csv.LoadStageTool();
		Assert.True(stage.isLoaded);
		Assert.Equal(0, stage.maxID);
		Assert.Empty(stage.GetData(nMax, false).listGround);

		csv.stageFileTool = "1";
		csv.LoadStageTool();
		Assert.Equal(nMax, stage.maxID);
		Assert.Equal(nGround, stage.GetData(nMax, false).listGround.Count);
	}

	[Fact]
	public void MapStagesStartAtStageOneAndCoverEveryStageRow()
	{
		// The first background shown is a later stage's: it fades in with nothing to fade out.
		LJCSVMapStage fresh = new LJCSVMapStage();
		LJMapBG bg = new UnityEngine.GameObject("bg").AddComponent<LJMapBG>();
		fresh.GetData(25).mapBG = bg;
		fresh.LoadBG(25);

		LJCSVMap.S_Data row = GSingleton<LJCSVManager>.Inst.map.GetData(1);
		int nMove = row.nMoveFloor;
		int nMax = GSingleton<LJCSVManager>.Inst.GetStage(row.nID).maxID;
		try
		{
			// move_floor past the stage's rows: stage 1 still holds its last row, floor maxID.
			row.nMoveFloor = nMax + 5;
			LJCSVMapStage mapStage = new LJCSVMapStage();
			// Below floor 0, before any stage is laid out, is stage 1.
			LJCSVMapStage.S_Data first = mapStage.GetData(-1);
			Assert.Equal(0, first.nBeginID);
			Assert.Same(first, mapStage.GetData(nMax));
			Assert.Equal(nMax + 1, first.nEndID);
		}
		finally
		{
			row.nMoveFloor = nMove;
		}
	}

	[Fact]
	public void GetDataOfAnUnknownIdGivesADefaultRowTheCallersCanRead()
	{
		LJCSVManager csv = new LJCSVManager();

		LJCSVCharacter.S_Data character = csv.character.GetData(9999);
		Assert.NotNull(character);
		Assert.Equal(0, character.nID);
		Assert.Equal(2, character.stFX.Length);
		Assert.NotNull(character.status);

		LJCSVReward.S_DataItem reward = csv.reward.GetRewardItem(9999);
		Assert.NotNull(reward);
		Assert.Equal(0, reward.nAmount);

		Assert.Equal(0, csv.upgrade.GetData(LJCSVUpgrade.E_TYPE.Magnet, 99).nGold);
		Assert.NotNull(csv.upgrade.GetData(LJCSVUpgrade.E_TYPE.Magnet, 99).status);
		Assert.Equal(0, csv.spawnItemObject.GetData(9999).nItemCount);
		Assert.Equal(0, csv.dailyMission.GetData(9999).GetItemID(0));
	}
}
