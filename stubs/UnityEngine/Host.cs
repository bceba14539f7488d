// Stand-in for Unity's player loop: what the Unity runtime does around the game's code (frames, scene loads, input).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Host
	{
		public static string[]				sceneNames;		// build order, set by the Player (index = build index)
		public static Action<string>		sceneBuilder;	// set by the Player: builds the named scene's root objects
		public static bool					quitRequested;	// Application.Quit() sets it

		internal static List<Exception>		s_exceptions	= new List<Exception>();	// thrown by game code and printed
		internal static string				s_sceneName		= string.Empty;
		internal static int					s_sceneIndex	= -1;
		internal static string				s_pendingScene;

		// Load right now: the old scene's roots go (not DontDestroyOnLoad ones), the new one is built, OnLevelWasLoaded is sent.
		public static void LoadScene( string name )
		{
			World.FlushDestroys();
			foreach( GameObject go in World.s_objects.ToArray() )
				if( false == go.m_destroyed && null == (object)go.m_transform.m_parent && false == go.m_dontDestroy )
					World.DestroyNow( go, true );
			World.Compact();

			s_sceneName = name;
			s_sceneIndex = null == sceneNames ? -1 : Array.IndexOf( sceneNames, name );
			// As in Unity, the scene's objects all exist before the first of them gets Awake.
			int first = World.s_components.Count;
			World.s_loading = true;
			try
			{
				if( null != sceneBuilder )
					sceneBuilder( name );
			}
			finally
			{
				World.s_loading = false;
			}
			foreach( Component c in World.s_components.GetRange( first, World.s_components.Count - first ) )
				if( false == c.m_awoken && c.m_gameObject.m_live )
					World.Wake( c );

			foreach( Component c in World.s_components.ToArray() )
			{
				MonoBehaviour mb = c as MonoBehaviour;
				if( (object)mb != null && false == mb.m_destroyed && mb.m_awoken && mb.m_gameObject.m_live )
					Messages.Send( mb, "OnLevelWasLoaded", s_sceneIndex );
			}
		}

		// One frame of 1/30 s game time.
		public static void Frame()
		{
			Time.Step();
			Input.BeginFrame();
			if( Time.timeScale > 0f )
				Physics.Triggers();

			int n = World.s_components.Count;
			for( int i = 0; i < n; ++i )
			{
				MonoBehaviour mb = World.s_components[ i ] as MonoBehaviour;
				if( (object)mb != null && false == mb.m_started && Runs( mb ) )
				{
					mb.m_started = true;
					Messages.Send( mb, "Start" );
				}
			}
			for( int i = 0; i < n; ++i )
			{
				MonoBehaviour mb = World.s_components[ i ] as MonoBehaviour;
				if( (object)mb != null && mb.m_started && Runs( mb ) )
					Messages.Send( mb, "Update" );
			}

			Invokes.Run();
			Coroutines.Run();
			Animator.Advance();

			n = World.s_components.Count;
			for( int i = 0; i < n; ++i )
			{
				MonoBehaviour mb = World.s_components[ i ] as MonoBehaviour;
				if( (object)mb != null && mb.m_started && Runs( mb ) )
					Messages.Send( mb, "LateUpdate" );
			}

			Coroutines.RunEndOfFrame();
			World.FlushDestroys();
			if( null != s_pendingScene )
			{
				string name = s_pendingScene;
				s_pendingScene = null;
				LoadScene( name );
			}
			World.Compact();
			Input.EndFrame();
		}

		static bool Runs( MonoBehaviour mb )
		{
			return false == mb.m_destroyed && mb.m_enabled && mb.m_awoken && mb.m_gameObject.m_live;
		}

		// Frames for that much game time (unscaled).
		public static void Run( float seconds )
		{
			int frames = (int)Math.Round( seconds / Time.k_step );
			for( int i = 0; i < frames; ++i )
				Frame();
		}

		public static void Tap() { Input.s_tapPending = true; }
		public static void Key( KeyCode key ) { Input.s_keysPending.Add( key ); }

		// Tests: everything goes at once (no messages), time and input start over.
		public static void Reset()
		{
			World.Clear();
			Coroutines.Clear();
			Invokes.Clear();
			Physics.Clear();
			Resources.Clear();
			Input.Reset();
			Time.Reset();
			PlayerPrefs.Forget();
			Random.s_random = new System.Random( 12345 );
			s_pendingScene = null;
			s_sceneName = string.Empty;
			s_sceneIndex = -1;
			s_exceptions.Clear();
			quitRequested = false;
			// The SDK stand-ins in memory start over too (signed out, nothing stored or paid).
			NPBinding.Reset();
			Facebook.Unity.FB.Reset();
			// NGUI's language is read again from the prefs, as on a new start.
			global::Localization.Reset();
		}

		// Every live behaviour, in creation order.
		public static IEnumerable<MonoBehaviour> Behaviours()
		{
			foreach( Component c in World.s_components.ToArray() )
			{
				MonoBehaviour mb = c as MonoBehaviour;
				if( (object)mb != null && false == mb.m_destroyed )
					yield return mb;
			}
		}
	}
}
