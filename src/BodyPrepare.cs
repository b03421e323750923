/*
 * Builds and runs the preparation screen's cheat item list. Start instantiates one list item per
 * id in cheatItems, lays them out with the grid, and a frame later shifts the items of an
 * incomplete last row. Each item gets its owned count and a touch callback. Touching an item
 * toggles it and refreshes the cost, the jewel text and the explanation. MSGCMD_ImmediateUpdate
 * refreshes every item, and GetTotalCost and GetUseItemList read the items' state back.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 準備画面のボディ。
/// </summary>
public class BodyPrepare : MonoBehaviour
{
	[SerializeField]
	CheatWindow m_cheatWindow;
	[SerializeField]
	GameObject m_listItemPref;
	[SerializeField]
	GameObject m_list;
	[SerializeField]
	UIGrid m_grid;

	/// <summary>
	/// One list entry per id, in this order.
	/// </summary>
	readonly int[] cheatItems = new int[] { 6, 8, 10 };

	/// <summary>
	/// An item with this id shows count 0, has no callback and is off.
	/// </summary>
	const int TicketItemId = 11;
	const int UseItemDataType = 6;

	// Use this for initialization
	void Start ()
	{
		// Only logs the problem; Start still continues into MakeCheatList.
		if (m_cheatWindow == null || m_listItemPref == null || m_list == null || m_grid == null)
		{
			Debug.LogError("There is not a necessary object.");
		}

		MakeCheatList();

		m_cheatWindow.ExplainText = Data.MasterData.Instance.GetMessagText(71);
	}

	void OnEnable()
	{
		Refresh();
	}

	void OnDisable ()
	{

	}

	void Refresh()
	{
		this.transform.BroadcastMessage(MSGCMD.IMMEDIATEUPDATE, SendMessageOptions.DontRequireReceiver);
	}
	
    void MakeCheatList()
	{
		List<GameObject> itemObjects = new List<GameObject>();
		foreach (int itemId in cheatItems)
		{
			GameObject obj = NGUITools.AddChild(m_list.gameObject, m_listItemPref);
			// Zero-padded, e.g. id 6 becomes ListItem_06.
			obj.name = "ListItem_" + itemId.ToString("00");
			itemObjects.Add(obj);

			CheatListItem cheatItem = obj.GetComponent<CheatListItem>();
			cheatItem.Id = itemId;

			RefreshCheatListItem(cheatItem);
		}
		RefleshText();
		m_grid.Reposition();
		StartCoroutine(cheatItemIconCentering(itemObjects));
	}

	IEnumerator cheatItemIconCentering(List<GameObject> itemObjects)
	{
		// Waits one frame after Reposition before adjusting positions.
		yield return null;
		// Leftover items past a multiple of three shift right by cellWidth/leftover: 4 items move
		// the last one a full cell, 5 move the last two half a cell each.
		int amari = itemObjects.Count % 3;

		if (amari > 0)
		{
			float width = m_grid.cellWidth / amari;
			for (int i = 0; i < amari; i++)
			{
				itemObjects[itemObjects.Count - i - 1].transform.localPosition += Vector3.right * width;
			}
		}
	}

	void RefreshCheatListItem(CheatListItem param)
	{
		if(param.Id != TicketItemId){
			// チートアイテム情報取得
			param.Count = Data.UserData.Instance.CheatItem.GetNum(param.Id);
			
			// チートアイテムアイコンをタッチした時のコールバック関数を作成
			param.callback = OnTouchListItem;

			// When IsEnableCount is true the item starts switched on.
			if (param.IsEnableCount)
			{
				ApplyList(param);
				param.IsOn = true;
			}
		} else {
			param.Count = 0;
			param.callback = null;
			param.IsOn = false;
		}

		param.Apply();
	}


	void ApplyList(CheatListItem item)
	{
	}

	void RefleshText()
	{
		int cost = GetTotalCost();
		if (Data.UserData.Instance.Money < cost)
		{
			// A cost above Money is colored red with NGUI tags and then reset to white; N0 adds
			// group separators, e.g. 12,000.
			m_cheatWindow.CostText = "[ff0000]" + cost.ToString("N0") + "[ffffff]";
		}
		else
		{
			m_cheatWindow.CostText = cost.ToString("N0");
		}

		m_cheatWindow.JewelText = Data.UserData.Instance.Money.ToString("N0");
	}

	public int GetTotalCost()
	{
		int totalCost = 0;
		CheatListItem[] itemList = m_list.transform.GetComponentsInChildren<CheatListItem>();
		foreach (CheatListItem item in itemList)
		{
			// Only items that are switched on and owned zero times add their Price, e.g. two such
			// items at 100 each give 200.
			if(item.Count == 0 && item.IsOn)
			{
				totalCost += item.Price;
			}
		}
		return totalCost;
	}
	
	void ApplyWindow(CheatListItem item)
	{
		Data.ItemDataBase itemData = Data.MasterData.Instance.GetItemData(item.Id, UseItemDataType);

		if (itemData != null)
        {
			m_cheatWindow.ExplainText = "[b][ff8000]<" + itemData.name + ">[ffffff][/b]" +"\n" + itemData.description;
		}
		else
		{
			m_cheatWindow.ExplainText = "undefined";
		}
	}


	void OnTouchListItem(CheatListItem item)
	{
		item.IsOn = !item.IsOn;
		ApplyList(item);

		// アイテムの値段を更新
		RefleshText();

		// アイテムの説明を更新
		ApplyWindow(item);
	}
	
	public void MSGCMD_ImmediateUpdate ()
	{	
		CheatListItem[] items = m_list.GetComponentsInChildren<CheatListItem>();
		foreach (CheatListItem item in items)
		{
			RefreshCheatListItem(item);
		}
		
		RefleshText();
	}
	

	/// <summary>
	/// オンのアイテム一覧を取得
	/// </summary>
	/// <returns></returns>
	public List<int> GetUseItemList()
	{
		List<int> use_item_list = new List<int>();
		CheatListItem[] itemList = m_list.transform.GetComponentsInChildren<CheatListItem>();
		foreach (CheatListItem item in itemList)
		{
			// Owned and unowned items alike, in GetComponentsInChildren order.
			if(item.IsOn)
			{
				use_item_list.Add(item.Id);
			}
		}
		return use_item_list;
	}
}
