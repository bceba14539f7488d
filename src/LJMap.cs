using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 맵 : builds the floors from the stage tables as the character climbs, and keeps every ground,
/// wall, item and obstacle it made by floor until the object is destroyed.
/// Floor positions come from LJCSVMapStage (the stage's offset) plus the stage row (the piece's
/// position in the stage), so a floor that is not built yet can still be located.
/// </summary>
public class LJMap : GSingletonMono<LJMap>
{
    /// <summary>
    /// Everything built on one floor.
    /// </summary>
    public class S_Floor
    {
        public List<LJObjMapGround> listGround = new List<LJObjMapGround>();
        public List<LJObjMapWall> listWall = new List<LJObjMapWall>();
        public List<LJObjItem> listItem = new List<LJObjItem>();
        public List<LJObjObstacle> listObstacle = new List<LJObjObstacle>();
    }

    // 층 표시는 10층마다 바닥에 붙인다.
    private const int MARK_FLOOR_STEP = 10;

    private GGameObjectPoolManager m_pool = new GGameObjectPoolManager();
    private Transform m_tmCache = null;
    private Dictionary<int, S_Floor> m_hashFloor = new Dictionary<int, S_Floor>();
    private LJObjMapGround m_objGroundNow = null;
    private int m_nFloorNow = 0;
    private int m_nLoadFloorID = 0;     // 다음에 만들 층
    private float m_fGroundSpeed = 0f;
    private LJMapChangeItem m_changeItem = null;
    private LJMapObstacleToItem m_obstacleToItem = null;

    public GGameObjectPoolManager pool { get { return m_pool; } }
    public Transform tmCache { get { if (null == m_tmCache) { m_tmCache = transform; } return m_tmCache; } }
    public Dictionary<int, S_Floor> hashFloor { get { return m_hashFloor; } }
    public LJObjMapGround objGroundNow { get { return m_objGroundNow; } set { m_objGroundNow = value; } }
    public int floorNow { get { return m_nFloorNow; } set { m_nFloorNow = value; } }
    public float groundSpeed { get { return m_fGroundSpeed; } }

    public override void Awake()
    {
        base.Awake();

        // The change components are added while no floor exists, so the OnEnable that AddComponent
        // runs finds nothing to copy; Update enables them once their buff is there.
        m_changeItem = gameObject.AddComponent<LJMapChangeItem>();
        m_changeItem.enabled = false;
        m_obstacleToItem = gameObject.AddComponent<LJMapObstacleToItem>();
        m_obstacleToItem.enabled = false;
    }

    void Update()
    {
        // Each change component takes its buff in OnEnable, so it is enabled only once the buff
        // exists, and disabled when the buff is gone.
        bool IsGiant = GSingletonMono<LJBuffManager>.Inst.HasBuff(LJCSVUpgrade.E_TYPE.Giant);
        if (m_changeItem.enabled != IsGiant)
            m_changeItem.enabled = IsGiant;

        bool IsChangeItem = GSingletonMono<LJBuffManager>.Inst.HasBuff(LJCSVUpgrade.E_TYPE.ChangeItem);
        if (m_obstacleToItem.enabled != IsChangeItem)
            m_obstacleToItem.enabled = IsChangeItem;

        // The floor the character stands on decides the ground speed and the background.
        LJCSVMapStage mapStage = GSingleton<LJCSVManager>.Inst.mapStage;
        m_fGroundSpeed = mapStage.GetData(m_nFloorNow).GetGroundSpeed(m_nFloorNow, m_fGroundSpeed);
        mapStage.LoadBG(m_nFloorNow);
    }

    /// <summary>
    /// New round: every piece goes back to the pool and the stages are laid out again from floor 0.
    /// </summary>
    public void Reset()
    {
        Release();

        m_objGroundNow = null;
    }

    /// <summary>
    /// Returns every piece to the pool, forgets the stage layout and stops the map's update.
    /// objGroundNow is kept until Reset, since the character may still run this frame.
    /// </summary>
    public void Release()
    {
        enabled = false;

        // The change components hand their copies back and show the originals again first.
        m_changeItem.enabled = false;
        m_obstacleToItem.enabled = false;

        List<LJObject> listObject = new List<LJObject>();
        foreach (KeyValuePair<int, S_Floor> kvp in m_hashFloor)
        {
            listObject.AddRange(kvp.Value.listGround.ToArray());
            listObject.AddRange(kvp.Value.listWall.ToArray());
            listObject.AddRange(kvp.Value.listItem.ToArray());
            listObject.AddRange(kvp.Value.listObstacle.ToArray());
        }
        for (int i = 0; i < listObject.Count; ++i)
        {
            if (null != listObject[i])
                RemoveObject(listObject[i]);
        }
        m_hashFloor.Clear();

        GSingleton<LJCSVManager>.Inst.mapStage.Release();

        m_nFloorNow = 0;
        m_nLoadFloorID = 0;
        m_fGroundSpeed = 0f;
    }

