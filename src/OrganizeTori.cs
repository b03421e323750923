/*
 * Lists the user's support characters in a sortable scroll list, shows the selected one's
 * parameters and 3D model, and passes touches on to outside callbacks. CreateSupportCharaDataList
 * copies UserData.ToriList into m_supportCharaList and sorts it by rank, descending. RefreshList
 * then reuses or creates one child under m_list per entry, filling the user's selected character
 * at once and all others a frame later in a coroutine. m_curIndex indexes both the data list and
 * the list children, so every sort or rebuild looks it up again by character ID.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Network;
using Network.Api;
using Network.Api.DataModel;

//=========================================
// センターメニュー [組織] サポートキャラ編集コンポーネント
//=========================================

public class OrganizeTori : UIParameterComponentBase
{
	public System.Action<SupportCharacter> CallbackOnTouchIcon { get; set; }
	public System.Action<SupportCharacter> CallbackOnTouchDetail { get; set; }
	public System.Action<SupportCharacter> CallbackOnTouchSetting { get; set; }
	public System.Action<SupportCharacter> CallbackOnTouchShukumei { get; set; }

	/// <summary>
	/// Starts descending; OnSort flips it when the same key is chosen again.
	/// </summary>
	private UIDef.SortOrder m_sortOrder = UIDef.SortOrder.Desc;

	/// <summary>
	/// Sort buttons whose normal sprites SortDataList swaps to mark the active key.
	/// </summary>
	public UIButton ButtonGet;
	public UIButton ButtonRank;
	public UIButton ButtonLevel;
	public UIButton ButtonHP;
	public UIButton ButtonAttack;
	public UIButton ButtonDefence;
	public UIButton ButtonID;

	public UISprite SpriteSortKind;

	[SerializeField]
	private GameObject m_listItemPref; // 項目のドラッグドロップ用プレファブ
	[SerializeField]
	private UIScrollView m_scrollView; // 項目ドラッグドロップ用スクロールビュー
	[SerializeField]
	private GameObject m_list; // 親
	[SerializeField]
	private UIGrid m_grid; // 子(リスト項目)の横並び等
	[SerializeField]
	private ToriParamItem m_paramDetail;
	[SerializeField]
	protected GameObject m_objModelNode; // ToriModel表示ノード

	public GameObject ModelNode { get { return m_objModelNode; } }

	private MenuModelTori m_model; // ToriModelインスタンス

	/// <summary>
	/// Set only by MSGCMD_InitSetup and cleared by OnRepositionList after the first grid
	/// reposition.
	/// </summary>
	private bool m_isScrollToSelect; // スクロールで選択項目合わせするのが必要か
	private UIDef.SortKey m_sortKey; // ソートの種類
	/// <summary>
	/// Index into m_supportCharaList that is also the sibling index of the matching list child;
	/// CurrentData returns null when it is out of range.
	/// </summary>
	private int m_curIndex; // 表示中のサポートキャラデータのある配列のインデックス

	private List<SupportCharacter> m_supportCharaList; // サポートキャラデータリスト
	/// <summary>
	/// Maps a list index to an item still waiting for its deferred refresh. The coroutine sets the
	/// value to null when it finishes, and OnEnable restarts the refresh for entries still
	/// non-null, which covers items whose coroutine stopped while the object was inactive.
	/// </summary>
	private Dictionary<int,GameObject> refreshItemList = new Dictionary<int,GameObject>( );/// レンダリングフレームタイミングをずらすListItemオブジェクトを予約しておくリスト

	public SupportCharacter CurrentData { 
		get { 
			if (m_supportCharaList != null && 0 <= m_curIndex && m_curIndex < m_supportCharaList.Count) {
				return m_supportCharaList[m_curIndex];
			}
			return null;
		}
	}

	/// <summary>
	/// Linear search by ID that requires m_supportCharaList to exist; returns null when no
	/// character matches.
	/// </summary>
	public SupportCharacter GetToriDataByID(int id)
	{
		foreach (var chara in m_supportCharaList) {
			if (chara.support_character_id == id) {
				return chara;
			}
		}
		return null;
	}

	/// <summary>
	/// Set by RefreshList so that Update refreshes the scrollbars on a later frame, not during the
	/// rebuild itself.
	/// </summary>
	bool m_doUpdateScrollBar;

	void Awake()
	{
		if (m_listItemPref == null || m_scrollView == null || m_list == null || m_grid == null || m_paramDetail == null) {
			Debug.LogError("There is not a necessary object.");
		}
		m_curIndex = 0;
		// The model is created once here and destroyed only in OnDestroy; OnEnable and OnDisable
		// load and remove its content.
		m_model = MenuModel.CreateUIModel<MenuModelTori>();
		m_model.SetNode(m_objModelNode);
	}

	void Start()
	{
		// 初期化
		MSGCMD_InitSetup();
	}

	void Update()
	{
		if (m_scrollView != null && m_doUpdateScrollBar) {
			m_doUpdateScrollBar = false;
			m_scrollView.UpdateScrollbars(true);
		}
	}

	void OnEnable()
	{
		foreach ( var item in refreshItemList ) {
			if ( item.Value != null ) {
				StartCoroutine( refreshItemWaitForFrameIn(item.Key,item.Value) );
			}
		}


		// Reapplies the detail panel and the model, which RemoveModel cleared in OnDisable.
		m_paramDetail.MSGCMD_ImmediateUpdate();
		SetupModel();
	}

	void OnDisable()
	{
		RemoveModel();
	}

	void OnDestroy()
	{
		MenuModel.DestroyUIModel(m_model);
	}

	/// <summary>
	/// 初期化
	/// </summary>
	public void MSGCMD_InitSetup()
	{
		m_isScrollToSelect = true; // 最初一回のみ実行

		CreateSupportCharaDataList();
		RefreshList();
		m_scrollView.ResetPosition();
		m_curIndex = 0;
		// The default selection is the character at team position 1; when there is none, index 0
		// stays current.
		SupportCharacter kickOff = GetKickOffToriData();
		if (kickOff != null) {
			int kickOffIndex = m_supportCharaList.IndexOf(kickOff);
			// The kick-off index must also have a list child; the item at index 0 is deselected
			// and the kick-off item is selected in its place.
			if (0 <= kickOffIndex && kickOffIndex < m_list.transform.childCount) {
				if (0 <= m_curIndex && 0 < m_list.transform.childCount) {
					Transform tran = m_list.transform.GetChild(m_curIndex);
					ToriListItem lItem = tran.GetComponent<ToriListItem>(); // 非選択状態にする
					lItem.IsSelect = false;
				}
				m_curIndex = kickOffIndex;
				if (0 <= m_curIndex && 0 < m_list.transform.childCount) {
					Transform tran = m_list.transform.GetChild(m_curIndex); // 選択状態にする
					ToriListItem lItem = tran.GetComponent<ToriListItem>();
					lItem.IsSelect = true;
				}
			}
		}
		RefreshDetail();
	}

	/// <summary>
	/// 引数１のサポートキャラID (support_character_id)
	/// </summary>
	public void MSGCMD_Refresh(int id)
	{
		// Copies fresh data for this ID into the local list, then redraws only its list item, and
		// redraws the detail panel only when that character is the selected one.
		UpdateSupportCharaData(id);
		GameObject item = GetToriListItemObject(id);
		SupportCharacter tori = GetToriDataByID(id);

		RefreshListItem(item, tori);

		if (CurrentData != null && CurrentData.support_character_id == id) {
			RefreshDetail();
		}
	}

	/// <summary>
	/// データ情報は引き継いだまま、リストレイアウトとモデルを再描画
	/// </summary>
	public void MSGCMD_RefreshAll()
	{
		// Rebuilding resets sorting to rank descending but keeps the selected character by ID.
		CreateSupportCharaDataList();
		RefreshList();
		RefreshDetail();
	}

	#region onTouchHanler UI

	public void OnTouchSortGet()
	{
		OnSort(UIDef.SortKey.Get);
	}

	public void OnTouchSortRank()
	{
		OnSort(UIDef.SortKey.Rank);
	}

	public void OnTouchSortLevel()
	{
		OnSort(UIDef.SortKey.Level);
	}

	public void OnTouchSortHP()
	{
		OnSort(UIDef.SortKey.Health);
	}

	public void OnTouchSortAttack()
	{
		OnSort(UIDef.SortKey.Attack);
	}

	public void OnTouchSortDefence()
	{
		OnSort(UIDef.SortKey.Defence);
	}

	public void OnTouchSortID()
	{
		OnSort(UIDef.SortKey.ID);
	}

	private void OnSort(UIDef.SortKey sortKey)
	{
		// A new key always starts descending, while the same key again flips the order; for
		// example, Level then Level gives Desc and then Asc.
		if (m_sortKey != sortKey) {
			m_sortOrder = UIDef.SortOrder.Desc;
		} else {
			if (m_sortOrder == UIDef.SortOrder.Asc) {
				m_sortOrder = UIDef.SortOrder.Desc;
			} else {
				m_sortOrder = UIDef.SortOrder.Asc;
			}
		}
		m_sortKey = sortKey;

		SortDataList(m_sortOrder, m_sortKey);
		RefreshList();
	}
	
	void OnTouchListItem(ToriListItem item)
	{
		// Touches on the current item are ignored. m_curIndex is changed only by the popup's
		// select button, so CallbackOnTouchIcon still receives the previous selection.
		if (item == null || m_curIndex == item.Index) {
			return;
		}
		// リストの選択されてた項目を非選択状態にする
		if (0 <= m_curIndex && 0 < m_list.transform.childCount) {
			Transform tran = m_list.transform.GetChild(m_curIndex);
			ToriListItem lItem = tran.GetComponent<ToriListItem>();
			lItem.IsSelect = false;
		}

		// ポップアップを表示
		ShowToriPopup(GetToriByIndex(item.Index), item);

		if (CallbackOnTouchIcon != null) {
			CallbackOnTouchIcon(this.CurrentData);
		}
	}
	
	public void OnTouchToriDetail()
	{
		if (this.CurrentData == null) {
			return;
		}
		
		if (CallbackOnTouchDetail != null) {
			CallbackOnTouchDetail(this.CurrentData);
		}
	}

	public void OnTouchToriSetting()
	{
		if (this.CurrentData == null) {
			return;
		}

		if (CallbackOnTouchSetting != null) {
			CallbackOnTouchSetting(this.CurrentData);
		}
	}

	public void OnTouchShukumei()
	{
		if (this.CurrentData == null) {
			return;
		}

		if (CallbackOnTouchShukumei != null) {
			CallbackOnTouchShukumei(this.CurrentData);
		}
	}

	/// <summary>
	/// CurrentData only gates the call; the callback receives the character at the given index.
	/// </summary>
	public void OnTouchPopupShukumei(int index)
	{
		if (this.CurrentData == null) {
			return;
		}
		
		if (CallbackOnTouchShukumei != null) {
			CallbackOnTouchShukumei( GetToriByIndex( index ));
		}
	}

	#endregion

	/// <summary>
	/// 現場においとくData情報を最新にアップデート
	/// </summary>
	private void UpdateSupportCharaData(int id)
	{
		// Does nothing before the list exists. The local copy is updated in place, so list order
		// and indices stay valid.
		if (m_supportCharaList == null) {
			return;
		}
		// The first match is copied and the method returns.
		foreach (var chara in SingletonBase<Data.UserData>.Instance.ToriList) {
			if (chara.support_character_id == id) {
				foreach (var tori in m_supportCharaList) {
					if (tori.support_character_id == id) {
						DataUtil.CopyTo(tori, chara);
						return;
					}
				}
			}
		}
	}

	/// <summary>
	/// サポートキャラデータ群を作成
	/// </summary>
	private void CreateSupportCharaDataList()
	{
		// The selected character's ID is captured before the list is replaced so that it can be
		// found again after sorting; it is 0 when nothing is selected.
		int id = 0;
		if (this.CurrentData != null) {
			id = this.CurrentData.support_character_id;
		}
		if (m_supportCharaList != null) {
			m_supportCharaList.Clear();
			m_supportCharaList = null;
		}
		m_supportCharaList = new List<SupportCharacter>();
		foreach (var chara in SingletonBase<Data.UserData>.Instance.ToriList) {
			SupportCharacter data = new SupportCharacter();
			DataUtil.CopyTo(data, chara);
			m_supportCharaList.Add(data);
		}
		// Every rebuild resets the sort to rank descending.
		m_sortOrder = UIDef.SortOrder.Desc;
		m_sortKey = UIDef.SortKey.Rank;
		SortDataList(m_sortOrder, m_sortKey);

		m_curIndex = 0;
		// If the previous ID is gone, the selection falls back to index 0.
		for (int i = 0; i < m_supportCharaList.Count; i++) {
			if (m_supportCharaList[i].support_character_id == id) {
				m_curIndex = i;
				break;
			}
		}
	}

	/// <summary>
	/// サポートキャラデータ群をソート
	/// </summary>
	private void SortDataList(UIDef.SortOrder order, UIDef.SortKey key)
	{
		// When the list is null, nothing changes, the button sprites included.
		if (m_supportCharaList != null) {
			{
				ButtonGet.normalSprite = "i_sort_base";
				ButtonRank.normalSprite = "i_sort_base";
				ButtonLevel.normalSprite = "i_sort_base";
				ButtonHP.normalSprite = "i_sort_base";
				ButtonAttack.normalSprite = "i_sort_base";
				ButtonDefence.normalSprite = "i_sort_base";
				ButtonID.normalSprite = "i_sort_base";
			}

			// The selection is remembered by ID and restored after the sort, since sorting moves
			// indices.
			int id = 0;
			if (this.CurrentData != null) {
				id = this.CurrentData.support_character_id;
			}
			switch (key) {
			case UIDef.SortKey.Get:
				ButtonGet.normalSprite = "i_sort_blue";
				SpriteSortKind.spriteName = "i_sort_nyu";
				m_supportCharaList.Sort(
					delegate(SupportCharacter a, SupportCharacter b) { 
						if (order == UIDef.SortOrder.Asc) {
							// Each comparison returns the difference of the two fields, and Desc
							// swaps the operands; for example, rarity 5 against 3 gives 3 - 5 = -2
							// in Desc, so 5 sorts first.
							return a.created_at - b.created_at;
						} else {
							return b.created_at - a.created_at;
						}
					}
				);
				break;
			case UIDef.SortKey.Rank:
				ButtonRank.normalSprite = "i_sort_blue";
				SpriteSortKind.spriteName = "i_sort_rank";
				m_supportCharaList.Sort(
					delegate(SupportCharacter a, SupportCharacter b) { 
						if (order == UIDef.SortOrder.Asc) {
							return a.BaseData.rarity - b.BaseData.rarity;
						} else {
							return b.BaseData.rarity - a.BaseData.rarity;
						}
					}
				);
				break;
			case UIDef.SortKey.Level:
				ButtonLevel.normalSprite = "i_sort_blue";
				SpriteSortKind.spriteName = "i_sort_level";
				m_supportCharaList.Sort(
					delegate(SupportCharacter a, SupportCharacter b) { 
						if (order == UIDef.SortOrder.Asc) {
							return a.SkillLv - b.SkillLv;
						} else {
							return b.SkillLv - a.SkillLv;
						}
					}
				);
				break;
			case UIDef.SortKey.Health:
				ButtonHP.normalSprite = "i_sort_blue";
				SpriteSortKind.spriteName = "i_sort_power";
				m_supportCharaList.Sort(
					delegate(SupportCharacter a, SupportCharacter b) { 
						if (order == UIDef.SortOrder.Asc) {
							return a.SkillLvData.hp - b.SkillLvData.hp;
						} else {
							return b.SkillLvData.hp - a.SkillLvData.hp;
						}
					}
				);
				break;
			case UIDef.SortKey.Attack:
				ButtonAttack.normalSprite = "i_sort_blue";
				SpriteSortKind.spriteName = "i_sort_atk";
				m_supportCharaList.Sort(
					delegate(SupportCharacter a, SupportCharacter b) { 
						if (order == UIDef.SortOrder.Asc) {
							return a.SkillLvData.attack - b.SkillLvData.attack;
						} else {
							return b.SkillLvData.attack - a.SkillLvData.attack;
						}
					}
				);
				break;
			case UIDef.SortKey.Defence:
				ButtonDefence.normalSprite = "i_sort_blue";
				SpriteSortKind.spriteName = "i_sort_gard";
				m_supportCharaList.Sort(
					delegate(SupportCharacter a, SupportCharacter b) { 
						if (order == UIDef.SortOrder.Asc) {
							return a.SkillLvData.defence - b.SkillLvData.defence;
						} else {
							return b.SkillLvData.defence - a.SkillLvData.defence;
						}
					}
				);
				break;
			case UIDef.SortKey.ID:
				ButtonID.normalSprite = "i_sort_blue";
				SpriteSortKind.spriteName = "i_sort_id";
				m_supportCharaList.Sort(
					delegate(SupportCharacter a, SupportCharacter b) { 
						if (order == UIDef.SortOrder.Asc) {
							return a.support_character_id - b.support_character_id;
						} else {
							return b.support_character_id - a.support_character_id;
						}
					}
				);
				break;
			}
			// Resizes the sprite to its native size after the name change.
			SpriteSortKind.MakePixelPerfect();
			m_curIndex = 0;
			for (int i = 0; i < m_supportCharaList.Count; i++) {
				if (m_supportCharaList[i].support_character_id == id) {
					m_curIndex = i;
					break;
				}
			}
		}
	}

	/// <summary>
	/// ID whose model is loaded. RemoveModel resets it to 0, so SetupModel loads again on the next
	/// enable.
	/// </summary>
	private int m_currentModelSupportCharaID = 0; // 現状チームで表示してるサポートキャラ

	/// <summary>
	/// モデルのセットアップ、表示
	/// </summary>
	private void SetupModel()
	{
		if (this.CurrentData == null) {
			return;
		}
		// Skips reloading when the same character is already shown.
		if (this.CurrentData.support_character_id != m_currentModelSupportCharaID) {
			m_currentModelSupportCharaID = this.CurrentData.support_character_id;
			m_model.Setup(this.CurrentData);
		}
	}
	
	private void RemoveModel()
	{
		m_currentModelSupportCharaID = 0;
		m_model.Destroy();
	}

	private void RefreshDetail()
	{
		m_paramDetail.ToriData = this.CurrentData;
		m_paramDetail.MSGCMD_ImmediateUpdate();
		SetupModel();
	}
	
	/// <summary>
	/// UIリストを再作成
	/// </summary>
	private void RefreshList()
	{
		StopCoroutine( "refreshItemWaitForFrameIn" );
		// Pending deferred refreshes are forgotten before the list is rebuilt.
		refreshItemList.Clear( );

		int num1 = this.m_list.transform.childCount;
		int num2 = this.m_supportCharaList.Count;
		// Loops to the larger of the child count and the data count. With 5 children and 3
		// characters, children 3 and 4 are hidden; with 3 children and 5 characters, ListItem_03
		// and ListItem_04 are created.
		int num = num1 >= num2 ? num1 : num2;
		
		for (int i = 0; i < num; i++) {
			GameObject obj = null;
			if (i < num1) {
				obj = this.m_list.transform.GetChild(i).gameObject;
			} else if (i < num2) {
				obj = NGUITools.AddChild(this.m_list.gameObject, m_listItemPref);
				obj.GetComponent<UIDragScrollView>().scrollView = m_scrollView;
				obj.name = "ListItem_" + i.ToString("D2");
			}
			if (num2 <= i) {
				obj.SetActive(false);
			} else {
				obj.SetActive(true);
				SupportCharacter data = m_supportCharaList[i];
				// The user's selected character is filled in immediately; every other item waits
				// one frame in refreshItemWaitForFrameIn to spread the work.
				if( data.support_character_id != SingletonBase<Data.UserData>.Instance.SelectedToriData.support_character_id )
				{
					refreshItemList.Add(i,obj);
					StartCoroutine( refreshItemWaitForFrameIn( i,obj ));
				}else{
					RefreshListItem(i,obj,data);
				}
			}
		}
		// OnRepositionList is hooked before Reposition so that it can react to the new layout.
		this.m_grid.onReposition = OnRepositionList;
		this.m_grid.Reposition();
		
		m_doUpdateScrollBar = true;
	}
	/// <summary>
	/// 読み込んで、項目更新を一つおきにするため,同一フレームタイミングで秘匿のものがリストに多く存在した場合の負荷低減
	/// </summary>
	/// <returns>The wait for frame in.</returns>
	/// <param name="index">Index.</param>
	/// <param name="objListItem">Object list item.</param>
	private IEnumerator refreshItemWaitForFrameIn( int index,GameObject objListItem) {
		// Waits one frame, then reads the data by index from whichever list is current at that
		// time.
		yield return null;
		SupportCharacter data = m_supportCharaList[index];
		RefreshListItem(index,objListItem,data);
		// Setting the value to null instead of removing the entry marks the item done, so OnEnable
		// skips it.
		refreshItemList[index] = null;
	}
	/// <summary>
	/// UIリストを廃棄
	/// </summary>
	private void DestroyList()
	{
		for (int i = 0; i < this.m_list.transform.childCount; i++) {
			var tran = this.m_list.transform.GetChild(i);
			tran.parent = null;
			GameObject.DestroyImmediate(tran.gameObject);
		}
	}

	/// <summary>
	/// Sets the item's index and its selection from m_curIndex and rewires the touch callback; the
	/// overload below keeps the item's existing Index.
	/// </summary>
	private void RefreshListItem(int index, GameObject item, SupportCharacter data)
	{
		ToriListItem itemCon = item.GetComponent<ToriListItem>();

		itemCon.Index = index;
		itemCon.ToriData = data;
		itemCon.IsSelect = itemCon.Index == m_curIndex;
		itemCon.callback = OnTouchListItem;
		itemCon.MSGCMD_ImmediateUpdate();
	}
	
	private void RefreshListItem(GameObject item, SupportCharacter data)
	{
		ToriListItem itemCon = item.GetComponent<ToriListItem>();
		
		itemCon.ToriData = data;
		itemCon.IsSelect = itemCon.Index == m_curIndex;
		itemCon.callback = OnTouchListItem;
		itemCon.MSGCMD_ImmediateUpdate();
	}

	/// <summary>
	/// チームで一番初めに出撃する把握チーム内ポジション１
	/// </summary>
	/// <returns>The kick off tori data.</returns>
	private SupportCharacter GetKickOffToriData()
	{
		foreach (var data in m_supportCharaList) {
			// Position 1 marks the team's first character; the first match in list order is
			// returned.
			if (data.position == 1) {
				return data;
			}
		}
		return null;
	}

	/// <summary>
	/// 引数１のサポートキャラチームにおける待機中のidと一致するサポートキャラUIを得る
	/// </summary>
	/// <returns>The tori list item object.</returns>
	/// <param name="id">Id.</param>
	private GameObject GetToriListItemObject(int id)
	{
		for (int i = 0; i < m_list.transform.childCount; i++) {
			ToriListItem item = m_list.transform.GetChild(i).GetComponent<ToriListItem>();
			if (item != null && item.ToriData != null && item.ToriData.support_character_id == id) {
				return item.gameObject;
			}
		}
		return null;
	}
	
	private void OnRepositionList()
	{
		m_scrollView.InvalidateBounds();
		// Runs once after MSGCMD_InitSetup; the flag is cleared on the first reposition.
		if (m_isScrollToSelect) {
			m_isScrollToSelect = false;
			SupportCharacter chara = GetKickOffToriData();
			if (chara != null) {
			}
		}
	}

	/// <summary>
	/// Finds the list item for the ID and jumps straight to its local position; nothing happens
	/// when no item has that ID.
	/// </summary>
	public void TargetScrollFromTo(int id, float time)
	{
		GameObject item = GetToriListItemObject(id);
		if (item != null) {
			TargetScrollFromTo(Vector3.zero, item.transform.localPosition, 0f);
		}
	}

	public void TargetScrollFromTo(Vector3 from, Vector3 to, float time)
	{
		Bounds bounds = m_scrollView.bounds;
		Vector3 center = bounds.center;
		// スクロールほんとやだ
		float w = center.x + m_scrollView.bounds.extents.x - (m_scrollView.panel.baseClipRegion.z * 0.5f);
		from.x /= w;
		from.x = Mathf.Abs(from.x);
		// When the content is narrower than the clip region there is nothing to scroll, so the
		// target equals the start.
		if (m_scrollView.bounds.extents.x * 2 < m_scrollView.panel.baseClipRegion.z) {
			to.x = from.x;
		} else {
			to.x /= w;
			to.x = Mathf.Abs(to.x);
			to.x = Mathf.Clamp(to.x, 0.0f, 1f);
		}
		
		// A running tween of this name is stopped first so that two scrolls never compete; a time
		// of zero or less jumps directly.
		iTween.StopByName(gameObject, "TargetScroll");
		if (time <= 0) {
			UpdateTargetScroll(to);
		} else {
			iTween.ValueTo(gameObject, iTween.Hash(
				"from", from,
				"to", to,
				"time", time,
				"onupdate", "UpdateTargetScroll",
				"oncomplete", "FinishedTargetScroll",
				"name", "TargetScroll"
			));
		}
	}

	private void UpdateTargetScroll(Vector3 value)
	{
		// Scrolls horizontally only; the vertical drag amount is fixed at 0.
		m_scrollView.SetDragAmount(value.x, 0f, false);
		m_scrollView.UpdateScrollbars();
	}

	private void FinishedTargetScroll()
	{
	}

	private SupportCharacter GetToriByIndex(int index)
	{
		// Returns null only when the list is missing; an out-of-range index throws.
		if (m_supportCharaList == null) {
			return null;
		}
		return m_supportCharaList[index];
	}
	
	/// <summary>
	/// ポップアップフック  サポートキャラ表示用
	/// </summary>
	private void ShowToriPopup(SupportCharacter tori, ToriListItem selectedItem)
	{
		// Compares the touched character (MyId) with the user's selected character (AnotherId).
		ToriComparePopupParam param = PopupManager.Instance.GetParam<ToriComparePopupParam>();
		param.IsMaskEnebled = false;
		param.MyId = tori.support_character_id;
		param.AnotherId = SingletonBase<Data.UserData>.Instance.SelectedToriData.support_character_id;
		// The selection is committed here: the item is marked selected, m_curIndex is updated, and
		// the detail panel and model are refreshed before the popup is hidden.
		param.CallbackSelectButton = () => {
			selectedItem.IsSelect = true;
			m_curIndex = selectedItem.Index;
			RefreshDetail();
			PopupManager.Instance.Hide();
			StartCoroutine(WaitForComparizonPopEnd());
		};
		param.CallbackCloseButton = () => {
			PopupManager.Instance.Hide();
		};
		param.CallbackShukumeiBonusButton = () => {
			this.OnTouchPopupShukumei( selectedItem.Index );
		};
		// ポップアップを表示
		PopupManager.Instance.Show<ToriComparePopup>(param, false);
	}

	/// <summary>
	/// ポップアップが閉じるのを待ってオンタッチをつられる
	/// </summary>
	/// <returns>The comparizon pop end.</returns>
	private IEnumerator WaitForComparizonPopEnd()
	{
		// Checks each frame until the popup manager's transition ends, then fires the setting
		// callback for the new selection.
		while (PopupManager.Instance.IsTranslating()) {
			yield return null;
		}
		
		OnTouchToriSetting();
	}
}
