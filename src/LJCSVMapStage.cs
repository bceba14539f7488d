using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Lays stages end to end along the floors. Each entry covers floors [nBeginID, nEndID) and holds
/// its background object. Entries are built lazily as higher floors are asked for.
/// </summary>
public class LJCSVMapStage
{
    private List<S_Data> m_listData = new List<S_Data>();
    private Dictionary<int, LJCSVMap.S_Data> m_hashMap = new Dictionary<int, LJCSVMap.S_Data>();
    private LJMapBG m_mapBG = null;
    /// <summary>
    /// -1 means no floor is shown yet, so the first LoadBG always runs.
    /// </summary>
    private int m_nFloorID = -1;

    public LJCSVMapStage() { }

    private int m_nSelThemeID = -1;             // 이전에 만든 테마를 기억하여 같은 테마가 나왔을 때 서로 투명해지는 현상 방지
    public int selThemeObjID { get; set; }      // 테마 오브젝트에서 낱개를 중복되지 않게 사용하기 위하여 기억하는 변수.

    /// <summary>
    /// Returns every background object to the map pool before clearing, then resets all state so
    /// the next LoadBG rebuilds from stage 1.
    /// </summary>
    public void Release()
    {
        if (0 < m_listData.Count)
        {
            for (int i = 0, max = m_listData.Count; i < max; ++i)
            {
                if (null != m_listData[i].mapBG)
                    GSingletonMono<LJMap>.Inst.pool.Remove(m_listData[i].mapBG.gameObject, GSingletonMono<LJMap>.Inst.tmCache);
            }
            m_listData.Clear();
        }
        m_hashMap.Clear();
        m_mapBG = null;
        m_nFloorID = -1;
        m_nSelThemeID = -1;
    }

    /// <summary>
    /// 현잿값으로 배경을 로딩함.<br/>
    /// @note 배경이 하나뿐이면 그대로 사용하고,<br/>
    /// 여러 개이면 이전 BG가 사라지면서 새로운 BG가 나타나는 연출을 한다.<br/>
    /// </summary>
    /// <param name="nNowFloorID">현재 플로어ID</param>
    public void LoadBG(int nNowFloorID)
    {
        // Same floor as last time: do nothing, so a fade is not restarted every frame.
        if (m_nFloorID == nNowFloorID)
            return;

        S_Data data = GetData(nNowFloorID);

        // With more than one stage, a change of background fades the old one out and the new one
        // in. With a single stage the background is taken as is.
        if (1 < m_listData.Count)
        {
            if (null != data.mapBG && m_mapBG != data.mapBG)
            {
                // No background is shown yet on the first load or after a stage without one.
                if (null != m_mapBG)
                    m_mapBG.materialAniAlpha.PlayForward();
                m_mapBG = data.mapBG;
                m_mapBG.materialAniAlpha.PlayReverse();
            }
        }
        else m_mapBG = data.mapBG;

        m_nFloorID = nNowFloorID;
    }

    /// <summary>
    /// 배경 배치
    /// </summary>
    /// <param name="vScrollDelta">맵에서 굴려지는 옵셋</param>
    public void UpdateBG(Vector3 vScrollDelta)
	{
        // Scans from the newest entry down. Entries whose object was deactivated are dropped, and
        // the scan stops at the first empty entry below an active one.
        bool IsFound = false; // 뒤에서 부터 찾기 때문에 처음찾은 것이 마지막 것이라는 가정 하에 마지막 것을 찾으면 멈추도록 한다.
        for (int i = m_listData.Count; i > 0; )
        {
            S_Data data = m_listData[--i];
            if (null != data.mapBG)
            {
                if (data.mapBG.gameObject.activeSelf)
                {
                    data.mapBG.UpdateBG(vScrollDelta); // 배경의 다음 위치.
                    IsFound = true;
                }
                else
                    data.mapBG = null;     // 지워진 것은 있지도 않은 것으로 한다.
            }
            else if (IsFound)
                break;
        }
	}

    public S_Data GetData(int nFloorID)
    {
        S_Data stMap = null;
        for (int i = m_listData.Count; i > 0; ) // 뒤에서 부터 찾아야 제일 큰 nFloorID 를 가진 맵을 찾을 수 있다.
        {
            stMap = m_listData[--i];
            if (null == stMap)
                continue;

            // Ranges are half-open. A stage with begin 0 and end 20 covers floors 0 to 19, and
            // floor 20 belongs to the next stage.
            if (stMap.nBeginID <= nFloorID && stMap.nEndID > nFloorID)
                return stMap;
        }

        // No built entry covers the floor, so stages are built up to it. The returned id is
        // 1-based, so the index is id - 1.
        int nStageID = _FindStageID(nFloorID);
        return m_listData[nStageID - 1];
    }