    /// <summary>
    /// Builds floors upward, in order, until the next one lies more than LOAD_DISTANCE_FLOOR above
    /// the camera. The first call builds floor 0 and puts the character's ground on it.
    /// </summary>
    public void LoadFloor()
    {
        float fCameraY = GSingletonMono<LJStageManager>.Inst.mapCamera.tmCache.localPosition.y;

        while (true)
        {
            LJCSVMapStage.S_Data stage = GSingleton<LJCSVManager>.Inst.mapStage.GetData(m_nLoadFloorID);
            LJCSVStage.S_Data row = stage.GetData(m_nLoadFloorID);

            // A floor without ground has no height to check, so one such floor is built per call.
            bool IsGround = (0 < row.listGround.Count);
            if (IsGround && LJConfig.LOAD_DISTANCE_FLOOR < (stage.vPos.y + row.listGround[0].vPos.y) - fCameraY)
                break;

            _CreateFloor(m_nLoadFloorID, stage, row);
            ++m_nLoadFloorID;

            if (false == IsGround)
                break;
        }

        if (null == m_objGroundNow)
            m_objGroundNow = FindGround(m_nFloorNow, Vector3.zero);
    }

    /// <summary>
    /// Called by every LJObject.Destroy. A piece this map made leaves its floor and goes back to
    /// the pool; a bullet only goes back to the pool. The character and the pet stay as they are.
    /// </summary>
    public void RemoveObject(LJObject obj)
    {
        bool IsFound = false;
        S_Floor stFloor;
        if (m_hashFloor.TryGetValue(obj.floorID, out stFloor))
        {
            switch (obj.objType)
            {
                case LJObject.E_OBJ_TYPE.Ground: IsFound = stFloor.listGround.Remove(obj as LJObjMapGround); break;
                case LJObject.E_OBJ_TYPE.Wall: IsFound = stFloor.listWall.Remove(obj as LJObjMapWall); break;
                case LJObject.E_OBJ_TYPE.Item: IsFound = stFloor.listItem.Remove(obj as LJObjItem); break;
                case LJObject.E_OBJ_TYPE.Obstacle:
                case LJObject.E_OBJ_TYPE.ObstacleMoveFloor: IsFound = stFloor.listObstacle.Remove(obj as LJObjObstacle); break;
            }

            if (0 == stFloor.listGround.Count && 0 == stFloor.listWall.Count && 0 == stFloor.listItem.Count && 0 == stFloor.listObstacle.Count)
                m_hashFloor.Remove(obj.floorID);
        }

        if (LJObject.E_OBJ_TYPE.Character == obj.objType || LJObject.E_OBJ_TYPE.Pet == obj.objType)
            return;

        // The floor mark rides on the ground, so it goes back first.
        if (LJObject.E_OBJ_TYPE.Ground == obj.objType)
            (obj as LJObjMapGround).RemoveMark();

        // An object that is neither registered nor active was already handed back.
        if (IsFound || obj.gameObject.activeSelf)
            m_pool.Remove(obj.gameObject, tmCache);
    }

    /// <summary>
    /// The built ground of the floor nearest to the position, or null when the floor has none.
    /// </summary>
    public LJObjMapGround FindGround(int nFloorID, Vector3 vLocalPos)
    {
        S_Floor stFloor;
        if (false == m_hashFloor.TryGetValue(nFloorID, out stFloor))
            return null;

        LJObjMapGround objGround = null;
        float fMin = float.MaxValue;
        for (int i = 0; i < stFloor.listGround.Count; ++i)
        {
            LJObjMapGround ground = stFloor.listGround[i];
            // A ground swapped for its fever copy is hidden; the copy stands in for it.
            if (false == ground.gameObject.activeSelf)
                continue;
            Vector3 vDiff = ground.tmCache.localPosition - vLocalPos;
            vDiff.y = 0f;
            if (vDiff.sqrMagnitude < fMin)
            {
                fMin = vDiff.sqrMagnitude;
                objGround = ground;
            }
        }
        return objGround;
    }

