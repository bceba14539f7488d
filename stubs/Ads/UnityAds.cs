// Stand-in for the Unity Ads SDK: once initialised, every placement is ready and plays to its end at once.
using System;

namespace UnityAdsSDK
{
	public enum ShowResult
	{
		Failed,
		Skipped,
		Finished,
	}

	public static class UnityAds
	{
		public static bool IsInitialized { get; private set; }

		public static void Initialize(string gameID, bool testMode)
		{
			IsInitialized = true;
			UnityEngine.Debug.Log("UnityAds: initialised" + (testMode ? " (test mode)" : ""));
		}

		public static bool IsReady(string placementID) { return IsInitialized; }

		public static void Show(string placementID, Action<ShowResult> onFinished)
		{
			ShowResult result = IsInitialized ? ShowResult.Finished : ShowResult.Failed;
			UnityEngine.Debug.Log("UnityAds: " + placementID + " " + result);
			if (null != onFinished) { onFinished(result); }
		}
	}
}
