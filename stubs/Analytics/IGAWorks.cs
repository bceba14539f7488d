// Stand-in for the IGAWorks (Adbrix) analytics SDK: events are printed and kept in memory.
using System.Collections.Generic;

namespace IGAWorksSDK
{
	public static class Adbrix
	{
		/// <summary>Every event sent, as "kind:name".</summary>
		public static readonly List<string> events = new List<string>();

		public static void FirstTimeExperience(string name) { _Send("firstTimeExperience", name); }
		public static void Retention(string name) { _Send("retention", name); }

		static void _Send(string kind, string name)
		{
			events.Add(kind + ":" + name);
			UnityEngine.Debug.Log("IGAWorks: " + kind + " " + name);
		}
	}
}
