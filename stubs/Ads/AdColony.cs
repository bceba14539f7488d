// Stand-in for the AdColony SDK: every zone has a video ready, and it plays to its end at once.
using System;

namespace AdColonySDK
{
	public static class AdColony
	{
		public static bool IsConfigured { get; private set; }

		public static void Configure(string appID, string[] zoneIDs)
		{
			IsConfigured = true;
			UnityEngine.Debug.Log("AdColony: configured " + string.Join(",", zoneIDs));
		}

		public static bool IsVideoAvailable(string zoneID) { return IsConfigured; }

		/// <summary>onFinished gets true when the video played to its end.</summary>
		public static void ShowVideoAd(string zoneID, Action<bool> onFinished)
		{
			UnityEngine.Debug.Log("AdColony: video " + zoneID + " played");
			if (null != onFinished) { onFinished(true); }
		}
	}
}
