namespace Network
{
	/// <summary>
	/// Values the network replies use.
	/// </summary>
	public class Define
	{
		/// <summary>
		/// What a summon or login-bonus reward is, in the item category ids of the replies
		/// (ItemCategoriesID: 1 point item, 2 character, 3 pet, 4 accessory, 6 cheat item).
		/// 0 means no reward.
		/// </summary>
		public enum LOGBONUS_TYPE
		{
			CAP_ITEM = ItemCategoriesID.ID_POINT_ITEM,	// 1 小判などのポイントアイテム
			NYANKO = ItemCategoriesID.ID_CHARACTER,		// 2 ねこ
			TORI = ItemCategoriesID.ID_PET,				// 3 トリ
			EQUIP = ItemCategoriesID.ID_ACCESSORY,		// 4 アクセサリー
			CHEAT = ItemCategoriesID.ID_CHEAT_ITEM,		// 6 道具
		}
	}
}
