/*
 * A stationary launcher that alternates between a Shoot state and a Wait state through a lazily
 * built state machine. Each state has handlers named after it and registered with this object as
 * owner. Shoot spawns one bullet at the cannon's position along its forward axis and plays the
 * shot sound, then switches to Wait on its first update. Wait adds scaled time until the bullet
 * row's delay is reached and returns to Shoot. OnEnable resets the machine and enters Shoot, so a
 * bullet fires as soon as the cannon is enabled.
 */
using UnityEngine;

//-------------------------------------------------------------------------
//  障害物の発射台
//-------------------------------------------------------------------------
public class LJObjObstacleCannon : LJObjObstacle
{
	//============================================================
	// 定数
	//============================================================
	public enum E_STATE
	{
		Shoot,
		Wait,

		Total,
	}
	//============================================================
	// 変数
	//============================================================
	GFSM< E_STATE >	m_fsm		= null;
	Animation		m_animation	= null;
	/// <summary>
	/// Time spent in Wait; zeroed each time Wait is entered.
	/// </summary>
	float			m_fDelay;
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
				m_fsm.AddState( this, E_STATE.Shoot );
				m_fsm.AddState( this, E_STATE.Wait );
			}
			return m_fsm;
		}
	}
	public Animation animation
	{
		get{
			if( null == m_animation ){ m_animation = GetComponentInChildren< Animation >(); }
			return m_animation;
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
	public override void Update()
	{
		base.Update();
		fsm.Update();
	}
	public override void OnEnable()
	{
		base.OnEnable();
		fsm.Reset();
		state = E_STATE.Shoot;
	}
	//========================================================
	// 内部関数
	//========================================================
	void OnShootEnter()
	{
		// The bullet inherits this cannon's obstacle row and floor.
		LJObjObstacleBullet.Create( dataBullet, tmCache.localPosition, tmCache.forward, data, floorID );
		GSingletonMono<GSoundManager>.Inst.Add( dataBullet.strSoundShoot );
	}
	void OnShootUpdate()
	{
		// Shoot lasts only one update before waiting.
		state = E_STATE.Wait;
	}
	void OnShootExit()
	{
	}

	void OnWaitEnter()
	{
		m_fDelay = 0.0f;
	}
	void OnWaitUpdate()
	{
		// Uses Time.deltaTime scaled by the stage; with a delay of 1.5 and a scale of 0.5, shots
		// come 3 real seconds apart.
		m_fDelay += ( Time.deltaTime * GSingletonMono<LJStageManager>.Inst.timeScale );
		if( dataBullet.fDelay <= m_fDelay )
		{
			state = E_STATE.Shoot;
		}
	}
	void OnWaitExit()
	{
	}
}
