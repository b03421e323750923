using System.Collections.Generic;

/// <summary>
/// What the menus decide before a run starts: the stage and grade, the mission, the cheat items,
/// the helper friend and the characters taken along. The quest start request reads it.
/// </summary>
public class RunGameLoadData
{
	public RunGameLoadData()
	{
		// The first stage: a new user's tutorial run goes there straight from the title, before
		// any menu has chosen a stage.
		StageId = 1;
		StageGrade = 1;
		MissionId = 0;
		ClearStatus = 0;
		IsEvent = false;
		IsRestart = false;
		HelperFriend = null;
		CheatItemList = new List<int>();
		mainCharacterLoadList = null;
		SelectedNyankoIndex = 0;
		SelectedToriIndex = 0;
	}

	/// <summary>ステージID</summary>
	public int StageId { get; set; }

	/// <summary>ステージの難易度</summary>
	public int StageGrade { get; set; }

	/// <summary>ミッションID</summary>
	public int MissionId { get; set; }

	/// <summary>クリア状況 (0 = not cleared yet)</summary>
	public int ClearStatus { get; set; }

	/// <summary>イベントボスのステージか</summary>
	public bool IsEvent { get; set; }

	/// <summary>
	/// True when the run scene is entered again for the same run (e.g. a retry); the load scene
	/// then keeps the collected data and does not ask the server for a new start.
	/// </summary>
	public bool IsRestart { get; set; }

	/// <summary>助っ人のフレンド (null when none was chosen)</summary>
	public Network.Api.DataModel.HelperFriend HelperFriend { get; set; }

	/// <summary>
	/// The helper's friend id sent with the quest start; empty without a helper.
	/// </summary>
	public string PartnerUserId
	{
		get { return (HelperFriend != null && HelperFriend.display_id != null) ? HelperFriend.display_id : string.Empty; }
	}

	/// <summary>使うチートアイテムのID</summary>
	public List<int> CheatItemList { get; set; }

	/// <summary>Slots of MainCharacterLoadList: the player's character, a free slot, the helper's.</summary>
	public const int LOAD_SLOT_MAIN = 0;
	public const int LOAD_SLOT_HELPER = 2;
	public const int LOAD_SLOT_NUM = 3;

	private Network.Api.DataModel.MainCharacter[] mainCharacterLoadList;

	/// <summary>
	/// 走りに出すにゃんこ, one per Player slot: the selected character (SelectedNyankoIndex in the
	/// user's list) in slot 0 and the helper friend's character in slot 2; empty slots are null.
	/// Unless a list was set, it is made from the current selection on each read.
	/// </summary>
	public Network.Api.DataModel.MainCharacter[] MainCharacterLoadList
	{
		get
		{
			if (mainCharacterLoadList != null)
			{
				return mainCharacterLoadList;
			}
			Network.Api.DataModel.MainCharacter[] list = new Network.Api.DataModel.MainCharacter[LOAD_SLOT_NUM];
			Data.UserData userData = SingletonBase<Data.UserData>.Instance;
			if (userData != null && userData.NyankoList != null)
			{
				if (SelectedNyankoIndex >= 0 && SelectedNyankoIndex < userData.NyankoList.Count)
				{
					list[LOAD_SLOT_MAIN] = userData.NyankoList[SelectedNyankoIndex];
				}
				else
				{
					list[LOAD_SLOT_MAIN] = userData.SelectedNyankoData;
				}
			}
			if (HelperFriend != null)
			{
				list[LOAD_SLOT_HELPER] = HelperFriend.main_character;
			}
			return list;
		}
		set { mainCharacterLoadList = value; }
	}

	public int SelectedNyankoIndex { get; set; }

	public int SelectedToriIndex { get; set; }
}
