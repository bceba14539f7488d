/*
 * Makes a ground tile for the scrolling map. Once the tile falls behind the camera past a set
 * distance while the map is scrolling, it starts a looping quake that jitters it vertically.
 * SetDropGround can then turn a quaking tile into a falling one, which stops the quake after a
 * delay. GetSpeed gives the tile's movement-speed multiplier by ground type and direction. Tiles
 * come from the map pool through Create, and disabling a tile resets its coroutines and effect
 * state so it can be reused.
 */
using UnityEngine;
using System.Collections;

public class LJObjMapGround : LJObject
{
    LJCSVGround.S_Data m_data;
    public LJCSVGround.S_Data data { get { return m_data; } set { m_data = value; } }

    LJMapGroundMark m_mark = null;
    public LJMapGroundMark mark { get { return m_mark; } set { m_mark = value; } }

    /// <summary>
    /// The shake component is added on first access and locked to the vertical axis, with this
    /// tile's own transform as its target.
    /// </summary>
    private GCameraShakeSphere m_shake;
    public GCameraShakeSphere shake
    {
        get
        {
            if(null == m_shake)
            {
                m_shake = gameObject.AddComponent<GCameraShakeSphere>();
                m_shake.tmCamera = tmCache;
                m_shake.x = false;
                m_shake.y = true;
                m_shake.z = false;
            }
            return m_shake;
        }
    }

    int m_nSelTheme;
    public int selTheme { get { return m_nSelTheme; } set { m_nSelTheme = value; } }

    LJObjMapGround m_objGround = null;
    public LJObjMapGround objGround { get { return m_objGround; } set { m_objGround = value; } }

    bool m_IsFX;
    public bool enabledFX { get { return m_IsFX; } set { m_IsFX = value; } }

    /// <summary>
    /// These handles record which coroutine is running; Update and SetDropGround check them so
    /// neither coroutine is started twice.
    /// </summary>
    Coroutine m_coroutineDrop = null;
    Coroutine m_coroutineQuake = null;

    public override E_OBJ_TYPE objType
    {
        get { return E_OBJ_TYPE.Ground; }
    }

    public override float destroyDistance
    {
        get { return LJConfig.DESTROY_DISTANCE_GROUND; }
    }

    /// <summary>
    /// This is the latest vertical offset applied by the quake, zero when no quake is running.
    /// </summary>
    float m_fQuakeHeight = 0;
    public float quakeHeight { get { return m_fQuakeHeight; } }

    void Start()
    {
    }
    public override void Update()
    {
        base.Update();

        // A negative dot means the tile lies behind the camera's scroll direction; a quake also
        // needs the map to be scrolling and no quake or drop already running.
        if ((0 > cameraDot) && (0 < GSingletonMono<LJMap>.Inst.groundSpeed) && (null == m_coroutineQuake) && (null == m_coroutineDrop))
        {
            if(LJConfig.GROUND_QUAKE_BEGIN_DISTANCE <= cameraDistance)
            {
                m_coroutineQuake = StartCoroutine(OnQuake());
            }
        }
    }

    void OnDisable()
    {
        // Clearing the handles lets a reused tile quake and drop again, and turning FX back on
        // restores type-based speeds for its next use.
        StopAllCoroutines();
        m_coroutineQuake = null;
        m_coroutineDrop = null;

        enabledFX = true;
        m_fQuakeHeight = 0;
    }

    public void RemoveMark()
    {
        if (null != mark)
        {
            // The mark goes back to the pool only while the map still exists, but the reference is
            // cleared in every case.
            if(GSingletonMono<LJMap>.IsValid())
            {
                GSingletonMono<LJMap>.Inst.pool.Remove(mark.gameObject, GSingletonMono<LJMap>.Inst.tmCache);
            }
            mark = null;
        }
    }

