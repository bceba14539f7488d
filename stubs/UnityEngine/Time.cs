// Stand-in for Unity's Time: frames of a fixed 1/30 s of game time, stepped by the Host.
namespace UnityEngine
{
	public static class Time
	{
		internal const float k_step = 1f / 30f;

		internal static float	s_time;
		internal static float	s_unscaledTime;
		internal static int		s_frameCount;
		static float			s_timeScale	= 1f;

		public static float time				{ get { return s_time; } }
		public static float deltaTime			{ get { return k_step * s_timeScale; } }
		/// <summary>
		/// Unlike Unity, no smoothing is done, so a change of timeScale shows here in the very next
		/// frame.
		/// </summary>
		public static float smoothDeltaTime		{ get { return deltaTime; } }
		public static float unscaledDeltaTime	{ get { return k_step; } }
		public static float unscaledTime		{ get { return s_unscaledTime; } }

		public static int frameCount			{ get { return s_frameCount; } }
		public static float timeScale			{ get { return s_timeScale; } set { s_timeScale = value < 0f ? 0f : value; } }

		internal static void Step()
		{
			++s_frameCount;
			s_unscaledTime += k_step;
			s_time += k_step * s_timeScale;
		}

		internal static void Reset()
		{
			s_time = 0f;
			s_unscaledTime = 0f;
			s_frameCount = 0;
			s_timeScale = 1f;
		}
	}
}
