/*
 * Runs a player character as a state machine with states Ready, Moving, Drop, Jump, DeathWait and
 * Death, stepped each frame in Update. The Enter, Update and Exit handlers are named for each
 * state. Moving walks the character along the current ground's right axis, turns it at walls and
 * switches to Drop when the ground under it changes. Jump and Drop move it along a
 * GMath.GetJumpPos arc in the camera scroll direction and land it through a ground raycast, which
 * updates LJMap's current ground and floor. Obstacle contact goes through SetHit, which checks
 * buffs to destroy the obstacle, absorb the hit, or choose a death type and enter Death. Death
 * animates each death kind until DeathWait puts the stage into GameOver.
 */
using UnityEngine;
using E_LAYER = LJObject.E_LAYER_MASK;

/// <summary>
/// 캐릭터 오브젝트
/// </summary>
public class LJObjChar : LJObject
{
    #region [enum] 

    // 상태
    public enum E_STATE
    {
        Ready,
        Moving,
        Drop,
        Jump,

        DeathWait,
        Death,

        Total,
    }

    // 모션
    public enum E_MOTION
    {
        Ready,
        ReadyAction,
        Jump,
        JumpSP,
        JumpTurn,

        Death,
        Action,
        DeathJumpEnd,

        Total,
    }

    // 모델
    public enum E_MODEL
    {
        /// <summary>
        /// The model setter treats these values as indexes into m_animator, so their order must
        /// match the child animator order found in Awake (Normal 0 up to Hulk 5).
        /// </summary>
        Normal,
        Countenance,
        Glass,
        Ball,
        Ghost,

        Hulk,

        Total,
    }

    // 죽음 타입
    public enum E_DEATH
    {
        /// <summary>
        /// Numbering starts at 1. OnDeathEnter passes these int values to the animator's DeathType
        /// integer (CollisionLeft 5, CollisionRight 6, DeathJumpEnd 8), while FloorDrop sends 0
        /// instead.
        /// </summary>
        Normal = 1,
        Window,
        Fall,
        Up,
        CollisionLeft,
        CollisionRight,
        FloorDrop,

        DeathJumpEnd,

        Total,
    }

    // 점프 타입
    public enum E_JUMP
    {
        /// <summary>
        /// Total is the "not jumping" value: OnJumpExit and Revive set it, and Jump treats it as
        /// taking off from the ground.
        /// </summary>
        Normal = 0,
        Super,
        Star,
        StartDash,
        LastDash,

        FeverDash,

        Death,
        DeathFire,
        Revive,

        Total,
    }

    #endregion

    /// <summary>
    /// This small offset is used in several places: it lifts the start position above the ground,
    /// stops ground snaps just short of the hit, sets the minimum landing probe length, and sets
    /// the wall gap that ends a sideways death slide.
    /// </summary>
    private const float GROUND_LOCAL_Y = 0.01f;

	private LJCSVCharacter.S_Data	    m_stData		= null;
    private GFSM<E_STATE>               m_fsm           = null;
    private Collider                    m_colliderWall  = null;
    /// <summary>
    /// Filled once in Awake and indexed by model number; the shown code never resizes it.
    /// </summary>
    private Animator[]				    m_animator	    = null;
    private LJCharNearCollider		    m_nearCollider	= null;
    private LJFever                     m_fever         = null;
    private Transform                   m_tmShieldFX    = null;
    /// <summary>
    /// Always +1 or -1. It multiplies the ground's right axis to pick the walking direction and
    /// multiplies m_stData.vAngle to pick the facing.
    /// </summary>
    private float                       m_fDir          = 1.0f;
    /// <summary>
    /// The current walk speed, which OnMovingUpdate raises by m_fStartSpeedDelay per second until
    /// it reaches m_stData.fSpeed.
    /// </summary>
    private float                       m_fSpeed        = 0.0f;
    private float                       m_fStartSpeedDelay = 0.0f;
    /// <summary>
    /// Passed by ref into GMath.GetJumpPos each frame. A negative value is read as the descending
    /// half of the arc.
    /// </summary>
    private float                       m_fJumpPower    = 0.0f;
    private float                       m_fJumpSpeed    = 1.0f;
    /// <summary>
    /// The arc height for GMath.GetJumpPos, set by Jump from the distance to the target ground, and
    /// also set by the death cases.
    /// </summary>
    private float                       m_fJumpMaxHeight= 0.0f;
    private float                       m_fHighLimit    = 0.0f; // 최고 높이
    /// <summary>
    /// While positive, OnJumpUpdate only counts it down in unscaled time and does not move the
    /// character.
    /// </summary>
    private float                       m_fStarJumpStopTime = 0.0f;
    /// <summary>
    /// Set to 1 on entering Death, but only collision deaths read it. Any positive value freezes
    /// them until the current animation finishes.
    /// </summary>
    private float                       m_fHitStopTime  = 0.0f;
    /// <summary>
    /// The takeoff point of the current arc. It is refreshed only when a jump starts from the
    /// ground, so a chained jump can subtract the distance already travelled.
    /// </summary>
    private Vector3                     m_vOldJumpPos   = Vector3.zero;
    /// <summary>
    /// The local position of the ground the character last landed on, or was placed on. Jump
    /// measures the line to the next ground from here.
    /// </summary>
    private Vector3                     m_vGroundNowPos = Vector3.zero;

    private GParticleManager.S_Data     m_stParticleJump        = null;
    private GParticleManager.S_Data     m_stParticleDeathUp     = null;

    /// <summary>
    /// Starts at Total so the first model assignment always differs and switches the animators.
    /// </summary>
    private E_MODEL     m_eModel    = E_MODEL.Total;
    /// <summary>
    /// Starts at Total so the first motion assignment always fires its trigger.
    /// </summary>
    private E_MOTION    m_eMotion   = E_MOTION.Total;
    /// <summary>
    /// Super jumps are refused unless this is Total or Normal.
    /// </summary>
    private E_JUMP      m_eJump     = E_JUMP.Total;
    private E_DEATH     m_eDeathType= E_DEATH.Total;
	/// <summary>
	/// Zero means no death floor has been recorded. Update's off-screen check runs only while it is
	/// 0, SetHit and the off-screen check fill it, and Revive clears it. Fall deaths also derive
	/// their stop height from it.
	/// </summary>
	private int			m_DeathFloor = 0;
    /// <summary>
    /// Set on the first frame the jump power turns negative, so the apex handling in OnJumpUpdate
    /// runs once per jump.
    /// </summary>
    private bool        m_IsLandingGround = false; // 착지했는지
    private bool        m_IsJumpShake = false;
    /// <summary>
    /// Set by a super jump. OnJumpExit then zeroes the stage's sp and clears this flag.
    /// </summary>
    private bool        m_IsResetSP = false;         // SP초기화 점프중
    private GParticleManager.S_Data m_stParticleRunFX   = null;
    private GSound      m_soundRun                      = null;
    /// <summary>
    /// Used as the index into m_stData.stFX. OnFeverBegin sets it to 1 and OnFeverEnd sets it to 0,
    /// so stFX needs entries for both.
    /// </summary>
    private int         m_nSelFever                     = 0; //피버모드 선택

