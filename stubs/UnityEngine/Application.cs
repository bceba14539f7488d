// Stand-in for Unity's Application, Screen and QualitySettings: the Android phone the game is made for, 720x1280.
using System;
using System.IO;

namespace UnityEngine
{
	public enum RuntimePlatform { IPhonePlayer = 8, Android = 11 }

	public enum SystemLanguage { English = 10, Japanese = 22, Korean = 23 }

	public static class Application
	{
		/// <summary>
		/// These are fixed answers here, always Android and English, whereas Unity reports the
		/// running device's platform and language.
		/// </summary>
		public static RuntimePlatform platform			{ get { return RuntimePlatform.Android; } }
		public static SystemLanguage systemLanguage		{ get { return SystemLanguage.English; } }
		public static bool isPlaying					{ get { return true; } }
		public static int targetFrameRate				= -1;


		// GAME_DATA_DIR, else save/ under the working directory; read each time.
		public static string persistentDataPath
		{
			get
			{
				string dir = Environment.GetEnvironmentVariable( "GAME_DATA_DIR" );
				return string.IsNullOrEmpty( dir ) ? Path.Combine( Directory.GetCurrentDirectory(), "save" ) : dir;
			}
		}

		public static void OpenURL( string url ) { Debug.Log( "OpenURL " + url ); }
		public static void Quit() { Host.quitRequested = true; }
	}

	public static class SleepTimeout
	{
		public const int NeverSleep		= -1;
	}

	public static class Screen
	{
		public static int width			{ get { return 720; } }
		public static int height		{ get { return 1280; } }
		public static int sleepTimeout	= -2;	// the system setting
		public static bool fullScreen	= true;
	}

	public enum BlendWeights { FourBones = 4 }

	public static class QualitySettings
	{
		static int s_level;

		public static BlendWeights blendWeights	= BlendWeights.FourBones;
		public static int antiAliasing			= 0;
		/// <summary>
		/// Only stores the index here, whereas Unity applies that quality level.
		/// </summary>
		public static void SetQualityLevel( int index ) { s_level = index; }
	}
}
