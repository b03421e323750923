using System.Collections.Generic;
using UnityEngine;
using Billing;
using Data;
using Network.Api;

/// <summary>
/// The game's real-money purchase flow. Made once by Controller.setPurchaseManager (at the title).
/// On start it registers the store items of the master data with the store and hands out the
/// purchases paid for but not finished (restore): IsNone when there are none, otherwise IsEnd and
/// Result when done. Activate(purchase item id) buys one item: the store is asked, and a paid
/// purchase is reported to the game's shop purchase API, which grants the contents. IsEnd, Result
/// and ResultState tell how it went.
/// </summary>
public class PurchaseManager : MonoBehaviour
{
	/// <summary>store_type of the items sold in this store (the master data keys use it).</summary>
	private const int STORE_TYPE = 2;
	/// <summary>purchase_item_type of items sold for real money.</summary>
	private const int PURCHASE_ITEM_TYPE_MONEY = 1;

	private PurchaseController purchaseController = new PurchaseController();

	private bool isEnd = false;
	private bool isNone = false;
	private bool result = false;
	private PurchaseController.PurchaseResult resultState = PurchaseController.PurchaseResult.None;
	private int restoreWaitCount = 0;

	/// <summary>True when the last flow (restore or purchase) has ended.</summary>
	public bool IsEnd
	{
		get { return isEnd; }
	}

	/// <summary>True when the restore found nothing to hand out.</summary>
	public bool IsNone
	{
		get { return isNone; }
	}

	/// <summary>True when the last flow succeeded.</summary>
	public bool Result
	{
		get { return result; }
	}

	public PurchaseController.PurchaseResult ResultState
	{
		get { return resultState; }
	}

	private void Awake()
	{
		initializeStore();
	}

	/// <summary>
	/// The restore runs once the Controller holds this manager (it is added in
	/// Controller.setPurchaseManager, and the local server prices a restored purchase through it).
	/// </summary>
	private void Start()
	{
		restore();
	}

	/// <summary>
	/// Price of a store product as shown in the shop (digits): the store's price, or the master
	/// data price when the store does not know the product.
	/// </summary>
	public string GetPrice(string productId)
	{
		string price = purchaseController.GetPrice(productId);
		if (!string.IsNullOrEmpty(price))
		{
			return price;
		}
		PurchaseItemData data = findByProductId(productId);
		return (data != null) ? data.price.ToString() : "0";
	}

	/// <summary>
	/// Buys the purchase item named by an identifier (PurchaseItem.Identify): its value is the
	/// purchase_item_id, or else the quantity of the real-money item it names (Jewel3000: the
	/// 3000 jewel item).
	/// </summary>
	public void Activate(System.Enum identify)
	{
		int value = System.Convert.ToInt32(identify);
		if (findByItemId(value) == null)
		{
			Dictionary<string, PurchaseItemData> datas = purchaseItemDatas();
			if (datas != null)
			{
				foreach (PurchaseItemData item in datas.Values)
				{
					if (item.store_type == STORE_TYPE && item.purchase_item_type == PURCHASE_ITEM_TYPE_MONEY && item.quantity == value)
					{
						value = item.purchase_item_id;
						break;
					}
				}
			}
		}
		Activate(value);
	}

	/// <summary>
	/// Buys the purchase item (master purchase_item_id).
	/// </summary>
	public void Activate(int purchaseItemId)
	{
		isEnd = false;
		result = false;
		resultState = PurchaseController.PurchaseResult.None;

		if (!purchaseController.IsInitialized)
		{
			initializeStore();
		}

		PurchaseItemData data = findByItemId(purchaseItemId);
		if (data == null || string.IsNullOrEmpty(data.product_id))
		{
			Debug.LogError("PurchaseManager: no store item " + purchaseItemId);
			finish(PurchaseController.PurchaseResult.Error);
			return;
		}

		purchaseController.Purchase(data.product_id, (PurchaseController.PurchaseResult state, BillingReceipt receipt) => {
			if (state != PurchaseController.PurchaseResult.Success || receipt == null)
			{
				finish(state == PurchaseController.PurchaseResult.Success ? PurchaseController.PurchaseResult.Error : state);
				return;
			}
			// Paid: the shop API grants the item, then the store is told it was handed out.
			ApiRequestManager.Instance.RequestShop(ShopProtocol.purchase, (ApiRequestResult apiResult) => {
				if (apiResult != null && apiResult.IsSucceed())
				{
					purchaseController.Finish(receipt);
					finish(PurchaseController.PurchaseResult.Success);
				}
				else
				{
					finish(PurchaseController.PurchaseResult.Error);
				}
			}, data.purchase_item_id, receipt.TransactionId);
		});
	}