    public override E_OBJ_TYPE                  objType             { get { return E_OBJ_TYPE.Character; } }
    /// <summary>
    /// Setting data also resolves the shield effect parent under the fourth animator (index 3), so
    /// m_animator must already be filled by Awake and hold at least four entries.
    /// </summary>
    public LJCSVCharacter.S_Data                data                { get { return m_stData; } set { m_stData = value; m_tmShieldFX = m_animator[3].transform.FindChild(m_stData.strShieldFXParent);} }
    /// <summary>
    /// Built on first access, which in practice is OnEnable's Reset call, and registers all six
    /// states against this object.
    /// </summary>
    public GFSM<E_STATE>                        fsm                 { get { if (null == m_fsm) { m_fsm = new GFSM<E_STATE>(); m_fsm.AddState(this, E_STATE.Ready); m_fsm.AddState(this, E_STATE.Moving); m_fsm.AddState(this, E_STATE.Drop); m_fsm.AddState(this, E_STATE.Jump); m_fsm.AddState(this, E_STATE.DeathWait); m_fsm.AddState(this, E_STATE.Death); } return m_fsm; } }
    /// <summary>
    /// Assigning a state can happen inside another state's handler (landing sets Moving from within
    /// a Jump or Drop update), so transitions nest.
    /// </summary>
    public E_STATE                              state               { get { return fsm.state; } set { fsm.state = value; } }
    /// <summary>
    /// Looks for the child named Collider_Near and adds the component if it is absent. It stays
    /// null, and is retried on the next access, when no such child exists.
    /// </summary>
    public LJCharNearCollider                   nearCollider        { get { if (null == m_nearCollider) { Transform tmNearCollider = tmCache.FindChild("Collider_Near"); if (null != tmNearCollider) { m_nearCollider = tmNearCollider.GetComponent<LJCharNearCollider>(); if (null == m_nearCollider) { m_nearCollider = tmNearCollider.gameObject.AddComponent<LJCharNearCollider>(); } } } return m_nearCollider; }}
    /// <summary>
    /// Adds an LJFever component on first access and returns the same one afterwards.
    /// </summary>
    public LJFever                              fever               { get { if (null == m_fever) { m_fever = gameObject.AddComponent<LJFever>(); } return m_fever; } }
    public Transform                            tmShieldFX          { get { return m_tmShieldFX; } }
    public E_JUMP                               jump                { get { return m_eJump; } }
    public E_DEATH                              deathType           { get { return m_eDeathType; } }
    /// <summary>
    /// Obstacles count only while Moving or during a Normal jump. Ready, Drop, DeathWait, Death,
    /// other jump types and stage invincibility all return false.
    /// </summary>
    public bool                                 isCheckObstacle     { get { if (LJStageManager.Inst.isInvincibility) return false; switch (state) { case E_STATE.Ready: return false;case E_STATE.Moving: return true; case E_STATE.Jump: return (E_JUMP.Normal == m_eJump); case E_STATE.DeathWait: return false; case E_STATE.Death: return false;  } return false; } }
    public E_MODEL                              model               { get { return m_eModel; } 
                                                                      set { 
		int nModel = (int)value;
		// In fever mode the requested value is ignored and the data's fever model for the current
		// buff is used, so OnFeverBegin's Hulk becomes nModelFeverNormal without a Shield or
		// Shadow buff.
		if (m_nSelFever == 1)//피버
		{
			switch (GSingletonMono<LJBuffManager>.Inst.GetBuffType())
            {
                case LJCSVUpgrade.E_TYPE.Shield:
                    nModel = m_stData.nModelFeverShield;
					break;
				case LJCSVUpgrade.E_TYPE.Shadow:
					nModel = m_stData.nModelFeverShadow;
					break;
				default:
					nModel = m_stData.nModelFeverNormal;
					break;
			}
		}
		else
		{
			// Outside fever, a Shield buff forces Ball (3) and a Shadow buff forces Ghost (4),
			// whatever was requested. Otherwise the requested model is kept.
			switch (GSingletonMono<LJBuffManager>.Inst.GetBuffType())
			{
				case LJCSVUpgrade.E_TYPE.Shield:
					nModel = (int)E_MODEL.Ball;
					break;
				case LJCSVUpgrade.E_TYPE.Shadow:
					nModel = (int)E_MODEL.Ghost;
					break;
				default:
					break;
			}
		}

        E_MODEL eModel = (E_MODEL)nModel;
		// Nothing changes when the resolved model is already active. Otherwise only the animator
		// whose index equals the model number stays active; for example, Ball leaves only
		// m_animator[3] enabled.
		if (m_eModel != eModel) 
		{
			m_eModel = eModel;

			for(int i=0;i<m_animator.Length;++i)
			{
				if (i == nModel) 
				{
					m_animator[i].gameObject.SetActive(true);
				} 
				else 
				{
					m_animator[i].gameObject.SetActive(false);
				}
			}
		} 
	} }
    public E_MOTION                             motion              { get { return m_eMotion; }
                                                                      set {
        // Triggers fire only on a change, so assigning the current motion again is a no-op. Each
        // trigger goes to the animator of the current model.
        if (m_eMotion != value)
        {
            int nModelIndex = (int)m_eModel;

            m_eMotion = value;
            switch (m_eMotion)
            {
                case E_MOTION.Ready:
                    m_animator[nModelIndex].SetTrigger("Ready");
                    break;
                case E_MOTION.ReadyAction:
                    m_animator[nModelIndex].SetTrigger("ReadyAction");
                    break;
                case E_MOTION.Jump:
                    // Jump motions clear any Ready trigger still pending before setting Jump, and
                    // pass the jump variant through the JumpType integer.
                    m_animator[nModelIndex].ResetTrigger("Ready");
                    m_animator[nModelIndex].SetTrigger("Jump");
                    m_animator[nModelIndex].SetInteger("JumpType", (int)LJCSVCharacter.E_JUMP_TYPE.Normal);
                    break;
                case E_MOTION.JumpSP:
                    m_animator[nModelIndex].ResetTrigger("Ready");
                    m_animator[nModelIndex].SetTrigger("Jump");
                    m_animator[nModelIndex].SetInteger("JumpType", (int)LJCSVCharacter.E_JUMP_TYPE.Super);
                    break;
                case E_MOTION.JumpTurn:
                    m_animator[nModelIndex].ResetTrigger("Ready");
                    m_animator[nModelIndex].SetTrigger("Jump");
                    m_animator[nModelIndex].SetInteger("JumpType", (int)LJCSVCharacter.E_JUMP_TYPE.SuperTurn);
			        // Only JumpTurn also plays an effect and sound, chosen from the fever-indexed
			        // FX set.
			        GSingletonMono<GParticleManager>.Inst.Add(m_stData.stFX[m_nSelFever].strEffectJumpTurn, tmCache);
			        GSingletonMono<GSoundManager>.Inst.Add(m_stData.stFX[m_nSelFever].strSoundJumpTurn, false, tmCache);
                    break;
                case E_MOTION.Death:
                    m_animator[nModelIndex].SetTrigger("Death");
                    break;
                case E_MOTION.Action:
                    m_animator[nModelIndex].SetTrigger("Action");
                    break;
            }
        } } }
    public float                                fStarJumpStopTime   { get { return m_fStarJumpStopTime; } set { m_fStarJumpStopTime = value; } }
	public bool             					isJumpShake			{ get { return m_IsJumpShake; } set { m_IsJumpShake = value; } }

	private void Start()
    {
        // Writes the scale rate onto the stage's registered character, not necessarily this
        // instance. It needs data to be assigned before Start runs.
        LJStageManager.Inst.objChar.fever.scaleRate = m_stData.fFeverScaleRate;
        // Entering Ready places the character from the current ground, so LJMap.Inst.objGroundNow
        // must already be set.
        state = E_STATE.Ready;
    }

	public override void Awake()
	{
		base.Awake();

        // GetComponentsInChildren skips inactive objects by default, so every model object must be
        // active at Awake for the model indexes to line up.
        m_animator = GetComponentsInChildren<Animator>();

	}

    public override void Update()
    {
        base.Update();

        // The state machine runs after the base update and before the off-screen check, so a death
        // chosen here applies from the next frame's update.
        fsm.Update();

        // Once the character is past DESTROY_DISTANCE_CHAR on the negative cameraDot side, this
        // starts a floor-drop death. Revive jumps are exempt, and the m_DeathFloor guard makes it
        // fire at most once until Revive clears it.
        if (E_JUMP.Revive != m_eJump && 0.0f > cameraDot && LJConfig.DESTROY_DISTANCE_CHAR < cameraDistance && m_DeathFloor == 0)
        {
            state = E_STATE.Death;
            m_eDeathType = E_DEATH.FloorDrop;
		    m_DeathFloor = LJMap.Inst.floorNow;
        }
    }

    private void OnEnable()
    {
        // The first fsm access here builds the machine. The near collider starts off and is
        // enabled again only while a jump is rising.
        fsm.Reset();
        nearCollider.enabled = false;
        // Resets the model, which a Shield or Shadow buff or fever mode can still redirect.
        model = E_MODEL.Normal;
    }

    private void OnDisable()
    {
        // Frees every pooled effect and the looping run sound still held by this object.
        _ReleaseFXDeathUp();
        _ReleaseFXSPJump();
        _ReleaseFXRun();
    }

