/*
 * Rotates rewarded video requests over three ad networks chosen by m_nSel modulo 3, and separately
 * shows an offerwall placement. Show starts from the current slot, or the next ready one, and
 * isShow blocks overlapping requests; the completion callback moves the rotation on, retries with
 * the next network on error and otherwise passes the reward quantity to the caller once.
 */
using UnityEngine;

public class LJAdsManager : GSingletonMono<LJAdsManager> 
{
	public delegate void funcShowAd(bool error, int nRewardQty);
	const string VUNGLE_SDK_KEY_IOS = "YOUR_VUNGLE_IOS_APP_ID";
	const string VUNGLE_SDK_KEY_AOS = "YOUR_VUNGLE_ANDROID_APP_ID";
	const string TAPJOY_SDK_KEY = "YOUR_TAPJOY_SDK_KEY";
	const string TAPJOY_FREEITEM = "Free_Item";
	const string ADCOLONY_SDK_KEY = "YOUR_ADCOLONY_APP_ID";
	const string ADCOLONY_ZONE_KEY = "Ad Zone #1.";
	const string ADCOLONY_ZONE_ID = "YOUR_ADCOLONY_ZONE_ID";
	const string UNITY_ADS_ID = "YOUR_UNITY_ADS_GAME_ID";
	const string UNITY_ADS_ZONE_ID = "rewardedVideo";
	
	public bool isShow{ get; set; }
	
	const int MAX_COUNT = 3;
	funcShowAd m_onShowAdCB = null;
	int m_nSel = 0;
	int m_nRewardQty = 0;
	
	public void Init()
	{
		GSingletonMono<GVungleManager>.Inst.Init(VUNGLE_SDK_KEY_AOS, VUNGLE_SDK_KEY_IOS, string.Empty);
		GSingletonMono<GAdColonyManager>.Inst.AddZone(ADCOLONY_ZONE_KEY, ADCOLONY_ZONE_ID, GAdColonyManager.ADCVideoZoneType.Interstitial);
		GSingletonMono<GAdColonyManager>.Inst.Init(ADCOLONY_SDK_KEY);
		GSingletonMono<GUnityADSManager>.Inst.aosGameID = UNITY_ADS_ID;
		GSingletonMono<GUnityADSManager>.Inst.enableTestMode = false;

		// TapJoy
		if(!GSingletonMono<GTapJoyManager>.Inst.connected)
		{
			GSingletonMono<GTapJoyManager>.Inst.InitSDK(TAPJOY_SDK_KEY, OnTapJoyInitSDKCB);
		}
	}
	public void Show(int nRewardQty, funcShowAd onShowAd)
	{
		if(isShow)
		{
			return;
		}
		m_onShowAdCB = onShowAd;
		m_nRewardQty = nRewardQty;
		// Calc Ready
		isShow = true;
		// Falls back to the first ready slot searching forward; that result can exceed 2, which
		// the modulo below absorbs.
		int nSel = m_nSel;
		if(!_IsReady(m_nSel))
		{
			nSel = _FindSelReady();
		}
			
		// If no network is ready, the callback is never called and m_nSel keeps its place.
		if(-1 == nSel)
		{
			isShow = false;
			return;
		}
		m_nSel = nSel;
		switch(m_nSel % MAX_COUNT)
		{
		case 0:
			GSingletonMono<GAdColonyManager>.Inst.Show(ADCOLONY_ZONE_KEY, OnShowAdCB, false, false);
			break;
		case 1:
			GSingletonMono<GUnityADSManager>.Inst.Show(UNITY_ADS_ZONE_ID, m_nRewardQty, OnShowUnityAdCB);
			break;
		case 2:
			GSingletonMono<GVungleManager>.Inst.Show(OnShowAdCB);
			break;
		}
	}
	
	/// <summary>
	/// The offerwall clears any pending rewarded callback, and its result is reported to no one,
	/// so it neither moves the rewarded rotation on nor retries as a video.
	/// </summary>
	public void ShowOfferwall()
	{
		m_onShowAdCB = null;
		GSingletonMono<GTapJoyManager>.Inst.ShowPlacement(TAPJOY_FREEITEM);
	}
	
	public bool IsReady()
	{
		if(-1 == _FindSelReady())
		{
			return false;
		}
		return true;
	}
	bool _IsReady()
	{
		return _IsReady(m_nSel);
	}
	bool _IsReady(int nSel)
	{
		switch(nSel % MAX_COUNT)
		{
		case 0:
			return GSingletonMono<GAdColonyManager>.Inst.IsReady(ADCOLONY_ZONE_KEY);
		case 1:
			return GSingletonMono<GUnityADSManager>.Inst.IsReady(UNITY_ADS_ZONE_ID);
		case 2:
			return GSingletonMono<GVungleManager>.Inst.IsReady();
		default:
			return false;
		}
	}
	/// <summary>
	/// Returns m_nSel plus the offset of the first ready slot, not reduced, or -1: with m_nSel 4
	/// (slot 1) not ready and slot 2 ready, it returns 5.
	/// </summary>
	int _FindSelReady()
	{
		int nSel = -1;
		for (int i=0; i<MAX_COUNT; ++i)
		{
			if(_IsReady((m_nSel+i)%MAX_COUNT))
			{
				nSel = m_nSel+i;
				break;
			}
		}
		return nSel;
	}

	/// <summary>
	/// Placements are registered only after a successful initialisation.
	/// </summary>
	void OnTapJoyInitSDKCB(bool error)
	{
		if(error)
		{
			Debug.Log("TapJoy Init SDK Error");
		}
		else
		{
			GSingletonMono<GTapJoyManager>.Inst.AddPlacement(TAPJOY_FREEITEM);
			GSingletonMono<GTapJoyManager>.Inst.AddPlacement(TAPJOY_NOTICE);
		}
	}
	
	void OnShowAdCB(bool error)
	{
		isShow = false;
		// Every result moves to the next network, so a failed one is not tried first again; an
		// error re-runs Show with the same reward and callback.
		m_nSel++;
		if(error)
		{
			Show(m_nRewardQty, m_onShowAdCB);
		}
		else
		{
			if(null != m_onShowAdCB)
			{
				m_onShowAdCB(error, m_nRewardQty);
				// Cleared after use so a later result cannot pay out twice.
				m_onShowAdCB = null;
			}		
		}
	}
	
	void OnShowUnityAdCB(bool error, int rewardQty)
	{
		// The network's own reward quantity is ignored; the one given to Show is used.
		OnShowAdCB(error);
	}
	
	public const string TAPJOY_NOTICE = "Notice";
}
