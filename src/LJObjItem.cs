/*
 * Provides the base behaviour for pickup items on the map; the static Create builds each one from
 * the item CSV row for an id. Create takes a pooled GameObject and makes sure it carries the
 * component subclass matching the row's type. It then sets the pose, floor and data, and activates
 * the object, which runs OnEnable. Update spins and slides items toward a target when they are set
 * up to do so. After GetItem disables the colliders, Update destroys the item once its pickup
 * animation stops; items without an animation are destroyed at once. Destroy also detaches the
 * item from its obstacle's listItem and destroys the linked objItem.
 */
using UnityEngine;
using System.Collections;

//--------------------------------------------------
// @brief 아이템
//--------------------------------------------------
public class LJObjItem : LJObject
{
	//--------------------------
	// 멤버 변수
	//--------------------------
	protected Coroutine m_coroutine;

	/// <summary>
	/// This is the first Animation found under the object at Awake; if none is found, pickups skip
	/// the animation and destroy at once.
	/// </summary>
	protected Animation m_animation;

	// 에니메이션으로 오브젝트가사라지는지
	protected bool m_IsAniGetItem = true;

	// 움직이는지여부
	protected bool m_IsMoving;

	//--------------------------
	// 콜라이더
	private Collider[] m_collider;

	/// <summary>
	/// Counts the time spent moving since targetPos was last set, and stops at
	/// ITEM_CREATE_COIN_MOVE_TIME; it sets the Lerp factor.
	/// </summary>
	private float   m_fTime;

	// 움직이시작 딜레이 
	private float   m_fDelayMoving;

	// 회전 시간
	private float   m_fRotateTime;

	// 타겟 위치
	private Vector3 m_vTargetPos = Vector3.zero;

	// 장애물
	private LJObjObstacle m_objObstacle;

	/// <summary>
	/// Goes false once the item is picked up. Update reads this flag together with the animation
	/// state to know when to destroy.
	/// </summary>
	private bool    m_IsEnabledCollider = true;
	
	//--------------------------
	// 프로퍼티
	//--------------------------
	public LJCSVItemObject.S_Data data { get; set; }

	/// <summary>
	/// A second item bound to this one; Destroy destroys it and clears the link.
	/// </summary>
	public LJObjItem objItem { get; set; }

	//----------------------------------------
	public override E_OBJ_TYPE objType { get { return E_OBJ_TYPE.Item; } }

	//--------------------------
	// 장애물
	public LJObjObstacle objObstacle
	{
		// Keeps the obstacle's listItem in step with this field. Assigning the current value does
		// nothing, and assigning null removes the item from the old list.
		get { return m_objObstacle; }
		set 
		{ 
			// 값이 다르면 추가 or 제거
			if( m_objObstacle != value )
			{
				// 추가
				if( null != value )
				{
					// Moving the item straight from one obstacle to another takes it out of the
					// old one's list first.
					if( null != m_objObstacle )
					{
						m_objObstacle.listItem.Remove( this );
					}
					value.listItem.Add( this );
				}
				// 제거
				else
				{
					// Reached only when the old value is non-null, because the values differ and
					// the new one is null.
					m_objObstacle.listItem.Remove( this );
				}

				// 대입
				m_objObstacle = value;
			}
		}
	}

	//--------------------------
	// 타겟 위치
	public Vector3 targetPos
	{
		// Restarts the move timer and starts moving; the start delay is separate, so callers set
		// delayMoving as well.
		set 
		{
			m_vTargetPos = value;

			m_fTime      = 0f;

			m_IsMoving     = true;
		}
	}

	//--------------------------
	// 이동 시작 딜레이
	public float delayMoving
	{
		set { m_fDelayMoving = value; }
	}

	//--------------------------
	// 회전 시간
	public float rotateTime
	{
		set { m_fRotateTime = value; }
	}

	//--------------------------
	// 이동중인지 여부 
	public bool isMoving
	{
		set { m_IsMoving = value; }
	}

