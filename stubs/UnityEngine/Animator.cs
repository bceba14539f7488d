// Stand-in for Unity's Animator and legacy Animation: a trigger makes its name the current state, whose time runs at one unit a second.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class AnimationClip : Object {}

	public struct AnimatorClipInfo
	{
		internal AnimationClip m_clip;
		public AnimationClip clip { get { return m_clip; } }
	}

	public struct AnimatorStateInfo
	{
		internal string	m_name;
		internal float	m_time;

		public int shortNameHash	{ get { return Animator.StringToHash( m_name ?? string.Empty ); } }
		public float normalizedTime	{ get { return m_time; } }
		/// <summary>
		/// Every state reports a length of 1 s and no looping, unlike Unity, which gives the
		/// state's own length and loop setting, so normalizedTime here is simply the seconds since
		/// the last trigger.
		/// </summary>
		public float length			{ get { return 1f; } }
		public bool loop			{ get { return false; } }
		public bool IsName( string name ) { return name == m_name || name == "Base Layer." + m_name; }
	}

	public class Animator : Behaviour
	{
		string								m_state		= string.Empty;
		float								m_time;
		Dictionary<string, object>			m_params	= new Dictionary<string, object>();

		/// <summary>
		/// Always one layer, unlike Unity, which counts the controller's layers; the layerIndex
		/// arguments below are ignored.
		/// </summary>
		public int layerCount { get { return 1; } }

		// A stable hash (FNV-1a); the empty name gives 0.
		public static int StringToHash( string name )
		{
			if( string.IsNullOrEmpty( name ) )
				return 0;
			uint h = 2166136261;
			foreach( char c in name )
				h = ( h ^ c ) * 16777619;
			return (int)h;
		}

		public void SetTrigger( string name )
		{
			m_state = name;
			m_time = 0f;
			m_params[ name ] = true;
		}
		public void ResetTrigger( string name ) { m_params.Remove( name ); }
		public void SetInteger( string name, int value ) { m_params[ name ] = value; }
		public void SetFloat( string name, float value ) { m_params[ name ] = value; }
		public void SetBool( string name, bool value ) { m_params[ name ] = value; }



		public AnimatorStateInfo GetCurrentAnimatorStateInfo( int layerIndex )
		{
			AnimatorStateInfo info = new AnimatorStateInfo();
			info.m_name = m_state;
			info.m_time = m_time;
			return info;
		}

		public AnimatorClipInfo[] GetCurrentAnimatorClipInfo( int layerIndex )
		{
			if( 0 == m_state.Length )
				return new AnimatorClipInfo[ 0 ];
			AnimatorClipInfo info = new AnimatorClipInfo();
			info.m_clip = new AnimationClip();
			info.m_clip.name = m_state;
			return new AnimatorClipInfo[] { info };
		}

		// Back to the entry state whenever it comes alive, as Unity rebinds it.
		internal override void OnLiveChanged( bool live )
		{
			if( live )
			{
				m_state = string.Empty;
				m_time = 0f;
			}
		}

		internal static void Advance()
		{
			foreach( Component c in World.s_components )
			{
				Animator a = c as Animator;
				if( (object)a != null && a.m_enabled && false == a.m_destroyed && a.m_gameObject.m_live )
					a.m_time += Time.deltaTime;
			}
		}
	}

	// Legacy Animation: a Play lasts one second of game time.
	public class Animation : Behaviour
	{
		bool	m_playing;
		float	m_start;

		public bool isPlaying { get { return m_playing && Time.time - m_start < 1f; } }

		public bool Play()
		{
			m_playing = true;
			m_start = Time.time;
			return true;
		}
	}
}
