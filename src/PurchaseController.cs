using System;
using System.Collections.Generic;
using Billing;

/// <summary>
/// Talks to the app store's billing service for PurchaseManager: registers the products, buys one,
/// and lists the purchases paid for but not yet handed out.
/// </summary>
public class PurchaseController
{
	public enum PurchaseResult
	{
		None,
		Success,
		Cancel,
		Error,
	}

	/// <summary>
	/// Registers the products sold for real money.
	/// </summary>
	public void Initialize(IEnumerable<BillingProduct> products)
	{
		BillingStore.Initialize(products);
	}

	public bool IsInitialized
	{
		get { return BillingStore.IsInitialized; }
	}

	/// <summary>
	/// The store's price of a product (digits), or null when the store does not know it.
	/// </summary>
	public string GetPrice(string productId)
	{
		return BillingStore.GetPrice(productId);
	}

	/// <summary>
	/// Buys a product; the callback gets the result and, on success, the receipt.
	/// </summary>
	public void Purchase(string productId, Action<PurchaseResult, BillingReceipt> callback)
	{
		BillingStore.Purchase(productId, (BillingPurchaseResult result) => {
			PurchaseResult state;
			switch (result.Code)
			{
			case BillingResultCode.Success:
				state = PurchaseResult.Success;
				break;
			case BillingResultCode.Cancelled:
				state = PurchaseResult.Cancel;
				break;
			default:
				state = PurchaseResult.Error;
				break;
			}
			if (callback != null)
			{
				callback(state, result.Receipt);
			}
		});
	}

	/// <summary>
	/// The purchases paid for but not yet handed out.
	/// </summary>
	public void Restore(Action<List<BillingReceipt>> callback)
	{
		BillingStore.Restore(callback);
	}

	/// <summary>
	/// Tells the store a purchase has been handed out.
	/// </summary>
	public void Finish(BillingReceipt receipt)
	{
		BillingStore.FinishTransaction(receipt);
	}
}
