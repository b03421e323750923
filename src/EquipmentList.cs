/*
 * Builds and shows a scrollable, sortable list of equipment, taken either from the user's owned
 * accessories or, in Book mode, from every master accessory whose effective period has begun.
 * MSGCMD_ImmediateUpdate, also run at Start, rebuilds m_dataList with the default rank-descending
 * sort. RefreshList then reuses or creates child items, hides surplus ones and binds data to each.
 * Sort buttons flip direction on repeated taps and keep the selection by sequence id. m_curIndex
 * is the shared selection that LatestListItem and CurrentData read back from the child at that
 * position.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using Network.Api.DataModel;

public class EquipmentList : UIParameterComponentBase
{

	public UIButton ButtonGet;
	public UIButton ButtonRank;
	public UIButton ButtonLevel;
	public UIButton ButtonID;

	[SerializeField]
	private GameObject m_listItemPref;

	[SerializeField]
	private UIScrollView m_scrollView;

	[SerializeField]
	private GameObject m_list;

	[SerializeField]
	private UIGrid m_grid;

	[SerializeField]
	private eParamType	m_type;

	public System.Action<EquipmentListItem>
					CallbackTouchIcon{ get; set; }

	public System.Action<EquipmentList>
					CallbackUpdated{ get; set; }

	public EquipmentListItem LatestListItem {
		get {
			// Reads the child at m_curIndex, so the result relies on child order matching
			// m_dataList; it returns null when m_list is unset or the index lies past the last
			// child.
			if(m_list    != null   &&
		 	 	  0    <= m_list.transform.childCount && 
			 m_curIndex < m_list.transform.childCount){

				return m_list.transform.GetChild(m_curIndex).
						GetComponent<EquipmentListItem>();
			}
			return null;
		}
	}
	
	public Equipment CurrentData {
		get {
			if(LatestListItem != null){
				return LatestListItem.EquipmentData;
			}else{
				return null;
			}
		}
	}

	protected List<Equipment> m_dataList;

	public enum eParamType{
		List,
		Book,
	}

	private UIDef.SortOrder	m_sortOrder = UIDef.SortOrder.Desc;
	private UIDef.SortKey	m_sortKey   = UIDef.SortKey.Rank;
	private int m_curIndex = 0;



	/// <summary>
	/// Set by RefreshList and consumed once by the next Update, so the scrollbars are recalculated
	/// a frame after the grid is repositioned.
	/// </summary>
	private bool m_doUpdateScrollBar;

	void Start()
	{
		MSGCMD_ImmediateUpdate ();
	}
	
	void Update()
	{
		if(m_doUpdateScrollBar){
			m_doUpdateScrollBar = false;
			m_scrollView.UpdateScrollbars(true);
		}
	}

	public override void MSGCMD_ImmediateUpdate(){
		CreateEquipmentDataList();
		RefreshList();
	}

	public void OnTouchSortGet(){
		OnSort(UIDef.SortKey.Get);
	}
	
	public void OnTouchSortRank(){
		OnSort(UIDef.SortKey.Rank);
	}
	
	public void OnTouchSortLevel(){
		OnSort(UIDef.SortKey.Level);
	}
	
	public void OnTouchSortID(){
		OnSort(UIDef.SortKey.ID);
	}

	/// <summary>
	/// Stores the touched item's index as the selection before notifying the listener.
	/// </summary>
	private void OnTouchListItem(EquipmentListItem item){
		m_curIndex = item.Index;
		if(CallbackTouchIcon != null)
		{
			CallbackTouchIcon(item);
		}
	}

	/// <summary>
	/// Linear scan returning the first match, so among duplicate ids the earliest in the current
	/// sort order wins.
	/// </summary>
	public Equipment GetEquipDataByID(int ID){
		foreach(Equipment acc in m_dataList){
			if(acc.equipment_id == ID){
				return acc;
			}
		}
		return null;
	}

	/// <summary>
	/// In Book mode every entry has sequence_id 0, so looking up 0 returns the first listed entry.
	/// </summary>
	public Equipment GetEquipDataBySeqID(int seqID){
		foreach(Equipment acc in m_dataList){
			if(acc.sequence_id == seqID){
				return acc;
			}
		}
		return null;
	}

	/// <summary>
	/// Tapping the active key flips between Desc and Asc, while switching to another key always
	/// starts at Desc; for example, Rank Desc then Rank gives Asc, then Level gives Desc.
	/// </summary>
	private void OnSort(UIDef.SortKey sortKey){
		if(m_sortKey != sortKey){
			m_sortOrder = UIDef.SortOrder.Desc;
		}else{
			if(m_sortOrder == UIDef.SortOrder.Desc){
				m_sortOrder = UIDef.SortOrder.Asc;
			}else{
				m_sortOrder = UIDef.SortOrder.Desc;
			}
		}
		m_sortKey = sortKey;

		SortDataList(m_sortOrder, m_sortKey);
		RefreshList();
	}

	private void RefreshList(){
		
		int listCount = m_list.transform.childCount;
		int dataCount = m_dataList.Count;
		// Walks the larger of the child count and the data count, so items are added when data
		// grows and hidden when it shrinks; with 5 children and 3 entries, children 3 and 4 are
		// hidden.
		int max = (listCount < dataCount? dataCount: listCount);
		
		List<int> equippedEquipIds = new List<int>();
		for(int i=0; i < 3; ++i){
			var equipmentData = SingletonBase<Data.UserData>.Instance.GetEquipmentData(i);
			if(equipmentData != null){
				equippedEquipIds.Add(equipmentData.equipment_id);
			}
		}
		
		
		for(int i=0; i < max; ++i){
			GameObject objListItem = null;
			if(i < listCount){
				objListItem = m_list.transform.GetChild(i).gameObject;
				
			}else if(i < dataCount){ // 足りない。生成する。
				
				// New items are attached to m_scrollView so that dragging them scrolls the list.
				objListItem = NGUITools.AddChild(m_list.gameObject, m_listItemPref);
				objListItem.name = "ListItem_" + i.ToString("D2");
				
				UIDragScrollView drug = objListItem.GetComponent<UIDragScrollView>();
				drug.scrollView = m_scrollView;			
			}
			
			if(dataCount <= i){ // このままだと表示してもデータがないので非表示に
				objListItem.SetActive(false);
			}else{
				objListItem.SetActive(true);
				
				Equipment data = m_dataList[i];
				bool equipping = m_curIndex == i;

				
				// The selected item is bound right away so it is current in this frame; every
				// item, this one included, is bound again one frame later by the coroutine.
				if(equipping){
					RefreshListItem(i, objListItem, data);
					StartCoroutine(this.refreshItemWaitForFrameIn(i,objListItem));
				}else{
					StartCoroutine(this.refreshItemWaitForFrameIn(index : i, objListItem : objListItem));
				}
			}
		}
		
		m_grid.Reposition();
		m_scrollView.ResetPosition();
		
		// 最初の一回はアニメーションの位置が正しく表示されないためポジションを一つずらす.
		m_doUpdateScrollBar = true;

		if(CallbackUpdated != null){
			CallbackUpdated(this);
		}
	}
	
	/// <summary>
	/// After one frame it reads m_dataList at the given index, so a list rebuilt in the meantime
	/// supplies the new entry.
	/// </summary>
	IEnumerator refreshItemWaitForFrameIn(int index, GameObject objListItem){
		yield return null;
		Equipment data = m_dataList[index];
		RefreshListItem(index, objListItem, data);
	}

	/// <summary>
	/// Sets the index, data and touch callback on the item's EquipmentListItem, then asks it to
	/// redraw.
	/// </summary>
	private void RefreshListItem(int index, GameObject item, Equipment data){

		EquipmentListItem info = item.GetComponent<EquipmentListItem>();
		info.Index = index;
		info.EquipmentData = data;
		info.CallbackTouch = OnTouchListItem;
		info.MSGCMD_ImmediateUpdate();
	}

	private void CreateEquipmentDataList(){
		if(m_dataList != null){
			m_dataList.Clear();
			m_dataList = null;
		}


		m_dataList = new List<Equipment>();
		// Master entries whose EffectivePeriodFrom is later than the current Unix time are
		// skipped; the rest become level-1 entries with no sequence id or creation time. A
		// non-numeric id leaves equipment_id at 0, because TryParse writes 0 on failure.
		if(m_type == eParamType.Book){
			long nowTime = Controller.getInstance().CurrentUnixTime;
			// 図鑑なのでマスタデータを参照

			foreach(Data.AccessoryBaseData baseData in SingletonBase<Data.MasterData>.Instance.AccessoryBaseDatas.Values){
				if(baseData.EffectivePeriodFrom > nowTime){
					continue;
				}

				Equipment equipment = new Equipment();
				equipment.equipment_id = 0;
				int.TryParse(baseData.id, out equipment.equipment_id);
				equipment.level = 1;
				equipment.sequence_id = 0;
				equipment.exp = 0;
				equipment.created_at = 0;
				m_dataList.Add (equipment);
			}
		}
		else{
			foreach(Equipment equip in SingletonBase<Data.UserData>.Instance.AccessoryList){
				// Each owned accessory is passed to DataUtil.CopyTo together with a new Equipment,
				// and that new object is what gets listed.
				Equipment d = new Equipment();
				DataUtil.CopyTo(d, equip);
				m_dataList.Add (d);
			}
		}


		/// 初期表示のためにデフォルトのソートを行う,
		m_sortOrder = UIDef.SortOrder.Desc;
		m_sortKey = UIDef.SortKey.Rank;

		SortDataList(m_sortOrder, m_sortKey);
	}

	/// <summary>
	/// Resets all four sort-button sprites and highlights the active one. Each comparator orders by
	/// its key and then by equipment_id in the same direction, and Desc subtracts a from b;
	/// rarities 3 and 5 in Desc return 5-3=2, so the rarity-5 entry comes first.
	/// </summary>
	private void SortDataList(UIDef.SortOrder order, UIDef.SortKey key){
		if(m_dataList != null){

			ButtonGet.normalSprite = "i_sort_base";
			ButtonRank.normalSprite = "i_sort_base";
			ButtonLevel.normalSprite = "i_sort_base";
			ButtonID.normalSprite = "i_sort_base";

			// The selection is recorded by sequence id before sorting, because sorting moves
			// positions; CurrentData still reads the child that holds the binding from before the
			// sort.
			int prevSeqID = 0;
			if(CurrentData != null){
				prevSeqID = CurrentData.sequence_id;
			}

			switch(key){
			case UIDef.SortKey.Get:
				ButtonGet.normalSprite = "i_sort_blue";

				m_dataList.Sort((a,b) => {
					if(a.created_at != b.created_at){
						return (order == UIDef.SortOrder.Desc)?
							b.created_at - a.created_at: a.created_at - b.created_at;
					}else{
						return (order == UIDef.SortOrder.Desc)?
							b.equipment_id - a.equipment_id: a.equipment_id - b.equipment_id;
					}
					
				});
				break;
			case UIDef.SortKey.Rank:
				ButtonRank.normalSprite = "i_sort_blue";

				m_dataList.Sort((a,b) => {
					if(a.BaseData.rarity != b.BaseData.rarity){
						return (order == UIDef.SortOrder.Desc)?
							b.BaseData.rarity - a.BaseData.rarity: a.BaseData.rarity - b.BaseData.rarity;
					}else{
						return (order == UIDef.SortOrder.Desc)?
							b.equipment_id - a.equipment_id: a.equipment_id - b.equipment_id;
					}

				});
				break;
			case UIDef.SortKey.Level:
				ButtonLevel.normalSprite = "i_sort_blue";

				m_dataList.Sort((a,b) => {
					if(a.SkillLv != b.SkillLv){
						return (order == UIDef.SortOrder.Desc)?
							b.SkillLv - a.SkillLv: a.SkillLv - b.SkillLv;
					}else{
						return (order == UIDef.SortOrder.Desc)?
							b.equipment_id - a.equipment_id: a.equipment_id - b.equipment_id;
					}

				});
				break;
			case UIDef.SortKey.ID:
				ButtonID.normalSprite = "i_sort_blue";

				m_dataList.Sort((a,b) => {
						return (order == UIDef.SortOrder.Desc)?
							b.equipment_id - a.equipment_id: a.equipment_id - b.equipment_id;
					});
				break;
			}

			// 前回のものがもし見つからなかった場合の初期化.
			m_curIndex = 0;
			// If no entry has the recorded sequence id, selection stays at 0; if several share it,
			// the first match wins.
			for(int i=0; i<m_dataList.Count; ++i){
				if(m_dataList[i].sequence_id == prevSeqID){
					m_curIndex = i;
					break;
				}
			}

		}
	}
}
