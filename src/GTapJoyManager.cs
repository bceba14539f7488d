using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using TapjoyUnity;

/// <summary>
/// Tapjoy: offerwall and notice placements, and the virtual currency the offerwall pays out.
/// </summary>
public class GTapJoyManager : GSingletonMono<GTapJoyManager>
{
	public delegate void funcResult(bool error);

	funcResult m_onCallbackInit;

	Dictionary<string, TapjoyPlacement> m_hashPlacement = new Dictionary<string, TapjoyPlacement>();

	public bool connected { get { return TapjoySession.IsConnected; } }

	/// <summary>
	/// True once the balance has been fetched from the server at least once.
	/// </summary>
	public bool reqCurrency { get; private set; }
	/// <summary>
	/// The last fetched balance; the lobby zeroes it after spending it.
	/// </summary>
	public int currencyBalance { get; set; }

	public void InitSDK(string _sdkKey, funcResult _callback)
	{
		m_onCallbackInit = _callback;

		TapjoySession.Connect(_sdkKey, OnConnectFinished);
	}

	public void AddPlacement(string _name)
	{
		if(m_hashPlacement.ContainsKey(_name)){return;}

		m_hashPlacement.Add(_name, new TapjoyPlacement(_name));
	}

	/// <summary>
	/// error is true when the placement was not added or had no content. The balance is fetched
	/// again after it closes, since an offer may have paid out.
	/// </summary>
	public void ShowPlacement(string _name, funcResult _callback = null)
	{
		TapjoyPlacement placement = null;
		if(false == m_hashPlacement.TryGetValue(_name, out placement))
		{
			if(null!=_callback){ _callback(true); }
			return;
		}

		placement.ShowContent((bool _shown) =>
		{
			_RequestCurrency();
			if(null!=_callback){ _callback(false == _shown); }
		});
	}

	public void SpendCurrency(int _amount)
	{
		TapjoySession.SpendCurrency(_amount);
	}

	void OnConnectFinished(bool _success)
	{
		if(_success)
		{
			_RequestCurrency();
		}

		if(null!=m_onCallbackInit)
		{
			funcResult callback = m_onCallbackInit;
			m_onCallbackInit = null;
			callback(false == _success);
		}
	}

	void _RequestCurrency()
	{
		TapjoySession.GetCurrencyBalance((int _balance) =>
		{
			currencyBalance = _balance;
			reqCurrency = true;
		});
	}
}