    /// <summary>
    /// 점프
    /// </summary>
    /// <param name="eJump">점프 타입</param>
    /// <param name="nNextFloor">다음 층</param>
    /// <returns>true : 점프 성공 , false : 점프 실패</returns>
    public bool Jump(E_JUMP eJump, int nNextFloor)
    {
		// Any jump particle still attached from an earlier jump is removed first.
		_ReleaseFXSPJump ();
        switch (eJump)
        {
            // A Normal jump's effect is detached from the character (parent set to null keeps its
            // world position), so it stays at the takeoff point.
            case E_JUMP.Normal:
                m_fJumpSpeed = LJConfig.JUMP_SPEED_NORMAL;
                m_fHighLimit = LJConfig.HIGH_LIMIT_NORMAL;
                GSingletonMono<GParticleManager>.Inst.Add(m_stData.stFX[m_nSelFever].strEffectJumpNormal, tmCache).go.transform.parent = null;
                GSingletonMono<GSoundManager>.Inst.Add(m_stData.stFX[m_nSelFever].strSoundJumpNormal, false, tmCache);

                // The Spring buff speeds up the jump and adds the normal-jump floor count, so it
                // reaches more floors.
                if (GSingletonMono<LJBuffManager>.Inst.HasBuff(LJCSVUpgrade.E_TYPE.Spring))
                {
                    m_fJumpSpeed *= LJConfig.SPRING_JUMP_SPEED_RATE;
                    nNextFloor += LJStageManager.Inst.status.jumpNormalFloor;

                }
                break;
            case E_JUMP.Super:
                // A Super jump is accepted only from the ground or from inside a Normal jump. When
                // refused it returns false after releasing the old jump effect, with no other
                // state changed.
                if ((E_JUMP.Total != m_eJump && E_JUMP.Normal != m_eJump))
                    return false;

                m_fJumpSpeed = LJConfig.JUMP_SPEED_SUPER;
                m_fHighLimit = LJConfig.HIGH_LIMIT_SUPER;
                _ReleaseFXSPJump();
                m_stParticleJump = GSingletonMono<GParticleManager>.Inst.Add(m_stData.stFX[m_nSelFever].strEffectJumpSP, tmCache);
                GSingletonMono<GParticleManager>.Inst.Add("Prefabs/Effect/Effect_Jump_Giant", tmCache).go.transform.parent = null;
                motion = E_MOTION.JumpSP;
                m_IsResetSP = true;
                GSingletonMono<GSoundManager>.Inst.Add(m_stData.stFX[m_nSelFever].strSoundJumpSuper);


                // Floor offsets stack in order. For example, a passed 1 plus a super floor of 3
                // gives 4, Spring's normal floor of 1 makes 5, and Giant doubles that to 10.
                nNextFloor += LJStageManager.Inst.status.jumpSuperFloor;

                if (GSingletonMono<LJBuffManager>.Inst.HasBuff(LJCSVUpgrade.E_TYPE.Spring))
                {
                    m_fJumpSpeed *= LJConfig.SPRING_JUMP_SPEED_RATE;
                    nNextFloor += LJStageManager.Inst.status.jumpNormalFloor;

                }

                if (GSingletonMono<LJBuffManager>.Inst.HasBuff(LJCSVUpgrade.E_TYPE.Giant))
                {
                    nNextFloor *= 2;
                }
                GSingletonMono<GUIManager>.Inst.Get<LJUITextSuperJump>().Show();
                // A super jump also pays the status's super-jump gold.
                LJStageManager.Inst.gold += LJStageManager.Inst.status.jumpSuperGold;
                break;
            case E_JUMP.Star:
                m_fJumpSpeed = LJConfig.JUMP_SPEED_STAR;
                m_fHighLimit = LJConfig.HIGH_LIMIT_STAR;
                m_stParticleJump = GSingletonMono<GParticleManager>.Inst.Add(m_stData.stFX[m_nSelFever].strEffectJumpMega, tmCache);
                GSingletonMono<GSoundManager>.Inst.Add(m_stData.stFX[m_nSelFever].strSoundJumpMega);
                nNextFloor += LJStageManager.Inst.status.jumpMegaFloor;
                GSingletonMono<GUIManager>.Inst.Get<LJUITextMegaJump>().Show();
                break;
            // The dash jumps set only speed, height limit, effect and sound; they keep the passed
            // floor offset as given.
            case E_JUMP.StartDash:
                m_fJumpSpeed = LJConfig.JUMP_SPEED_START_DASH;
                m_fHighLimit = LJConfig.HIGH_LIMIT_START_DASH;
                m_stParticleJump = GSingletonMono<GParticleManager>.Inst.Add(m_stData.strEffectStartDash, tmCache);
                GSingletonMono<GSoundManager>.Inst.Add(m_stData.strSoundJumpStartDash);
                break;
            case E_JUMP.LastDash:
                m_fJumpSpeed = LJConfig.JUMP_SPEED_LAST_DASH;
                m_fHighLimit = LJConfig.HIGH_LIMIT_LAST_DASH;
                m_stParticleJump = GSingletonMono<GParticleManager>.Inst.Add(m_stData.strEffectLastDash, tmCache);
                GSingletonMono<GSoundManager>.Inst.Add(m_stData.strSoundJumpLastDash);
                break;
            case E_JUMP.FeverDash:
                m_fJumpSpeed = LJConfig.JUMP_SPEED_FEVER_DASH;
                m_fHighLimit = LJConfig.HIGH_LIMIT_FEVER_DASH;
                break;
            // A Death jump skips the ground search below and rises along a fixed 1.5 arc straight
            // up.
            case E_JUMP.Death:
                LJStageManager.Inst.mapCamera.scrollDir = Vector3.up;
                m_fJumpMaxHeight = 1.5f;
                m_fJumpPower = m_fJumpMaxHeight;
                break;
            case E_JUMP.DeathFire:
                // 카메라가 상승하느라 높이 계산 문제가 있어서 그냥 위쪽으로 고정
                LJStageManager.Inst.mapCamera.scrollDir = Vector3.up;
                // DeathFire uses fixed numbers instead of LJConfig values, but still searches for
                // ground at the passed floor.
                m_fJumpSpeed = 1.8f;
                m_fHighLimit = 4.8f;
                break;
            case E_JUMP.Revive:
                m_fJumpSpeed = LJConfig.JUMP_SPEED_REVIVE;
                m_fHighLimit = LJConfig.HIGH_LIMIT_REVIVE;
                GSingletonMono<GSoundManager>.Inst.Add(m_stData.strSoundJumpRevive);
                m_stParticleJump = GSingletonMono<GParticleManager>.Inst.Add(m_stData.strEffectJumpRevive, tmCache);
                GSingletonMono<GUIManager>.Inst.Get<LJUITextRevival>().Show();
                break;
        }

        // For every jump except Death, the target is the ground found at the current floor plus
        // the accumulated offset, searched at the character's local position.
        if (E_JUMP.Death != eJump)
        {
            int nGroundNextFloorIndex = 0;
            Vector3 vGroundNextPos = LJMap.Inst.FindGroundPos(LJMap.Inst.floorNow + nNextFloor, tmCache.localPosition, out nGroundNextFloorIndex);

            // When a target exists, the camera scrolls along the line from the current ground to
            // the target. In a chained jump, the distance already covered since m_vOldJumpPos is
            // taken off; for example, a 6 unit line after 2 units of travel leaves 4.
            if (-1 != nGroundNextFloorIndex)
            {
                // 시작 지점의 포지션과 다음 층의 포지션을 드로잉한 선 방향
                Vector3 vDirLineToLine = vGroundNextPos - m_vGroundNowPos;

                // 시작 지점의 포지션과 다음 층의 포지션을 드로잉한 선 거리
                float fDirLineToLineDistance = vDirLineToLine.magnitude;

                // 점프를 하고 시작 층을 떠나거나(평평한 층에서 떠나거나) 점프를 했었다가 시작 층을 떠나 지는 경우
                if (E_JUMP.Total == m_eJump)
                {
                    // 점프를 할 때마다 점프 시작 지점을 계속 갱신 한다.
                    m_vOldJumpPos = tmCache.localPosition;
                }
                else
                {
                    // 포물선의 시작 지점을 제거 한다.
                    fDirLineToLineDistance -= (tmCache.localPosition - m_vOldJumpPos).magnitude;
                }

                // The arc height is the remaining line length plus MAX_JUMP_HEIGHT_ADD, and the
                // power starts at that height.
                LJStageManager.Inst.mapCamera.scrollDir = vDirLineToLine.normalized;
                m_fJumpMaxHeight = fDirLineToLineDistance + LJConfig.MAX_JUMP_HEIGHT_ADD; // 약간 더 위에서 그린다.
                m_fJumpPower = m_fJumpMaxHeight;
            }
            else
            {
                // With no ground on the target floor (index -1), the character rises straight up
                // on a fixed 1.2 arc.
                LJStageManager.Inst.mapCamera.scrollDir = Vector3.up;
                m_fJumpMaxHeight = 1.2f;
                m_fJumpPower = m_fJumpMaxHeight;
            }
        } else {
            LJStageManager.Inst.mapCamera.scrollDir = Vector3.up;
        }

        // The jump type is stored before the state change, so the Jump handlers read the new type.
        m_eJump = eJump;
        state = E_STATE.Jump;

        return true;
    }

