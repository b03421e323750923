/// <summary>
/// Item categories (the category ids of ItemCategoriesID), as used for rewards and icons.
/// </summary>
public static class ItemCategory
{
	public const int NONE = 0;
	/// <summary>Point items.</summary>
	public const int COMMONITEM = ItemCategoriesID.ID_POINT_ITEM;
	public const int CHARA = ItemCategoriesID.ID_CHARACTER;
	public const int PET = ItemCategoriesID.ID_PET;
	public const int ACCESSORY = ItemCategoriesID.ID_ACCESSORY;
	/// <summary>Items handed to the player to use (cheat items).</summary>
	public const int GIVEITEM = ItemCategoriesID.ID_CHEAT_ITEM;
	/// <summary>Summon materials (stones, spheres, jewels).</summary>
	public const int STONE = ItemCategoriesID.ID_SUMMON_MATERIAL;
	/// <summary>Evolution materials.</summary>
	public const int AVIVITEM = ItemCategoriesID.ID_EVOLUTION_MATERIAL;
	public const int SUMMONS_RECIPE = ItemCategoriesID.ID_SUMMONS_RECIPE;
}

/// <summary>
/// reward_type of a reward (mission, luck and report rewards), in item category ids.
/// </summary>
public enum RewardType
{
	SpecialPoint = ItemCategoriesID.ID_POINT_ITEM,
	Character = ItemCategoriesID.ID_CHARACTER,
	Item = ItemCategoriesID.ID_CHEAT_ITEM,
	Materials = ItemCategoriesID.ID_SUMMON_MATERIAL,
	SummonTicket = ItemCategoriesID.ID_SUMMONS_RECIPE,
}

/// <summary>
/// Result rank of one summon (summons_result).
/// </summary>
public enum SummonRarity
{
	FAILED = 0,
	DEFAULT = 1,
	RARE = 2,
	/// <summary>激レア.</summary>
	X_RARE = 3,
	/// <summary>超激レア.</summary>
	SUPER_RARE = 4,
}

/// <summary>
/// Status of a mission in the user data (Mission.status).
/// </summary>
public enum MissionStatus
{
	/// <summary>Not achieved yet.</summary>
	None = 0,
	/// <summary>Achieved.</summary>
	End = 1,
}

/// <summary>
/// Cheat item ids with a special display (the rest use ItemID).
/// </summary>
public enum eCheatItemType
{
	Pause = 0,
	StartDash = ItemID.ID_START_DASH,
	ExpX2 = ItemID.ID_EXP_X2,
	StartShield = ItemID.ID_START_SHIELD,
	ItemEx = ItemID.ID_ITEM_EX,
	HpUp = ItemID.ID_HP_UP,
	Baton = ItemID.ID_BATON,
}

/// <summary>
/// reward_type of a power-up reward.
/// </summary>
public enum eRewardItemType
{
	NONE = 0,
	MAIN_CHARACTER = 1,
	SUPPORT_CHARACTER = 2,
	EQUIPMENT = 3,
}
