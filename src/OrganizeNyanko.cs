/*
 * Builds a scrollable, sortable list of the user's characters, with a detail panel and a 3D model
 * for the selected entry. CreateMainCharaDataList copies entries from UserData.NyankoList into
 * m_mainCharaList, filtered by mode. SortDataList orders that list and keeps the selected
 * character selected. RefreshList binds list children to entries, and RefreshDetail pushes
 * CurrentData into the two parameter panels and the model. m_curIndex is the shared selection
 * state: it indexes both m_mainCharaList and m_list's children. Taps on items and buttons leave
 * through the Callback properties, which receive CurrentData.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Data;

public class OrganizeNyanko : UIParameterComponentBase
{
	private const int prefabWidth = 100;
	private const float waitTime = 0.5f;

	#region window1
	/// <summary>
	/// SortDataList resets all nine buttons to the base sprite and then highlights only the one for
	/// the active key.
	/// </summary>
	public UIButton ButtonGet;
	public UIButton ButtonRank;
	public UIButton ButtonLevel;
	public UIButton ButtonElement;
	public UIButton ButtonAttack;
	public UIButton ButtonDefence;
	public UIButton ButtonHealth;
	public UIButton ButtonID;
	public UIButton ButtonLuck;
	#endregion
	/// <summary>
	/// Shows the icon of the active sort key and is resized with MakePixelPerfect after each
	/// change.
	/// </summary>
	public UISprite SpriteSortKind;

	[SerializeField]
	private eMode m_mode;
	[SerializeField]
	private GameObject m_listItemPref;
	[SerializeField]
	private UIScrollView m_scrollView;
	[SerializeField]
	private GameObject m_list;
	[SerializeField]
	private UIGrid m_grid;
	[SerializeField]
	private NyankoParamItem m_paramDetail;
	[SerializeField]
	private NyankoParamItem m_paramDetailStar;
	[SerializeField]
	private GameObject m_objModelNode;
	[SerializeField]
	private GameObject m_objDetailButton;
	[SerializeField]
	private GameObject m_objReinforceButton;
	[SerializeField]
	private GameObject m_objSkillReinforceButton;

	#region public
	/// <summary>
	/// Normal and Reinforge list the whole roster. CastleSet lists every character except the
	/// territory holder, who is inserted at index 0. CastleReset lists only the holder.
	/// </summary>
	public enum eMode {
		Normal,
		Reinforge,
		CastleSet,
		CastleReset,
	}
	/// <summary>
	/// Its main_character marks the holder checked by IsThisTerritoryCastellan, so it must be set
	/// before the list is built for the castle modes to filter correctly.
	/// </summary>
	public Network.Api.DataModel.Territory TerritoryData { get; set; }
	/// <summary>
	/// Each callback is optional; a null callback is skipped, and a callback receives CurrentData
	/// only when that is non-null.
	/// </summary>
	public System.Action<Network.Api.DataModel.MainCharacter> CallbackOnTouchIcon { get; set; }
	public System.Action<Network.Api.DataModel.MainCharacter> CallbackOnTouchDetail { get; set; }
	public System.Action<Network.Api.DataModel.MainCharacter> CallbackOnTouchReinforce { get; set; }
	public System.Action<Network.Api.DataModel.MainCharacter> CallbackOnTouchSkillReinforce { get; set; }
	public System.Action<Network.Api.DataModel.MainCharacter> CallbackOnTouchSetting { get; set; }
	public System.Action<Network.Api.DataModel.MainCharacter> CallbackOnTouchRemoveCastle { get; set; }

	// model node
	public GameObject ModelNode
	{
		// Before Awake creates m_uiModel the node is only stored, and Awake applies it; afterwards
		// the setter also forwards it to the model.
		set
		{
			m_objModelNode = value;
			if (m_uiModel != null) {
				m_uiModel.SetNode(m_objModelNode);
			}
		}

		get
		{
			return m_objModelNode;
		}
	}

	/// <summary>
	/// Null while the list is unbuilt or when m_curIndex reaches past its end.
	/// </summary>
	public Network.Api.DataModel.MainCharacter CurrentData { get { return GetNekoByIndex(m_curIndex); } }
	private Network.Api.DataModel.MainCharacter GetNekoByIndex(int index){
		if( m_mainCharaList == null || m_mainCharaList.Count <= index ){
			return null;
		}
		return m_mainCharaList[index];
	}

	/// <summary>
	/// Only toggles child objects found by fixed paths, and FindChild returning null makes the call
	/// throw. The list is not refiltered until CreateMainCharaDataList runs again, and the
	/// colliders disabled in Awake are not touched.
	/// </summary>
	public void ChangeMode( eMode mode ){
		m_mode = mode;
		if( m_mode == eMode.CastleSet ){
			transform.FindChild("detail_window/label/btn_i_zoom").gameObject.SetActive(false);
			transform.FindChild("detail_window/window1/btn_i_kakunin").gameObject.SetActive(false);
			transform.FindChild("detail_window/window2/btn_i_kakunin").gameObject.SetActive(false);
		} else if( m_mode == eMode.CastleReset ) {
			transform.FindChild("detail_window/btn_nyan_shutsujin").gameObject.SetActive(false);
			transform.FindChild("detail_window/label/btn_i_zoom").gameObject.SetActive(false);
			transform.FindChild("detail_window/window1/btn_i_kakunin").gameObject.SetActive(false);
			transform.FindChild("detail_window/window2/btn_i_kakunin").gameObject.SetActive(false);
		} else if( m_mode == eMode.Reinforge ) {
			transform.FindChild("Caption/Henkou").gameObject.SetActive(false);
			transform.FindChild("Caption/Kyouka").gameObject.SetActive(true);
			transform.FindChild("detail_window/btn_nyan_kyouka_kakunin").gameObject.SetActive(true);
			transform.FindChild("detail_window/btn_nyan_skill_kakunin").gameObject.SetActive(true);
		} else if( m_mode == eMode.Normal ) {
			transform.FindChild("Caption/Henkou").gameObject.SetActive(true);
			transform.FindChild("Caption/Kyouka").gameObject.SetActive(false);
		}
	}
	/// <summary>
	/// Linear scan that returns the first entry with the ID. Entries whose BaseData is null are
	/// skipped and never found. The list must already exist.
	/// </summary>
	public Network.Api.DataModel.MainCharacter GetNyankoDataByID(int id)
	{
		foreach (var c in m_mainCharaList)
		{
			if (c.BaseData == null)
			{
				continue;
			}
			if (id == c.main_character_id)
			{
				return c;
			}
		}
		return null;
	}
	#endregion
	private MenuModelNyanko m_uiModel;
	/// <summary>
	/// The starting sort is by rank, descending.
	/// </summary>
	private UIDef.SortOrder m_sortOrder = UIDef.SortOrder.Desc;
	private UIDef.SortKey m_sortKey = UIDef.SortKey.Rank;
	private bool m_isScrollToSelect;
	private int m_curIndex;
	/// <summary>
	/// Holds copies made with DataUtil.CopyTo, so sorting and inserting here leave
	/// UserData.NyankoList untouched. UpdateMainCharaData pulls fresh values back in.
	/// </summary>
	private List<Network.Api.DataModel.MainCharacter> m_mainCharaList;
	public static bool isLoading;

	/// <summary>
	/// Set by RefreshList and consumed by the next Update, so the scrollbars are recomputed a frame
	/// after the grid repositions.
	/// </summary>
	private bool m_doUpdateScrollBar;

	/// <summary>
	/// ID of the character the model currently shows; 0 means none. RemoveModel resets it so the
	/// next SetupModel rebuilds the model.
	/// </summary>
	private int m_currentModelMainCharaID;

	#region Unity lifecycle
	void Awake()
	{
		// A missing reference is only logged, and setup continues.
		if (m_listItemPref == null ||
			m_scrollView == null ||
			m_list == null ||
			m_grid == null ||
			m_paramDetail == null ||
			m_paramDetailStar == null)
		{
			Debug.LogError("There is not a necessary object.");
		}
		m_curIndex = 0;
		m_uiModel = MenuModel.CreateUIModel<MenuModelNyanko>();
		m_uiModel.SetNode(m_objModelNode);
		m_uiModel.SetMotion(MenuModelNyanko.MenuMotion.MenuWait);

		// In the castle modes the detail, reinforce and skill buttons lose their colliders and so
		// ignore taps. The mode is checked only here at Awake time.
		if( m_mode == eMode.CastleSet || m_mode == eMode.CastleReset ){
			List<GameObject> list = new List<GameObject>();
			list.Add(m_objDetailButton);
			list.Add(m_objReinforceButton);
			list.Add(m_objSkillReinforceButton);
			foreach( GameObject objInfo in list ){
				if( objInfo != null ){
					BoxCollider colInfo = objInfo.GetComponent<BoxCollider>();
					if( colInfo != null ){
						colInfo.enabled = false;
					}
				}
			}
			list.Clear();
			list = null;
		}
	}

	// Use this for initialization
	void Start()
	{
		// Unity runs OnEnable before Start, so the first OnEnable finds no list and SetupModel
		// returns early. The list is built here.
		MSGCMD_InitSetup();
	}

	void Update()
	{
		if (m_scrollView != null && m_doUpdateScrollBar) {
			m_doUpdateScrollBar = false;
			m_scrollView.UpdateScrollbars(true);
		}
	}

	void OnEnable(){
		// Non-null entries are items whose one-frame-deferred bind had not run yet. Coroutines
		// stop when the object is deactivated, so these are restarted.
		foreach( KeyValuePair<int,GameObject> info in refreshItemList ){
			if( info.Value != null ){
				StartCoroutine( refreshItemWaitForFrameIn( info.Key, info.Value ) );
			}
		}

		m_paramDetail.MSGCMD_ImmediateUpdate();
		m_paramDetailStar.MSGCMD_ImmediateUpdate();

		SetupModel();
	}

	void OnDisable()
	{
		// Also clears the displayed ID, so re-enabling rebuilds the model.
		RemoveModel();
	}

	// Use this for desctructor
	void OnDestroy()
	{
		MenuModel.DestroyUIModel(m_uiModel);
	}
	#endregion

	#region Call from FSM states only.
	public void MSGCMD_InitSetup()
	{
		// Only OnRepositionList reads and clears this flag.
		m_isScrollToSelect = true;
		// In Normal and Reinforge this call already sorts and calls RefreshList; the second
		// RefreshList binds the items using the restored m_curIndex.
		CreateMainCharaDataList();
		RefreshList();
		m_scrollView.ResetPosition();
		if ( ( m_mode == eMode.Normal || m_mode == eMode.Reinforge ) ) {
			// Moves the highlight to the first entry with position 1, if there is one; otherwise
			// the index restored by ID stays.
			setKickoffNyanko();
		} else {
			m_curIndex = 0;
			// Selects index 0, which in CastleSet is the holder when the territory has one. At
			// least one list child must exist.
			m_list.transform.GetChild(m_curIndex).GetComponent<NyankoListItem>().IsSelect = true;
		}

		RefreshDetail();
	}
	#endregion

	#region Call from UI only.
	// 取得順
	public void OnTouchSortGet()
	{
		OnSort(UIDef.SortKey.Get);
	}
	// レア度順
	public void OnTouchSortRank()
	{
		OnSort(UIDef.SortKey.Rank);
	}
	// レベル順
	public void OnTouchSortLevel()
	{
		OnSort(UIDef.SortKey.Level);
	}
	// 属性順
	public void OnTouchSortElement()
	{
		OnSort(UIDef.SortKey.Element);
	}
	// 攻撃順
	public void OnTouchSortAttack()
	{
		OnSort(UIDef.SortKey.Attack);
	}
	// 防御順
	public void OnTouchSortDefence()
	{
		OnSort(UIDef.SortKey.Defence);
	}
	// 体力順
	public void OnTouchSortHealth()
	{
		OnSort(UIDef.SortKey.Health);
	}
	// ID順
	public void OnTouchSortID()
	{
		OnSort(UIDef.SortKey.ID);
	}
	// 運順
	public void OnTouchSortLuck()
	{
		OnSort(UIDef.SortKey.Luck);
	}

	private void OnSort(UIDef.SortKey sortKey)
	{
		// A new key always starts descending, and tapping the same key again flips the order. For
		// example: Rank desc, then Rank gives asc, then Rank gives desc, and Level then gives
		// desc.
		if (m_sortKey != sortKey)
		{
			m_sortOrder = UIDef.SortOrder.Desc;
		}
		else
		{
			if (m_sortOrder == UIDef.SortOrder.Desc)
			{
				m_sortOrder = UIDef.SortOrder.Asc;
			}
			else
			{
				m_sortOrder = UIDef.SortOrder.Desc;
			}
		}
		m_sortKey = sortKey;
		if ( ( m_mode == eMode.Normal || m_mode == eMode.Reinforge ) )
		{
			SortDataList(m_sortOrder, m_sortKey);
			RefreshList();
		}
		else
		{
			// Pins the holder at the top. Index 0 is removed, the rest is sorted, and a fresh copy
			// of TerritoryData.main_character is put back at 0. m_curIndex is shifted so
			// SortDataList follows the same entry. For example, with [C,A,B] and cur=2 (B):
			// removal gives [A,B] and cur=1; the sort gives [B,A] and cur=0; the insert gives
			// [C,B,A] and cur=1.
			if( TerritoryData != null && TerritoryData.main_character != null ) {
				bool isFirst = ( m_curIndex == 0 );
				m_mainCharaList.RemoveAt(0);
				if( !isFirst ){
					m_curIndex --;
				}
				SortDataList(m_sortOrder, m_sortKey);
				Network.Api.DataModel.MainCharacter newData = new Network.Api.DataModel.MainCharacter();
				DataUtil.CopyTo(newData, TerritoryData.main_character);
				m_mainCharaList.Insert(0, newData);
				if( isFirst ){
					m_curIndex = 0;
				} else {
					m_curIndex ++;
				}
			} else {
				SortDataList(m_sortOrder, m_sortKey);
			}
			RefreshList();
		}
	}

	private void SortDataList(UIDef.SortOrder order, UIDef.SortKey key)
	{
		if (m_mainCharaList != null)
		{
			ButtonGet.normalSprite = "i_sort_base";
			ButtonRank.normalSprite = "i_sort_base";
			ButtonLevel.normalSprite = "i_sort_base";
			ButtonElement.normalSprite = "i_sort_base";
			ButtonAttack.normalSprite = "i_sort_base";
			ButtonDefence.normalSprite = "i_sort_base";
			ButtonHealth.normalSprite = "i_sort_base";
			ButtonID.normalSprite = "i_sort_base";
			ButtonLuck.normalSprite = "i_sort_base";

			// The selected ID is captured before sorting, and the loop at the end restores
			// m_curIndex to that ID's new position, or to 0 if it is absent.
			int targetId = 0;

			if( CurrentData != null ){
				targetId = CurrentData.main_character_id;
			}

			switch (key)
			{
				case UIDef.SortKey.Get :
					ButtonGet.normalSprite = "i_sort_blue";
					SpriteSortKind.spriteName = "i_sort_nyu";
					// Every comparator except Luck breaks ties on main_character_id in the same
					// direction, so equal keys get a fixed order. For example, with Level desc,
					// two Lv 10 entries with ids 5 and 7 give 7-5 = 2, which puts id 7 first.
					m_mainCharaList.Sort((Network.Api.DataModel.MainCharacter a, Network.Api.DataModel.MainCharacter b) => { return (a.created_at == b.created_at) ? ((order == UIDef.SortOrder.Desc) ? b.main_character_id - a.main_character_id: a.main_character_id - b.main_character_id) : ((order == UIDef.SortOrder.Desc) ? b.created_at - a.created_at : a.created_at - b.created_at); } );
					break;
				case UIDef.SortKey.Rank :
					ButtonRank.normalSprite = "i_sort_blue";
					SpriteSortKind.spriteName = "i_sort_rank";
					// Rank and Element read BaseData, while Attack, Defence and Health read
					// LvData, so those must be non-null for every entry.
					m_mainCharaList.Sort((Network.Api.DataModel.MainCharacter a, Network.Api.DataModel.MainCharacter b) => { return (a.BaseData.initial_evolve == b.BaseData.initial_evolve) ? ((order == UIDef.SortOrder.Desc) ? b.main_character_id - a.main_character_id : a.main_character_id - b.main_character_id) : ((order == UIDef.SortOrder.Desc) ? b.BaseData.initial_evolve - a.BaseData.initial_evolve : a.BaseData.initial_evolve - b.BaseData.initial_evolve); } );
					break;
				case UIDef.SortKey.Level :
					ButtonLevel.normalSprite = "i_sort_blue";
					SpriteSortKind.spriteName = "i_sort_level";
					m_mainCharaList.Sort((Network.Api.DataModel.MainCharacter a, Network.Api.DataModel.MainCharacter b) => { return (a.Lv == b.Lv) ? ((order == UIDef.SortOrder.Desc) ? b.main_character_id - a.main_character_id : a.main_character_id - b.main_character_id) : ((order == UIDef.SortOrder.Desc) ? b.Lv - a.Lv : a.Lv - b.Lv); } );
					break;
				case UIDef.SortKey.Element :
					ButtonElement.normalSprite = "i_sort_blue";
					SpriteSortKind.spriteName = "i_sort_zok";
					m_mainCharaList.Sort((Network.Api.DataModel.MainCharacter a, Network.Api.DataModel.MainCharacter b) => { return (a.BaseData.element == b.BaseData.element) ? ((order == UIDef.SortOrder.Desc) ? b.main_character_id - a.main_character_id : a.main_character_id - b.main_character_id) : ((order == UIDef.SortOrder.Desc) ? b.BaseData.element - a.BaseData.element : a.BaseData.element - b.BaseData.element ); } );
					break;
				case UIDef.SortKey.Attack :
					ButtonAttack.normalSprite = "i_sort_blue";
					SpriteSortKind.spriteName = "i_sort_atk";
					m_mainCharaList.Sort((Network.Api.DataModel.MainCharacter a, Network.Api.DataModel.MainCharacter b) => { return (a.LvData.attack == b.LvData.attack) ? ((order == UIDef.SortOrder.Desc) ? b.main_character_id - a.main_character_id : a.main_character_id - b.main_character_id) : ((order == UIDef.SortOrder.Desc) ? b.LvData.attack - a.LvData.attack : a.LvData.attack - b.LvData.attack); } );
					break;
				case UIDef.SortKey.Defence :
					ButtonDefence.normalSprite = "i_sort_blue";
					SpriteSortKind.spriteName = "i_sort_gard";
					m_mainCharaList.Sort((Network.Api.DataModel.MainCharacter a, Network.Api.DataModel.MainCharacter b) => { return (a.LvData.defence == b.LvData.defence) ? ((order == UIDef.SortOrder.Desc) ? b.main_character_id - a.main_character_id : a.main_character_id - b.main_character_id) : ((order == UIDef.SortOrder.Desc) ? b.LvData.defence - a.LvData.defence : a.LvData.defence - b.LvData.defence); } );
					break;
				case UIDef.SortKey.Health :
					ButtonHealth.normalSprite = "i_sort_blue";
					SpriteSortKind.spriteName = "i_sort_power";
					m_mainCharaList.Sort((Network.Api.DataModel.MainCharacter a, Network.Api.DataModel.MainCharacter b) => { return (a.LvData.hp == b.LvData.hp) ? ((order == UIDef.SortOrder.Desc) ? b.main_character_id - a.main_character_id : a.main_character_id - b.main_character_id) : ((order == UIDef.SortOrder.Desc) ? b.LvData.hp - a.LvData.hp : a.LvData.hp - b.LvData.hp); } );
					break;
				case UIDef.SortKey.ID :
					ButtonID.normalSprite = "i_sort_blue";
					SpriteSortKind.spriteName = "i_sort_id";
					m_mainCharaList.Sort((Network.Api.DataModel.MainCharacter a, Network.Api.DataModel.MainCharacter b) => { return (order == UIDef.SortOrder.Desc) ? b.main_character_id - a.main_character_id : a.main_character_id - b.main_character_id; } );
					break;
				case UIDef.SortKey.Luck :
					ButtonLuck.normalSprite = "i_sort_blue";
					SpriteSortKind.spriteName = "i_sort_lack";
					// No tiebreak here, so entries with equal luck may come out in any order,
					// since List.Sort is not stable.
					m_mainCharaList.Sort((Network.Api.DataModel.MainCharacter a, Network.Api.DataModel.MainCharacter b) => { return (order == UIDef.SortOrder.Desc) ? b.luck - a.luck : a.luck - b.luck; } );
					break;
			}
			SpriteSortKind.MakePixelPerfect();

			m_curIndex = 0;
			for( int i = 0; i < m_mainCharaList.Count; i ++ ){
				if( m_mainCharaList[i].main_character_id == targetId ){
					m_curIndex = i;
					break;
				}
			}
		}
	}
	public void MSGCMD_Refresh(int id)
	{
		// Copies the UserData values into the existing local object in place, so list position and
		// m_curIndex are unchanged and no re-sort happens.
		UpdateMainCharaData(id);
		GameObject objListItem = GetNyankoListItemObject(id);

		Network.Api.DataModel.MainCharacter mainChara = GetNyankoDataByID(id);

		// The two-argument overload keeps the item's Index and IsReleaseLord as they were. The
		// item and the data must both be found for this ID.
		RefreshListItem( objListItem, mainChara );
		if(CurrentData != null && CurrentData.main_character_id == id)
		{
			RefreshDetail();
		}
	}
	public void MSGCMD_RefreshAll()
	{
		// Selection is kept by ID in Normal and Reinforge, and reset to 0 in the castle modes.
		CreateMainCharaDataList();
		RefreshList();
		RefreshDetail();
	}

	/// <summary>
	/// All four button handlers do nothing without a selection or a callback.
	/// </summary>
	public void OnTouchNyankoDetail()
	{
		if (CurrentData == null)
		{
			return;
		}
		if (CallbackOnTouchDetail != null)
		{
			CallbackOnTouchDetail(CurrentData);
		}
	}

	public void OnTouchNyankoKyouka()
	{
		if (CurrentData == null)
		{
			return;
		}
		if (CallbackOnTouchReinforce != null)
		{
			CallbackOnTouchReinforce(CurrentData);
		}
	}

	public void OnTouchNyankoSkillKyouka()
	{
		if (CurrentData == null)
		{
			return;
		}
		if (CallbackOnTouchSkillReinforce != null)
		{
			CallbackOnTouchSkillReinforce(CurrentData);
		}
	}

	public void OnTouchNyankoSetting()
	{
		if (CurrentData == null)
		{
			return;
		}
		if (CallbackOnTouchSetting != null)
		{
			CallbackOnTouchSetting(CurrentData);
		}
	}

	private void OnTouchListItem( NyankoListItem item )
	{
		if( item == null ){
			return;
		}
		if( ( m_mode == eMode.CastleSet || m_mode == eMode.CastleReset ) ){
			// Tapping the holder's entry in a castle mode selects it and fires the remove callback
			// even when it is already selected. The item highlights are not changed.
			if (IsThisTerritoryCastellan(GetNyankoDataByID(item.NekoID)))
			{
				m_curIndex = item.Index;
				if( CallbackOnTouchRemoveCastle != null ){
					CallbackOnTouchRemoveCastle(CurrentData);
				}
				return;
			}
		}

		if ((m_mode == eMode.Normal))
		{
			if (m_curIndex != item.Index)
			{
				// The old highlight is cleared through the child at m_curIndex, which relies on
				// child order matching list order.
				if (0 <= m_curIndex && 0 < m_list.transform.childCount)
				{
					Transform uiItem = m_list.transform.GetChild(m_curIndex);
					NyankoListItem item2 = uiItem.GetComponent<NyankoListItem>();
					item2.IsSelect = false;
				}
				m_curIndex = item.Index;
				item.IsSelect = true;

				// The detail panel is not refreshed here; only the popup's select button does
				// that, so closing the popup leaves the detail unchanged.
				ShowPopup(GetNekoByIndex(item.Index),item);

				if (CallbackOnTouchIcon != null)
				{
					CallbackOnTouchIcon(CurrentData);
				}
			}
		}
		else
		{
			if (m_curIndex != item.Index)
			{
				if (0 <= m_curIndex && 0 < m_list.transform.childCount)
				{
					Transform uiItem = m_list.transform.GetChild(m_curIndex);
					NyankoListItem item2 = uiItem.GetComponent<NyankoListItem>();
					item2.IsSelect = false;
				}
				item.IsSelect = true;
				m_curIndex = item.Index;
				RefreshDetail();

				if (CallbackOnTouchIcon != null)
				{
					CallbackOnTouchIcon(CurrentData);
				}
			}
		}
	}

	void ShowPopup(Network.Api.DataModel.MainCharacter neko,NyankoListItem selectedItem){
		// Compares the tapped character with UserData's SelectedNyankoData, which must be
		// non-null.
		NekoComparePopupParam popupInfo = PopupManager.Instance.GetParam<NekoComparePopupParam>();
		popupInfo.IsMaskEnebled = false;
		popupInfo.MyId = neko.main_character_id;
		popupInfo.AnotherId = UserData.Instance.SelectedNyankoData.main_character_id;
		// The select and Jousyu buttons share this handler. It commits the detail and hides the
		// popup, and the setting callback follows once the hide transition ends.
		popupInfo.CallbackSelectButton = ()=>{
			m_curIndex = selectedItem.Index;
			RefreshDetail();
			PopupManager.Instance.Hide();
			StartCoroutine(WaitForComparizonPopEnd());
		};

		popupInfo.CallbackJousyuButton = popupInfo.CallbackSelectButton;
		// Closing moves the highlight back to the position-1 entry. If there is none, the tapped
		// item stays highlighted.
		popupInfo.CallbackCloseButton = ()=>{
			setKickoffNyanko();
			PopupManager.Instance.Hide();
		};
		PopupManager.Instance.Show<NekoComparePopup>(popupInfo, false);
	}

	private void setKickoffNyanko()
	{
		var kickoffMainChara = GetKickOffNyankoData();
		if( kickoffMainChara != null ){
			int kickoffIndex = m_mainCharaList.IndexOf( kickoffMainChara );
			// Nothing changes when no entry has position 1 or its index has no list child.
			if( 0 <= kickoffIndex && kickoffIndex < m_list.transform.childCount ){
				if( 0 <= m_curIndex && 0 < m_list.transform.childCount ){
					NyankoListItem item2 = m_list.transform.GetChild(m_curIndex).GetComponent<NyankoListItem>();
					item2.IsSelect = false;
				}
				m_curIndex = kickoffIndex;
				if( 0 <= m_curIndex && 0 < m_list.transform.childCount ){
					NyankoListItem item2 = m_list.transform.GetChild(m_curIndex).GetComponent<NyankoListItem>();
					item2.IsSelect = true;
				}
			}
		}
	}

	private IEnumerator WaitForComparizonPopEnd()
	{
		// Polls each frame so OnTouchNyankoSetting fires only after the popup has finished
		// transitioning.
		while(PopupManager.Instance.IsTranslating())
		{
			yield return null;
		}
		OnTouchNyankoSetting();
	}
	#endregion

	#region private
	private void UpdateMainCharaData(int id)
	{
		if (m_mainCharaList == null)
		{
			return;
		}
		UserData userData = UserData.Instance;
		// Returns silently when either UserData or the local list lacks the ID.
		Network.Api.DataModel.MainCharacter mainCharaFromUserData =
			userData.NyankoList.FirstOrDefault(neko => neko.main_character_id == id);

		if (mainCharaFromUserData == null)
		{
			return;
		}

		Network.Api.DataModel.MainCharacter mainCharaOnlocal =
			m_mainCharaList.FirstOrDefault(neko => neko.main_character_id == id);

		if (mainCharaOnlocal == null)
		{
			return;
		}

		DataUtil.CopyTo(mainCharaOnlocal, mainCharaFromUserData);
	}

	private void CreateMainCharaDataList()
	{
		// The selected ID is read from the old list before it is discarded.
		int targetId = 0;
		if( CurrentData != null ){
			targetId = CurrentData.main_character_id;
		}

		if (m_mainCharaList != null)
		{
			m_mainCharaList.Clear();
			m_mainCharaList = null;
		}
		m_mainCharaList = new List<Network.Api.DataModel.MainCharacter>();
		if ((m_mode == eMode.Normal || m_mode == eMode.Reinforge) )
		{
			foreach (var v in SingletonBase<UserData>.Instance.NyankoList)
			{
				Network.Api.DataModel.MainCharacter copyData = new Network.Api.DataModel.MainCharacter();
				DataUtil.CopyTo(copyData, v);
				m_mainCharaList.Add(copyData);
			}
			SortDataList(m_sortOrder, m_sortKey);
			RefreshList();
			// SortDataList above read CurrentData from the fresh, unsorted list at the old index,
			// which may be a different character, so the ID captured earlier is searched again
			// here.
			m_curIndex = 0;
			for( int i = 0; i < m_mainCharaList.Count; i ++ ){
				if (m_mainCharaList[i].main_character_id == targetId)
				{
					m_curIndex = i;
					break;
				}
			}
		}
		else if ( m_mode == eMode.CastleSet )
		{
			foreach (var v in SingletonBase<UserData>.Instance.NyankoList)
			{
				// The holder is left out and re-added at index 0 after sorting, so it is never
				// sorted with the rest.
				if (IsThisTerritoryCastellan(v))
				{
					continue;
				}
				Network.Api.DataModel.MainCharacter copyData = new Network.Api.DataModel.MainCharacter();
				DataUtil.CopyTo(copyData, v);
				m_mainCharaList.Add(copyData);
			}
			SortDataList(m_sortOrder, m_sortKey);
			if( TerritoryData != null && TerritoryData.main_character != null ) {
				Network.Api.DataModel.MainCharacter newData = new Network.Api.DataModel.MainCharacter();
				DataUtil.CopyTo(newData, TerritoryData.main_character);
				m_mainCharaList.Insert(0, newData);
			}
			m_curIndex = 0;
		}
		else if ( m_mode == eMode.CastleReset )
		{
			// Only the holder is copied, and this list is not sorted here.
			foreach (var v in SingletonBase<UserData>.Instance.NyankoList)
			{
				if (IsThisTerritoryCastellan(v))
				{
					Network.Api.DataModel.MainCharacter copyData = new Network.Api.DataModel.MainCharacter();
					DataUtil.CopyTo(copyData, v);
					m_mainCharaList.Add(copyData);
				}
			}
			m_curIndex = 0;
		}
	}
	private void SetupModel()
	{
		if( CurrentData == null ){
			return;
		}
		// The model is rebuilt only when the selected ID differs from the one shown, so repeated
		// RefreshDetail calls reuse it.
		if (CurrentData.main_character_id != m_currentModelMainCharaID)
		{
			m_currentModelMainCharaID = CurrentData.main_character_id;
			m_uiModel.Setup(CurrentData);
		}
	}

	private void RemoveModel()
	{
		m_currentModelMainCharaID = 0;
		m_uiModel.Destroy();
	}
	/// <summary>
	/// ネコの詳細部のパラメータを更新する
	/// </summary>
	private void RefreshDetail()
	{
		m_paramDetail.SetNyankoData(CurrentData);
		m_paramDetail.MSGCMD_ImmediateUpdate();
		m_paramDetailStar.SetNyankoData(CurrentData);
		m_paramDetailStar.MSGCMD_ImmediateUpdate();
		
		// This keeps the 3D model following the selection.
		SetupModel();
	}

	/// <summary>
	/// Maps list index to an item whose bind is deferred a frame. A value becomes null once the
	/// bind has run; OnEnable restarts the others.
	/// </summary>
	private Dictionary<int,GameObject> refreshItemList = new Dictionary<int, GameObject>();

	private void RefreshList()
	{
		StopCoroutine("refreshItemWaitForFrameIn");
		refreshItemList.Clear();

		int beforeCount = m_list.transform.childCount;
		int currentCount = m_mainCharaList.Count;
		// Loops over the larger of the child count and the entry count. For example, with 5
		// children and 3 entries, items 0-2 are reused and 3-4 hidden. With 3 children and 5
		// entries, items 3-4 are created and named ListItem_03 and ListItem_04. Items are never
		// destroyed here, only hidden.
		int listPrefabcount = (beforeCount >= currentCount) ? beforeCount : currentCount;
		for (int i = 0; i < listPrefabcount; i++)
		{
			GameObject itemObj = null;
			if (i < beforeCount)
			{
				itemObj = m_list.transform.GetChild(i).gameObject;
			}
			else if (i < currentCount)
			{
				itemObj = NGUITools.AddChild(m_list.gameObject, m_listItemPref);
				UIUtil.SetLayer(m_list.gameObject.layer, itemObj.transform);
				itemObj.GetComponent<UIDragScrollView>().scrollView = m_scrollView;
				itemObj.name = "ListItem_" + i.ToString("D2");
			}

			if (currentCount <= i)
			{
				itemObj.SetActive(false);
			}
			else
			{
				itemObj.SetActive(true);
				Network.Api.DataModel.MainCharacter mainChara = m_mainCharaList[i];

				// Only UserData's selected character is bound at once; all other items are bound
				// by a coroutine one frame later.
				if( SingletonBase<UserData>.Instance.SelectedNyankoData.main_character_id == mainChara.main_character_id ){
					bool isCastellan = ((m_mode == eMode.CastleSet || m_mode == eMode.CastleReset) && IsThisTerritoryCastellan(mainChara));
					RefreshListItem(i,isCastellan, itemObj, mainChara);
				} else {
					refreshItemList.Add(i,itemObj);
					StartCoroutine( refreshItemWaitForFrameIn(i,itemObj));
				}
			}
		}

		// OnRepositionList recomputes the scroll bounds after the grid lays out the items.
		m_grid.onReposition = OnRepositionList;
		m_grid.Reposition();
		m_doUpdateScrollBar = true;
	}
	
	private IEnumerator refreshItemWaitForFrameIn( int index, GameObject objListItem ){
		yield return null;
		// Reads the entry at this index when the frame has passed, so it binds whatever the list
		// holds by then. The selection is likewise compared against m_curIndex at that later time.
		Network.Api.DataModel.MainCharacter data = m_mainCharaList[index];
		bool isCastellan = ((m_mode == eMode.CastleSet || m_mode == eMode.CastleReset) && IsThisTerritoryCastellan(data));
		RefreshListItem(index,isCastellan, objListItem, data);
		refreshItemList[index] = null;
	}

	private void DestroyList()
	{
		if (m_list == null)
		{
			return;
		}
		for (int i = 0; i < m_list.transform.childCount; i++)
		{
			Transform tr = m_list.transform.GetChild(i);
			tr.parent = null;
			Destroy(tr.gameObject);
		}
	}

	private void RefreshListItem(int index, bool isCastellan, GameObject item, Network.Api.DataModel.MainCharacter data)
	{
		NyankoListItem script = item.GetComponent<NyankoListItem>();
		// Sets Index and IsReleaseLord as well, so it is used whenever positions may have changed.
		// The highlight follows m_curIndex.
		script.IsReleaseLord = isCastellan;
		script.Index = index;
		script.NekoID = data.main_character_id;
		script.callback = OnTouchListItem;
		script.IsSelect = (script.Index == m_curIndex);
		script.MSGCMD_ImmediateUpdate();
	}

	private void RefreshListItem( GameObject item, Network.Api.DataModel.MainCharacter data )
	{
		NyankoListItem script = item.GetComponent<NyankoListItem>();
		script.NekoID = data.main_character_id;
		script.callback = OnTouchListItem;
		script.IsSelect = (script.Index == m_curIndex);
		script.MSGCMD_ImmediateUpdate();
	}

	private bool IsThisTerritoryCastellan(Network.Api.DataModel.MainCharacter mainChara)
	{
		if (mainChara == null)
		{
			return false;
		}
		// True only when both IDs exist and match; a null character or territory gives false.
		if (TerritoryData != null && TerritoryData.main_character != null && TerritoryData.main_character.main_character_id == mainChara.main_character_id)
		{
			return true;
		}
		return false;
	}

	private Network.Api.DataModel.MainCharacter GetKickOffNyankoData()
	{
		if (m_mainCharaList == null)
		{
			return null;
		}

		// Returns the first entry whose position is 1, or null.
		return m_mainCharaList.FirstOrDefault(p => (p.position == 1));
	}

	/// <summary>
	/// リストの中から指定したIDのネコのリストアイテムを返す
	/// </summary>
	/// <param name="id">ID</param>
	/// <returns>ネコが存在しなかったらnull</returns>
	private GameObject GetNyankoListItemObject(int id)
	{
		// Scans children in order, hidden ones included, and returns the first with a matching
		// NekoID, or null.
		for (int i = 0; i < m_list.transform.childCount; i++)
		{
			NyankoListItem script = m_list.transform.GetChild(i).GetComponent<NyankoListItem>();
			if (script.NekoID == id)
			{
				return script.gameObject;
			}
		}
		return null;
	}

	/// <summary>
	/// リストのリポジション時に呼ぶ
	/// </summary>
	private void OnRepositionList()
	{
		// Forces the scroll view to recompute its bounds from the new item positions.
		m_scrollView.InvalidateBounds();
		if (m_isScrollToSelect)
		{
			m_isScrollToSelect = false;
		}
	}

	/// <summary>
	/// スクロールバーをターゲットのネコまで移動させる
	/// </summary>
	public void TargetScrollFromTo(int id, float time)
	{
		GameObject itemObj = GetNyankoListItemObject(id);
		if (itemObj != null)
		{
			// Scrolls at once from zero to the item's local position, with a duration of 0.
			// Nothing happens when the ID has no item.
			TargetScrollFromTo(Vector3.zero, itemObj.transform.localPosition, 0.0f);
		}
	}
	/// <summary>
	/// スクロールバーをtoまで移動させる
	/// </summary>
	public void TargetScrollFromTo(Vector3 from, Vector3 to, float time)
	{
		// ドラッグアモントへ変換
		// 0.0〜1.0の間になるように調整している
		float lengthX = m_scrollView.bounds.center.x + m_scrollView.bounds.extents.x - m_scrollView.panel.baseClipRegion.z * 0.5f;
		// A position is turned into a drag amount by dividing by lengthX: the right edge of the
		// bounds minus half the clip width. For example, center 400, extents 500 and clip 400 give
		// lengthX = 900 - 200 = 700, and x = 350 maps to 0.5. from is not clamped.
		from.x = from.x / lengthX;
		from.x = Mathf.Abs(from.x);

		// スクロールバーが表示できない状態だったら、強制的にfromとする
		bool isDontMove = (m_scrollView.bounds.extents.x * 2.0f < m_scrollView.panel.baseClipRegion.z); 
		// When the content is narrower than the clip region there is nothing to scroll, so the
		// target equals the start.
		if (isDontMove)
		{
			to.x = from.x;
		}
		else
		{
			to.x = to.x / lengthX;
			to.x = Mathf.Abs(to.x);
			to.x = Mathf.Clamp(to.x, 0.0f, 1.0f);
		}
		
		// Stops any running scroll tween first, so a new call does not fight an old one.
		iTween.StopByName(gameObject, "TargetScroll");

		if (time <= 0.0f)
		{
			// 時間指定が無かったら即座にスクロールバーを目的地に合わせる
			UpdateTargetScroll(to);
		}
		else
		{
			// iTween calls UpdateTargetScroll and FinishedTargetScroll by these strings, so
			// renaming either method silently breaks the tween.
			iTween.ValueTo(gameObject, iTween.Hash(
				"from", from,
				"to", to,
				"time", time,
				"onupdate", "UpdateTargetScroll",
				"oncomplete", "FinishedTargetScroll",
				"name", "TargetScroll"));
		}
	}
	/// <summary>
	/// スクロールバーを移動する
	/// </summary>
	private void UpdateTargetScroll(Vector3 value)
	{
		// Only the x component is used, and the vertical drag amount is fixed at 0.
		m_scrollView.SetDragAmount(value.x, 0.0f, false);
		m_scrollView.UpdateScrollbars();
	}
	
	/// <summary>
	/// スクロールバーの移動が完了したら呼ばれる
	/// </summary>
	private void FinishedTargetScroll()
	{
		
	}

	#endregion
}