    public bool SetHit(Collider col, Vector3 vHitPos)
    {
        // SetHit returns true only when the hit kills the character. Every survived or ignored
        // contact returns false.
        if (E_STATE.Death == state)
            return false;

        if (!isCheckObstacle)
            return false;

        LJObjObstacle objObstacle = LJObjObstacle.GetObjObstacle(col);
        if (null == objObstacle)
            return false;

        // The Giant buff destroys any obstacle. Without it, an obstacle marked IsIgnore is
        // destroyed only while the stage still has obstacleIgnore charges, and each such hit uses
        // one charge.
        bool bIsDestruction = GSingletonMono<LJBuffManager>.Inst.HasBuff(LJCSVUpgrade.E_TYPE.Giant);
        if (!bIsDestruction)
        {
            if (objObstacle.data.IsIgnore)
            {
                if (0 < LJStageManager.Inst.obstacleIgnore)
                {
                    LJStageManager.Inst.obstacleIgnore--;
                    bIsDestruction = true;
                }
            }
        }

        if (bIsDestruction)
        {
            Vector3 vObjObstacle = objObstacle.tmCache.localPosition;
            Vector3 vObjChar = tmCache.localPosition;
            Vector3 vObjDirOut = vObjObstacle - vObjChar;

            // Flattening the push direction sends the destroyed obstacle outward horizontally from
            // the character.
            vObjDirOut.y = 0.0f;

            objObstacle.dirOut = vObjDirOut.normalized;
            GSingletonMono<GParticleManager>.Inst.Add("Prefabs/Effect/Effect_Hit_NPC", LJStageManager.Inst.objChar.tmCache).go.transform.parent = null;

            objObstacle.DestructionFX();

            // Only an obstacle whose exact runtime type is LJObjObstacleBullet uses the bullet
            // data's destruction sound.
            if (typeof(LJObjObstacleBullet) == objObstacle.GetType())
            {
                GSingletonMono<GSoundManager>.Inst.Add(objObstacle.dataBullet.strSoundDestruction, false, null, 0.0f);
            }
            else
            {
                GSingletonMono<GSoundManager>.Inst.Add(objObstacle.data.strSoundDestruction, false, null, 0.0f);
            }

            // The gold popup follows this object at the hit point's offset from it, and each
            // destroyed obstacle adds exactly 1 gold.
            LJUITextGold goText = GSingletonMono<GUIManager>.Inst.GetPool<LJUITextGold>();
            goText.uiWorldToScreen.vLocal = vHitPos - tmCache.position;
			goText.uiWorldToScreen.goTarget = gameObject;
			goText.Show();

			LJStageManager.Inst.gold += 1;

            return false;
        }

        // Obstacles on a floor other than the current one are ignored. The exception is a
        // moving-floor obstacle without a Spring buff, which can hit from any floor.
        if (E_OBJ_TYPE.ObstacleMoveFloor != objObstacle.objType || GSingletonMono<LJBuffManager>.Inst.HasBuff(LJCSVUpgrade.E_TYPE.Spring))
        {
            if (LJMap.Inst.floorNow != objObstacle.floorID)
                return false;
        }

        // Unbeatable and Shadow absorb the hit silently, with no effect, sound or buff change.
        if (GSingletonMono<LJBuffManager>.Inst.HasBuff(LJCSVUpgrade.E_TYPE.Unbeatable) 
            || GSingletonMono<LJBuffManager>.Inst.HasBuff(LJCSVUpgrade.E_TYPE.Shadow))
        {
            return false; //데미지 무효
        }

        GSingletonMono<GParticleManager>.Inst.Add("Prefabs/Effect/Effect_Hit_Player", LJStageManager.Inst.objChar.tmCache).go.transform.parent = null;

        //데미지 처리
        if (objObstacle.dataBullet.nID != 0)
        {
            GSingletonMono<GSoundManager>.Inst.Add(objObstacle.dataBullet.strSoundHit);
        }
        else
        {
            GSingletonMono<GSoundManager>.Inst.Add(objObstacle.data.strSoundHit);
        }

        // A Shield takes one hit. It is removed and swapped for a timed Unbeatable buff, so the
        // next hits in that window are absorbed too.
        if (GSingletonMono<LJBuffManager>.Inst.HasBuff(LJCSVUpgrade.E_TYPE.Shield))
        {
            GSingletonMono<LJBuffManager>.Inst.Remove(LJCSVUpgrade.E_TYPE.Shield);
            GSingletonMono<LJBuffManager>.Inst.Add(LJCSVUpgrade.E_TYPE.Unbeatable,LJConfig.TIME_UNBEATABLE_SHIELD);
            return false;
        }

        // Plant obstacles map to the side-collision deaths without a camera shake. Every other
        // death type shakes the camera, and unknown values become Normal.
        if (LJCSVObstacle.E_DEATH_TYPE.Obstacle_Plant_Left == objObstacle.data.eDeathType ||
           LJCSVObstacle.E_DEATH_TYPE.Obstacle_Plant_Rigth == objObstacle.data.eDeathType)
        {
            if (LJCSVObstacle.E_DEATH_TYPE.Obstacle_Plant_Left == objObstacle.data.eDeathType)
            {
                m_eDeathType = E_DEATH.CollisionLeft;
            }
            else
            {
                m_eDeathType = E_DEATH.CollisionRight;
            }
        }
        else
        {
            switch (objObstacle.data.eDeathType)
            {
                case LJCSVObstacle.E_DEATH_TYPE.Up:
                    m_eDeathType = E_DEATH.Up;
                    break;
                case LJCSVObstacle.E_DEATH_TYPE.Fall:
                    m_eDeathType = E_DEATH.Fall;
                    break;
                case LJCSVObstacle.E_DEATH_TYPE.window:
                    m_eDeathType = E_DEATH.Window;
                    break;
                default:
                    m_eDeathType = E_DEATH.Normal;
                    break;
            }
            LJStageManager.Inst.cameraShake.arCameraAnimator.SetTrigger("Shake");
        }

        // Recording the floor also arms the Fall depth and turns off Update's off-screen check.
        m_DeathFloor = LJMap.Inst.floorNow;
        state = E_STATE.Death;

        return true;
    }

    #region [Moving]

    private void _FlipDir()
    {
        // Each turn restarts the walk from the initial speed and acceleration, which are larger or
        // smaller under Giant according to LJConfig.
        if (GSingletonMono<LJBuffManager>.Inst.HasBuff(LJCSVUpgrade.E_TYPE.Giant))
        {
            m_fSpeed = LJConfig.GIANT_MOVE_INIT_SPEED;
            m_fStartSpeedDelay = LJConfig.GIANT_MOVE_INIT_START_SPEED_DELAY;
        }
        else
        {
            m_fSpeed = LJConfig.CHAR_MOVE_INIT_SPEED;
            m_fStartSpeedDelay = LJConfig.CHAR_MOVE_INIT_START_SPEED_DELAY;
        }

        // Any value not approximately 1 becomes 1, so m_fDir returns to ±1 even if it drifted.
        if (Mathf.Approximately(m_fDir, 1.0f))
        {
            m_fDir = -1.0f;
        }
        else
        {
            m_fDir = 1.0f;
        }

        tmCache.localRotation = Quaternion.Euler(m_stData.vAngle * m_fDir);

        // Forgetting the remembered wall stops OnTriggerStay from flipping again on the same
        // contact.
        m_colliderWall = null;
    }

    private void _GetItem(Collider col)
    {
        // Items are not collected during Death. Colliders without an LJObjItem are ignored.
        if (state == E_STATE.Death)
            return;
        LJObjItem objItem = col.GetComponent<LJObjItem>();
        if (null != objItem)
        {
            objItem.GetItem();
        }
    }

    private bool _CheckCollisionObstacle(Vector3 vDir, out float fDistance, float fMaxDistance)
    {
        fDistance = 0.0f;
        RaycastHit[] arHitInfo = colliderCast.colliderCast.CastAll(vDir, fMaxDistance, m_nLayerMask[(int)E_LAYER.Obstacle]);
        // Only the first hit is passed to SetHit. The method returns true and reports the hit's
        // distance only when that hit was lethal, so survived contacts never shorten movement.
        if (null != arHitInfo && 0 < arHitInfo.Length && SetHit(arHitInfo[0].collider, arHitInfo[0].point))
        {
            fDistance = arHitInfo[0].distance;
            return true;
        }
        return false;
    }

    private bool _CheckCollisionItem(Vector3 vDir, float fMaxDistance)
    {
        RaycastHit[] arHitInfo = colliderCast.colliderCast.CastAll(vDir, fMaxDistance, m_nLayerMask[(int)E_LAYER.Item]);
        if (null != arHitInfo && 0 < arHitInfo.Length)
        {
            // Every item hit along the sweep is collected, and the method returns whether any were
            // found.
            for (int nHitIndex = 0; nHitIndex < arHitInfo.Length; ++nHitIndex)
            {
                _GetItem(arHitInfo[nHitIndex].collider);
            }
            return true;
        }
        return false;
    }