	/// <summary>
	/// The setter switches every cached collider and records the flag. Before Awake fills
	/// m_collider, only the flag changes.
	/// </summary>
	protected bool enabledCollider
	{
		get { return m_IsEnabledCollider; }
		set
		{ 
			if( null != m_collider )
			{
				for( int i=0; i<m_collider.Length; ++i )
				{
					m_collider[ i ].enabled = value;
				}
			}

			m_IsEnabledCollider = value;
		}
	}

	//--------------------------------------------------
	// 상속 함수
	//--------------------------------------------------
	// 아이템 에니메이션 있는 아이템 덜 찾게끔
	public override void Awake()
	{
		base.Awake();

		// Caches the child colliders once. enabledCollider toggles this same array on each reuse.
		m_collider  = GetComponentsInChildren<Collider>();

		if( null == (m_animation = GetComponentInChildren<Animation>() ) )
		{
			m_IsAniGetItem = false;
		}
	}

	//--------------------------
	public override void Update()
	{
		base.Update();

		// 먹힌 아이템이라면 
		if( !enabledCollider && m_IsAniGetItem && !m_animation.isPlaying)
		{
			// Puts the animated child back to unit scale before Destroy.
			m_animation.transform.localScale = Vector3.one;
			Destroy();
		}
		else
		{
			// This is unscaled smooth frame time; the stage timeScale is not applied to spin or
			// slide here.
			float fDeltaTime    = Time.smoothDeltaTime;

			// 회전 중이라면(코인)
			if( 0 < m_fRotateTime )
			{
				// The spin rate is in degrees per second about Y; multiplying by the frame time
				// gives this frame's turn.
				Vector3 vRotate = new Vector3( 0f, LJConfig.ITEM_CREATE_COIN_ROTATE, 0f );
					
				tmCache.Rotate( vRotate * Time.smoothDeltaTime );

				m_fRotateTime -= fDeltaTime;
			}
			
			// 이동중이라면?
			if( m_IsMoving )
			{
				// 딜레이
				if( 0 < m_fDelayMoving )
				{
					// The whole delay runs down before m_fTime advances, so the slide starts only
					// after delayMoving has elapsed.
					m_fDelayMoving -= fDeltaTime;
				}
				// 딜레이 끝나면 이동
				else
				{
					m_fTime += fDeltaTime;
					
					// 시간 지나면 위치 대입하고 셋팅값 초기화
					if( LJConfig.ITEM_CREATE_COIN_MOVE_TIME <= m_fTime )
					{
						// For example, with a move time of 0.5 and m_fTime at 0.48 plus a 0.03
						// frame, m_fTime is capped at 0.5. The factor becomes 1, so this frame
						// lands exactly on the target and movement stops.
						m_fTime    = LJConfig.ITEM_CREATE_COIN_MOVE_TIME;
						m_IsMoving = false;
					}

					// 위치 계산
					tmCache.localPosition = Vector3.Lerp( tmCache.localPosition, m_vTargetPos, Mathf.Clamp01( m_fTime / LJConfig.ITEM_CREATE_COIN_MOVE_TIME ) );
				}
			}
		}
	}

	//--------------------------
	public virtual void OnEnable()
	{
		// 충돌 활성화
		enabledCollider = true;
		// Clears movement left over from the object's last use.
		m_IsMoving        = false;

		// 랜덤?
		if( data.IsRandom )
		{
			int nChildCount = tmCache.childCount;
			// The integer Random.Range excludes its max, so with 3 children the index is 0, 1 or
			// 2. With no children the loop below does not run.
			int nIndex = Random.Range( 0, nChildCount ); 

			for( int i=0; i<nChildCount; ++i )
			{
				// Exactly one child variant stays active and the rest are hidden.
				tmCache.GetChild( i ).gameObject.SetActive( nIndex == i ? true : false );
			}
		}
	}

	//--------------------------
	public virtual void OnDisable()
	{
		// Stops a running magnet pull so it cannot continue while the object is inactive.
		if( null != m_coroutine )
		{
			StopCoroutine( m_coroutine );
			m_coroutine = null;
		}
	}

