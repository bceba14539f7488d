using UnityEngine;
using System.Collections;

public class GUnityADSManager : GSingletonMono<GUnityADSManager>
{
	public delegate void funcShow(bool error, int rewardQty);

	string m_strAosGameID = string.Empty;
	bool m_IsTestMode = false;

	/// <summary>
	/// Set both right after the manager is made; the SDK is initialised with them in Start.
	/// </summary>
	public string aosGameID { set { m_strAosGameID = value; } }
	public bool enableTestMode { set { m_IsTestMode = value; } }

	void Start()
	{
		UnityAdsSDK.UnityAds.Initialize(m_strAosGameID, m_IsTestMode);
	}

	public bool IsReady(string _zoneID)
	{
		return UnityAdsSDK.UnityAds.IsReady(_zoneID);
	}

	/// <summary>
	/// error is false only when the ad finished; _rewardQty is handed back unchanged.
	/// </summary>
	public void Show(string _zoneID, int _rewardQty, funcShow _callback)
	{
		UnityAdsSDK.UnityAds.Show(_zoneID, (UnityAdsSDK.ShowResult _result) =>
		{
			if(null!=_callback){ _callback(UnityAdsSDK.ShowResult.Finished != _result, _rewardQty); }
		});
	}
}