    private LJObjMapGround _FindGroundPos(out Vector3 vResult, Vector3 vPos, Vector3 vDir, float fCheckHeight = 0.0f)
    {
		RaycastHit hit;

		// The ray starts fCheckHeight behind vPos so ground slightly above the point is still
		// found. For example, with vPos.y 5, a downward ray, a check height of 0.1 and ground at y
		// 2, the distance is 3.1 and the result y is 5 - (3.1 - 0.1 - 0.01) = 2.01.
		if (Physics.Raycast(vPos - vDir * fCheckHeight, vDir, out hit, float.PositiveInfinity, m_nLayerMask[(int)E_LAYER.Ground]))
		{
			vResult = vPos + vDir * (hit.distance - fCheckHeight - /*바닥에 벗어나는 좋치 않은 현상 방지용*/GROUND_LOCAL_Y);
			// Returns null when the hit collider has no LJObjMapGround. On a miss the result is
			// zero and the return is null.
			return hit.collider.GetComponent<LJObjMapGround>();
		}
		else
		{
			vResult = Vector3.zero;
		}
		return null;
    }

    private Vector3 _LandingGround(LJObjMapGround ground, Vector3 vPos)
    {
        // The character is snapped in world space, but its local position is returned so callers
        // can rebuild their movement delta.
        tmCache.position = vPos;

        LJMap.Inst.objGroundNow = ground;
        m_vGroundNowPos = ground.tmCache.localPosition;
        LJMap.Inst.floorNow = ground.floorID;

        // Setting Moving here leaves Jump or Drop from inside their own update, which runs their
        // exit handlers before the caller finishes its frame.
        motion = E_MOTION.Ready;
        state = E_STATE.Moving;

        if (state == E_STATE.Death)
        {
			m_DeathFloor = LJMap.Inst.floorNow;
        }


        return tmCache.localPosition;
    }

    /// <summary>
    /// 점프 모션 이펙트 제거
    /// </summary>
    private void _ReleaseFXSPJump()
    {
        if (null != m_stParticleJump)
        {
            // Nulling the handle makes repeat calls harmless.
            GSingletonMono<GParticleManager>.Inst.Remove(m_stParticleJump);
            m_stParticleJump = null;
        }
    }

    private void _ReleaseFXDeathUp()
    {
        if (null != m_stParticleDeathUp)
        {
            // Clearing the handle lets OnJumpUpdate create a fresh death-up effect the next time a
            // DeathFire jump runs.
            GSingletonMono<GParticleManager>.Inst.Remove(m_stParticleDeathUp);
            m_stParticleDeathUp = null;
        }
    }

    #endregion // [Moving]

    #region [FSM]

    #region [E_STATE.Ready]

    /// <summary>
    /// [E_STATE.Ready] 상태 진입
    /// </summary>
    private void OnReadyEnter()
    {
        // Ready always faces the character forward (+1), at data.fPosZ along the current ground's
        // forward axis, turned 180 degrees about Y.
        m_fDir = 1.0f;
        Vector3 vStartPos = LJMap.Inst.objGroundNow.tmCache.forward * data.fPosZ;
        vStartPos.y += GROUND_LOCAL_Y; // 바닥 보다는 살짝 위에서 그린다.
        tmCache.localPosition = vStartPos;
        tmCache.localRotation = Quaternion.Euler(new Vector3(0.0f, 180.0f, 0.0f));
        m_vGroundNowPos = LJMap.Inst.objGroundNow.tmCache.localPosition;
       
    }

    /// <summary>
    /// [E_STATE.Ready] 상태 동작
    /// </summary>
    private void OnReadyUpdate()
    {
        // Each Ready frame has a 50% chance to switch to ReadyAction. Because the motion setter
        // ignores repeats, the trigger fires once and the motion stays until something else
        // changes it.
        if (E_MOTION.ReadyAction != motion && 50 > Random.Range(0, 100))
        {
            motion = E_MOTION.ReadyAction;
        }
    }

    /// <summary>
    /// [E_STATE.Ready] 상태 탈출
    /// </summary>
    private void OnReadyExit()
    {
    }

    #endregion // [E_STATE.Ready]

    #region [E_STATE.Moving]

    /// <summary>
    /// [E_STATE.Moving] 상태 진입
    /// </summary>
    private void OnMovingEnter()
    {
        //벽을 등지는 각도를 강제로 설정한다.
        tmCache.localRotation = Quaternion.Euler(m_stData.vAngle * m_fDir);

        // After landing, the walk restarts from the end-of-jump speed. Under Giant it also turns
        // the camera shake on.
        if (GSingletonMono<LJBuffManager>.Inst.HasBuff(LJCSVUpgrade.E_TYPE.Giant))
        {
            m_fSpeed = LJConfig.GIANT_MOVE_END_JUMP_SPEED;
            m_fStartSpeedDelay = LJConfig.GIANT_MOVE_END_JUMP_START_SPEED_DELAY;
			LJStageManager.Inst.cameraShake.enabled = true;
        }
        else
        {
            m_fSpeed = LJConfig.CHAR_MOVE_END_JUMP_SPEED;
            m_fStartSpeedDelay = LJConfig.CHAR_MOVE_END_JUMP_START_SPEED_DELAY;
        }
    }

    /// <summary>
    /// [E_STATE.Moving] 상태 동작
    /// </summary>
    private void OnMovingUpdate()
    {
        // The step is speed times the MoveSpeed buff value times the ground speed for this
        // direction times the scaled smooth delta. For example, 2 × 1 × 1.5 × 0.016 gives 0.048.
        float fGroundSpeed = LJMap.Inst.objGroundNow.GetSpeed(m_fDir);
        float fSmoothDeltaTime = Time.smoothDeltaTime * LJStageManager.Inst.timeScale;

        Vector3 vPos = tmCache.localPosition;
        Vector3 vPosDir = LJMap.Inst.objGroundNow.tmCache.right * m_fDir;
        float fMoveDistance = m_fSpeed * GSingletonMono<LJBuffManager>.Inst.GetBuffValue(LJCSVUpgrade.E_TYPE.MoveSpeed) * fGroundSpeed * fSmoothDeltaTime;
        float fDistanceHit = 0.0f;

        // The run effect and looping sound are created lazily once per walk and released on exit,
        // fever changes and OnResetMoving. Shield and Shadow variants are used only outside fever.
        if (null == m_stParticleRunFX)
        {
            if (m_nSelFever == 0 && GSingletonMono<LJBuffManager>.Inst.HasBuff(LJCSVUpgrade.E_TYPE.Shield))
			{
				m_stParticleRunFX = GSingletonMono<GParticleManager>.Inst.Add(m_stData.strEffectRunShield, tmCache);
			}
            else if (m_nSelFever == 0 && GSingletonMono<LJBuffManager>.Inst.HasBuff(LJCSVUpgrade.E_TYPE.Shadow))
			{
				m_stParticleRunFX = GSingletonMono<GParticleManager>.Inst.Add(m_stData.strEffectRunShadow, tmCache);
			}
            else
            {
                m_stParticleRunFX = GSingletonMono<GParticleManager>.Inst.Add(m_stData.stFX[m_nSelFever].strEffectRun, tmCache);
            }
        }

        if (null == m_soundRun)
        {
            if (m_nSelFever == 0 && GSingletonMono<LJBuffManager>.Inst.HasBuff(LJCSVUpgrade.E_TYPE.Shield))
            {
                m_soundRun = GSingletonMono<GSoundManager>.Inst.Add(m_stData.strSoundRunShield, true);
            }
            else if (m_nSelFever == 0 && GSingletonMono<LJBuffManager>.Inst.HasBuff(LJCSVUpgrade.E_TYPE.Shadow))
            {
                m_soundRun = GSingletonMono<GSoundManager>.Inst.Add(m_stData.strSoundRunShadow, true);
            }
            else
            {
                m_soundRun = GSingletonMono<GSoundManager>.Inst.Add(m_stData.stFX[m_nSelFever].strSoundRun, true);
            }
        }

        // 이동할 수 있다면
        if (!Mathf.Approximately(fMoveDistance, 0.0f))
        {
            // 장애물 충돌 처리
            if (_CheckCollisionObstacle(vPosDir, out fDistanceHit, fMoveDistance))
            {
                // A lethal obstacle hit cuts the step short at the obstacle.
                fMoveDistance = fDistanceHit;
            }

            // 아이템 충돌
            _CheckCollisionItem(vPosDir, fMoveDistance);

            // 스피드를 천천히 가감속 시킨다.
            if (!Mathf.Approximately(m_fSpeed, m_stData.fSpeed))
            {
                // The speed ramps toward fSpeed by m_fStartSpeedDelay per second and is capped
                // with Min. For example, 1 + 4 × 0.02 gives 1.08; a speed above fSpeed drops to it
                // at once.
                m_fSpeed += m_fStartSpeedDelay * fSmoothDeltaTime;
                m_fSpeed = Mathf.Min(m_fSpeed, m_stData.fSpeed);
            }

            RaycastHit hit;

            // 벽 충돌 처리
            if (colliderCast.colliderCast.Cast(vPosDir, out hit, float.PositiveInfinity, m_nLayerMask[(int)E_LAYER.Wall]))
            {
                //  벽 충돌하는 위치까지 이동한다.
                float fDistance = hit.distance - fMoveDistance;
                // When the wall is no more than 0.001 beyond this step, the character turns and
                // moves exactly up to the wall along the old direction. Otherwise the wall is
                // remembered so OnTriggerStay can turn the character on contact.
                if (0.001f >= fDistance)
                {
                    _FlipDir();
                    fMoveDistance = hit.distance;
                }
                else
                {
                    m_colliderWall = hit.collider;
                }
            }
            else
            {
                //  벽 충돌하지 못한 경우
                fMoveDistance = 0.0f;
                // With no wall at all ahead, the character does not move this frame and turns
                // around.
                _FlipDir();
            }

            // 실제 이동한 거리를 계산 한다.
            vPos += vPosDir * fMoveDistance;
            

            // The ground is probed only after an actual move. The probe starts above the position
            // by the ground's quake height plus 0.1, and any missing or different ground under the
            // character starts a Drop.
            if (!Mathf.Approximately(fMoveDistance, 0.0f))
            {
				Vector3 vPosGround = Vector3.zero;
                float fGroundHeightCheck = ((null == LJMap.Inst.objGroundNow) ? (0.0f) : (LJMap.Inst.objGroundNow.quakeHeight));
				LJObjMapGround objGround = _FindGroundPos(out vPosGround, vPos, Vector3.down, ((0.0f<fGroundHeightCheck)?(fGroundHeightCheck):(0.0f)) + /*바닥 벗어짐 방지*/0.1f);

				if (null == objGround || LJMap.Inst.objGroundNow != objGround)
				{
					state = E_STATE.Drop;
				}
				else
				{
					vPos.y = vPosGround.y;
				}
            }
            tmCache.localPosition = vPos;
        }

        // The Movement float gets this frame's distance, so it reads zero when the character was
        // blocked or turned by an open side.
        m_animator[(int)model].SetFloat("Movement", fMoveDistance);
    }

