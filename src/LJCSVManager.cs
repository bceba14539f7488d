/*
 * Keeps one instance of each table parser and registers each with a shared GCSVManager under a
 * path beginning with CSV/. The table getters call Load on their parser before returning it. Stage
 * tables are registered later: LoadAllStage creates one LJCSVStage for each row of the map table,
 * keyed by that row's id, and GetStage then calls Load until it returns false before looking a
 * stage up. A separate tool stage is loaded from a file name set at run time.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// @brief   CSV 파일을 읽어서 메모리에 보관해 놓고 사용하기 위한 클래스<br/>
/// </summary>
/// @ingroup Unity_CSV
/// @{

public class LJCSVManager : GSingleton<LJCSVManager>
{
    /// <summary>
    /// Shared by every parser below. The constructor, LoadStageTool and LoadAllStage all register
    /// parsers with it, and csv exposes it.
    /// </summary>
    private GCSVManager m_csvManager = new GCSVManager();

    private LJCSVCharacter m_character = new LJCSVCharacter();
    private LJCSVFriends m_friends = new LJCSVFriends();

    private LJCSVGround m_ground = new LJCSVGround();
    private LJCSVWall m_wall = new LJCSVWall();
    private LJCSVItem m_item = new LJCSVItem();
    private LJCSVItemObject m_itemObject = new LJCSVItemObject();
    private LJCSVUpgrade m_upgrade = new LJCSVUpgrade();
    private LJCSVObstacle m_obstacle = new LJCSVObstacle();
    private LJCSVPet m_pet = new LJCSVPet();
    private LJCSVMap m_map = new LJCSVMap();
    /// <summary>
    /// Maps stage id to stage parser and stays empty until the first LoadAllStage call. Once it has
    /// entries, LoadAllStage does not register the stages a second time.
    /// </summary>
    private Dictionary<int, LJCSVStage> m_hashStageCSV = new Dictionary<int, LJCSVStage>();
    private LJCSVAlert m_alert = new LJCSVAlert();
    private LJCSVBullet m_bullet = new LJCSVBullet();
    private LJCSVMovePattern m_movePattern = new LJCSVMovePattern();
    private LJCSVSpawnItemObject m_SpawnItemObject = new LJCSVSpawnItemObject();
    private LJCSVGiftBox m_giftBox = new LJCSVGiftBox();
    private LJCSVShop m_Shop = new LJCSVShop();
    /// <summary>
    /// Not registered in the constructor, and its getter returns it without loading.
    /// </summary>
    private LJCSVMapStage m_mapStage = new LJCSVMapStage();
    private LJCSVFreeItemShop m_freeItemShop = new LJCSVFreeItemShop();
    private LJCSVDailyMission m_dailyMission = new LJCSVDailyMission();
    private LJCSVTip m_tip = new LJCSVTip();
    private LJCSVReward m_reward = new LJCSVReward();
    private LJCSVAchievements m_achievements = new LJCSVAchievements();
    private LJCSVFortuneCookie m_fortuneCookie = new LJCSVFortuneCookie();
    private LJCSVTutorial m_tutorial = new LJCSVTutorial();
    private LJCSVTalk m_talk = new LJCSVTalk();

    /// <summary>
    /// Registration follows the order of these Add calls. mapStage and the stage tables are left
    /// out; LoadAllStage adds the stages later.
    /// </summary>
    public LJCSVManager()
    {
        m_csvManager.Add(m_character, "CSV/LJCSVCharacter");
        m_csvManager.Add(m_ground, "CSV/LJCSVGround");
        m_csvManager.Add(m_wall, "CSV/LJCSVWall");
        m_csvManager.Add(m_item, "CSV/LJCSVItem");
        m_csvManager.Add(m_itemObject, "CSV/LJCSVItemObject");
        m_csvManager.Add(m_upgrade, "CSV/LJCSVUpgrade");
        m_csvManager.Add(m_obstacle, "CSV/LJCSVObstacle");
        m_csvManager.Add(m_pet, "CSV/LJCSVPet");
        m_csvManager.Add(m_map, "CSV/LJCSVMap");
        m_csvManager.Add(m_alert, "CSV/LJCSVAlert");
        m_csvManager.Add(m_bullet, "CSV/LJCSVBullet");
        m_csvManager.Add(m_movePattern, "CSV/LJCSVMovePattern");
        m_csvManager.Add(m_SpawnItemObject, "CSV/LJCSVSpawnItemObject");
        m_csvManager.Add(m_giftBox, "CSV/LJCSVGiftBox");
        m_csvManager.Add(m_Shop, "CSV/LJCSVShop");
        m_csvManager.Add(m_freeItemShop, "CSV/LJCSVFreeItemShop");
        m_csvManager.Add(m_dailyMission, "CSV/LJCSVDailyMission");
        m_csvManager.Add(m_friends, "CSV/LJCSVFriends");
        m_csvManager.Add(m_tip, "CSV/LJCSVTip");
        m_csvManager.Add(m_reward, "CSV/LJCSVReward");
        m_csvManager.Add(m_achievements, "CSV/LJCSVAchievements");
        m_csvManager.Add(m_fortuneCookie, "CSV/LJCSVFortuneCookie");
        m_csvManager.Add(m_tutorial, "CSV/LJCSVTutorial");
        m_csvManager.Add(m_talk, "CSV/LJCSVTalk");
    }

    private string m_strStageFileTool = string.Empty;
    public string stageFileTool
    {
        set { m_strStageFileTool = value; }
        get { return m_strStageFileTool; }
    }

    private LJCSVStage m_stageTool = new LJCSVStage();
    public LJCSVStage stageTool
    {
        get
        {
            // Loads only when a file name has been set and the tool parser reports it is not
            // loaded yet. With an empty name, the parser is returned as it is.
            if (false == string.IsNullOrEmpty(m_strStageFileTool) && false == m_stageTool.isLoaded)
                LoadStageTool();
            return m_stageTool;
        }
    }
    public void LoadStageTool()
    {
        // Release comes first so that rows from an earlier file do not remain. The parser is then
        // registered again under the current name and loaded; for example, stageFileTool "Test"
        // gives the path "CSV/Stage/Test".
        m_stageTool.Release();

        m_csvManager.Add(m_stageTool, "CSV/Stage/" + m_strStageFileTool);

        m_csvManager.Load(m_stageTool);
    }

    public GCSVManager csv
    {
        get { return m_csvManager; }
    }

    /// <summary>
    /// Each table getter calls Load on its parser every time before returning it, so whatever Load
    /// does for a parser that is already loaded is repeated on every access.
    /// </summary>
    public LJCSVCharacter character
    {
        get { m_csvManager.Load(m_character); return m_character; }
    }

    public LJCSVGround ground
    {
        get { m_csvManager.Load(m_ground); return m_ground; }
    }

    public LJCSVWall wall
    {
        get { m_csvManager.Load(m_wall); return m_wall; }
    }

    public LJCSVItem item
    {
        get { m_csvManager.Load(m_item); return m_item; }
    }

    public LJCSVItemObject itemObject
    {
        get { m_csvManager.Load(m_itemObject); return m_itemObject; }
    }

    public LJCSVUpgrade upgrade
    {
        get { m_csvManager.Load(m_upgrade); return m_upgrade; }
    }

    public LJCSVObstacle obstacle
    {
        get { m_csvManager.Load(m_obstacle); return m_obstacle; }
    }

    public LJCSVPet pet
    {
        get { m_csvManager.Load(m_pet); return m_pet; }
    }

    public LJCSVMap map
    {
        get { m_csvManager.Load(m_map); return m_map; }
    }

    public LJCSVAlert alert
    {
        get { m_csvManager.Load(m_alert); return m_alert; }
    }

    public LJCSVBullet bullet
    {
        get { m_csvManager.Load(m_bullet); return m_bullet; }
    }

    public LJCSVMovePattern movePattern
    {
        get { m_csvManager.Load(m_movePattern); return m_movePattern; }
    }

    public LJCSVSpawnItemObject spawnItemObject
    {
        get { m_csvManager.Load(m_SpawnItemObject); return m_SpawnItemObject; }
    }

    public LJCSVGiftBox giftBox
    {
        get { m_csvManager.Load(m_giftBox); return m_giftBox; }
    }

    public LJCSVShop shop
    {
        get { m_csvManager.Load(m_Shop); return m_Shop; }
    }

    public LJCSVFreeItemShop freeItemShop
    {
        get { m_csvManager.Load(m_freeItemShop); return m_freeItemShop; }
    }

    public LJCSVDailyMission dailyMission
    {
        get { m_csvManager.Load(m_dailyMission); return m_dailyMission; }
    }

    public LJCSVTip tip
    {
        get { m_csvManager.Load(m_tip); return m_tip; }
    }

    public LJCSVFriends friends
    {
        get { m_csvManager.Load(m_friends); return m_friends; }
    }

    public LJCSVReward reward
    {
        get { m_csvManager.Load(m_reward); return m_reward; }
    }

    public LJCSVAchievements achievements
    {
        get { m_csvManager.Load(m_achievements); return m_achievements; }
    }

    public LJCSVFortuneCookie fortuneCookie
    {
        get { m_csvManager.Load(m_fortuneCookie); return m_fortuneCookie; }
    }

    public LJCSVTutorial tutorial
    {
        get { m_csvManager.Load(m_tutorial); return m_tutorial; }
    }

    public LJCSVTalk talk
    {
        get { m_csvManager.Load(m_talk); return m_talk; }
    }

    public LJCSVMapStage mapStage { get { return m_mapStage; } }

    /// <summary>
    /// 등록된 CSV 파일을 더 이상 로드할 것이 없을 때까지 모두 로드한다.
    /// </summary>
    public void Reload()
    {
        while (m_csvManager.Load())
            ;
    }

    public LJCSVStage GetStage(int nID)
    {
        // The Load loop runs only on the call in which LoadAllStage registered the stages; later
        // calls skip it and just do the lookup.
        if (LoadAllStage())
        { while (m_csvManager.Load()); }

        LJCSVStage data = null;
        // Returns null when no map row has this id.
        if (m_hashStageCSV.TryGetValue(nID, out data))
            return data;
        return null;
    }

    public bool LoadAllStage()
    {
        // A non-empty dictionary means the stages were registered already; returning false tells
        // GetStage not to load again.
        if (0 < m_hashStageCSV.Count)
            return false;

        // Reading map first calls Load on the map table. Each map row's nID names its stage file
        // and becomes its key: rows with ids 101 and 102 register "CSV/Stage/101" and
        // "CSV/Stage/102" under keys 101 and 102. The same id in two rows makes Dictionary.Add
        // throw.
        foreach (KeyValuePair<int, List<LJCSVMap.S_Data>> pair in GSingleton<LJCSVManager>.Inst.map.hashData)
        {
            for (int i = 0, max = pair.Value.Count; i < max; ++i)
            {
                LJCSVStage csv = new LJCSVStage();
                m_csvManager.Add(csv, "CSV/Stage/" + pair.Value[i].nID);
                m_hashStageCSV.Add(pair.Value[i].nID, csv);
            }
        }
        // Returns true even when the map table has no rows. In that case the dictionary stays
        // empty, and the next call runs through the loop again.
        return true;
    }
}
/// @}
