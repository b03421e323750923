/*
 * Shows the equipment held in three inventory boxes as pairs of icon and menu items, and passes
 * touches on to outside handlers. Start first wires each item's callbacks. CreateDataList then
 * copies each box's equipment into m_equipmentInBox, and Refresh pushes the box ID and its data
 * into both items at the same index. Each touch handler stores the touched item's BoxID as
 * m_curBoxId before invoking its callback, so CurrentData follows the last touched box.
 * MSGCMD_ImmediateUpdate can be called again to reload the copies and redraw.
 */
using UnityEngine;
using System.Collections.Generic;
using Network;
using Network.Api;
using Network.Api.DataModel;

//=========================================
// センターメニュー [組織] 装備編集コンポーネント
//=========================================

public class OrganizeSoubi : UIParameterComponentBase
{
	/// <summary>
	/// Handlers receive the box's equipment, null for an empty box, and its box ID; each is invoked
	/// only when set.
	/// </summary>
	public System.Action<Equipment,int> CallbackOnTouchDetail { get; set; }
	public System.Action<Equipment,int> CallbackOnTouchChange { get; set; }
	public System.Action<Equipment,int> CallbackOnTouchReinforce { get; set; }

	/// <summary>
	/// The slot count comes from the menu item array alone, so the icon array must be at least as
	/// long or the indexing in UISetup and Refresh fails.
	/// </summary>
	private int UICapacityNum { get { return this.m_menuItemList.Length; } }

	public Equipment CurrentData { get { return GetDataByBoxID(m_curBoxId); } }

	public int CurrentBoxID { get { return m_curBoxId; } }

	// Inspector用バインド変数
	[SerializeField]
	private SoubiMenuItem[] m_iconItemList;
	[SerializeField]
	private SoubiMenuItem[] m_menuItemList;

	private int m_curBoxId; // 選択したボックスID

	/// <summary>
	/// Box IDs map to copies of the owned equipment, so edits here do not reach the stored data;
	/// empty boxes are kept as entries with a null value.
	/// </summary>
	private Dictionary<int, Equipment> m_equipmentInBox; // key:box_id

	void Awake()
	{
		if (m_iconItemList == null || m_menuItemList == null) {
			Debug.LogError("There is not a necessary object.");
		}

		// Both arrays are expected to hold exactly three entries, matching box IDs 1 to 3.
		if (m_iconItemList.Length == m_menuItemList.Length && m_iconItemList.Length == 3) {
		} else {
			Debug.LogError("error.");
		}
	}

	// Use this for initialization
	void Start()
	{
		// Callbacks are wired once here, while MSGCMD_ImmediateUpdate may run again later to
		// reload and redraw.
		UISetup();
		MSGCMD_ImmediateUpdate();
	}

	public override void MSGCMD_ImmediateUpdate()
	{
		CreateDataList();
		Refresh();
	}

	private void UISetup()
	{
		for (int i = 0; i < this.UICapacityNum; i++) {
			SoubiMenuItem icon = m_iconItemList[i];
			SoubiMenuItem item = m_menuItemList[i];

			icon.callbackShosai = OnTouchShosai;
			item.callbackShosai = OnTouchShosai;
			item.callbackChange = OnTouchChange;
			item.callbackKyouka = OnTouchKyouka;
		}
	}

	/// <summary>
	/// インベントリにある装備の一覧を生成
	/// </summary>
	private void CreateDataList()
	{
		if (m_equipmentInBox != null) {
			m_equipmentInBox.Clear();
			m_equipmentInBox = null;
		}
		m_equipmentInBox = new Dictionary<int, Equipment>();

		for (int i = 0; i < this.UICapacityNum; i++) {
			// Box IDs are one-based: index 0 is box 1 and index 2 is box 3.
			int boxId = i + 1;
			Equipment equipment = DataUtil.GetOwnEquipmentByBoxID(boxId);
			Equipment data = null;

			if (equipment != null) {
				data = new Equipment();
				DataUtil.CopyTo(data, equipment);
			}
			m_equipmentInBox.Add(boxId, data);
		}
	}

	/// <summary>
	/// 装備したいれものＩＤ（１から３を想定）
	/// </summary>
	/// <param name="boxID">box_id</param>
	/// <returns></returns>
	public Equipment GetDataByBoxID(int boxID)
	{
		Equipment equipment;
		if (m_equipmentInBox.TryGetValue(boxID, out equipment)) {
			return equipment;
		}
		return null;
	}

	public Equipment GetDataByIndex(int index)
	{
		// Counts positions while enumerating the dictionary values; a negative index or one past
		// the end returns null.
		int i = 0;
		
		foreach (var equipment in m_equipmentInBox.Values) {
			if (i == index) {
				return equipment;
			}
			i++;
		}
		return null;
	}

	/// <summary>
	/// 引数１の装備品シーケンスＩＤを検索
	/// </summary>
	/// <param name="seqID">sequence_id</param>
	public Equipment GetDataBySeqID(int seqID)
	{
		foreach (var equipment in m_equipmentInBox.Values) {
			// Empty boxes hold null and are skipped.
			if (equipment == null) {
				continue;
			}
			if (equipment.sequence_id == seqID) {
				return equipment;
			}
		}
		return null;
	}

	void OnTouchShosai(SoubiMenuItem item)
	{
		if (item == null) {
			return;
		}
		
		// The selection is recorded before the callback so CurrentData inside the handler refers
		// to the touched box.
		m_curBoxId = item.BoxID;
		
		if (CallbackOnTouchDetail != null) {
			CallbackOnTouchDetail(this.CurrentData, m_curBoxId);
		}
	}

	void OnTouchChange(SoubiMenuItem item)
	{
		if (item == null) {
			return;
		}

		m_curBoxId = item.BoxID;

		if (CallbackOnTouchChange != null) {
			CallbackOnTouchChange(this.CurrentData, m_curBoxId);
		}
	}

	void OnTouchKyouka(SoubiMenuItem item)
	{
		if (item == null) {
			return;
		}

		m_curBoxId = item.BoxID;

		if (CallbackOnTouchReinforce != null) {
			CallbackOnTouchReinforce(this.CurrentData, m_curBoxId);
		}
	}

	private void Refresh()
	{
		for (int i = 0; i < this.UICapacityNum; i++) {
			int boxId = i + 1;
			Equipment equipment = GetDataByBoxID(boxId);
			SoubiMenuItem icon = m_iconItemList[i];
			SoubiMenuItem item = m_menuItemList[i];

			icon.BoxID = boxId;
			item.BoxID = boxId;
			icon.EquipmentData = equipment;
			item.EquipmentData = equipment;
			icon.MSGCMD_ImmediateUpdate();
			item.MSGCMD_ImmediateUpdate();
		}
	}
}
