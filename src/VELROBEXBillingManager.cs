using UnityEngine;
using System.Collections;
using VoxelBusters.NativePlugins;

public class VELROBEXBillingManager : GSingletonMono<VELROBEXBillingManager>
{
	public enum E_BILLING_RESULT
	{
		Success,
		Failed,
	}

	public delegate void funcInit(bool success);
	public delegate void funcResult(E_BILLING_RESULT eResult, BillingTransaction transaction);

	funcInit m_onCallbackInit;
	funcResult m_onCallbackBuy;
	funcResult m_onCallbackRestore;

	private bool m_IsInit = false ;

	/// <summary>
	/// Calls back at once when already initialised; otherwise when the store answers, or with
	/// false once _timeout seconds have passed without an answer.
	/// </summary>
	public void Init(funcInit _callback, float _timeout)
	{
		if(m_IsInit)
		{
			if(null!=_callback){ _callback(true); }
			return;
		}

		m_onCallbackInit = _callback;
		Invoke("OnInitTimeout", _timeout);

		NPBinding.Billing.Initialise(OnInitFinished);
	}

	/// <summary>
	/// Forgets the initialisation and any pending callback, so the next Init asks the store again.
	/// </summary>
	public void Reset()
	{
		CancelInvoke("OnInitTimeout");
		m_IsInit = false;
		m_onCallbackInit = null;
		m_onCallbackBuy = null;
		m_onCallbackRestore = null;
	}

	public void BuyProduct(string _productID, funcResult _callback)
	{
		m_onCallbackBuy = _callback;

		NPBinding.Billing.BuyProduct(_productID, OnBuyFinished);
	}

	/// <summary>
	/// The callback runs once per restored transaction; with nothing to restore it is not called.
	/// </summary>
	public void RestorePurchases(funcResult _callback)
	{
		m_onCallbackRestore = _callback;

		NPBinding.Billing.RestorePurchases(OnRestoreFinished);
	}

	void OnInitFinished(bool _success)
	{
		CancelInvoke("OnInitTimeout");
		m_IsInit = _success;

		if(null!=m_onCallbackInit)
		{
			funcInit callback = m_onCallbackInit;
			m_onCallbackInit = null;
			callback(_success);
		}
	}

	void OnInitTimeout()
	{
		OnInitFinished(false);
	}

	void OnBuyFinished(BillingTransaction _transaction)
	{
		if(null!=m_onCallbackBuy)
		{
			funcResult callback = m_onCallbackBuy;
			m_onCallbackBuy = null;
			callback(_GetResult(_transaction), _transaction);
		}
	}

	void OnRestoreFinished(BillingTransaction[] _transactions)
	{
		if(null==m_onCallbackRestore){return;}

		for(int i=0; i<_transactions.Length; ++i)
		{
			m_onCallbackRestore(_GetResult(_transactions[i]), _transactions[i]);
		}
	}

	E_BILLING_RESULT _GetResult(BillingTransaction _transaction)
	{
		return (eBillingTransactionState.PURCHASED == _transaction.TransactionState) ? E_BILLING_RESULT.Success : E_BILLING_RESULT.Failed;
	}
}
