// Stand-in for VoxelBusters Native Plugins' game services: a local player who signs in at once; achievements and scores kept in memory.
using System;
using System.Collections.Generic;

namespace VoxelBusters.NativePlugins
{
	public enum eLeaderboardTimeScope
	{
		ALL_TIME,
	}

	public class Achievement
	{
		public string GlobalIdentifier;
		public double PercentageCompleted;
	}
}

namespace VoxelBusters.NativePlugins.GameServices
{
	public class LocalUser
	{
		public string Name = "Player";
		public bool IsAuthenticated { get; private set; }

		public void Authenticate(Action<bool, string> onFinished)
		{
			IsAuthenticated = true;
			UnityEngine.Debug.Log("GameServices: signed in as " + Name);
			if (null != onFinished) { onFinished(true, null); }
		}

		public void SignOut(Action<bool, string> onFinished)
		{
			IsAuthenticated = false;
			UnityEngine.Debug.Log("GameServices: signed out");
			if (null != onFinished) { onFinished(true, null); }
		}
	}

	public class GameService
	{
		public readonly LocalUser LocalUser = new LocalUser();

		readonly Dictionary<string, Achievement> m_hashAchievement = new Dictionary<string, Achievement>();
		readonly Dictionary<string, long> m_hashScore = new Dictionary<string, long>();

		/// <summary>
		/// Always true in this stub, whereas the plugin reports whether the platform's game service
		/// can be used on the device.
		/// </summary>
		public bool IsAvailable() { return true; }

		/// <summary>The achievements the player has progress in; the same objects are updated by later reports.</summary>
		public void LoadAchievements(Action<Achievement[], string> onFinished)
		{
			if (false == LocalUser.IsAuthenticated) { onFinished(null, "not signed in"); return; }
			onFinished(new List<Achievement>(m_hashAchievement.Values).ToArray(), null);
		}

		public void LoadAchievementDescriptions(Action<string> onFinished)
		{
			if (false == LocalUser.IsAuthenticated) { onFinished("not signed in"); return; }
			onFinished(null);
		}

		public void ReportProgressWithGlobalID(string globalID, double percentage, Action<bool, string> onFinished)
		{
			Achievement achievement = null;
			if (false == m_hashAchievement.TryGetValue(globalID, out achievement))
			{
				achievement = new Achievement();
				achievement.GlobalIdentifier = globalID;
				m_hashAchievement.Add(globalID, achievement);
			}
			achievement.PercentageCompleted = percentage;
			UnityEngine.Debug.Log("GameServices: achievement " + globalID + " " + percentage + "%");
			if (null != onFinished) { onFinished(true, null); }
		}

		public void ReportScoreWithGlobalID(string globalID, long score, Action<bool, string> onFinished)
		{
			m_hashScore[globalID] = score;
			UnityEngine.Debug.Log("GameServices: score " + globalID + " " + score);
			if (null != onFinished) { onFinished(true, null); }
		}

		public void ShowAchievementsUI(Action<string> onClosed)
		{
			// The plugin shows the platform's achievements screen and calls onClosed once the
			// player dismisses it; this stub only logs and calls it at once.
			UnityEngine.Debug.Log("GameServices: achievements UI");
			if (null != onClosed) { onClosed(null); }
		}

		public void ShowLeaderboardUIWithGlobalID(string globalID, eLeaderboardTimeScope timeScope, Action<string> onClosed)
		{
			UnityEngine.Debug.Log("GameServices: leaderboard UI " + globalID + " " + timeScope);
			if (null != onClosed) { onClosed(null); }
		}
	}
}
