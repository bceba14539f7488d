// Stand-in for Unity's Input: fed by the Host (a tap at the screen centre, a key press), for one frame.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum KeyCode { Escape = 27, F1 = 282 }

	public static class Input
	{
		internal static bool			s_tapPending;
		internal static HashSet<KeyCode> s_keysPending	= new HashSet<KeyCode>();
		static bool						s_tap;
		static HashSet<KeyCode>			s_keys			= new HashSet<KeyCode>();

		// The tap is a press and release within the frame.
		public static Vector3 mousePosition { get { return new Vector3( Screen.width * 0.5f, Screen.height * 0.5f, 0f ); } }
		public static bool GetMouseButtonDown( int button ) { return 0 == button && s_tap; }

		public static bool GetKeyDown( KeyCode key ) { return s_keys.Contains( key ); }
		public static bool GetKeyUp( KeyCode key ) { return s_keys.Contains( key ); }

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
