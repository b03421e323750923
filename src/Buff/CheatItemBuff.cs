using System.Collections.Generic;

namespace Buff
{
	/// <summary>
	/// The user's cheat items (道具, item category 6) by item id. Filled by ApiReqCheatItemList,
	/// the kickoff reply (RunGameLoadScene) and summons; saved in UserDataBackup through LitJson,
	/// for which the counts are also exposed as <see cref="Nums"/>.
	/// </summary>
	public class CheatItemBuff : ItemNumBuff
	{
		/// <summary>
		/// Cheat item ids: the seven ids the game knows as cheat items (ItemID.ID_START_DASH to
		/// ID_BATON, 6 to 11, and ID_CAT_EXP_X3, 30), in the order the list request checks them.
		/// </summary>
		public enum eID
		{
			ResetAge = ItemID.ID_START_DASH,		// 6
			FriendSwitchAge = ItemID.ID_EXP_X2,		// 7
			CountAge = ItemID.ID_START_SHIELD,		// 8
			CrushRarity = ItemID.ID_ITEM_EX,		// 9
			AvoidanceAge = ItemID.ID_HP_UP,			// 10
			LuckyAge = ItemID.ID_BATON,				// 11
			Lucky = ItemID.ID_CAT_EXP_X3,			// 30
		}

		public CheatItemBuff()
		{
		}

		/// <summary>
		/// Replaces all counts with the list of a server reply; a null list leaves none.
		/// </summary>
		public void SetNum(Network.Api.DataModel.CheatItem[] items)
		{
			Clear();
			if (items == null)
			{
				return;
			}
			foreach (Network.Api.DataModel.CheatItem item in items)
			{
				if (item != null)
				{
					SetNum(item.cheat_item_id, item.quantity);
				}
			}
		}

		/// <summary>
		/// The counts keyed by the item id as text, the form LitJson writes and reads back for the
		/// save data.
		/// </summary>
		public Dictionary<string, int> Nums
		{
			get
			{
				Dictionary<string, int> nums = new Dictionary<string, int>();
				foreach (KeyValuePair<int, int> pair in numList)
				{
					nums[pair.Key.ToString()] = pair.Value;
				}
				return nums;
			}
			set
			{
				Clear();
				if (value == null)
				{
					return;
				}
				foreach (KeyValuePair<string, int> pair in value)
				{
					int id;
					if (int.TryParse(pair.Key, out id))
					{
						SetNum(id, pair.Value);
					}
				}
			}
		}
	}
}
