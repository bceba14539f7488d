/*
 * Drives a map prop whose Animator goes from a Ready state to an "Action" state and then turns the
 * object off. OnEnable puts the object under the map's transform and sets its pose from LJConfig.
 * Each Update samples animator layer 0. While that layer is in "Action", motion is Action, and the
 * wing sound plays once each time the state is entered. After the action clip's normalized time
 * reaches 1, the GameObject deactivates itself. The motion setter is the outside way to fire or
 * clear the "Action" trigger.
 */
using UnityEngine;

//-------------------------------------------------------
// @brief 기타 오브젝트 : 프로이센
//-------------------------------------------------------
public class LJObjETCPrussian : MonoBehaviour
{
	//---------------------------------------------------
	// 프로이센 모션
	public enum E_MOTION : int
	{
		Ready				= 0,
		Action,

		Total,
	}

	//---------------------------------------------------
	// 캐시용
	private Transform  m_tmCache = null;
	/// <summary>
	/// Fetched lazily on first use by the animator property, so it is available even when motion is
	/// set before Update runs.
	/// </summary>
	private Animator   m_animator;

	//---------------------------------------------------
	// 애니 정보
	private AnimatorStateInfo  m_asi;

	// 모션
	private E_MOTION   m_eMotion     = E_MOTION.Total;

	//---------------------------------------------------
	// 프로퍼티
	//---------------------------------------------------
	public Transform tmCache
	{
		get
		{
			if( null == m_tmCache )
			{
				m_tmCache = transform;
			}

			return m_tmCache;
		}
	}

	//----------------------------------------
	public Animator animator
	{ 
		get
		{
			if( null == m_animator )
			{
				m_animator = GetComponent<Animator>();
			}

			return m_animator;
		}
	}

	//--------------------------
	// 모션
	public E_MOTION motion
	{
		// The getter returns the value Update last derived from the animator state, not only what
		// was last assigned.
		get { return m_eMotion; }
		set 
		{ 
			m_eMotion = value;

			// Ready clears a pending "Action" trigger so a queued action does not fire later;
			// Total matches no case and leaves the animator alone.
			switch( m_eMotion )
			{
			case E_MOTION.Ready :
				animator.ResetTrigger( "Action" );
				break;

			case E_MOTION.Action :
				animator.SetTrigger( "Action" );
				break;
			}
		}
	}

	//--------------------------
	// 애니 진행 시간
	public float normalizedTime
	{
		// Comes from the state info sampled in the most recent Update, so before the first Update
		// it reads the default struct's value.
		get { return m_asi.normalizedTime; }
	}

	//---------------------------------------------------
	// 상속 함수
	//---------------------------------------------------
	void OnEnable()
	{
		//----------------------------------------
		m_eMotion = E_MOTION.Ready;
			
		//----------------------------------------
		tmCache.parent = GSingletonMono<LJMap>.Inst.tmCache;
		tmCache.localPosition   = LJConfig.PRUSSIAN_INIT_POS;
		tmCache.localScale      = LJConfig.PRUSSIAN_INIT_SCALE;
		tmCache.localRotation   = Quaternion.Euler( LJConfig.PRUSSIAN_INIT_ROTATE );
	}

	//--------------------------
	void Update()
	{
		m_asi = animator.GetCurrentAnimatorStateInfo( 0 );

		// The sound plays only on the Ready-to-Action change, so it plays once per entry rather
		// than every frame spent in the state.
		if( m_asi.IsName( "Action" ) )
		{
			if( m_eMotion != E_MOTION.Action )
			{
				m_eMotion = E_MOTION.Action;

				GSingletonMono<GSoundManager>.Inst.Add( "Audio/SFX/Lj_sfx_wing_001", false, null, 0f );
			}
		}
		else
		{
			m_eMotion = E_MOTION.Ready;
		}

		//------------------------
		// 모션 끝나면 다시 풀에 돌려주기
		if( m_eMotion == E_MOTION.Action && 1f <= m_asi.normalizedTime )
		{
			// The check needs both Action and a normalized time of at least 1, so a Ready state
			// that has looped past 1 does not turn the object off.
			gameObject.SetActive( false );
		}
	}
}