    /// <summary>
    /// [E_STATE.Moving] 상태 탈출
    /// </summary>
    private void OnMovingExit()
    {
        // Releasing here means the next Moving entry creates the run effect and sound again,
        // matching the current buff and fever mode.
        _ReleaseFXRun();
    }
    #endregion // [E_STATE.Moving]

    #region [E_STATE.Drop]
    /// <summary>
    /// [E_STATE.Drop] 상태 진입
    /// </summary>
    private void OnDropEnter()
    {
        // Zero power starts the fall at the top of the arc, moving straight down the screen.
        m_fJumpPower = 0.0f;
        LJStageManager.Inst.mapCamera.scrollDir = Vector3.up;
    }

    /// <summary>
    /// [E_STATE.Drop] 상태 동작
    /// </summary>
    private void OnDropUpdate()
    {
        float fSmoothDeltaTime = Time.smoothDeltaTime * LJStageManager.Inst.timeScale;
        Vector3 vPos = tmCache.localPosition;
        // The next position follows the arc along the scroll direction, at jump speed and data
        // gravity.
        Vector3 vPosJump = GMath.GetJumpPos(vPos, LJStageManager.Inst.mapCamera.scrollDir, fSmoothDeltaTime * m_fJumpSpeed, data.fGravity, ref m_fJumpPower, m_fJumpMaxHeight);
        Vector3 vPosDirMove = (vPosJump - vPos);
        Vector3 vPosDir = vPosDirMove.normalized;
        // 그리는 바닥 포지션 처럼 캐릭터가 내려 오기 때문에 중간에 착지할 지점으로 미리 검사하여 착지 하도록 한다.
        float fMoveDistance = vPosDirMove.magnitude;

        // The landing probe is at least GROUND_LOCAL_Y long, so a nearly still frame can still
        // land.
        float fMoveRay = Mathf.Max(GROUND_LOCAL_Y, fMoveDistance);
        // The probe starts at the character and casts downward, so ground the step would pass
        // through is caught before it is skipped.
        Vector3 vPosRay = tmCache.position;
        Vector3 vPosGround = Vector3.zero;
        LJObjMapGround objGround = _FindGroundPos(out vPosGround, vPosRay, -LJStageManager.Inst.mapCamera.scrollDir);
		if (null != objGround)
		{
			if (fMoveRay >= (vPosGround - vPosRay).magnitude)
			{
				// When ground lies within this frame's step, the character lands on it instead of
				// passing through. Landing sets Moving, which runs OnDropExit and its landing
				// sound.
				vPosJump = _LandingGround(objGround, vPosGround); // 바닥 위치로 강제 이동한다.
				vPosDirMove = (vPosJump - vPos);
				fMoveDistance = vPosDirMove.magnitude;
			}
		}
		// Items are swept along the frame's direction and final step length.
		_CheckCollisionItem(vPosDir, fMoveDistance);

        tmCache.localPosition = vPosJump;
        // The camera follows 1/JUMP_BOTTOM_SCROLL_RATE of the drop.
        LJStageManager.Inst.mapCamera.scrollAmount += vPosDirMove / LJConfig.JUMP_BOTTOM_SCROLL_RATE;
    }

    /// <summary>
    /// [E_STATE.Drop] 상태 탈출
    /// </summary>
    private void OnDropExit()
    {
		// The landing sound comes from the fever-indexed FX set.
		GSingletonMono<GSoundManager>.Inst.Add(m_stData.stFX[m_nSelFever].strSoundLanding, false, tmCache);
    }
    #endregion // [E_STATE.Drop]

    #region [E_STATE.Jump]
    /// <summary>
    /// [E_STATE.Jump] 상태 진입
    /// </summary>
    private void OnJumpEnter()
    {
        // Camera scrolling is stopped while the jump starts; the movement below then pushes the
        // camera through scrollAmount.
        LJStageManager.Inst.mapCamera.scrollValue = 0.0f; //카메라 정지(점프)

        if (null != LJMap.Inst.objGroundNow)
        {
            // The ground being left is dropped only while the map's ground speed is positive. Its
            // effect is switched off until OnJumpExit turns it back on.
            if (0.0f < LJMap.Inst.groundSpeed)
            {
		        LJMap.Inst.objGroundNow.SetDropGround();
            }
            LJMap.Inst.objGroundNow.enabledFX = false;
        }
        
        motion = E_MOTION.Jump;
        m_IsLandingGround = false;
    }

    /// <summary>
    /// [E_STATE.Jump] 상태 동작
    /// </summary>
    private void OnJumpUpdate()
    {
        if (0.0f < m_fStarJumpStopTime)
        {
            // The pause counts unscaled Time.deltaTime. When it runs out, the stage time scale
            // goes back to 1, and the frame that ends the pause still skips movement.
            m_fStarJumpStopTime -= Time.deltaTime;
            if (0.0f >= m_fStarJumpStopTime)
            {
                LJStageManager.Inst.timeScale = 1.0f;
            }
            return;
        }

        // The upward effect for a DeathFire jump is created once and kept until OnJumpExit
        // releases it.
        if (m_eJump == E_JUMP.DeathFire && m_stParticleDeathUp == null)
        {
            m_stParticleDeathUp = GSingletonMono<GParticleManager>.Inst.Add("Prefabs/Effect/Effect_Death_Up", tmCache);
        }

        float fSmoothDeltaTime = Time.smoothDeltaTime * LJStageManager.Inst.timeScale;

        Vector3 vPos = tmCache.localPosition;
        float fPrevJumpPower = m_fJumpPower; // 점프력을 저장해 놓는다. 점프의 상승과 하강에 방향이 아래 방향으로 바뀐 경우 충돌 처리를 다르게 하기 위해서
        Vector3 vPosJump = GMath.GetJumpPos(vPos, LJStageManager.Inst.mapCamera.scrollDir, fSmoothDeltaTime * m_fJumpSpeed, data.fGravity, ref m_fJumpPower, m_fJumpMaxHeight);
        Vector3 vPosDirMove = (vPosJump - vPos);
        Vector3 vPosDir = vPosDirMove.normalized;
        float fMoveDistance = vPosDirMove.magnitude;
        float fDistanceHit = 0.0f;

        // 착지 Ray
        if (0.0f > m_fJumpPower && !m_IsLandingGround)
        {
            _ReleaseFXSPJump();
            
            if (m_IsJumpShake)
            {
                m_IsJumpShake = false;
        		LJStageManager.Inst.cameraShake.arCameraAnimator.SetBool("isJumpShake", m_IsJumpShake);
            }
            //스크롤 방향을 위쪽으로 전환
            LJStageManager.Inst.mapCamera.scrollDir = Vector3.up;
            
            m_IsLandingGround = true;
        }

        // The check uses last frame's power, so the first descending frame still runs obstacle
        // checks. Later frames only look for ground, with the near collider off; rising frames
        // check obstacles with it on.
        if (0.0f > fPrevJumpPower)
        {
            Vector3 vPosLastGround = tmCache.position;
            float fMoveRay = Mathf.Max(GROUND_LOCAL_Y, fMoveDistance);
            Vector3 vPosGround = Vector3.zero;
            LJObjMapGround objGround = _FindGroundPos(out vPosGround, vPosLastGround, -LJStageManager.Inst.mapCamera.scrollDir);
		    if (null != objGround)
		    {
                if (fMoveRay >= (vPosGround - vPosLastGround).magnitude)
                {
				    // Landing replaces the arc target with the ground position and recomputes the
				    // move, so the item sweep and camera scroll match the real step.
				    vPosJump = _LandingGround(objGround, vPosGround); // 바닥 위치로 강제 이동한다.
				    vPosDirMove = (vPosJump - vPos);
                    fMoveDistance = vPosDirMove.magnitude;
                }
            }
            nearCollider.enabled = false;
		} else {
            // 장애물 충돌 처리
            if (_CheckCollisionObstacle(vPosDir, out fDistanceHit, fMoveDistance))
            {
                fMoveDistance = fDistanceHit;
            }
            nearCollider.enabled = true;
        }

        _CheckCollisionItem(vPosDir, fMoveDistance);

        tmCache.localPosition = vPosJump;
        // The camera follows 1/JUMP_BOTTOM_SCROLL_RATE of the move while below m_fHighLimit in camera space or while
        // falling, and all of it when above, which keeps a high jump on screen.
        if (m_fHighLimit > LJStageManager.Inst.mapCamera.GetWorldToLocalPos(vPosJump.y) || 0.0f > fPrevJumpPower)
        {
            LJStageManager.Inst.mapCamera.scrollAmount += vPosDirMove / LJConfig.JUMP_BOTTOM_SCROLL_RATE;
        }
        else
        {
            LJStageManager.Inst.mapCamera.scrollAmount += vPosDirMove;
        }
    }

