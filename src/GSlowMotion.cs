/*
 * When enabled, this waits START_DELAY, drops Time.timeScale to INIT_TIMESCALE and doubles it
 * every DELAY until it reaches 1, then puts back the scale it found; OnDisable restores that scale
 * if the ramp is cut short.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

//-------------------------------------------------------------------------------
// 슬로우 모션 타임 스케일
//-------------------------------------------------------------------------------
public class GSlowMotion : MonoBehaviour
{
    //----Fields-------------------------------
	private float		m_fSrcTimeScale;
	private bool		m_IsRestore	= false;
    
    public float		INIT_TIMESCALE	= 0.03f;
    public float		START_DELAY		= 0.5f;
    public float		DELAY			= 0.12f;
    
    //----Event--------------------------------
	void OnEnable()
	{
		m_fSrcTimeScale = 0.0f;

		StartCoroutine( OnPlay( INIT_TIMESCALE, DELAY, START_DELAY ) );
    }

	void OnDisable()
	{
		if( true == m_IsRestore )
		{
			Time.timeScale = m_fSrcTimeScale;

			m_IsRestore	= false;
		}
		
		StopAllCoroutines();
	}
	
    //----Coroutine----------------------------
	IEnumerator OnPlay( float fInitTimeScale, float fDelay, float fInitDelay )
	{
		yield return new WaitForSeconds( fInitDelay );

		m_fSrcTimeScale = Time.timeScale;

		m_IsRestore		= true;
		Time.timeScale = fInitTimeScale;
		// Starting at 0.03, the scale goes 0.06, 0.12, 0.24, 0.48, 0.96, then is clamped to 1.
		// WaitForSeconds counts scaled time, so the early waits last longer in real time.
		while( 1.0f > Time.timeScale )
		{
		    Time.timeScale += Time.timeScale;

			if( 1.0f <= Time.timeScale )
				Time.timeScale = 1.0f;

			yield return new WaitForSeconds( fDelay );
		}

		Time.timeScale	= m_fSrcTimeScale;
		m_IsRestore		= false;

		enabled = false;
	}
}
