// Stand-in for VoxelBusters Native Plugins' billing: answers unpaid (a purchase fails, a restore finds nothing) unless a test marks a product paid.
using System;
using System.Collections.Generic;

namespace VoxelBusters.NativePlugins
{
	public enum eBillingTransactionState
	{
		PURCHASED,
		FAILED,
	}

	public class BillingTransaction
	{
		public string ProductIdentifier;
		public eBillingTransactionState TransactionState;
	}

	public class Billing
	{
		readonly List<string> m_listPaid = new List<string>();

		/// <summary>
		/// Test hook: the next purchase of this product is paid (one payment per call).
		/// </summary>
		public static void SetPaid(string productID)
		{
			NPBinding.Billing.m_listPaid.Add(productID);
		}

		public void Initialise(Action<bool> onFinished)
		{
			if (null != onFinished) { onFinished(true); }
		}

		public void BuyProduct(string productID, Action<BillingTransaction> onFinished)
		{
			BillingTransaction transaction = new BillingTransaction();
			transaction.ProductIdentifier = productID;
			if (m_listPaid.Remove(productID))
			{
				transaction.TransactionState = eBillingTransactionState.PURCHASED;
			}
			else
			{
				transaction.TransactionState = eBillingTransactionState.FAILED;
			}
			UnityEngine.Debug.Log("Billing: buy " + productID + " " + transaction.TransactionState);
			if (null != onFinished) { onFinished(transaction); }
		}

		/// <summary>Nothing was ever bought before, so the list is always empty.</summary>
		public void RestorePurchases(Action<BillingTransaction[]> onFinished)
		{
			if (null != onFinished) { onFinished(new BillingTransaction[0]); }
		}
	}
}