    /// <summary>
    /// [E_STATE.Jump] 상태 탈출
    /// </summary>
    private void OnJumpExit()
    {
        //대시와 파이어시 sp지속 
        if (m_IsResetSP) //sp초기화 
        {
            // A super jump always ends by zeroing the stage's sp.
            LJStageManager.Inst.sp = 0;
            m_IsResetSP = false;
        }
        else if (m_eJump == E_JUMP.DeathFire)
        {
            // A DeathFire landing becomes the end-of-death-jump death, and the early return skips
            // the Unbeatable buff, ground effect restore and jump reset below.
            m_eDeathType = E_DEATH.DeathJumpEnd;
            state = E_STATE.Death;
            _ReleaseFXDeathUp();
            return;
        }

        if (E_JUMP.Normal != m_eJump)
        {
            // Every landing except from a Normal jump grants a timed Unbeatable buff.
            GSingletonMono<LJBuffManager>.Inst.Add(LJCSVUpgrade.E_TYPE.Unbeatable, LJConfig.TIME_UNBEATABLE_JUMP);
        }

        if (isJumpShake)
        {
            isJumpShake = false;
            LJStageManager.Inst.cameraShake.arCameraAnimator.SetBool("isJumpShake", isJumpShake);
        }
        
        // This assumes a current ground exists, and it re-enables the ground effect that
        // OnJumpEnter turned off.
        LJMap.Inst.objGroundNow.enabledFX = true;
        m_eJump = E_JUMP.Total;
		GSingletonMono<GSoundManager>.Inst.Add(m_stData.stFX[m_nSelFever].strSoundLanding, false, tmCache);

    }
    #endregion // [E_STATE.Jump]

    #region [E_STATE.DeathWait]
    /// <summary>
    /// [E_STATE.DeathWait] 상태 진입
    /// </summary>
    private void OnDeathWaitEnter()
    {
        // Every route into DeathWait puts the stage into GameOver.
        LJStageManager.Inst.state = LJStageManager.E_STATE.GameOver;
    }

    /// <summary>
    /// [E_STATE.DeathWait] 상태 동작
    /// </summary>
    private void OnDeathWaitUpdate()
    {
    }

    /// <summary>
    /// [E_STATE.DeathWait] 상태 탈출
    /// </summary>
    private void OnDeathWaitExit()
    {
    }
    #endregion // [E_STATE.DeathWait]

    #region [E_STATE.Death]
    /// <summary>
    /// [E_STATE.Death] 상태 진입
    /// </summary>
    private void OnDeathEnter()
    {
        // All buffs are cleared before anything else, so Shield or Shadow can no longer redirect
        // the model setter.
        GSingletonMono<LJBuffManager>.Inst.RemoveAll();
        tmCache.localRotation = Quaternion.Euler(new Vector3(0.0f, 180.0f, 0.0f));
        m_fJumpPower = LJConfig.DEATH_JUMP_POWER;

        LJStageManager.Inst.mapCamera.enabled = false;
		int nDeathTypeValue = (int)deathType;

        // A one second hit stop is set for every death type; only the collision deaths wait on it.
        m_fHitStopTime = 1.0f;
		switch (deathType)
		{
			case E_DEATH.Normal:
				tmCache.localPosition = new Vector3(tmCache.localPosition.x, tmCache.localPosition.y, tmCache.localPosition.z + LJConfig.DEATH_CHAR_NORMAL_ZPOS_MOVE);
				m_animator[(int)m_eModel].SetInteger("DeathType", nDeathTypeValue);
				break;

			case E_DEATH.Window:
				// Outside fever this switches to the Glass model. In fever, the model setter
				// substitutes the data's fever model instead.
				model = E_MODEL.Glass;
				break;

			case E_DEATH.Fall:
				tmCache.localPosition = new Vector3(tmCache.localPosition.x, tmCache.localPosition.y, tmCache.localPosition.z + -0.7f);
				break;

			case E_DEATH.Up:
                // An Up death re-enables the camera, pauses one second through m_fStarJumpStopTime
                // and then launches a DeathFire jump on the stage's character. That jump leaves
                // Death, and its landing returns to Death as DeathJumpEnd. The early return skips
                // the death motion and sound.
                LJStageManager.Inst.mapCamera.enabled = true;
				m_eJump = E_JUMP.DeathFire;
				m_fStarJumpStopTime = 1.0f;
                LJStageManager.Inst.objChar.Jump(E_JUMP.DeathFire, LJConfig.JUMP_UP_FLOOR_FIRE_UP);
				return;

			case E_DEATH.FloorDrop:
				// A floor drop sets a 2.7 arc height, moves the character back by 0.7 on local z
				// and uses DeathType 0.
				m_fJumpMaxHeight = 2.7f;
				tmCache.localPosition = new Vector3(tmCache.localPosition.x, tmCache.localPosition.y, tmCache.localPosition.z + -0.7f);
				m_animator[(int)m_eModel].SetInteger("DeathType",  0);
				break;

			case E_DEATH.CollisionLeft:
			case E_DEATH.CollisionRight:
				m_animator[(int)m_eModel].SetInteger("DeathType", nDeathTypeValue);
				// Side deaths start with no upward power and a 10 unit arc height, used only if
				// they fall with no ground below.
				m_fJumpPower = 0;
				m_fJumpMaxHeight = 10;
				break;
			case E_DEATH.DeathJumpEnd:
				// A finished death jump goes straight to DeathWait. The motion and sound below
				// still play.
				state = E_STATE.DeathWait;
				m_animator[(int)m_eModel].SetInteger("DeathType", nDeathTypeValue);
				break;
		}
		motion = E_MOTION.Death;
		GSingletonMono<GSoundManager>.Inst.Add(data.strSoundDeath, false, tmCache);
    }

