/*
 * Grows or shrinks a transform in fixed steps while the game's time scale is held at zero. Setting
 * state to Begin scales it by scaleRate; setting End scales it back toward the scale recorded when
 * Begin started from Total. Each run plays a sound and particle effect, moves on unscaled time,
 * and restores the saved time scale and removes the effect when done or when the component is
 * disabled. Disabling always resets the state to Total, and OnEnable turns the component off again
 * while the state is Total.
 */
using UnityEngine;
using System.Collections;

//-------------------------------------------------------------------------------
// 피버 타임 스케일
//-------------------------------------------------------------------------------
public class LJFever : MonoBehaviour
{
	
	//----Fields-------------------------------
	public enum E_STATE
	{
		Begin = 0,
		End,
		Total
	}

	private Transform	m_tmCache;
	private GParticleManager.S_Data m_stParticle;
	private E_STATE		m_eState = E_STATE.Total;
	private Vector3		m_vInitScale = Vector3.zero;
    private float		m_fTimeScale = 1.0f;
	private Coroutine   m_coroutine;

    //----Properties---------------------------
    public float scaleRate { set; get; }
	
	public Transform tmCache
	{
	    get
	    {
	        if( null == m_tmCache )
	            m_tmCache = transform;
	        return m_tmCache; 
    	}
	}

	public E_STATE state
	{
		get
		{
			return m_eState;
		}
		set
		{
			// Setting the current state again does nothing.
			if( m_eState != value )
			{
				switch( value )
				{
					case E_STATE.Begin :
						// The rest scale is captured only from Total, so a Begin issued while End
						// is running keeps the scale recorded earlier.
						if( E_STATE.Total == m_eState )
							m_vInitScale = tmCache.localScale;

						// A step still running stops first, and OnDisable gives back the time scale it
						// froze; the state is set before enabling, since OnEnable reads it.
						enabled = false;
						m_eState = value;
						enabled = true;
						m_coroutine = StartCoroutine( OnBegin() );
					break;

					case E_STATE.End :
						enabled = false;
						m_eState = value;
						enabled = true;
						m_coroutine = StartCoroutine( OnEnd() );
					break;
				}

				m_eState = value; 
			}
		}
	}

	//----Event--------------------------------
	void OnEnable()
	{
		if( E_STATE.Total == m_eState )
			enabled = false;
	}
	
	/// <summary>
	/// Only a running step has a frozen time scale to give back, so the restore is tied to
	/// m_coroutine.
	/// </summary>
	void OnDisable()
	{
		if( null != m_coroutine )
		{
	    	StopCoroutine( m_coroutine );
			m_coroutine = null;
			Time.timeScale = m_fTimeScale;
		}

		_ReleaseFX();

		m_eState = E_STATE.Total;
	}

	void Update()
	{
		// With time frozen, the effect is advanced by unscaled time so it keeps playing.
		if( null != m_stParticle && Mathf.Approximately( Time.timeScale, 0.0f ) )
			m_stParticle.Update( Time.unscaledDeltaTime );
	}

	//----Method-------------------------------
	void _ReleaseFX()
	{
		if( null != m_stParticle )
		{
			GSingletonMono	<GParticleManager>
							.Inst.Remove( m_stParticle );
			m_stParticle = null;
		}
	}
	
	//----Coroutine----------------------------
	IEnumerator OnBegin()
	{
		Vector3 vBegin	= tmCache.localScale;
		Vector3 vEnd	= vBegin * scaleRate;
		// Each of the FEVER_SCALE_STEP steps adds an equal share of the change, e.g. scale 1 with
		// scaleRate 2 and 4 steps targets 1.25, 1.5, 1.75, 2.
		Vector3 vStep	= ( vEnd - vBegin ) / LJConfig.FEVER_SCALE_STEP;


		// 타임 스케일을 멈추기 전 준비 작업
		m_fTimeScale = Time.timeScale;
		Time.timeScale = 0.0f;

		GSingletonMono	<GSoundManager>
						.Inst.Add( GSingletonMono<LJStageManager>.Inst.objChar.data.strSoundSizeUp, false, null, 0.0f );
		m_stParticle = GSingletonMono	<GParticleManager>
										.Inst.Add( GSingletonMono<LJStageManager>.Inst.objChar.data.strEffectSizeUp, tmCache );


		vEnd = vBegin;
		for( int i = 0; i < LJConfig.FEVER_SCALE_STEP; ++i )
		{
			vEnd += vStep;

			yield return StartCoroutine( OnScale( vBegin, vEnd, LJConfig.FEVER_SCALE_STEP_DURATION ) );

			// The next step starts from the actual scale, while the targets stay evenly spaced.
			vBegin = tmCache.localScale;
	
			yield return StartCoroutine( OnDelay( LJConfig.FEVER_SCALE_STEP_DELAY ) );
		}

		// Disabling here runs OnDisable, which restores the time scale, releases the effect and
		// sets the state back to Total.
		enabled	= false;

		Time.timeScale = m_fTimeScale;
	
		_ReleaseFX();

		m_coroutine = null;
	}
	
	IEnumerator OnEnd()
	{
		Vector3 vBegin	= tmCache.localScale;
		Vector3 vEnd	= m_vInitScale;
		Vector3 vStep	= ( vEnd - vBegin ) / LJConfig.FEVER_SCALE_STEP;

		// 타임 스케일을 멈추기 전 준비 작업
		m_fTimeScale = Time.timeScale;
		Time.timeScale = 0.0f;

		GSingletonMono	<GSoundManager>	
						.Inst.Add( GSingletonMono<LJStageManager>.Inst.objChar.data.strSoundSizeDown, false, tmCache, 0.0f );
		m_stParticle = GSingletonMono	<GParticleManager>
			                            .Inst.Add( GSingletonMono<LJStageManager>.Inst.objChar.data.strEffectSizeDown, tmCache );

		vEnd = vBegin;
		for( int i = 0; i < LJConfig.FEVER_SCALE_STEP; ++i )
		{
			vEnd += vStep;

			yield return StartCoroutine( OnScale( vBegin, vEnd, LJConfig.FEVER_SCALE_STEP_DURATION ) );

			vBegin = tmCache.localScale;
	
			yield return StartCoroutine( OnDelay( LJConfig.FEVER_SCALE_STEP_DELAY ) );
		}

		enabled	= false;

		Time.timeScale = m_fTimeScale;
	
		_ReleaseFX();

		m_coroutine = null;
    }
    
	IEnumerator OnScale( Vector3 vBegin, Vector3 vEnd, float fDuration )
	{
		float fTime	= 0.0f;
		
		while( true )
		{
        	// Slerp treats the scales as vectors, blending direction and length; the clamp makes
        	// the last frame land on vEnd exactly.
        	tmCache.localScale = Vector3.Slerp( vBegin, vEnd, Mathf.Clamp01( fTime / fDuration ) );

			if( fTime >= fDuration )
				break;

			// Unscaled time is needed because Time.timeScale stays at zero throughout.
			fTime += Time.unscaledDeltaTime;

			yield return null;
	    }
	}

	/// <summary>
	/// Counts down in unscaled time, since WaitForSeconds would not advance while time is frozen.
	/// </summary>
	IEnumerator OnDelay( float fDelay )
	{
		while( 0.0f < fDelay )
		{
        	fDelay -= Time.unscaledDeltaTime;

			yield return null;
	    }
	}
}