	//--------------------------
	// 먹기
	public virtual void GetItem()
	{
		// 아이템을 먹는 사운드
		GSingletonMono<GSoundManager>.Inst.Add( data.strSoundGetItem, false, null, 0f );

		// Turning the colliders off blocks a second pickup and marks the item as taken for Update.
		enabledCollider = false;

		// 아이템을 먹는 애니메이션이 준비되어 있는가
		if( m_IsAniGetItem && null != m_animation )
		{
			// Update destroys the item after this animation stops playing.
			m_animation.Play();
		}
		else
		{
			Destroy();
		}
	}

	//--------------------------
	public override void Destroy()
	{
		// Going through the property removes the item from its obstacle's listItem.
		objObstacle = null;

		if( null != objItem )
		{
			objItem.Destroy();
			objItem = null;
		}

		base.Destroy();
	}

	//----------------------------------------
	// protected 함수
	//----------------------------------------
	protected IEnumerator OnMagnet()
	{
		// Each frame the item Slerps toward the character's current position with a factor equal
		// to the elapsed time. At 0.5 s it covers half of the remaining gap, and the loop ends
		// after the time passes 1.
		float fTime = 0f;

		while( 1f >= fTime )
		{
			tmCache.position = Vector3.Slerp( tmCache.position, GSingletonMono<LJStageManager>.Inst.objChar.tmCache.position, Mathf.Clamp01( fTime ) );
			fTime           += Time.smoothDeltaTime;

			yield return null;
		}

		m_coroutine = null;
	}

	//--------------------------
	protected bool _IsEnableGetItem()
	{
		// A pickup counts only while the character's deathType is Total.
		if( LJObjChar.E_DEATH.Total == GSingletonMono<LJStageManager>.Inst.objChar.deathType )
		{
			return true;
		}

		return false;
	}