    private int _FindStageID(int nFloorID)
    {
        LJCSVMap.S_Data stCSVMap;
        // Floors below 0 always map to stage 1.
        int nStageID = 1; // StageID는 1부터 존재함.
        if (0 > nFloorID)
            nFloorID = 0;

        do
        {
            if (false == m_hashMap.TryGetValue(nStageID, out stCSVMap))
            {
                stCSVMap = GSingleton<LJCSVManager>.Inst.map.GetData(nStageID);
                m_hashMap.Add(nStageID, stCSVMap);

                // Pads the list so that index nStageID - 1 exists before it is filled.
                while (m_listData.Count < nStageID)
                    m_listData.Add(new S_Data());
                m_listData[m_listData.Count - 1].stCSVMap = stCSVMap;
            }

            S_Data stMapBG = m_listData[nStageID - 1];
            LJCSVStage stage = GSingleton<LJCSVManager>.Inst.GetStage(stCSVMap.nID);
            // No stage file exists for this map row, so the loop stops here and returns the
            // current id.
            if (null == stage)
                break;  // 이쯤 최대값임.

            if (null == stMapBG.csvStage)
            {
                if (null == stMapBG.mapBG)
                {
                    int nThemeObjID = selThemeObjID;
                    // For the first stage the theme object is picked at random from 0 or 1 and
                    // kept in selThemeObjID.
                    if (m_hashMap.Count == 1)            // 2개는 하나 사라지고 또 나타나는 현상을 없애기 위해
                        nThemeObjID = Random.Range(0, 2);

                    // A theme id equal to the last one reuses the current background instead of
                    // making a second copy of it.
                    if (m_nSelThemeID != nThemeObjID && false == string.IsNullOrEmpty(stCSVMap.strBG))
                    {
                        stMapBG.mapBG = LJMapBG.Create(stCSVMap.strBG, nThemeObjID);
                        if (1 < m_hashMap.Count)
                            stMapBG.mapBG.materialAniAlpha.alpha = 0f;    // 2개는 서서히 사라지도록 하기 위해.(로딩다한 후 처음부터 루프!)
                        else selThemeObjID = nThemeObjID; 
                        m_nSelThemeID = nThemeObjID;
                    }
                    else
                        stMapBG.mapBG = m_mapBG;
                }

                // Index of the previous stage, which is nStageID - 2 because ids are 1-based.
                int nPrevIndex = nStageID - 1 - 1;
                S_Data stMapLast = (0 > nPrevIndex) ? null : m_listData[nPrevIndex];
                if (null == stMapLast)
                {
                    stMapBG.vPos = Vector3.zero;
                    stMapBG.nBeginID = 0;
                }
                else
                {
                    Vector3 vLastPrev = stMapLast.csvStage.GetData(stMapLast.csvStage.maxID - 1, false).listGround[0].vPos;
                    Vector3 vLastNow = stMapLast.csvStage.GetData(stMapLast.csvStage.maxID, false).listGround[0].vPos;
                    // The new stage starts one ground step past the previous stage's last ground.
                    // For example, a previous offset of 0 with its last two grounds at y=9 and
                    // y=10 puts this stage at y=11.
                    stMapBG.vPos = stMapLast.vPos + vLastNow + (vLastNow - vLastPrev);
                    stMapBG.nBeginID = stMapLast.nEndID;
                }

                stMapBG.csvStage = stage;
                // The stage length is move_floor, capped at the stage's maxID + 1 rows when
                // move_floor exceeds that. With begin 0 and maxID 30, move_floor 50 gives end 31
                // and move_floor 20 gives end 20.
                if (stCSVMap.nMoveFloor > stMapBG.csvStage.maxID + 1)       // 배경을 뿌리는 기준은 MoveFloor이기 때문이다. 바닥이 완성되지 않아도 배경은 만들어져 있어야 한다.
                    stMapBG.nEndID = stMapBG.nBeginID + stMapBG.csvStage.maxID + 1;
                else stMapBG.nEndID = stMapBG.nBeginID + stCSVMap.nMoveFloor;
            }

            if (stMapBG.nBeginID <= nFloorID && stMapBG.nEndID > nFloorID)
                break;

            ++nStageID;
        } while (true);

        return nStageID;
    }

    /// <summary>
    /// A class, not a struct, so entries in m_listData can be updated in place.
    /// </summary>
    public class S_Data
    {
        public LJCSVStage csvStage;
        public LJCSVMap.S_Data stCSVMap;
        public LJMapBG mapBG;

        private GCryptValue<int> cvBeginID;
        private GCryptValue<int> cvEndID;

        public int nBeginID
        {
            set
            {
                if (null == cvBeginID)
                    cvBeginID = new GCryptValue<int>();
                cvBeginID.value = value;
            }
            get {
                if (null == cvBeginID)
                    cvBeginID = new GCryptValue<int>();
                return cvBeginID.value;
            }
        }
        public int nEndID {
            set {
                if (null == cvEndID)
                    cvEndID = new GCryptValue<int>();
                cvEndID.value = value;
            }
            get {
                if (null == cvEndID)
                    cvEndID = new GCryptValue<int>();
                return cvEndID.value;
            }
        }
        public Vector3 vPos;

        /// <summary>
        /// Converts an absolute floor to an index within this stage. For example, floor 25 with
        /// begin 20 reads stage row 5.
        /// </summary>
        public LJCSVStage.S_Data GetData(int nFloorID)
        {
            if (null == csvStage)
                return new LJCSVStage.S_Data();

            int nIndex = nFloorID - nBeginID;
            return csvStage.GetData(nIndex, false);
        }

        /// <summary>
        /// Returns 0 when no stage is attached.
        /// </summary>
        public float GetGroundSpeed(int nFloorID, float fNowSpeed)
        {
            if (null == csvStage)
                return 0f;

            int nIndex = nFloorID - nBeginID;
            return csvStage.GetGroundSpeed(nIndex, fNowSpeed);
        }

    } // S_Data
}
