// Stand-in for Unity's Input: fed by the Host (a tap at the screen centre, a key press), for one frame.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch
	{
		public int			fingerId;
		public Vector2		position;
		public TouchPhase	phase;
		public int			tapCount;
	}

	public enum KeyCode
	{
		None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
		Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
		A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
		UpArrow = 273, DownArrow, RightArrow, LeftArrow,
		F1 = 282, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12,
		Menu = 319,
		Mouse0 = 323,
	}

	public static class Input
	{
		internal static bool			s_tapPending;
		internal static HashSet<KeyCode> s_keysPending	= new HashSet<KeyCode>();
		static bool						s_tap;
		static HashSet<KeyCode>			s_keys			= new HashSet<KeyCode>();

		// The tap is a press and release within the frame.
		public static Vector3 mousePosition { get { return new Vector3( Screen.width * 0.5f, Screen.height * 0.5f, 0f ); } }
		public static bool GetMouseButtonDown( int button ) { return 0 == button && s_tap; }
		public static bool GetMouseButton( int button ) { return 0 == button && s_tap; }
		public static bool GetMouseButtonUp( int button ) { return 0 == button && s_tap; }

		public static int touchCount { get { return s_tap ? 1 : 0; } }
		public static Touch GetTouch( int index )
		{
			Touch t = new Touch();
			t.position = new Vector2( Screen.width * 0.5f, Screen.height * 0.5f );
			t.phase = TouchPhase.Began;
			t.tapCount = 1;
			return t;
		}

		public static bool GetKeyDown( KeyCode key ) { return s_keys.Contains( key ); }
		public static bool GetKeyUp( KeyCode key ) { return s_keys.Contains( key ); }
		public static bool GetKey( KeyCode key ) { return s_keys.Contains( key ); }

		internal static void BeginFrame()
		{
			s_tap = s_tapPending;
			s_tapPending = false;
			s_keys = s_keysPending;
			s_keysPending = new HashSet<KeyCode>();
		}

		internal static void EndFrame()
		{
			s_tap = false;
			s_keys.Clear();
		}

		internal static void Reset()
		{
			s_tapPending = false;
			s_keysPending.Clear();
			EndFrame();
		}
	}
}