    /// <summary>
    /// Position of the floor's ground nearest to the position, read from the stage tables, so it
    /// works for floors that are not built yet. nGroundIndex is -1 when the floor has no ground.
    /// </summary>
    public Vector3 FindGroundPos(int nFloorID, Vector3 vLocalPos, out int nGroundIndex)
    {
        nGroundIndex = -1;
        if (0 > nFloorID)
            return Vector3.zero;

        LJCSVMapStage.S_Data stage = GSingleton<LJCSVManager>.Inst.mapStage.GetData(nFloorID);
        LJCSVStage.S_Data row = stage.GetData(nFloorID);

        Vector3 vResult = Vector3.zero;
        float fMin = float.MaxValue;
        for (int i = 0; i < row.listGround.Count; ++i)
        {
            Vector3 vPos = stage.vPos + row.listGround[i].vPos;
            Vector3 vDiff = vPos - vLocalPos;
            vDiff.y = 0f;
            if (vDiff.sqrMagnitude < fMin)
            {
                fMin = vDiff.sqrMagnitude;
                vResult = vPos;
                nGroundIndex = i;
            }
        }
        return vResult;
    }

    /// <summary>
    /// Position of the floor's n-th ground from the stage tables; zero when there is none.
    /// </summary>
    public Vector3 FindGroundPos(int nFloorID, int nGroundIndex)
    {
        LJCSVMapStage.S_Data stage = GSingleton<LJCSVManager>.Inst.mapStage.GetData(nFloorID);
        LJCSVStage.S_Data row = stage.GetData(nFloorID);
        if (0 > nGroundIndex || row.listGround.Count <= nGroundIndex)
            return Vector3.zero;

        return stage.vPos + row.listGround[nGroundIndex].vPos;
    }

    /// <summary>
    /// 아이템 생성. IsChange marks an item made by a change component (a fever copy or an item
    /// from an obstacle), which is not handed to the change components again.
    /// </summary>
    public LJObjItem CreateItem(int nItemObjectID, int nFloorID, Vector3 vLocalPos, Vector3 vEulerRot, bool IsChange)
    {
        LJObjItem item = LJObjItem.Create(nItemObjectID, nFloorID, vLocalPos, vEulerRot);
        if (null == item)
            return null;

        S_Floor stFloor = _GetFloor(nFloorID, !IsChange);
        if (null != stFloor)
            stFloor.listItem.Add(item);

        if (!IsChange && m_changeItem.enabled)
            m_changeItem.AddItem(item);

        return item;
    }

    /// <summary>
    /// 바닥 생성. Used for the stage's grounds and for fever copies, so it does not feed the change
    /// components itself.
    /// </summary>
    public LJObjMapGround CreateGround(int nGroundID, int nFloorID, Vector3 vLocalPos, Vector3 vEulerRot, int nSelTheme)
    {
        LJCSVGround.S_Data data = GSingleton<LJCSVManager>.Inst.ground.GetData(nGroundID);
        LJObjMapGround ground = LJObjMapGround.Create(data.strPrefab, data.IsTheme, nSelTheme, false);
        if (null == ground)
            return null;

        ground.data = data;
        ground.floorID = nFloorID;
        ground.tmCache.localPosition = vLocalPos;
        ground.tmCache.localRotation = Quaternion.Euler(vEulerRot);
        ground.gameObject.SetActive(true);

        S_Floor stFloor = _GetFloor(nFloorID, false);
        if (null != stFloor)
            stFloor.listGround.Add(ground);

        return ground;
    }

    /// <summary>
    /// 벽 생성. Like CreateGround, it does not feed the change components.
    /// </summary>
    public LJObjMapWall CreateWall(int nWallID, int nFloorID, Vector3 vLocalPos, Vector3 vEulerRot, int nSelTheme)
    {
        LJCSVWall.S_Data data = GSingleton<LJCSVManager>.Inst.wall.GetData(nWallID);
        LJObjMapWall wall = LJObjMapWall.Create(data.strPrefab, data.IsTheme, nSelTheme, false);
        if (null == wall)
            return null;

        wall.data = data;
        wall.floorID = nFloorID;
        wall.tmCache.localPosition = vLocalPos;
        wall.tmCache.localRotation = Quaternion.Euler(vEulerRot);
        wall.gameObject.SetActive(true);

        S_Floor stFloor = _GetFloor(nFloorID, false);
        if (null != stFloor)
            stFloor.listWall.Add(wall);

        return wall;
    }

    /// <summary>
    /// The floor's entry; bAdd makes it when missing.
    /// </summary>
    private S_Floor _GetFloor(int nFloorID, bool bAdd)
    {
        S_Floor stFloor;
        if (false == m_hashFloor.TryGetValue(nFloorID, out stFloor) && bAdd)
        {
            stFloor = new S_Floor();
            m_hashFloor.Add(nFloorID, stFloor);
        }
        return stFloor;
    }