    private IEnumerator OnQuake()
    {
        // The base position is taken once, so each frame's offset replaces the last one instead of
        // adding to it.
        Vector3 vPos = tmCache.localPosition;
        while(true)
        {
            float fDeltaTime = Time.smoothDeltaTime;

            // The offset is a random value plus a fixed base, scaled by frame time; for example 2
            // plus 1 with a delta of 0.016 lifts the tile by 0.048.
            m_fQuakeHeight = (Random.Range(LJConfig.GROUND_QUAKE_RANDOM_RANGE_MIN, LJConfig.GROUND_QUAKE_RANDOM_RANGE_MAX) + LJConfig.GROUND_QUAKE_RANDOM_RANGE_INIT) * fDeltaTime;

            tmCache.localPosition = vPos + Vector3.up * m_fQuakeHeight;

            yield return null;
        }
    }
    private IEnumerator OnDrop(float fDropSpeed, Vector3 vDir)
    {
        // The quake keeps running through this delay, and then it is stopped, leaving the tile at
        // its last jittered height.
        yield return new WaitForSeconds(LJConfig.GROUND_DROP_START_DELAY);

        if(null != m_coroutineQuake)
        {
            StopCoroutine(m_coroutineQuake);
            m_coroutineQuake = null;
        }

        while(true)
        {
            float fDeltaTime = Time.smoothDeltaTime;

            Vector3 vPos = tmCache.localPosition;
            // The tile moves opposite to the given direction at the drop speed, with no end
            // condition, until the coroutines are stopped.
            vPos -= (vDir * fDropSpeed * fDeltaTime);

            tmCache.localPosition = vPos;

            yield return null;
        }
    }

    public override void Destroy()
    {
        base.Destroy();
        objGround = null;
    }

    public void SetDropGround()
    {
        // Only a tile that is already quaking can start dropping, and only once; the drop runs
        // against the camera's scroll direction.
        if ((null != m_coroutineQuake) && (null == m_coroutineDrop))
        {
            m_coroutineDrop = StartCoroutine(OnDrop(data.fDropSpeed, GSingletonMono<LJStageManager>.Inst.mapCamera.scrollDir));
        }
    }

    public float GetSpeed(float fDir)
    {
        // With FX off, the tile has a neutral multiplier of 1.
        if(false == enabledFX)
        {
            return 1;
        }

        switch(data.eType)
        {
            case LJCSVGround.E_TYPE.Normal:
                {
                    return data.fMoveSpeedRate;
                }
            // Left ground gives the normal rate only for a direction of about +1; any other
            // direction, such as -1, gets the inverse rate. Right ground mirrors this.
            case LJCSVGround.E_TYPE.Left:
                {
                    if (Mathf.Approximately(fDir, 1))
                    {
                        return data.fMoveSpeedRate;
                    }
                    return data.fMoveInvSpeedRate;
                }
            case LJCSVGround.E_TYPE.Right:
                {
                    if (Mathf.Approximately(fDir, -1))
                    {
                        return data.fMoveSpeedRate;
                    }
                    return data.fMoveInvSpeedRate;
                }
        }
        // Ground types not listed here give a multiplier of 0.
        return 0;
    }


    public static LJObjMapGround Create(string strPrefab, bool IsTheme, int nSelTheme, bool IsActive)
    {
        // Themed prefabs are resolved through the map background by theme index; otherwise the
        // name is passed to the pool as it is. A null result from the pool returns null.
        GameObject go = GSingletonMono<LJMap>.Inst.pool.Add((true == IsTheme ? LJMapBG.GetResID(strPrefab, nSelTheme) : strPrefab), false, GSingletonMono<LJMap>.Inst.tmCache);
        if (null == go)
        {
            return null;
        }
        LJObjMapGround ground = go.GetComponent<LJObjMapGround>();
        if (null == ground)
        {
            // The component is added if the pooled object lacks one, so any prefab can serve as
            // ground.
            ground = go.AddComponent<LJObjMapGround>();
        }

        GCommon.SetLayer(go, LayerMask.NameToLayer("Ground"));
        ground.selTheme = nSelTheme;
        ground.enabled = true;
        // The object is active only if IsActive is true; the layer, theme and enabled flag are set
        // in either case.
        ground.gameObject.SetActive(IsActive);

        return ground;
    }
}
