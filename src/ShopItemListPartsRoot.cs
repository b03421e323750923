/*
 * Holds the purchase item for one shop list row and exposes derived display values. Setup stores
 * the item, loads its master purchase data and contents by purchase_item_id, and broadcasts
 * MSG_ChildApply to the ShopItemListParts below. OnBuyUserAction and OnDetailAction forward the
 * stored item to TradeAction and DetailAction, which callers assign; a callback left unset is
 * skipped.
 */
using UnityEngine;
using System.Collections.Generic;
using Network.Api.DataModel;
using Data;
//=============================================================================
/**
 * ShopItemListPartsRootクラス.
 */
//=============================================================================
public class ShopItemListPartsRoot : MonoBehaviour {

	PurchaseItem shopItemData = null;
	List<Data.PurchaseItemContentsData> contentsDatas = null;
	Data.PurchaseItemData itemData = null;

	public void Setup( PurchaseItem item )
	{
		shopItemData = item;
		if( item != null ){
			itemData = SingletonBase<Data.MasterData>.Instance.GetPurchaseItemData( item.purchase_item_id );
			contentsDatas = SingletonBase<Data.MasterData>.Instance.GetPurchaseItemContentsDatas( item.purchase_item_id );
		}else{
			contentsDatas = null;
		}
		ApplyParts();
	}

	public void ApplyParts()
	{
		// Reaches this object and every descendant; objects without MSG_ChildApply are skipped
		// without an error.
		this.transform.BroadcastMessage( "MSG_ChildApply", SendMessageOptions.DontRequireReceiver );
	}

	//----------------------------------------------------------------

	/** 購入依頼コールバック. */
	public System.Action<PurchaseItem >	TradeAction { get; set; }

	public void OnBuyUserAction()
	{
		if (TradeAction != null) {
			TradeAction(shopItemData);
		}
	}


	/** 詳細呼び出しコールバック. */
	public System.Action<PurchaseItem >	DetailAction { get; set; }

	public void OnDetailAction()
	{
		if (DetailAction != null) {
			DetailAction(shopItemData);
		}
	}


	public int ItemID
	{
		get
		{
			return (shopItemData == null) ? 0: shopItemData.purchase_item_id;
		}
	}

	public string Name
	{
		get
		{
			return (shopItemData == null)? string.Empty: shopItemData.name;
		}
	}

	public string Description
	{
		get
		{
			return (itemData == null)? string.Empty: itemData.description;
		}
	}

	public bool IsBeginnerSale
	{
		get
		{
			return (shopItemData == null)? false: itemData.RequirementType == Data.PurchaseItemData.RequirementTypes.Rookie;
		}
	}

	public bool IsLimitSale
	{
		get
		{
			return (shopItemData == null)? false: (itemData.requirement == PurchaseItemData.Requirements.Limited);
		}
	}

	public bool IsJewel
	{
		get
		{
			// A purchase_item_type of 1 counts as jewel here; ShopItemListParts uses this flag to
			// pick the buy or exchange visuals.
			return (shopItemData == null)? false: (shopItemData.purchase_item_type == 1);
		}
	}

	/// <summary>
	/// With no master data the price is "0". Type 1 items take their price string from the
	/// controller's PurchaseManager by product_id, and other items format the master price, so 300
	/// gives "300".
	/// </summary>
	public string Price
	{
		get
		{
			if (itemData == null) return "0";

			//課金アイテムの場合はProductIDを参照する
			if (itemData.purchase_item_type == 1) {
				return Controller.getInstance().PurchaseManager.GetPrice(itemData.product_id);
			} else {
				return itemData.price.ToString();
			}
		}
	}

	/// <summary>
	/// The General and Limited requirements show the remaining time from effective_limit; other
	/// requirements give an empty string.
	/// </summary>
	public string TimeLimit
	{
		get{
			if (shopItemData == null) return string.Empty;

			if (itemData.requirement == PurchaseItemData.Requirements.General ||
				itemData.requirement == PurchaseItemData.Requirements.Limited
			) {
				//残り時間 オブジェ
				return "残り時間　"+global::DataUtil.getDiffTimeTextForShop(shopItemData.effective_limit);
			}
			return string.Empty;
		}
	}

	/// <summary>
	/// True only for non-type-1 items whose contents list has more than one entry: 3 entries give
	/// true, 1 gives false.
	/// </summary>
	public bool IsDetail
	{
		get
		{
			if( shopItemData == null ) return false;

			//課金は無し
			if( shopItemData.purchase_item_type == 1 ) return false;

			//1種類のアイテム以上の場合
			if (contentsDatas.Count > 1) {
				return true;
			}

			return false;
		}
	}
}