	private void finish(PurchaseController.PurchaseResult state)
	{
		resultState = state;
		result = (state == PurchaseController.PurchaseResult.Success);
		isEnd = true;
	}

	/// <summary>
	/// Registers the real-money items of the master data with the store.
	/// </summary>
	private void initializeStore()
	{
		List<BillingProduct> products = new List<BillingProduct>();
		Dictionary<string, PurchaseItemData> datas = purchaseItemDatas();
		if (datas != null)
		{
			foreach (PurchaseItemData data in datas.Values)
			{
				if (data.store_type == STORE_TYPE && data.purchase_item_type == PURCHASE_ITEM_TYPE_MONEY && !string.IsNullOrEmpty(data.product_id))
				{
					products.Add(new BillingProduct(data.product_id, data.price));
				}
			}
		}
		purchaseController.Initialize(products);
	}

	/// <summary>
	/// Hands out the purchases paid for but not finished.
	/// </summary>
	private void restore()
	{
		isEnd = false;
		isNone = false;
		result = false;
		resultState = PurchaseController.PurchaseResult.None;

		purchaseController.Restore((List<BillingReceipt> receipts) => {
			if (receipts == null || receipts.Count == 0)
			{
				isNone = true;
				result = true;
				resultState = PurchaseController.PurchaseResult.None;
				isEnd = true;
				return;
			}

			restoreWaitCount = receipts.Count;
			bool allSucceeded = true;
			foreach (BillingReceipt receipt in receipts)
			{
				BillingReceipt current = receipt;
				PurchaseItemData data = findByProductId(current.ProductId);
				if (data == null)
				{
					allSucceeded = false;
					restoreWaitCount--;
					continue;
				}
				ApiRequestManager.Instance.RequestShop(ShopProtocol.purchase, (ApiRequestResult apiResult) => {
					if (apiResult != null && apiResult.IsSucceed())
					{
						purchaseController.Finish(current);
					}
					else
					{
						allSucceeded = false;
					}
					restoreWaitCount--;
					if (restoreWaitCount <= 0)
					{
						finish(allSucceeded ? PurchaseController.PurchaseResult.Success : PurchaseController.PurchaseResult.Error);
					}
				}, data.purchase_item_id, current.TransactionId);
			}
			if (restoreWaitCount <= 0 && !isEnd)
			{
				finish(allSucceeded ? PurchaseController.PurchaseResult.Success : PurchaseController.PurchaseResult.Error);
			}
		});
	}

	private static Dictionary<string, PurchaseItemData> purchaseItemDatas()
	{
		MasterData master = MasterData.Instance;
		return (master != null) ? master.PurchaseItemDatas : null;
	}

	private static PurchaseItemData findByItemId(int purchaseItemId)
	{
		Dictionary<string, PurchaseItemData> datas = purchaseItemDatas();
		if (datas == null)
		{
			return null;
		}
		PurchaseItemData data;
		if (datas.TryGetValue(STORE_TYPE + "_" + purchaseItemId, out data))
		{
			return data;
		}
		foreach (PurchaseItemData item in datas.Values)
		{
			if (item.purchase_item_id == purchaseItemId)
			{
				return item;
			}
		}
		return null;
	}

	private static PurchaseItemData findByProductId(string productId)
	{
		Dictionary<string, PurchaseItemData> datas = purchaseItemDatas();
		if (datas == null || string.IsNullOrEmpty(productId))
		{
			return null;
		}
		foreach (PurchaseItemData item in datas.Values)
		{
			if (item.product_id == productId)
			{
				return item;
			}
		}
		return null;
	}
}
