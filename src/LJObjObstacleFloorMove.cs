/*
 * An obstacle that drops down through the floors. Moving accelerates it along the line from the
 * ground point of the floor above to the ground point of its current floor. It lands within 0.35
 * of the ground, plays the landing effect and sound, and switches to Ground. Ground bobs slightly
 * and slides back until it is 0.5 behind the ground point. Leaving Ground lowers floorID, and the
 * obstacle is destroyed once floorID falls below 0. OnEnable records the starting floor, which
 * Destroy restores so a pooled instance keeps it.
 */
using UnityEngine;

//-------------------------------------------------------------------
//  床貫通する障害物
//-------------------------------------------------------------------
public class LJObjObstacleFloorMove : LJObjObstacle
{
	//============================================================
	// 定数
	//============================================================
	public enum E_STATE
	{
		Moving,
		Ground,

		Total,
	}
	//============================================================
	// 変数
	//============================================================
	GFSM< E_STATE >		m_fsm		= null;
	/// <summary>
	/// Grows by 3 per scaled second while Moving. The 2.6 set on landing carries into the next
	/// Moving phase, because OnMovingEnter does not reset it.
	/// </summary>
	float				m_fAddSpeed;
	/// <summary>
	/// Bob phase in degrees.
	/// </summary>
	float				m_fSin;
	int					m_nInitFloorID;
	Vector3				m_vGroundPos	= Vector3.zero;
	Vector3				m_vDir			= Vector3.zero;
	//============================================================
	// プロパティ
	//============================================================
	public override E_OBJ_TYPE objType{ get{ return E_OBJ_TYPE.ObstacleMoveFloor; } }
	public GFSM< E_STATE > fsm
	{
		get
		{
			if( null == m_fsm )
			{
				m_fsm = new GFSM< E_STATE >();
				m_fsm.AddState( this, E_STATE.Moving );
				m_fsm.AddState( this, E_STATE.Ground );
			}
			return m_fsm;
		}
	}
	public E_STATE state{ get{ return fsm.state; } set{ fsm.state = value; } }
	//============================================================
	// Unity  フック関数
	//============================================================
	void Start ()
	{
	}
	public override void Destroy ()
	{
		floorID = m_nInitFloorID;
		base.Destroy();
		Destroy( this );
	}

	public override void Update()
	{
		base.Update();
		if( ! m_IsOut )
		{
			fsm.Update();
			// Spins 400 degrees per second about x using unscaled smoothDeltaTime, so the stage
			// time scale does not slow it.
			tmCache.Rotate( 400.0f * Time.smoothDeltaTime, 0.0f, 0.0f );
		}
	}
	public override void OnEnable()
	{
		base.OnEnable();
		fsm.Reset();
		state = E_STATE.Moving;
		tmCache.localRotation = Quaternion.Euler( new Vector3( 0.0f, 180.0f, 0.0f ) );
		m_fAddSpeed = 0.0f;
		m_fSin = 0.0f;
		m_nInitFloorID = floorID;
	}
	//========================================================
	// 内部関数
	//========================================================
	void OnMovingEnter()
	{
		int nNear;
		// Direction from the ground point on the floor above to the one on the current floor; only
		// m_vGroundPos is kept as the target.
		Vector3 vPos = GSingletonMono< LJMap >.Inst.FindGroundPos( floorID + 1, tmCache.localPosition, out nNear );
		m_vGroundPos = GSingletonMono< LJMap >.Inst.FindGroundPos( floorID, tmCache.localPosition, out nNear );
		m_vDir = ( m_vGroundPos - vPos ).normalized;
	}
	void OnMovingUpdate()
	{
		float fDeltaTime = Time.smoothDeltaTime * GSingletonMono< LJStageManager >.Inst.timeScale;
		Vector3 vPos = tmCache.localPosition;
		m_fAddSpeed += 3.0f * fDeltaTime;
		// With a delta of 0.02 from rest, the speed becomes 0.06 and the step along m_vDir is
		// 0.0012.
		vPos += m_vDir * ( m_fAddSpeed * fDeltaTime ); 
		// While still behind the target in z, z also gains 1 per scaled second. Once it is
		// reached, z is pinned and landing waits for the height to come within 0.35.
		if( m_vGroundPos.z > vPos.z )
		{
			vPos.z += fDeltaTime;
		}
		else
		{
			vPos.z = m_vGroundPos.z;
			if( 0.35f >= ( vPos.y - m_vGroundPos.y ) )
			{
				vPos.y = m_vGroundPos.y + 0.35f;
				tmCache.Rotate( 100.0f * fDeltaTime, 0.0f, 0.0f );
				state = E_STATE.Ground;
				GParticleManager.S_Data stParticle = GSingletonMono<GParticleManager>.Inst.Add( data.strEffectLanding, tmCache );
				GSingletonMono<GSoundManager>.Inst.Add( data.strSoundLanding );
				if( null != stParticle )
				{
					// Detached so the landing effect stays put while the obstacle keeps moving.
					stParticle.go.transform.parent = null;
				}
			}
		}
		tmCache.localPosition = vPos;
	}
	void OnMovingExit()
	{
	}

	void OnGroundEnter()
	{
		m_fAddSpeed = 2.6f;
		m_fSin = 0.0f;
	}
	void OnGroundUpdate()
	{
		float fDeltaTime = Time.smoothDeltaTime * GSingletonMono< LJStageManager >.Inst.timeScale;
		Vector3 vPos = tmCache.localPosition;
		// The sine uses the phase from before this frame's step; at 100 degrees per second one bob
		// of height 0.005 takes 3.6 seconds.
		float fSin = m_fSin * Mathf.Deg2Rad;
		m_fSin += 100.0f * fDeltaTime;
		float fY = m_vGroundPos.y + 0.35f + Mathf.Sin( fSin ) * 0.005f;
		vPos.y = fY;
		vPos.z -= 1.5f * fDeltaTime;
		// At 1.5 per second the slide back of 0.5 takes about 0.33 scaled seconds.
		if( vPos.z <= ( m_vGroundPos.z - 0.5f ) )
		{
			vPos.z = m_vGroundPos.z - 0.5f;
			state = E_STATE.Moving;
		}
		tmCache.localPosition = vPos;
	}
	void OnGroundExit()
	{
		floorID--;
        // Dropping below floor 0 ends the obstacle.
        if( 0 > floorID ){ Destroy(); }
	}
}
