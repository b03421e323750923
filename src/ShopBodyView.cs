/*
 * Builds and switches a shop list. OnSetupListInfo keeps master purchase records that match the
 * filter and appear in AllShopItemList, sorts them, and rebuilds the children under objListRoot
 * with a header before each run of one shop type. The tab handlers cycle displayState among four
 * values and notify the owner through CallDisplayChange. OnInitView and OnSeupDisplayEvent
 * broadcast MSG_SetupInfo so child parts such as ShopBodyViewParts refresh their sprites from
 * DisplayState.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Network.Api.DataModel;
using UnityEngine;

public class ShopBodyView : MonoBehaviour
{
	public enum eDisply
	{
		Money = 0,
		Heart = 1,
		Jewel = 2,
		LimitedTime = 3
	}

	[SerializeField]
	private GameObject objListRoot;

	[SerializeField]
	private UIScrollView scrollView;

	[SerializeField]
	private GameObject prefabListItem;

	[SerializeField]
	private GameObject prefabHeaderItem;

	private eDisply displayState;

	/// <summary>
	/// Must be set through SetShopItemList before OnSetupListInfo runs; a null list makes the inner
	/// foreach throw.
	/// </summary>
	public List<PurchaseItem> AllShopItemList;

	private List<PurchaseItem> showShopItemList;

	public Action CallDisplayChange { get; set; }

	public Action<PurchaseItem> CallTradeAction { get; set; }

	public Action<PurchaseItem> CallDetailAction { get; set; }

	public eDisply DisplayState
	{
		get
		{
			return displayState;
		}
		set
		{
			displayState = value;
		}
	}

	public void OnInitView(eDisply display)
	{
		displayState = display;
		base.transform.BroadcastMessage("MSG_SetupInfo", SendMessageOptions.DontRequireReceiver);
	}

	public void SetShopItemList(List<PurchaseItem> list)
	{
		AllShopItemList = list;
	}

	public void OnSetupListInfo()
	{
		int num = 0;
		showShopItemList = new List<PurchaseItem>();
		List<Data.PurchaseItemData> list = new List<Data.PurchaseItemData>();
		foreach (KeyValuePair<string, Data.PurchaseItemData> purchaseItemData in global::SingletonBase<Data.MasterData>.Instance.PurchaseItemDatas)
		{
			// Keeps only records with store_type 2 and purchase_item_type 1 or 2.
			if (purchaseItemData.Value.store_type != 2 || (purchaseItemData.Value.purchase_item_type != 2 && purchaseItemData.Value.purchase_item_type != 1))
			{
				continue;
			}
			foreach (PurchaseItem allShopItem in AllShopItemList)
			{
				// The first matching PurchaseItem wins, so each master record contributes at most
				// one entry.
				if (purchaseItemData.Value.purchase_item_id == allShopItem.purchase_item_id)
				{
					showShopItemList.Add(allShopItem);
					list.Add(purchaseItemData.Value);
					num++;
					break;
				}
			}
		}
		// Both lists are sorted by priority and then id so index i stays paired across them. This
		// holds only while a PurchaseItem and its master record carry the same priority.
		showShopItemList.Sort((PurchaseItem x, PurchaseItem y) => (x.priority != y.priority) ? x.priority.CompareTo(y.priority) : x.purchase_item_id.CompareTo(y.purchase_item_id));
		list.Sort((Data.PurchaseItemData x, Data.PurchaseItemData y) => (x.priority != y.priority) ? x.priority.CompareTo(y.priority) : x.purchase_item_id.CompareTo(y.purchase_item_id));
		while (objListRoot.transform.childCount > 0)
		{
			Transform child = objListRoot.transform.GetChild(0);
			// Destroy is deferred to the end of the frame. Detaching first drops childCount at
			// once, so the loop ends and the later child enumeration does not see the old objects.
			child.parent = null;
			UnityEngine.Object.Destroy(child.gameObject);
		}
		// Starting from None makes the first pass emit a header. For types Jewel, Jewel, Zeny the
		// output is header, item0, item1, header, item2. A header pass does not advance i, so the
		// same index then produces its item.
		Data.PurchaseItemData.ShopTypes shopTypes = Data.PurchaseItemData.ShopTypes.None;
		int i = 0;
		while (i < showShopItemList.Count)
		{
			GameObject gameObject = null;
			if (shopTypes == list[i].ShopType)
			{
				gameObject = UnityEngine.Object.Instantiate(prefabListItem);
				gameObject.transform.parent = objListRoot.transform;
				gameObject.transform.localScale = new Vector3(1f, 1f, 1f);
				gameObject.transform.localPosition = new Vector3(0f, 0f, 0f);
				gameObject.name = "list_" + i.ToString("D2");
				ShopItemListPartsRoot component = gameObject.GetComponent<ShopItemListPartsRoot>();
				component.TradeAction = CallTradeAction;
				component.DetailAction = CallDetailAction;
				shopTypes = list[i].ShopType;
				i++;
				continue;
			}
			gameObject = UnityEngine.Object.Instantiate(prefabHeaderItem);
			gameObject.transform.parent = objListRoot.transform;
			gameObject.transform.localScale = new Vector3(1f, 1f, 1f);
			gameObject.transform.localPosition = new Vector3(0f, 0f, 0f);
			UISprite component2 = gameObject.transform.FindChild("title").GetComponent<UISprite>();
			// Only Jewel and Zeny get a label. Other shop types keep the prefab's sprite.
			switch (list[i].ShopType)
			{
			case Data.PurchaseItemData.ShopTypes.Jewel:
				component2.spriteName = "label_maga";
				break;
			case Data.PurchaseItemData.ShopTypes.Zeny:
				component2.spriteName = "label_zeni";
				break;
			}
			component2.MakePixelPerfect();
			component2.transform.localScale = new Vector3(1.5f, 1.5f, 1f);
			gameObject.name = "header";
			shopTypes = list[i].ShopType;
		}
		int j = 0;
		// Headers have no ShopItemListPartsRoot, so j counts only list items, which follow
		// showShopItemList order.
		foreach (Transform item in objListRoot.transform)
		{
			ShopItemListPartsRoot component3 = item.GetComponent<ShopItemListPartsRoot>();
			if (component3 != null)
			{
				component3.Setup(showShopItemList[j]);
				j++;
			}
		}
		UIGrid component4 = objListRoot.GetComponent<UIGrid>();
		if (component4 != null)
		{
			component4.Reposition();
			scrollView.ResetPosition();
		}
	}

	private IEnumerator SetupScrollBar()
	{
		// Waits two frames, then repeats the grid reposition and scroll reset.
		yield return null;
		yield return null;
		UIGrid grid = objListRoot.GetComponent<UIGrid>();
		if (grid != null)
		{
			grid.Reposition();
			scrollView.ResetPosition();
		}
	}

	/// <summary>
	/// Tab targets depend on the current state and match the icon each tab shows in
	/// ShopBodyViewParts. For example, in Money, tab 1 shows s_icon_heart and switches to Heart.
	/// </summary>
	public void OnTab1Action()
	{
		switch (displayState)
		{
		case eDisply.Money:
			displayState = eDisply.Heart;
			break;
		case eDisply.Heart:
			displayState = eDisply.Money;
			break;
		case eDisply.Jewel:
			displayState = eDisply.Heart;
			break;
		case eDisply.LimitedTime:
			displayState = eDisply.Heart;
			break;
		}
		// The view does not rebuild itself here; the owner reacts to CallDisplayChange.
		if (CallDisplayChange != null)
		{
			CallDisplayChange();
		}
	}

	public void OnTab2Action()
	{
		switch (displayState)
		{
		case eDisply.Money:
			displayState = eDisply.Jewel;
			break;
		case eDisply.Heart:
			displayState = eDisply.Jewel;
			break;
		case eDisply.Jewel:
			displayState = eDisply.Money;
			break;
		case eDisply.LimitedTime:
			displayState = eDisply.Money;
			break;
		}
		if (CallDisplayChange != null)
		{
			CallDisplayChange();
		}
	}

	public void OnTab3Action()
	{
		switch (displayState)
		{
		case eDisply.Money:
			displayState = eDisply.LimitedTime;
			break;
		case eDisply.Heart:
			displayState = eDisply.LimitedTime;
			break;
		case eDisply.Jewel:
			displayState = eDisply.LimitedTime;
			break;
		case eDisply.LimitedTime:
			displayState = eDisply.Jewel;
			break;
		}
		if (CallDisplayChange != null)
		{
			CallDisplayChange();
		}
	}

	public void OnBannerAction()
	{
		Debug.Log("OnBannerAction");
		Screen.orientation = ScreenOrientation.Portrait;
	}

	public void OnSeupDisplayEvent()
	{
		// Parts refresh against the new DisplayState before the list is rebuilt.
		base.transform.BroadcastMessage("MSG_SetupInfo", SendMessageOptions.DontRequireReceiver);
		OnSetupListInfo();
	}

	public void SetActiveButton(bool is_enable)
	{
		// Only buttons on active objects are collected, because the includeInactive overload is
		// not used.
		UIButton[] componentsInChildren = base.transform.GetComponentsInChildren<UIButton>();
		foreach (UIButton uIButton in componentsInChildren)
		{
			uIButton.enabled = is_enable;
		}
	}
}
