/*
 * Watches an Animator each frame and turns its per-layer state changes into callbacks. When a
 * layer's state hash differs from the one stored for it, the previous clip gets end and exit calls
 * and the new clip an enter call, with its loop count and end flag reset. While a state keeps
 * running, it tracks completed loops or whether a one-shot clip has finished, and reports progress
 * through callbackUpdate. IsEndAnimation and GetLoopCount let other code poll the same results by
 * clip name.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class GAnimator : MonoBehaviour
{
	public delegate void func( string strAniState );
	public delegate void funcState( string strAniState, float fNormalizedTime, float fLength );

	private Animator						m_animator			= null;
	private List< int >						m_listShortNameHash	= new List< int >();

	private string							m_strClipName		= string.Empty;

	private Dictionary< string, bool >		m_hashEndAnimation	= new Dictionary< string, bool >();
	private Dictionary< string, int >		m_hashLoopCount		= new Dictionary< string, int  >();

	private func		m_callbackEnd		= null;
	private funcState	m_callbackEnter		= null;
	private funcState	m_callbackExit		= null;
	private funcState	m_callbackUpdate	= null;
	
	private	float		normalizedTime;


	//----Properties---------------------------
	public Animator animator
	{
		get
		{
		    if( null == m_animator )
		        m_animator = GetComponent< Animator >();
		    return m_animator;
		}
		// Assigning turns the component on or off with the animator's presence, so Update only
		// runs while there is one to watch.
		set
		{
			if( m_animator != value )
			{
				m_animator = value;
	
				if( null != m_animator )
					enabled = true;
				else
		        	enabled = false;
			}
		}
	}

	public func callbackEnd	{ set{ m_callbackEnd = value; } }

	//==============================================================================
	// OnEnd AnimationClip 이름 호출
	//==============================================================================
	public funcState	callbackEnter	{ get{ return m_callbackEnter; } set{ m_callbackEnter = value; } }
	public funcState	callbackUpdate	{ get{ return m_callbackUpdate; } set{ m_callbackUpdate = value; } }
	public funcState	callbackExit	{ get{ return m_callbackExit; } set{ m_callbackExit = value; } }

	//==============================================================================
	// OnEnter 	 AnimationClip 이름, Time, Length 를 파라미터값으로 호출
	// OnUpdate	 AnimationClip 이름, Time, Length 를 파라미터값으로 호출
	// OnExit	 AnimationClip 이름, Time 를 파라미터값으로 호출
	//==============================================================================
	private List< int > listShortNameHash
	{
		// Pads with zeros up to the layer count, so a layer seen for the first time counts as a
		// state change on its first frame.
		get
		{
			while( m_listShortNameHash.Count < animator.layerCount )
				m_listShortNameHash.Add( 0 );

			return m_listShortNameHash;
		}
	}


	//----Event--------------------------------
	// Use this for initialization
	void Start()
	{

	}

	// Update is called once per frame
	void Update()
	{
	    if( null == animator )
	    {
		    enabled = false;
		    return;
		}


		for( int i = 0; i < animator.layerCount; ++i )
    	{
			AnimatorStateInfo	stateInfo = animator.GetCurrentAnimatorStateInfo( i );
			// A different state hash on this layer means a transition; the clip name and
			// normalizedTime used below are single fields shared by all layers.
			if( listShortNameHash[ i ] != stateInfo.shortNameHash )
			{
				m_hashLoopCount.Remove( m_strClipName );

				m_hashEndAnimation[ m_strClipName ] = true;
				if( null != m_callbackEnd && false == string.IsNullOrEmpty( m_strClipName ) )
					m_callbackEnd( m_strClipName );

				if( null != m_callbackExit && false == string.IsNullOrEmpty( m_strClipName ) )
					m_callbackExit( m_strClipName, 0.0f, 0.0f );

				normalizedTime = 0.0f;

				m_strClipName = _GetCurrentClipName( i );
				if( null != m_callbackEnter && false == string.IsNullOrEmpty( m_strClipName ) )
					m_callbackEnter( m_strClipName, 0.0f, 0.0f );

				m_hashLoopCount[ m_strClipName ] = 0;
				m_hashEndAnimation[ m_strClipName ] = false;

				listShortNameHash[ i ] = stateInfo.shortNameHash;
			}
			else if( normalizedTime > stateInfo.normalizedTime )
			{
				listShortNameHash[ i ] = 0;
			}
			else
			{
				normalizedTime = stateInfo.normalizedTime;

				if( stateInfo.loop )
				{
					// Completed loops, e.g. normalizedTime 2.3 gives 2.
					m_hashLoopCount[ m_strClipName ] = Mathf.FloorToInt( stateInfo.normalizedTime ); 
				}
				else if( 1.0f <= stateInfo.normalizedTime )
				{
					m_hashEndAnimation[ m_strClipName ] = true;
					if( null != m_callbackEnd && false == string.IsNullOrEmpty( m_strClipName ) )
						m_callbackEnd( m_strClipName );
				}


				if( null != m_callbackUpdate && false == string.IsNullOrEmpty( m_strClipName ) )
					m_callbackUpdate( m_strClipName, stateInfo.normalizedTime, stateInfo.length );
			}
    	}
    }


	/// <summary>
	/// Forgets the current clip and end flags, but keeps loop counts and stored hashes.
	/// </summary>
	void OnEnable()
	{
		m_strClipName	= string.Empty;

		m_hashEndAnimation.Clear();
	}


	//----Method-------------------------------
	public bool IsEndAnimation( string strAniState )
	{
		return ( false == m_hashEndAnimation.ContainsKey( strAniState ) ? false : m_hashEndAnimation[ strAniState ] );
	}

	public int GetLoopCount( string strAniState )
	{
		return ( false == m_hashLoopCount.ContainsKey( strAniState ) ? 0 : m_hashLoopCount[ strAniState ] );		
	}

	string _GetCurrentClipName( int nLayerIndex )
	{
		AnimatorClipInfo[] aniClips = animator.GetCurrentAnimatorClipInfo( nLayerIndex );
		
		// Only the layer's first clip is used; a layer with no clip gives an empty name, which
		// suppresses the callbacks.
		return 0 == aniClips.Length ? string.Empty : aniClips[ 0 ].clip.name;
	}
}
