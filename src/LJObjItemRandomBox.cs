/*
 * Makes a random box that slides along its floor between two walls and removes itself when it
 * reaches the far one. A small state machine runs it. Respawn, set again on every enable, picks a
 * random side, snaps the box to the wall there and measures the span to the opposite wall. Moving
 * then spends that span at a fixed speed. Collecting the box plays a coin effect and sets the
 * stage's random-box flag.
 */
using UnityEngine;

public class LJObjItemRandomBox : LJObjItem
{
    public enum E_STATE
    {
        Respawn,
        Moving,

        Total,
    }

    /// <summary>
    /// The machine is built lazily by the fsm property, so state can be set from OnEnable before
    /// anything else touches it.
    /// </summary>
    private GFSM<E_STATE> m_fsm;

    /// <summary>
    /// This is the distance still left to travel in Moving, counted down each frame.
    /// </summary>
    private float m_fMovement;
    private Vector3 m_vDir = Vector3.zero;

    public GFSM<E_STATE> fsm
    {
        get
        {
            if(null == m_fsm)
            {
                m_fsm = new GFSM<E_STATE>();
                m_fsm.AddState(this, E_STATE.Respawn);
                m_fsm.AddState(this, E_STATE.Moving);
            }
            return m_fsm;
        }
    }
    public E_STATE state { get { return fsm.state; } set { fsm.state = value; } }

    void Start()
    {
        // This is set here and never changed afterwards.
        m_IsAniGetItem = false;
    }
    public override void OnEnable()
    {
        base.OnEnable();

        // Every time the box is enabled it goes back to Respawn, so each activation measures its
        // path again.
        state = E_STATE.Respawn;
    }
    public override void Update()
    {
        base.Update();

        fsm.Update();
    }
    public override void GetItem()
    {
        if(false == _IsEnableGetItem())
        {
            return;
        }

        string strPrefab = null;
        if (null == m_animation)
        {
            strPrefab = "Prefabs/Effect/Effect_GetItem_Coin";
        }
        else
        {
            strPrefab = "Prefabs/Effect/Effect_GetItem_BigCoin";
        }

        GParticleManager.S_Data retParticle = GSingletonMono<GParticleManager>.Inst.Add(strPrefab, tmCache);
        if (null != retParticle)
        {
            retParticle.go.transform.parent = null;
        }

        GSingletonMono<LJStageManager>.Inst.isGetRandomBox = true;

        base.GetItem();
    }

    void OnRespawnEnter()
    {
        float fDir = 0;
        // Range over the integers 0 to 99 gives 50 of 100 values below 50, an even chance for each
        // side.
        if(50 > UnityEngine.Random.Range(0, 100))
        {
            fDir = 1;
        }
        else
        {
            fDir = -1;
        }

        RaycastHit hitInfo;
        LJObjMapGround groundHit = GSingletonMono<LJMap>.Inst.FindGround(floorID, tmCache.localPosition); 
        // The ray follows the ground's local right axis so it matches sloped or rotated ground; if
        // no ground is found it falls back to world right.
        Vector3 vDirRay = (null == groundHit ? Vector3.right : groundHit.tmCache.right) * fDir;

        // If the cast toward the first wall misses, the position, direction and remaining distance
        // all keep their earlier values.
        bool isHit = colliderCast.colliderCast.Cast(vDirRay, out hitInfo, Mathf.Infinity, m_nLayerMask[(int)E_LAYER_MASK.Wall]);
        if (true == isHit)
        {
            tmCache.position = hitInfo.point;

            m_vDir = -vDirRay;

            isHit = colliderCast.colliderCast.Cast(m_vDir, out hitInfo, Mathf.Infinity, m_nLayerMask[(int)E_LAYER_MASK.Wall]);
            if (true == isHit)
            {
                // The travel distance is the gap to the opposite wall plus the hit collider's size
                // along the ray axis; for example a ray of (1,0,0) and a bounds size of (2,3,1)
                // adds 2.
                m_fMovement = hitInfo.distance + Vector3.Scale(vDirRay, hitInfo.collider.bounds.size).magnitude;
            }
        }
    }
    void OnRespawnUpdate()
    {
        // Respawn only sets up the path, so the box switches to Moving on its first update.
        state = E_STATE.Moving;
    }
    void OnRespawnExit()
    {
    }

    void OnMovingEnter()
    {
    }
    void OnMovingUpdate()
    {
        // The speed is multiplied by the stage time scale, so a time scale of 0 freezes the box in
        // place.
        float fDeltaTime = Time.smoothDeltaTime * GSingletonMono<LJStageManager>.Inst.timeScale;
        float fDistance = 1.5f * fDeltaTime;

        Vector3 vPos = tmCache.localPosition;

        // The last step is cut to the distance left and Destroy is called, but the shortened step
        // is still applied; for example 0.02 left with a step of 0.025 moves 0.02 and leaves 0.
        if(fDistance > m_fMovement)
        {
            fDistance = m_fMovement;

            Destroy();
        }

        vPos += m_vDir * fDistance;
        tmCache.localPosition = vPos;

        m_fMovement -= fDistance;
    }
    void OnMovingExit()
    {
    }
}
