using UnityEngine;
using System.Collections;

/// <summary>
/// IGAWorks (Adbrix) analytics: first-time and retention events.
/// </summary>
public class GIgawManager : GSingletonMono<GIgawManager>
{
	public void firstTimeExperience(string _name)
	{
		IGAWorksSDK.Adbrix.FirstTimeExperience(_name);
	}

	public void retention(string _name)
	{
		IGAWorksSDK.Adbrix.Retention(_name);
	}
}
