using UnityEngine;
using System.Collections;

public class GVungleManager : GSingletonMono<GVungleManager>
{
	public delegate void funcShow(bool error);

	/// <summary>
	/// Initialises with the app id of the platform the game runs on.
	/// </summary>
	public void Init(string _aosAppID, string _iosAppID, string _winAppID)
	{
		string strAppID = _aosAppID;
		if(Application.platform == RuntimePlatform.IPhonePlayer)
		{
			strAppID = _iosAppID;
		}

		VungleSDK.Vungle.Init(strAppID);
	}

	public bool IsReady()
	{
		return VungleSDK.Vungle.IsAdAvailable();
	}

	/// <summary>
	/// error is false only when the ad played to its end.
	/// </summary>
	public void Show(funcShow _callback)
	{
		VungleSDK.Vungle.PlayAd((bool _finished) =>
		{
			if(null!=_callback){ _callback(false == _finished); }
		});
	}
}
