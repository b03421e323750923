/*
 * Holds one purchase item for a detail view and derives display values from it. Setup stores the
 * item, looks up its master purchase data and contents list by purchase_item_id, then broadcasts
 * MSG_ChildApply so each ShopItemInfoParts below reads the properties here. ItemID, Name, Price
 * and StockText return 0 or an empty string when no item is set.
 */
using UnityEngine;
using System.Collections.Generic;
using Network.Api.DataModel;
using Data;
//=============================================================================
/**
 * ShopItemInfoPartsRootクラス.
 */
//=============================================================================
public class ShopItemInfoPartsRoot : MonoBehaviour {

	int purchaseItemId = -1;
	PurchaseItem shopItemData = null;
	List<Data.PurchaseItemContentsData> contentsDatas = null;
	Data.PurchaseItemData itemData = null;

	public void Setup( PurchaseItem item )
	{
		shopItemData = item;
		if( shopItemData != null ){
			itemData = SingletonBase<Data.MasterData>.Instance.GetPurchaseItemData( item.purchase_item_id );
			contentsDatas = SingletonBase<Data.MasterData>.Instance.GetPurchaseItemContentsDatas( item.purchase_item_id );
		}else{
			contentsDatas = null;
		}
		ApplyParts();
	}

	public void ApplyParts()
	{
		// BroadcastMessage reaches this object and every descendant; DontRequireReceiver lets
		// objects without MSG_ChildApply be skipped without an error.
		this.transform.BroadcastMessage( "MSG_ChildApply", SendMessageOptions.DontRequireReceiver );
	}

	//----------------------------------------------------------------

	/** 購入依頼コールバック. */
	public System.Action<int>	RecipeUserAction { get; set; }

	public void OnBuyUserAction()
	{
		if (RecipeUserAction != null) {
			RecipeUserAction(purchaseItemId);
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

	/// <summary>
	/// Unlike ShopItemListPartsRoot.IsJewel, a purchase_item_type of 1 yields false here and every
	/// other type yields true.
	/// </summary>
	public bool IsJewel
	{
		get
		{
			if( shopItemData == null ){
				return false;
			}

			//課金は含まれない
			if( shopItemData.purchase_item_type == 1 ){
				return false;
			}

			//それ以外は内包アイテム
			return true;
		}
	}

	public int Price
	{
		get
		{
			return (shopItemData == null)? 0: shopItemData.price;
		}
	}

	/// <summary>
	/// Only the General and Limited requirements get the remaining-time text built from
	/// effective_limit; other requirements give an empty string.
	/// </summary>
	public string TimeLimit
	{
		get{
			if (itemData == null) return string.Empty;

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
	/// i is 1-based: i = 2 reads contentsDatas[1], and any i below 1 or above the count gives an
	/// empty string. Summon materials are looked up in the SummonsMaterialDatas dictionary and
	/// other items through GetItemData by id and type. The result is the name, the cross sign text
	/// and the quantity, or an empty string when the lookup fails.
	/// </summary>
	public string GetSetItemName( int i )
	{
		if( shopItemData == null ){
			return string.Empty;
		}

		if( contentsDatas == null ){
			return string.Empty;
		}

		if( i < 1 ){
			return string.Empty;
		}

		if( i > contentsDatas.Count ){
			return string.Empty;
		}

		if (contentsDatas[i - 1].object_type == ItemCategoriesID.ID_SUMMON_MATERIAL ) {
			Data.SummonsMaterialData tempData = null;
			if (SingletonBase<Data.MasterData>.Instance.SummonsMaterialDatas.TryGetValue(contentsDatas[i - 1].object_id, out tempData)) {
				return tempData.name + global::UIDef.GetNumCrossText() + contentsDatas[i - 1].quantity.ToString();
			}
		} else {
			Data.ItemDataBase temp = SingletonBase<Data.MasterData>.Instance.GetItemData(contentsDatas[i - 1].object_id, contentsDatas[i - 1].object_type);
			if (temp != null) {
				return temp.name + global::UIDef.GetNumCrossText() + contentsDatas[i - 1].quantity.ToString();
			}
		}

		return string.Empty;
	}

	/// <summary>
	/// A purchase_max of 0 shows no stock text, while 5 gives "在庫:5".
	/// </summary>
	public string StockText
	{
		get{
			if( shopItemData == null) return string.Empty;
			if( shopItemData.purchase_max == 0 ) return string.Empty;
			return "在庫:"+shopItemData.purchase_max.ToString();
		}
	}
}
