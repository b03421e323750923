// Stand-in for the app store's in-app billing service (the IAP store the game's PurchaseManager talks to):
// a product catalogue with prices, purchases and restore. It answers unpaid: every purchase fails and restore
// finds nothing, unless a test's own call sets PurchaseSucceeds.
using System;
using System.Collections.Generic;

namespace Billing
{
	/// <summary>
	/// One product the store sells: its id and its price in the store's currency.
	/// </summary>
	public class BillingProduct
	{
		public string ProductId { get; set; }
		public int Price { get; set; }

		public BillingProduct()
		{
		}

		public BillingProduct(string productId, int price)
		{
			ProductId = productId;
			Price = price;
		}
	}

	/// <summary>
	/// A purchase the store has charged for: product, transaction id and receipt.
	/// </summary>
	public class BillingReceipt
	{
		public string ProductId { get; set; }
		public string TransactionId { get; set; }
		public string Receipt { get; set; }
	}

	public enum BillingResultCode
	{
		Success,
		Cancelled,
		Failed,
		NotInitialized,
		UnknownProduct,
	}

	public class BillingPurchaseResult
	{
		public BillingResultCode Code { get; set; }
		public BillingReceipt Receipt { get; set; }
		public string Message { get; set; }
	}

	/// <summary>
	/// The store. Answers synchronously through the callbacks.
	/// </summary>
	public static class BillingStore
	{
		private static readonly Dictionary<string, BillingProduct> s_products = new Dictionary<string, BillingProduct>();
		private static readonly List<BillingReceipt> s_unfinished = new List<BillingReceipt>();
		private static int s_transactionCount = 0;

		/// <summary>
		/// Whether a purchase is charged. False: the store answers unpaid. Only a test sets it.
		/// </summary>
		public static bool PurchaseSucceeds { get; set; } = false;

		/// <summary>
		/// With PurchaseSucceeds false: whether the player is reported to have cancelled
		/// (true) or the purchase failed (false).
		/// </summary>
		public static bool PurchaseCancelled { get; set; } = false;

		public static bool IsInitialized { get; private set; }

		/// <summary>
		/// Registers the products the game sells.
		/// </summary>
		public static void Initialize(IEnumerable<BillingProduct> products)
		{
			if (products != null)
			{
				foreach (BillingProduct product in products)
				{
					if (product != null && !string.IsNullOrEmpty(product.ProductId))
					{
						s_products[product.ProductId] = product;
					}
				}
			}
			IsInitialized = true;
		}

		/// <summary>
		/// The price of a product as the store shows it (digits), or null for an unknown product.
		/// </summary>
		public static string GetPrice(string productId)
		{
			BillingProduct product;
			if (productId != null && s_products.TryGetValue(productId, out product))
			{
				return product.Price.ToString();
			}
			return null;
		}

		public static bool HasProduct(string productId)
		{
			return productId != null && s_products.ContainsKey(productId);
		}

		/// <summary>
		/// Asks to buy a product. Unless a test set PurchaseSucceeds, the answer is a failure (or a
		/// cancel); no charge is made.
		/// </summary>
		public static void Purchase(string productId, Action<BillingPurchaseResult> callback)
		{
			BillingPurchaseResult result = new BillingPurchaseResult();
			if (!IsInitialized)
			{
				result.Code = BillingResultCode.NotInitialized;
				result.Message = "billing is not initialized";
			}
			else if (!HasProduct(productId))
			{
				result.Code = BillingResultCode.UnknownProduct;
				result.Message = "unknown product " + productId;
			}
			else if (!PurchaseSucceeds)
			{
				result.Code = PurchaseCancelled ? BillingResultCode.Cancelled : BillingResultCode.Failed;
				result.Message = "not paid";
			}
			else
			{
				s_transactionCount++;
				BillingReceipt receipt = new BillingReceipt();
				receipt.ProductId = productId;
				receipt.TransactionId = "transaction_" + s_transactionCount;
				receipt.Receipt = "receipt_" + s_transactionCount;
				s_unfinished.Add(receipt);
				result.Code = BillingResultCode.Success;
				result.Receipt = receipt;
			}
			if (callback != null)
			{
				callback(result);
			}
		}

		/// <summary>
		/// The purchases charged but not yet finished (handed out).
		/// </summary>
		public static void Restore(Action<List<BillingReceipt>> callback)
		{
			List<BillingReceipt> list = new List<BillingReceipt>(s_unfinished);
			if (callback != null)
			{
				callback(list);
			}
		}

		/// <summary>
		/// Marks a purchase as handed out, so restore no longer reports it.
		/// </summary>
		public static void FinishTransaction(BillingReceipt receipt)
		{
			if (receipt != null)
			{
				s_unfinished.RemoveAll(r => r.TransactionId == receipt.TransactionId);
			}
		}

		/// <summary>
		/// Back to the initial state: no products, answers unpaid, nothing to restore.
		/// </summary>
		public static void Reset()
		{
			s_products.Clear();
			s_unfinished.Clear();
			PurchaseSucceeds = false;
			PurchaseCancelled = false;
			IsInitialized = false;
		}
	}
}
