using UnityEngine;
using System.Collections;

/// <summary>
/// Google Analytics: one event per call.
/// </summary>
public class GGoogleAnalyticsManager : GSingletonMono<GGoogleAnalyticsManager>
{
	public void Log(string _category, string _action)
	{
		GoogleAnalyticsSDK.GoogleAnalytics.LogEvent(_category, _action);
	}
}
