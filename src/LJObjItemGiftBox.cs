/*
 * Runs a gift box pickup. Assigning a new floor places the box five floors lower and aims it at
 * the midpoint between the new floor's ground and the next floor's ground. Respawn flies it there
 * with its colliders off. Moving then patrols the ground left and right, turning at walls found by
 * casts ahead or touched through trigger stays. Pickup asks the gift-box table for a buff type,
 * picks a duration and banner for it, and adds the buff.
 */
using UnityEngine;

//-------------------------------------------------------
// @brief 선물 상자
//-------------------------------------------------------
public class LJObjItemGiftBox : LJObjItem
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
	private GFSM<E_STATE>		m_fsm;

	/// <summary>
	/// The wall seen ahead but not yet reached; touching it in OnTriggerStay turns the box around.
	/// </summary>
	private Collider			m_colliderWall;

	private LJObjMapGround		m_ground						= null;

	/// <summary>
	/// The patrol direction multiplier: 1 moves along ground right, -1 moves the opposite way.
	/// </summary>
	private float				m_fDir							= 1f;

	/// <summary>
	/// The point the box flies to while in Respawn.
	/// </summary>
	private Vector3				m_vTarget						= Vector3.zero;
	
	//----------------------------------------
	// 프로퍼티
	//----------------------------------------
	// 층
	public override int floorID
	{
		get { return m_nFloorID; }
		// Acts only on a change. For value 7 the box is placed at floor 2's ground and aims
		// halfway between floors 7 and 8. For value 3, Max keeps the spawn at floor 0.
		set
		{
			if( m_nFloorID != value )
			{
				// 위치
				Vector3 vPos = GSingletonMono<LJMap>.Inst.FindGroundPos( value, 0 );
				Vector3 vNextPos = GSingletonMono<LJMap>.Inst.FindGroundPos( value + 1, 0 );

				// 생성
				int nNewFloor = value - 5;
				tmCache.localPosition = GSingletonMono<LJMap>.Inst.FindGroundPos( Mathf.Max( 0, nNewFloor ), 0 );

				m_vTarget  = vPos + ((vNextPos - vPos) / 2f);
				m_nFloorID = value;
			}
		}
	}

	//--------------------------
	// FSM
	public GFSM<E_STATE> fsm
	{ 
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
	
	//--------------------------
	// 바닥
	public LJObjMapGround ground
	{
		get 
		{
			// Looked up once, from the floor and position at first access, and then cached.
			if( null == m_ground )
			{
				// 캐릭터 위치 얻기
				Vector3 vPos = tmCache.localPosition;

				// 어떤 바닥인지 얻기
				m_ground = GSingletonMono<LJMap>.Inst.FindGround( floorID, vPos );
			}

			return m_ground; 
		}
	}
	
	//----------------------------------------
	// 상속 함수
	//----------------------------------------
	// 선물상자는 에니메이션이 없기 때문에 다른 방식으로 비활성화 시켜준다
	void Start()
	{
		m_IsAniGetItem = false;
	}

	//--------------------------
	public override void OnEnable()
	{
		base.OnEnable();

		state = E_STATE.Respawn;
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

		GSingletonMono<LJTutorialManager>.Inst.state = LJTutorialManager.E_STATE.GetItem;

		// 이펙트
		GParticleManager.S_Data		data = GSingletonMono<GParticleManager>.Inst.Add( "Prefabs/Effect/Effect_GetItem_GiftBox", tmCache );

		if( null != data )
		{
			data.go.transform.parent = null;
		}

		// With a Shadow buff active the table gets Shield. With only Shield active it gets Shadow.
		// Otherwise it gets Total.
		LJCSVUpgrade.E_TYPE     eParent = LJCSVUpgrade.E_TYPE.Total;
		
		if( GSingletonMono<LJBuffManager>.Inst.HasBuff( LJCSVUpgrade.E_TYPE.Shadow ) )
		{
			eParent = LJCSVUpgrade.E_TYPE.Shield;
		}
		else if( GSingletonMono<LJBuffManager>.Inst.HasBuff( LJCSVUpgrade.E_TYPE.Shield ) )
		{
			eParent = LJCSVUpgrade.E_TYPE.Shadow;
		}

		LJCSVUpgrade.E_TYPE eType = GSingleton<LJCSVManager>.Inst.giftBox.GetData( eParent );

		float      fTime  = 0f;
		
		switch( eType )
		{
		// 거대화
		case LJCSVUpgrade.E_TYPE.Giant :
			// The giant buff's time also includes the fever time.
			fTime = GSingletonMono<LJStageManager>.Inst.status.giantTime + GSingletonMono<LJStageManager>.Inst.status.feverTime;
			break;

		// 자석
		case LJCSVUpgrade.E_TYPE.Magnet :
			fTime = GSingletonMono<LJStageManager>.Inst.status.magnetTime;
			GSingletonMono<GUIManager>.Inst.Get<LJUITextMagnet>().Show( true, GUIBase.E_SHOW_TYPE.Hide );
			break;

		// 유령(그림자)
		case LJCSVUpgrade.E_TYPE.Shadow :
			fTime = GSingletonMono<LJStageManager>.Inst.status.shadowTime;
			GSingletonMono<GUIManager>.Inst.Get<LJUITextGhost>().Show( true, GUIBase.E_SHOW_TYPE.Hide );
			break;

		// 보호막(방어막)
		case LJCSVUpgrade.E_TYPE.Shield :
			fTime = GSingletonMono<LJStageManager>.Inst.status.shieldTime;
			GSingletonMono<GUIManager>.Inst.Get<LJUITextShield>().Show( true, GUIBase.E_SHOW_TYPE.Hide );
			break;

		// 코인 두배
		case LJCSVUpgrade.E_TYPE.ChangeItem :
			fTime = GSingletonMono<LJStageManager>.Inst.status.changeItemTime;
			GSingletonMono<GUIManager>.Inst.Get<LJUITextCoins>().Show( true, GUIBase.E_SHOW_TYPE.Hide );
			break;

		// 스프링
		case LJCSVUpgrade.E_TYPE.Spring :
			fTime = GSingletonMono<LJStageManager>.Inst.status.springTime;
			GSingletonMono<GUIManager>.Inst.Get<LJUITextBalloon>().Show( true, GUIBase.E_SHOW_TYPE.Hide );
			break;
			
		}

		// 버프 추가
		GSingletonMono<LJBuffManager>.Inst.Add( eType, fTime, GSingletonMono<GUIManager>.Inst.Get<LJUIBuff>().Add );

		base.GetItem();
	}

	//----------------------------------------
	// private 함수
	//----------------------------------------
	//-------------------------
	// 방향 반대로
	private void _FlipDir()
	{
		// Approximately guards against float drift; any value other than about 1 becomes 1.
		if( Mathf.Approximately( m_fDir, 1f ) )
		{
			m_fDir = -1f;
		}
		else
		{
			m_fDir = 1f;
		}
	}

	//--------------------------
	#region Respawn State
	void OnRespawnEnter()
	{
		// The box cannot be picked up while it is flying in.
		enabledCollider = false;
		tmCache.localRotation = LJConfig.ITEM_GIFTBOX_ROTATE_RESPAWN;
	}

	//--------------------------
	void OnRespawnUpdate()
	{
		// 캐릭터가 없으면 대기
		if( null == GSingletonMono<LJStageManager>.Inst.objChar )
		{
			return;
		}

		float fDeltaTime   = Time.smoothDeltaTime * GSingletonMono<LJStageManager>.Inst.timeScale;

		Vector3 vPos = tmCache.localPosition;

		Vector3 v = (m_vTarget - vPos);
		float	fMagnitude = v.magnitude;

		LJObjChar.E_JUMP	eJump = GSingletonMono<LJStageManager>.Inst.objChar.jump;
		float				fSpeed = 0.0f;

		// The box flies in faster while the character is in a super, star or dash jump.
		if( LJObjChar.E_JUMP.Super == eJump ||
			LJObjChar.E_JUMP.Star == eJump || 
			LJObjChar.E_JUMP.StartDash == eJump ||
			LJObjChar.E_JUMP.LastDash == eJump )
		{
			fSpeed = LJConfig.ITEM_GIFTBOX_RESPAWN_SPEED_JUMP;
		}
		else
		{
			fSpeed = LJConfig.ITEM_GIFTBOX_RESPAWN_SPEED;
		}

		float				fMoveDist = fSpeed * fDeltaTime;

		// A step that would overshoot lands on the target and switches to Moving.
		if( fMoveDist >= fMagnitude )
		{
			fMoveDist = fMagnitude;

			state = E_STATE.Moving;
		}

		vPos += v.normalized * fMoveDist;

		tmCache.localPosition = vPos;
	}

	//--------------------------
	void OnRespawnExit()
	{
		// The patrol direction is chosen at random when the box lands.
		if( 50 > Random.Range( 0, 100 ) )
		{
			m_fDir = 1f;
		}
		else
		{
			m_fDir = -1f;
		}
	}
	#endregion
	#region Moving State
	//--------------------------
	void OnMovingEnter()
	{
		// The colliders come back on only once patrolling starts.
		enabledCollider		= true;
		tmCache.localRotation = LJConfig.ITEM_GIFTBOX_ROTATE_MOVING;
	}

	//--------------------------
	void OnMovingUpdate()
	{
		// Without ground the box stays still.
		if( null == ground )
		{
			return;
		}

		// 위치값 얻기
		Vector3 vPos = tmCache.localPosition;

		// 설정값
		float fDeltaTime    = Time.smoothDeltaTime * GSingletonMono<LJStageManager>.Inst.timeScale;
		float fMoveDist     = LJConfig.ITEM_GIFTBOX_MOVE_SPEED * fDeltaTime;

		// 오른쪽 or 왼쪽
		Vector3 vDir   = (null == ground ? Vector3.right : ground.tmCache.right) * m_fDir;
		
		RaycastHit hit;

		// (바닥 기준) 이동 방향으로 충돌 검출하는 벽 체크
		if( colliderCast.colliderCast.Cast( vDir, out hit, float.PositiveInfinity, m_nLayerMask[ (int)E_LAYER_MASK.Wall ] ) )
		{
			// 이번 움직임으로 닿을 거리에 있는지 체크
			float fDist = hit.distance - fMoveDist;

			// 선물 상자 입장에서 닿은 거리가 0이라면 다른 방향으로 이동
			if( 0.001f >= fDist )
			{
				// vDir was taken before the flip, so this frame still moves up to the wall and the
				// next frame moves away from it.
				_FlipDir();

				// (초기)입력한 값을 따라가기 때문에 값을 넣어줘야 제대로 움직임
				fMoveDist = hit.distance;
			}
			// 아직 닿지 않았다면 닿은 놈 얻기
			else
			{
				// Remembers the wall ahead so that touching it later turns the box around.
				m_colliderWall = hit.collider;
			}
		}

		// 위치값 설정
		vPos += vDir * fMoveDist;
		tmCache.localPosition = vPos;
	}

	//--------------------------
	void OnMovingExit()
	{
	}
	#endregion

	//--------------------------
	void OnTriggerEnter( Collider other )
	{
	}

	void OnTriggerStay( Collider other )
	{
		// The single bit for the other collider's layer; equality with the Wall mask matches only
		// when that mask holds exactly this one layer.
		int nLayerBit = 1 << other.gameObject.layer;

		if( m_nLayerMask[ (int)E_LAYER_MASK.Wall ] == nLayerBit )
		{
			// 접촉된놈과 체크된놈과 같다?
			if( other == m_colliderWall )
			{
				// Touching the tracked wall flips the box once; the wall is then forgotten until
				// the move finds the next one ahead.
				_FlipDir();
				m_colliderWall = null;
			}
		}
	}
}
