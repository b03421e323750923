namespace Network.Api.DataModel
{
	/// <summary>
	/// Item kind of an item's master data (the category id of MasterData.GetItemData).
	/// </summary>
	public enum eItemKind
	{
		CHEAT = ItemCategoriesID.ID_CHEAT_ITEM,	// 6 道具
	}
}
