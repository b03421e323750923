namespace Network
{
	/// <summary>
	/// Present type (Present.type), in the item category ids of the replies (ItemCategoriesID).
	/// Nyanko, Tori and Soubi are a character, a pet and an accessory. The other names are all
	/// shown as an item whose id is value_1; they take the remaining category ids that the game
	/// treats as items (1, 5, 6, 7, 8, 9, 999, the list FirstLoginBonusPopup shows as item icons).
	/// </summary>
	public enum CategoryType
	{
		DEFAULT = ItemCategoriesID.ID_POINT_ITEM,				// 1 ポイントアイテム
		Nyanko = ItemCategoriesID.ID_CHARACTER,					// 2 ねこ
		Tori = ItemCategoriesID.ID_PET,							// 3 トリ
		Soubi = ItemCategoriesID.ID_ACCESSORY,					// 4 装備
		LOGIN_BONUSPASS = ItemCategoriesID.ID_TITLE,			// 5
		Item = ItemCategoriesID.ID_CHEAT_ITEM,					// 6 アイテム
		M_QUESTION = ItemCategoriesID.ID_SUMMON_MATERIAL,		// 7 召喚素材
		M_GESO = ItemCategoriesID.ID_EVOLUTION_MATERIAL,		// 8 進化素材
		TICKET = ItemCategoriesID.ID_SUMMONS_RECIPE,			// 9 特殊合成
		GACHA_PASS = ItemCategoriesID.ID_BILLING_ITEM,			// 999 課金アイテム
	}
}
