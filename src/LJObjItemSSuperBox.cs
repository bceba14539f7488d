/*
 * Makes a star box that slides between walls through the same Respawn and Moving state machine as
 * the random box, here at a configured speed. Collecting it starts a star jump several floors up,
 * counted relative to the floor the map currently shows. A successful jump triggers the camera
 * zoom and shake and stops the stage time scale. The base class handles the final pickup.
 */
using UnityEngine;

public class LJObjItemSSuperBox : LJObjItem
{
    public enum E_STATE
    {
        Respawn,
        Moving,

        Total,
    }

    private GFSM<E_STATE> m_fsm;

    /// <summary>
    /// This is the distance still left to travel, set in Respawn and counted down in Moving.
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
        m_IsAniGetItem = false;
    }
    public override void OnEnable()
    {
        base.OnEnable();

        // Re-entering Respawn on each enable means a pooled box measures its wall-to-wall path
        // again.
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

        // The jump target is this box's floor plus its value, minus the current floor; for example
        // floor 12, value 3 and current floor 10 gives a jump of 5 floors.
        int nRelFloorID = floorID + data.nValue - GSingletonMono<LJMap>.Inst.floorNow;
        if (GSingletonMono<LJStageManager>.Inst.objChar.Jump(LJObjChar.E_JUMP.Star, nRelFloorID))
        {
            GSingletonMono<LJStageManager>.Inst.cameraShake.arCameraAnimator.SetTrigger("ZoomInOut_SSpBox");

            GSingletonMono<LJStageManager>.Inst.objChar.isJumpShake = true;
            GSingletonMono<LJStageManager>.Inst.cameraShake.arCameraAnimator.SetBool("isJumpShake", true);

            // A time scale of 0 also freezes every mover that scales its step by the stage time
            // scale, including this box's own Moving step.
            GSingletonMono<LJStageManager>.Inst.timeScale = 0;
            GSingletonMono<LJStageManager>.Inst.objChar.fStarJumpStopTime = 1;
        }

        // The base pickup runs even when the jump is refused.
        base.GetItem();
    }

    void OnRespawnEnter()
    {
        float fDir = 0;
        // Each side has an even chance, because 50 of the 100 integer results fall below 50.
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
        Vector3 vDirRay = (null == groundHit ? Vector3.right : groundHit.tmCache.right) * fDir;

        bool isHit = colliderCast.colliderCast.Cast(vDirRay, out hitInfo, Mathf.Infinity, m_nLayerMask[(int)E_LAYER_MASK.Wall]);
        if (true == isHit)
        {
            tmCache.localPosition = hitInfo.point;

            m_vDir = -vDirRay;

            isHit = colliderCast.colliderCast.Cast(m_vDir, out hitInfo, Mathf.Infinity, m_nLayerMask[(int)E_LAYER_MASK.Wall]);
            if (true == isHit)
            {
                // The distance is the gap to the far wall plus the wall's size along the ray axis.
                m_fMovement = hitInfo.distance + Vector3.Scale(vDirRay, hitInfo.collider.bounds.size).magnitude;
            }
        }
    }
    void OnRespawnUpdate()
    {
        // The box moves on from Respawn after a single update.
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
        float fDeltaTime = Time.smoothDeltaTime * GSingletonMono<LJStageManager>.Inst.timeScale;
        float fDistance = LJConfig.ITEM_SSUPERBOX_MOVE_SPEED * fDeltaTime;

        Vector3 vPos = tmCache.localPosition;

        // When the step would overshoot, it is clamped to the distance left and the box destroys
        // itself on that frame.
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
