// Stand-in for the Vungle SDK: once initialised an ad is ready, and it plays to its end at once.
using System;

namespace VungleSDK
{
	public static class Vungle
	{
		public static bool IsInitialized { get; private set; }

		public static void Init(string appID)
		{
			IsInitialized = true;
			UnityEngine.Debug.Log("Vungle: initialised");
		}

		public static bool IsAdAvailable() { return IsInitialized; }

		/// <summary>onFinished gets true when the ad played to its end.</summary>
		public static void PlayAd(Action<bool> onFinished)
		{
			UnityEngine.Debug.Log("Vungle: ad played");
			if (null != onFinished) { onFinished(true); }
		}
	}
}
