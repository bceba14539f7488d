// Stand-in for the Tapjoy SDK for Unity (TapjoyUnity): connects at once, placements show and close at once, the currency balance stays 0.
using System;
using System.Collections.Generic;

namespace TapjoyUnity
{
	/// <summary>The game derives its runtime callbacks from this (TapjoyCallbacksSample).</summary>
	public class TapjoyRuntimeCallbacks
	{
		public virtual string GetFyberUserId()
		{
			return string.Empty;
		}
	}

	public static class TapjoySession
	{
		static int s_nBalance = 0;

		public static bool IsConnected { get; private set; }

		public static void Connect(string sdkKey, Action<bool> onFinished)
		{
			IsConnected = true;
			UnityEngine.Debug.Log("Tapjoy: connected");
			if (null != onFinished) { onFinished(true); }
		}

		public static void GetCurrencyBalance(Action<int> onFinished)
		{
			if (null != onFinished) { onFinished(s_nBalance); }
		}

		public static void SpendCurrency(int amount)
		{
			s_nBalance -= amount;
			UnityEngine.Debug.Log("Tapjoy: spent " + amount);
		}
	}

	public class TapjoyPlacement
	{
		public readonly string name;

		public TapjoyPlacement(string placementName)
		{
			name = placementName;
		}

		public bool IsContentReady() { return TapjoySession.IsConnected; }

		/// <summary>The content shows and is closed at once; onClosed gets true when it was shown.</summary>
		public void ShowContent(Action<bool> onClosed)
		{
			bool shown = IsContentReady();
			UnityEngine.Debug.Log("Tapjoy: placement " + name + (shown ? " shown" : " not ready"));
			if (null != onClosed) { onClosed(shown); }
		}
	}
}

namespace TapjoyUnity.Internal
{
	public static class ApiBindingAndroid
	{
		public static void Install()
		{
		}
	}
}
