/*
 * An obstacle that follows the move pattern's waypoints, each holding a relative movement, speed,
 * acceleration, delay and spin. Moving spends the remaining movement at a speed that grows each
 * frame and sweeps for the player. When a waypoint is finished, the index advances and wraps to 0
 * with the loop count raised. The obstacle then waits out that waypoint's delay or begins the next
 * waypoint at once. Each time index 0 begins, a Once pattern that has already looped is destroyed
 * and a Loop pattern snaps back to its enable position. The start delay is also applied again on
 * every such start.
 */
using UnityEngine;

//-------------------------------------------------------------------
//  移動する障害物
//-------------------------------------------------------------------
public class LJObjObstacleMove : LJObjObstacle
{
	//============================================================
	// 定数
	//============================================================
	public enum E_STATE
	{
		Moving,
		Wait,

		Total,
	}
	//============================================================
	// 変数
	//============================================================
	GFSM< E_STATE >		m_fsm		= null;
	/// <summary>
	/// Index of the current waypoint.
	/// </summary>
	int					m_nSel;
	float				m_fDelay;
	/// <summary>
	/// Displacement still left for the current waypoint, reduced by each step.
	/// </summary>
	Vector3				m_vMovement	= Vector3.zero;
	float				m_fSpeed;
    Vector3             m_vInitPos  = Vector3.zero;
    float               m_fStartDelay;
    /// <summary>
    /// Full passes through the waypoint list, counted when the index wraps.
    /// </summary>
    int                 m_nLoopCount;
	//============================================================
	// プロパティ
	//============================================================
	public GFSM< E_STATE > fsm
	{
		get
		{
			if( null == m_fsm )
			{
				m_fsm = new GFSM< E_STATE >();
				m_fsm.AddState( this, E_STATE.Wait );
				m_fsm.AddState( this, E_STATE.Moving );
			}
			return m_fsm;
		}
	}
	public E_STATE state{ get{ return fsm.state; } set{ fsm.state = value; } }
	//============================================================
	// Unity  フック関数
	//============================================================
	public override void Destroy ()
	{
		base.Destroy();
		Destroy( this );
	}

	void Start ()
	{
	}

	public override void Update()
	{
		base.Update();
        if( ! m_IsOut )
        {
            fsm.Update();
            if( ! dataMovePattern.IsDirRotate )
            {
                if( !Mathf.Approximately( dataMovePattern.stWayPoint[m_nSel].vRotate.sqrMagnitude, 0.0f ) )
                {
                    // Spin scales with current speed over the waypoint's base speed, so
                    // acceleration also speeds up the spin.
                    float fMult = m_fSpeed / dataMovePattern.stWayPoint[m_nSel].fSpeed;
                    if( ( E_STATE.Wait == state ) || ( 0.0f < m_fStartDelay ) || Mathf.Approximately( dataMovePattern.stWayPoint[m_nSel].fSpeed, 0.0f ) )
                    {
                        // While waiting, in start delay or at a base speed of zero the spin runs
                        // at base rate.
                        fMult = 1.0f;
                    }
				    tmCache.Rotate( dataMovePattern.stWayPoint[m_nSel].vRotate * fMult * Time.smoothDeltaTime );
                }
            }
        }
	}
	public override void OnEnable()
	{
		base.OnEnable();
		fsm.Reset();
        m_nSel = 0;
        m_nLoopCount = 0;
        // Captured here so Loop patterns can return to this spot each time they restart.
        m_vInitPos = tmCache.localPosition;
        // The reset state machine runs nothing until a state is entered, so the first waypoint
        // begins here.
        state = E_STATE.Moving;
	}
	//========================================================
	// 内部関数
	//========================================================
	void OnMovingEnter()
	{
		m_vMovement = dataMovePattern.stWayPoint[ m_nSel ].vMovement;
		m_fSpeed = dataMovePattern.stWayPoint[ m_nSel ].fSpeed;
		if( 0 == m_nSel )
		{
            switch( dataMovePattern.eType )
			{
			case LJCSVMovePattern.E_TYPE.Once:
                // The first pass starts normally; after one full pass a Once pattern destroys
                // itself.
                if (0 < m_nLoopCount) { Destroy(); }
				break;
			case LJCSVMovePattern.E_TYPE.Loop:
                tmCache.localPosition = m_vInitPos;
                break;
			}
            m_fStartDelay = dataMovePattern.fStartDelay;
		}
        // Faces the movement direction when the pattern turns with travel; Update then skips the
        // waypoint spin.
        if( dataMovePattern.IsDirRotate ){ tmCache.localRotation = Quaternion.LookRotation( m_vMovement.normalized, Vector3.up ); }
	}
	void OnMovingUpdate()
    {
		float fDeltaTime = Time.smoothDeltaTime * GSingletonMono<LJStageManager>.Inst.timeScale;
        if( 0.0f < m_fStartDelay )
        {
            // While the start delay runs, the obstacle neither moves nor accelerates.
            m_fStartDelay -= fDeltaTime;
            return;
        }
		Vector3 vPos = tmCache.localPosition;
		Vector3 vMoveDir = m_vMovement.normalized;
		float fDist = m_vMovement.magnitude;
		// The step uses the speed from before this frame's acceleration.
		float fSpeed = m_fSpeed * fDeltaTime;
		bool IsNext = false;
		m_fSpeed += dataMovePattern.stWayPoint[ m_nSel ].fAccSpeed * fDeltaTime;
		// The last step is clamped to what remains: with 0.3 left and a step of 0.5, it moves 0.3
		// and finishes the waypoint.
		if( fDist <= fSpeed )
		{
			fSpeed = fDist;
			IsNext = true;
		}
		_CheckCollisionPlayer( vMoveDir, fSpeed );
		Vector3 vAddPos = vMoveDir * fSpeed;
		m_vMovement -= vAddPos;
		vPos += vAddPos;
		tmCache.localPosition = vPos;
		if( IsNext )
		{
			// Read before the index advances, so the delay belongs to the waypoint just finished.
			float fDelay = dataMovePattern.stWayPoint[ m_nSel ].fDelay;
			m_nSel++;
			if( dataMovePattern.stWayPoint.Length <= m_nSel )
			{
				m_nSel = 0;
                m_nLoopCount++;
			}
			if( !Mathf.Approximately( fDelay, 0.0f ) )
			{
				m_fDelay = fDelay;
				state = E_STATE.Wait;
			}
			else
			{
				// Sets up the next waypoint directly while the state stays Moving, with no exit or
				// re-entry.
				OnMovingEnter();
			}
		}
	}
	void OnMovingExit()
	{
	}

	void OnWaitEnter()
	{
	}
	void OnWaitUpdate()
	{
		// Waiting uses Time.deltaTime without the stage time scale, unlike movement.
		m_fDelay -= Time.deltaTime;
		if( 0.0f >= m_fDelay )
		{
			state = E_STATE.Moving;
		}
	}
	void OnWaitExit()
	{
	}
}