    /// <summary>
    /// [E_STATE.Death] 상태 동작
    /// </summary>
    private void OnDeathUpdate()
    {
        float fSmoothDeltaTime = Time.smoothDeltaTime * LJStageManager.Inst.timeScale;

		switch (deathType)
		{
			case E_DEATH.Normal:
			case E_DEATH.FloorDrop:
		        // Normal and floor-drop deaths follow the arc at DEATH_JUMP_SPEED.
		        tmCache.localPosition = GMath.GetJumpPos(tmCache.localPosition, LJStageManager.Inst.mapCamera.scrollDir, fSmoothDeltaTime * LJConfig.DEATH_JUMP_SPEED, data.fGravity, ref m_fJumpPower, m_fJumpMaxHeight);
				break;

			case E_DEATH.Window:
                // The window death slides toward -z until DEATH_CHAR_WINDOW_LIMITDIST. It then
                // holds there and waits for the current animation to reach its end before going to
                // DeathWait.
                if (tmCache.localPosition.z > LJConfig.DEATH_CHAR_WINDOW_LIMITDIST) {
			        tmCache.localPosition -= Vector3.forward * LJConfig.DEATH_CHAR_WINDOW_SPEED * fSmoothDeltaTime;
                } else {
			        tmCache.localPosition = new Vector3(tmCache.localPosition.x, tmCache.localPosition.y, LJConfig.DEATH_CHAR_WINDOW_LIMITDIST);
                    var cai = m_animator[(int)m_eModel].GetCurrentAnimatorStateInfo(0);
                    if (1.0f <= cai.normalizedTime) {
			            state = E_STATE.DeathWait;
                    }
                }
				break;
			
			case E_DEATH.Fall:
                if (0 < tmCache.position.y) {
                    // The fall continues while the local y is above (m_DeathFloor - 2) × 2.5; for
                    // example, floor 6 stops at y 10. For floors 2 and below, the fall continues
                    // while y is above 0.001. A world y of zero or below ends it at once.
                    if (0.001f < tmCache.localPosition.y && 0 >= (m_DeathFloor - 2) || tmCache.localPosition.y > (m_DeathFloor - 2) * 2.5f){
			            tmCache.localPosition += Vector3.down * LJConfig.DEATH_CHAR_FALL_SPEED * fSmoothDeltaTime;
                    } else {
			            state = E_STATE.DeathWait;
                    }
                } else {
			        state = E_STATE.DeathWait;
		        }
				break;
			
			case E_DEATH.CollisionLeft:
			case E_DEATH.CollisionRight:
				Vector3 vPos = tmCache.localPosition;
				Vector3 vPosDir = Vector3.zero;
				float fMoveValue = LJConfig.DEATH_CHAR_SIDE_FLY_SPEED * fSmoothDeltaTime;
				bool bIsFalling = false;

				// During the hit stop nothing moves, and the return also skips the camera-distance
				// check, until the current animation finishes.
				if (m_fHitStopTime > 0.0f)
                {
                    var cai = m_animator[(int)m_eModel].GetCurrentAnimatorStateInfo(0);
                    if (1.0f <= cai.normalizedTime)
                    {
                        m_fHitStopTime = 0.0f;
                    }
                    return;
				}

				// Left deaths slide toward negative ground right, and right deaths toward positive
				// ground right.
				if (deathType == E_DEATH.CollisionLeft)
				{
					vPosDir = -LJMap.Inst.objGroundNow.tmCache.right;
				}
				else
				{
					vPosDir = LJMap.Inst.objGroundNow.tmCache.right;
				}

				RaycastHit hit;

		        if (colliderCast.colliderCast.Cast(vPosDir, out hit, float.PositiveInfinity, m_nLayerMask[(int)E_LAYER.Wall]))
				{
			        //  벽 충돌하는 위치까지 이동한다.
			        float fDistance = hit.distance - fMoveValue;
                    
			        // Once the wall gap is within GROUND_LOCAL_Y, the character stops just short
			        // of the wall and starts falling. No wall at all also starts a fall.
			        if (GROUND_LOCAL_Y >= fDistance)
			        {
				        bIsFalling = true;
                        fMoveValue = hit.distance;
                        vPos += vPosDir * (fMoveValue - GROUND_LOCAL_Y);
			        }
			        else
			        {
				        m_colliderWall = hit.collider;
			        }
				}
		        else
		        {
			        //  벽 충돌하지 못한 경우
			        bIsFalling = true;
		        }

		        if (!bIsFalling)
		        {
			        // 실제 이동한 거리를 계산 한다.
			        vPos += vPosDir * fMoveValue;
		        }
                else
                {
                    Vector3 vPosGround = Vector3.zero;
                    LJObjMapGround objGround = _FindGroundPos(out vPosGround, vPos, -LJStageManager.Inst.mapCamera.scrollDir);
                    m_animator[(int)model].SetTrigger("DeathEnd");

                    // With no ground below, the fall follows the arc. Otherwise the character
                    // moves toward the ground by at most the frame's scaled delta in units, and
                    // DeathWait starts on the frame it arrives.
                    if (null == objGround)
                    {
                        vPos = GMath.GetJumpPos(vPos, LJStageManager.Inst.mapCamera.scrollDir, fSmoothDeltaTime * m_fJumpSpeed, data.fGravity, ref m_fJumpPower, m_fJumpMaxHeight);
                    }
                    else
                    {
                        Vector3 vPosJump = (vPosGround - vPos);
                        float fMoveDistance = vPosJump.magnitude;
                        float fCheckDistance = fSmoothDeltaTime;

                        if (fCheckDistance > fMoveDistance)
                        {
                            fCheckDistance = fMoveDistance;
                            state = E_STATE.DeathWait;
                        }

                        vPos += vPosJump.normalized * fCheckDistance;
                    }
                }

                tmCache.localPosition = vPos;
				break;

			case E_DEATH.Up:
				break;
		}
		
        // 카메라에서 멀어지면 사망 처리
        if (destroyDistance < cameraDistance)
        {
            state = E_STATE.DeathWait;
        }
    }

    /// <summary>
    /// [E_STATE.Death] 상태 탈출
    /// </summary>
    private void OnDeathExit()
    {
    }
    #endregion // [E_STATE.Death]
    #endregion // [FSM]

    private void OnTriggerEnter(Collider other)
    {
        // The layer bit must equal the stored mask exactly, so each mask entry is compared as a
        // single-layer mask.
        int nLayerBit = 1 << other.gameObject.layer;

        if (m_nLayerMask[(int)E_LAYER.Item] == nLayerBit)
        {
            _GetItem(other);
        }
        else if (m_nLayerMask[(int)E_LAYER.Obstacle] == nLayerBit)
        {
            // For trigger contacts, the obstacle's own position stands in as the hit point for the
            // gold popup.
            SetHit(other, other.transform.position);
        }
    }

    private void OnTriggerStay(Collider other)
    {
        int nLayerBit = 1 << other.gameObject.layer;
        if (m_nLayerMask[(int)E_LAYER.Wall] == nLayerBit)
        {
            // A turn happens only while Moving and only against the wall recorded by
            // OnMovingUpdate. _FlipDir forgets that wall, so each recorded wall turns the
            // character once.
            if (state == E_STATE.Moving && other == m_colliderWall)
            {
                _FlipDir();
            }
        }
    }

    public void Revive()
    {
        // This clears the camera's leftover scroll delta before the camera is enabled again.
        LJStageManager.Inst.mapCamera.scrollDelta = Vector3.zero; //x,z 값이 초기화되지않는 문제 저정해줌

        LJStageManager.Inst.mapCamera.enabled = true;
        Vector3 vPos = tmCache.localPosition;
        // Ready's enter puts the character on the start spot, so it runs before the placement below.
        state = E_STATE.Ready;
        // The character keeps its current height, gets x 0 and z from data.fPosZ along the
        // ground's forward axis, and counts that spot at its height as the current ground.
        Vector3 vDir = LJMap.Inst.objGroundNow.tmCache.forward * data.fPosZ;
        vPos.x = 0;
        vPos.z = 0;
        m_vGroundNowPos = vPos;
        vPos.z = vDir.z;
        tmCache.localPosition = vPos;
        model = E_MODEL.Normal;
        motion = E_MOTION.Ready;
        // Death bookkeeping is cleared so Update's off-screen check is armed again. Total makes
        // the revive jump count as a fresh takeoff from here.
        m_DeathFloor = 0;
        m_eJump = E_JUMP.Total;
        m_eDeathType = E_DEATH.Total;
        Jump(E_JUMP.Revive, LJConfig.JUMP_UP_FLOOR_REVIVE);
    }

    public void OnFeverBegin()
    {
        // Run effects are released so the next Moving frame creates the fever versions. The Hulk
        // request is resolved by the model setter's fever branch.
        _ReleaseFXRun();
        m_nSelFever = 1;
        model = E_MODEL.Hulk;
    }

    public void OnFeverEnd()
    {
        // Going back to Normal can still give Ball or Ghost if a Shield or Shadow buff is active.
        _ReleaseFXRun();
        m_nSelFever = 0;
        model = E_MODEL.Normal;
    }

    public void OnResetMoving()
    {
        // Dropping the run effect and sound makes the next Moving frame recreate them for the
        // current buffs.
        _ReleaseFXRun();
    }

    private void _ReleaseFXRun()
    {
        // Each handle is nulled after removal, so the method can be called from several places
        // without double removal.
        if (m_stParticleRunFX != null)
        {
            GSingletonMono<GParticleManager>.Inst.Remove(m_stParticleRunFX);
            m_stParticleRunFX = null;
        }

        if (null != m_soundRun)
        {
            GSingletonMono<GSoundManager>.Inst.Remove(m_soundRun);
            m_soundRun = null;
        }
    }
}
