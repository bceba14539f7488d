/*
 * Runs a challenge fruit through a two-state machine. Respawn picks a random side, snaps the fruit
 * to the wall on that side, and measures the run to the opposite wall. Moving then slides the
 * fruit back across at 1.5 units per scaled second. The fruit is destroyed once that distance is
 * used up. Picking the fruit up marks the current challenge slot as collected and moves to the
 * next slot. Reaching nMissionitemCount sets the fortune-cookie state.
 */
using UnityEngine;

public class LJObjItemFruit : LJObjItem
{
	//----------------------------------------
	public enum E_STATE : int
	{
		Respawn					= 0,
		Moving,

		Total,
	}

	//----------------------------------------
	// 멤버 변수
	//----------------------------------------
	private GFSM<E_STATE>	m_fsm;

	/// <summary>
	/// The distance still left to travel; OnMovingUpdate takes each step off it.
	/// </summary>
	private float		m_fMovement;

	/// <summary>
	/// The travel direction, pointing away from the wall the fruit snapped to.
	/// </summary>
	private Vector3		m_vDir					= Vector3.zero;

	//----------------------------------------
	// 프로퍼티
	//----------------------------------------
	// FSM
	public GFSM<E_STATE> fsm
	{ 
		// Built on first access and registered for both states; the handlers below carry the state
		// names.
		get
		{
			if( null == m_fsm )
			{
				m_fsm = new GFSM<E_STATE>();

				m_fsm.AddState( this, E_STATE.Respawn );
				m_fsm.AddState( this, E_STATE.Moving );
			}

			return m_fsm;
		}
	}

	public E_STATE state
	{
		get { return fsm.state; }
		set { fsm.state = value; }
	}

	//----------------------------------------
	// public 함수
	//----------------------------------------
	void Start()
	{
		// Runs after Awake, so pickup destroys the fruit at once instead of waiting for an
		// animation.
		m_IsAniGetItem	= false;
	}

	public override void OnEnable()
	{
		base.OnEnable();

		state			= E_STATE.Respawn;
	}

	//--------------------------
	public override void Update()
	{
		base.Update();
		fsm.Update();
	}

	//--------------------------
	public override void GetItem()
	{
		// 먹을 수 있는 상태인가?
		if( !_IsEnableGetItem() )
		{
			return;
		}

		// 이펙트
		string strPath = null;

		// A fruit with an Animation child gets the big-coin effect.
		if( null == m_animation )
		{
			strPath = "Prefabs/Effect/Effect_GetItem_Coin";
		}
		else
		{
			strPath = "Prefabs/Effect/Effect_GetItem_BigCoin";
		}

		GParticleManager.S_Data data = GSingletonMono<GParticleManager>.Inst.Add( strPath, tmCache );

		if( null != data )
		{
			// Unparenting the effect lets it outlive the fruit.
			data.go.transform.parent = null;
		}
		
		// 과일 카운트 갱신
		GSingletonMono<LJUserManager>.Inst.challenge.listItem[GSingletonMono<LJUserManager>.Inst.challenge.nCurrentGetFruitIndex].isGetItem = true;
		GSingletonMono<GUIManager>.Inst.Get<LJUIIngame>().RefreshDailyMission();

		// 다음 과일로
		GSingletonMono<LJUserManager>.Inst.challenge.nCurrentGetFruitIndex += 1;

		// Equality is checked after the increment, so collecting the last of 3 fruits moves the
		// index from 2 to 3 and completes the set.
		if( GSingletonMono<LJUserManager>.Inst.challenge.nCurrentGetFruitIndex == GSingletonMono<LJUserManager>.Inst.challenge.nMissionitemCount )
		{
			GSingletonMono<LJUserManager>.Inst.challenge.eChallengeState = LJUserManager.S_Challenge.E_ChallengeState.gain_fortunecookie;
			GSingletonMono<LJUserManager>.Inst.fortuneCookie.SetFortuneCookie();
			
		}

		GSingletonMono<GUIManager>.Inst.Get<LJUIIngame>().ShowChallengeItem();
		GSingletonMono<GUIManager>.Inst.Get<LJUIChallenge>().SetTimelabel();

		base.GetItem();
	}

	//----------------------------------------
	// private 함수
	//----------------------------------------
	#region Respawn State
	void OnRespawnEnter()
	{
		// 왼쪽 오른쪽 50% 확률
		float fDir = 0f;

		if( 50 > Random.Range( 0, 100 ) )
		{
			fDir = 1f;
		}
		else
		{
			fDir = -1f;
		}

		RaycastHit hit;
		LJObjMapGround groundLeft  = GSingletonMono<LJMap>.Inst.FindGround( floorID, tmCache.localPosition );
		// When no ground is found, world right is used as the direction.
		Vector3 vDir = (null == groundLeft ? Vector3.right : groundLeft.tmCache.right) * fDir;


		// 선택한 방향의 벽 체크
		if( colliderCast.colliderCast.Cast( vDir, out hit, float.PositiveInfinity, m_nLayerMask[ (int)E_LAYER_MASK.Wall ] ) )
		{
			tmCache.localPosition = hit.point;
			
			m_vDir = -vDir;

			if( colliderCast.colliderCast.Cast( m_vDir, out hit, float.PositiveInfinity, m_nLayerMask[ (int)E_LAYER_MASK.Wall ] ) )
			{
				// Measures the run from the wall hit point to the opposite wall, plus the first
				// wall's size along the direction. For example, a hit 8 away plus a wall 1 wide on
				// that axis gives 9.
				m_fMovement = hit.distance + Vector3.Scale( vDir, hit.collider.bounds.size ).magnitude;
			}
		}
	}

	void OnRespawnUpdate()
	{
		// Respawn lasts a single update and then hands over to Moving.
		state = E_STATE.Moving;
	}

	void OnRespawnExit()
	{
	}
	#endregion
	#region Moving State
	void OnMovingEnter()
	{
	}

	void OnMovingUpdate()
	{
		float fDeltaTime   = Time.smoothDeltaTime * GSingletonMono<LJStageManager>.Inst.timeScale;
		
		// 이동 속도
		float fMoveDist    = 1.5f * fDeltaTime;

		// 움직이기
		Vector3 vPos    = tmCache.localPosition;

		// The last step is cut down to the remaining distance and the fruit is destroyed.
		if( fMoveDist > m_fMovement )
		{
			fMoveDist  = m_fMovement;

			Destroy();
		}

		vPos += m_vDir * fMoveDist;
		tmCache.localPosition = vPos;
		m_fMovement -= fMoveDist;
	}

	void OnMovingExit()
	{
	}
	#endregion
}
