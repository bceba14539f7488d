using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GAdColonyManager : GSingletonMono<GAdColonyManager>
{
	public enum ADCVideoZoneType
	{
		Interstitial,
	}

	public delegate void funcShow(bool error);

	/// <summary>
	/// Zone ids by the game's own key; add them before Init, which configures the SDK with them.
	/// Only interstitial zones are used, so the type needs no handling of its own.
	/// </summary>
	Dictionary<string, string> m_hashZoneID = new Dictionary<string, string>();

	funcShow m_onCallbackShow;

	public void AddZone(string _key, string _zoneID, ADCVideoZoneType _type)
	{
		m_hashZoneID[_key] = _zoneID;
	}

	public void Init(string _appID)
	{
		AdColonySDK.AdColony.Configure(_appID, new List<string>(m_hashZoneID.Values).ToArray());
	}

	public bool IsReady(string _key)
	{
		string strZoneID = null;
		if(false == m_hashZoneID.TryGetValue(_key, out strZoneID)){return false;}

		return AdColonySDK.AdColony.IsVideoAvailable(strZoneID);
	}

	/// <summary>
	/// Check IsReady first. error is false only when the video played to its end. The pop-up flags
	/// belong to reward zones; interstitial zones show none.
	/// </summary>
	public void Show(string _key, funcShow _callback, bool _showPrePopup, bool _showPostPopup)
	{
		m_onCallbackShow = _callback;
		AdColonySDK.AdColony.ShowVideoAd(m_hashZoneID[_key], OnVideoFinished);
	}

	void OnVideoFinished(bool _finished)
	{
		if(null!=m_onCallbackShow)
		{
			funcShow callback = m_onCallbackShow;
			m_onCallbackShow = null;
			callback(false == _finished);
		}
	}
}
