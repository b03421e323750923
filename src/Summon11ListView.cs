/*
 * Collects the current summon results into a list and draws one row for each. OnStartGetSummonList
 * fills PresentList from a top-level SummonScene object, taking results from its SummonDirector if
 * present or else from its SummonScene. It then clears IsRequesting and enables the button
 * collider when there is at least one result. RefreshView destroys the old rows and builds new
 * ones from PresentList. Each row gets type-specific icons through RefreshListItem. RefreshView
 * does nothing until OnStartGetSummonList has created the list.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Network;
using UnityEngine.Events;


public class Summon11ListView : MonoBehaviour
{
	[SerializeField] protected GameObject objItemIconPref;
	[SerializeField] protected GameObject objNyankoIconPref;
	[SerializeField] protected GameObject objToriIconPref;
	[SerializeField] protected GameObject objSoubiIconPref;
	[SerializeField] protected GameObject objNameIconPref;
	[SerializeField] protected GameObject objLvIconPref;
	[SerializeField] protected GameObject objListItemPref;
	[SerializeField] protected UIScrollView uiScrollView;
	[SerializeField] protected UIGrid uiGrid;
	[SerializeField] protected GameObject objList;
	
	/// <summary>取得ボタン押下した時のコールバック.</summary>
	public System.Action CallbackTake { get; set; }

	/// <summary>全て取得ボタン押下した時のコールバック.</summary>
	public System.Action CallbackTakeAll { get; set; }
	/// <summary>
	/// The popup polls this after OnStartGetSummonList and calls RefreshView only once it is false;
	/// Awake and OnStartGetSummonList set it to false.
	/// </summary>
	public bool IsRequesting { get; private set; }
	public Network.SummonsDoResult CurrentData { get; private set; }
	public List<Network.SummonsDoResult> PresentList { get; private set; }
	public int SequanceIDMin { get; private set; }
	public int SequanceIDMax { get; private set; }

	/// <summary>
	/// This view only enables the collider, and only when PresentList holds at least one result.
	/// </summary>
	[SerializeField] private BoxCollider objButtonColl;

	private void Awake()
	{
		IsRequesting = false;
	}

	/// <summary>
	/// 一覧取得各種初期化
	/// </summary>
	public void OnStartGetSummonList()
	{
		// Each call discards the previous results, so the list always holds only the current draw.
		if (PresentList != null)
		{
			PresentList.Clear();
			PresentList = null;
		}

		PresentList = new List<Network.SummonsDoResult>();
		// The rooted path only matches a top-level object named SummonScene: GameMain's
		// SummonDirector, or the Summon scene's root, whose SummonScene holds the draws. If neither
		// is there, the list stays empty and RefreshView draws no rows.
		var s = GameObject.Find ("/SummonScene");
		if(s != null)
		{
			var Director = s.GetComponent<SummonDirector>();
			// SummonScene is looked up only when there is no SummonDirector, so the director wins
			// if both exist.
			var Scene = (Director == null) ? s.GetComponent<SummonScene>() : null;
			if(Director != null)
			{
				// A playSummonCount of 11 adds indexSummonData(0) through indexSummonData(10), in
				// draw order.
				for(int i = 0; i < Director.playSummonCount ; ++i)
				{
					PresentList.Add(Director.indexSummonData(i));
				}
			}
			else if(Scene != null)
			{
				for(int i = 0; i < Scene.playSummonCount ; ++i)
				{
					PresentList.Add(Scene.indexSummonData(i));
				}
			}
		}
		
		IsRequesting = false;
		
		if (objButtonColl != null &&
		    PresentList != null &&
		    PresentList.Count > 0)
		{
			objButtonColl.enabled = true;
		}
	}

	/// <summary>
	/// プレゼント表示を描く
	/// </summary>
	public void RefreshView()
	{
		if (PresentList != null)
		{
			// Destroy is deferred to the end of the frame, so childCount does not shrink during
			// this loop and every index stays valid; SetActive(false) hides each old row at once.
			for (int i = 0; i < objList.transform.childCount; i++)
			{
				objList.transform.GetChild(i).gameObject.SetActive(false);
				GameObject.Destroy(objList.transform.GetChild(i).gameObject);
			}

			for (int i = 0; i < PresentList.Count; i++)
			{
				GameObject objListItem = NGUITools.AddChild(objList.gameObject, objListItemPref);
				UIUtil.SetLayer(objList.gameObject.layer, objListItem.transform);
				objListItem.GetComponent<UIDragScrollView>().scrollView = uiScrollView;
				// D2 pads the index, so row 3 becomes ListItem_03 and name order matches index
				// order up to 99.
				objListItem.name = "ListItem_" + i.ToString("D2");
				objListItem.SetActive(true);
				RefreshListItem(objListItem, PresentList[i]);
			}

			// Lays out the new rows, then scrolls back to the start of the list.
			uiGrid.Reposition();
			uiScrollView.ResetPosition();
		}
	}

	/// <summary>
	/// プレゼントリストアイテムのセットアップ.
	/// </summary>
	private void RefreshListItem(GameObject objListItem,  Network.SummonsDoResult presentData)
	{
		PartsRootSummon11ListItem present = objListItem.GetComponent<PartsRootSummon11ListItem>();
		// The switch below reads PresentType only after Setup has received this row's data.
		present.Setup(presentData);
		// A type with no case here gets no icons.
		switch(present.PresentType){
		case PartsRootSummon11ListItem.ePresentType.Item:
			present.SetItemIconObject(GameObject.Instantiate(objItemIconPref));
			present.SetNameIconObject(GameObject.Instantiate(objNameIconPref),6);
			break;
		case PartsRootSummon11ListItem.ePresentType.Nyanko:
			present.SetNyankoIconObject(GameObject.Instantiate(objNyankoIconPref));
			present.SetNameIconObject(GameObject.Instantiate(objNameIconPref),2);
			present.SetLvIconObject(GameObject.Instantiate(objLvIconPref),2);
			break;
		case PartsRootSummon11ListItem.ePresentType.Tori:
			present.SetToriIconObject(GameObject.Instantiate(objToriIconPref));
			present.SetNameIconObject(GameObject.Instantiate(objNameIconPref),3);
			present.SetLvIconObject(GameObject.Instantiate(objLvIconPref),3);
			break;
		case PartsRootSummon11ListItem.ePresentType.Soubi:
			present.SetSoubiIconObject(GameObject.Instantiate(objSoubiIconPref));
			present.SetNameIconObject(GameObject.Instantiate(objNameIconPref),4);
			break;
		}
		// Rows built here carry no take callback.
		present.CallbackTouchTake = null;
	}
}