    /// <summary>
    /// Builds one floor from its stage row, then places the run's fruit, random box and mega jump
    /// when the stage manager picks this floor for them.
    /// </summary>
    private void _CreateFloor(int nFloorID, LJCSVMapStage.S_Data stage, LJCSVStage.S_Data row)
    {
        _GetFloor(nFloorID, true);
        int nSelTheme = GSingleton<LJCSVManager>.Inst.mapStage.selThemeObjID;

        for (int i = 0; i < row.listGround.Count; ++i)
        {
            LJObjMapGround ground = CreateGround(row.listGround[i].nID, nFloorID, stage.vPos + row.listGround[i].vPos, row.listGround[i].vRot, nSelTheme);
            if (null == ground)
                continue;

            if (0 < nFloorID && 0 == nFloorID % MARK_FLOOR_STEP)
            {
                ground.mark = LJMapGroundMark.Create(ground.tmCache);
                ground.mark.tmCache.localPosition = Vector3.zero;
                ground.mark.floor = nFloorID;
            }

            if (m_changeItem.enabled)
                m_changeItem.AddGround(ground);
        }

        for (int i = 0; i < row.listWall.Count; ++i)
        {
            LJObjMapWall wall = CreateWall(row.listWall[i].nID, nFloorID, stage.vPos + row.listWall[i].vPos, row.listWall[i].vRot, nSelTheme);
            if (null != wall && m_changeItem.enabled)
                m_changeItem.AddWall(wall);
        }

        for (int i = 0; i < row.listItem.Count; ++i)
        {
            CreateItem(row.listItem[i].nID, nFloorID, stage.vPos + row.listItem[i].vPos, row.listItem[i].vRot, false);
        }

        for (int i = 0; i < row.listObstacle.Count; ++i)
        {
            _CreateObstacle(row.listObstacle[i].nID, nFloorID, stage.vPos + row.listObstacle[i].vPos, row.listObstacle[i].vRot);
        }

        _CreateSpawnItem(nFloorID);
    }

    /// <summary>
    /// The obstacle is made inactive and gets its data, floor and pose before it is switched on,
    /// since OnEnable reads them.
    /// </summary>
    private LJObjObstacle _CreateObstacle(int nObstacleID, int nFloorID, Vector3 vLocalPos, Vector3 vEulerRot)
    {
        LJCSVObstacle.S_Data data = GSingleton<LJCSVManager>.Inst.obstacle.GetData(nObstacleID);
        LJObjObstacle obstacle = LJObjObstacle.Create(data, false);
        if (null == obstacle)
            return null;

        obstacle.data = data;
        obstacle.dataAlert = GSingleton<LJCSVManager>.Inst.alert.GetData(data.nAlertID);
        obstacle.floorID = nFloorID;
        obstacle.tmCache.localPosition = vLocalPos;
        obstacle.tmCache.localRotation = Quaternion.Euler(vEulerRot);
        obstacle.gameObject.SetActive(true);

        _GetFloor(nFloorID, true).listObstacle.Add(obstacle);

        if (m_obstacleToItem.enabled)
            m_obstacleToItem.AddObstacle(obstacle);

        return obstacle;
    }

    /// <summary>
    /// Fruit (while the daily mission still needs one), random box and mega jump are placed on the
    /// floor the stage manager picked, and each pick is moved on after it is used.
    /// </summary>
    private void _CreateSpawnItem(int nFloorID)
    {
        LJStageManager stageManager = GSingletonMono<LJStageManager>.Inst;
        LJCSVItemObject itemObject = GSingleton<LJCSVManager>.Inst.itemObject;
        Vector3 vGround = FindGroundPos(nFloorID, 0);

        if (stageManager.IsCreateFruitItem(nFloorID))
        {
            var challenge = GSingletonMono<LJUserManager>.Inst.challenge;
            if (LJUserManager.S_Challenge.E_ChallengeState.material == challenge.eChallengeState &&
                challenge.nCurrentGetFruitIndex < challenge.nMissionitemCount)
            {
                CreateItem(challenge.listItem[challenge.nCurrentGetFruitIndex].nID, nFloorID, vGround + ITEM_LOCAL_POS, Vector3.zero, false);
            }
            stageManager.UpdateFruit(false);
        }

        if (stageManager.IsCreateRandomBox(nFloorID))
        {
            CreateItem(itemObject.GetID(LJCSVItemObject.E_TYPE.RandomBox), nFloorID, vGround + ITEM_LOCAL_POS, Vector3.zero, false);
            stageManager.UpdateRandomBox(false);
        }

        if (stageManager.IsCreateMegaJump(nFloorID))
        {
            CreateItem(itemObject.GetID(LJCSVItemObject.E_TYPE.SSuperBox), nFloorID, vGround + LJConfig.ITEM_SSUPERBOX_LOCAL_POS, Vector3.zero, false);
            stageManager.UpdateMegaJump(false);
        }
    }

    // 과일과 랜덤 박스는 바닥 위에 놓는다.
    private static readonly Vector3 ITEM_LOCAL_POS = new Vector3(0f, 0.3f, 0f);
}
