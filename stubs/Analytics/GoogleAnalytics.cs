// Stand-in for the Google Analytics SDK: events are printed and kept in memory.
using System.Collections.Generic;

namespace GoogleAnalyticsSDK
{
	public static class GoogleAnalytics
	{
		/// <summary>Every event sent, as "category:action".</summary>
		public static readonly List<string> events = new List<string>();

		public static void LogEvent(string category, string action)
		{
			events.Add(category + ":" + action);
			UnityEngine.Debug.Log("GoogleAnalytics: " + category + " " + action);
		}
	}
}