	//----------------------------------------
	// static public 함수
	//----------------------------------------
	// 생성
	static public LJObjItem Create( int nID, int nFloorID, Vector3 vPos, Vector3 vRot )
	{
		// 아이템 정보 얻기
		LJCSVItemObject.S_Data data = GSingleton<LJCSVManager>.Inst.itemObject.GetData( nID );
		
		// 경로로 생성하기
		GameObject go = GSingletonMono<LJMap>.Inst.pool.Add( data.strPrefab, false, GSingletonMono<LJMap>.Inst.tmCache );

		// 실패라면?
		if( null == go )
		{
			// The pool gave no object, so no item is built.
			return null;
		}
	
		// 아이템 타입에 따른 
		LJObjItem item = null;

		// A pooled object may already carry the subclass component; one is added only when it is
		// missing.
		switch( data.eType )
		{
		// 동전
		case LJCSVItemObject.E_TYPE.Gold :
			{
				LJObjItemGold temp = go.GetComponent<LJObjItemGold>();

				if( null == temp )
				{
					temp = go.AddComponent<LJObjItemGold>();
				}

				item = temp;
			}
			break;

		// 젤리
		case LJCSVItemObject.E_TYPE.Jelly :
			{
				LJObjItemJelly temp = go.GetComponent<LJObjItemJelly>();

				if( null == temp )
				{
					temp = go.AddComponent<LJObjItemJelly>();
				}

				item = temp;
			}
			break;

		// 초대형 박스
		case LJCSVItemObject.E_TYPE.SuperBox :
			{
				LJObjItemSuperBox temp = go.GetComponent<LJObjItemSuperBox>();

				if( null == temp )
				{
					temp = go.AddComponent<LJObjItemSuperBox>();
				}

				item = temp;
			}
			break;

		// 사탕
		case LJCSVItemObject.E_TYPE.Candy :
			{
				LJObjItemCandy temp = go.GetComponent<LJObjItemCandy>();

				if( null == temp )
				{
					temp = go.AddComponent<LJObjItemCandy>();
				}

				item = temp;
			}
			break;

		// 커다란 사탕
		case LJCSVItemObject.E_TYPE.SuperCandy :
			{
				LJObjItemSuperCandy temp = go.GetComponent<LJObjItemSuperCandy>();

				if( null == temp )
				{
					temp = go.AddComponent<LJObjItemSuperCandy>();
				}

				item = temp;
			}
			break;

		// 선물 상자
		case LJCSVItemObject.E_TYPE.GiftBox :
			{
				LJObjItemGiftBox temp = go.GetComponent<LJObjItemGiftBox>();

				if( null == temp )
				{
					temp = go.AddComponent<LJObjItemGiftBox>();
				}

				item = temp;
			}
			break;

		// 초초초현대형 박스
		case LJCSVItemObject.E_TYPE.SSuperBox :
			{
				LJObjItemSSuperBox temp = go.GetComponent<LJObjItemSSuperBox>();

				if( null == temp )
				{
					temp = go.AddComponent<LJObjItemSSuperBox>();
				}

				item = temp;
			}
			break;

		// 장애물 클리너
		case LJCSVItemObject.E_TYPE.ClearBox :
			{
				LJObjItemClearBox temp = go.GetComponent<LJObjItemClearBox>();

				if( null == temp )
				{
					temp = go.AddComponent<LJObjItemClearBox>();
				}

				item = temp;
			}
			break;

		// 코인 생성기
		case LJCSVItemObject.E_TYPE.CreateCoin :
			{
				LJObjItemCreateCoin temp = go.GetComponent<LJObjItemCreateCoin>();

				if( null == temp )
				{
					temp = go.AddComponent<LJObjItemCreateCoin>();
				}

				item = temp;
			}
			break;

		// 장애물 -> 아이템
		case LJCSVItemObject.E_TYPE.ObstacleToItem :
			{
				LJObjItemChangeItem temp = go.GetComponent<LJObjItemChangeItem>();

				if( null == temp )
				{
					temp = go.AddComponent<LJObjItemChangeItem>();
				}

				item = temp;
			}
			break;

		// 스프링
		case LJCSVItemObject.E_TYPE.Spring :
			{
				LJObjItemSpring temp = go.GetComponent<LJObjItemSpring>();

				if( null == temp )
				{
					temp = go.AddComponent<LJObjItemSpring>();
				}

				item = temp;
			}
			break;
		
		case LJCSVItemObject.E_TYPE.Fruit:
			{
				LJObjItemFruit temp = go.GetComponent<LJObjItemFruit>();

				if( null == temp )
				{
					temp = go.AddComponent<LJObjItemFruit>();
				}

				item = temp;
			}
			break;

		case LJCSVItemObject.E_TYPE.RandomBox:
			{
				LJObjItemRandomBox	temp = go.GetComponent<LJObjItemRandomBox>();

				if( null == temp )
				{
					temp = go.AddComponent<LJObjItemRandomBox>();
				}

				item = temp;
			}
			break;

		case LJCSVItemObject.E_TYPE.Grave:
			{
				LJObjItemTomb temp = go.GetComponent<LJObjItemTomb>();

				if( null == temp )
				{
					temp = go.AddComponent<LJObjItemTomb>();
				}

				item = temp;
			}
			break;
		}


		// 혹시나 없을 경우를 대비
		if( null == item )
		{
			// Types with no case above get the plain base behaviour.
			item = go.AddComponent<LJObjItem>();
		}

		// 위치 대입하기
		GCommon.SetLayer( item.gameObject, LayerMask.NameToLayer( "Item" ) );

		// For a gift box, the floorID assignment below moves the object again, because its setter
		// repositions it when the floor changes.
		item.tmCache.localPosition = vPos;
		item.tmCache.localRotation = Quaternion.Euler( vRot );

		item.enabled = true;

		// 층 
		item.floorID = nFloorID;

		// Set before SetActive(true) because OnEnable reads data.IsRandom when the object becomes
		// active.
		item.data = data;

		// 활성화 시켜주기
		item.gameObject.SetActive( true );

		// 아이템 리턴
		return item;
	}
}
