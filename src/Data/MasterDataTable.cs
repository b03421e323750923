/// <summary>
/// Fixed ids that the master tables refer to: common sound effects and item holding kinds.
/// </summary>
public static class MasterDataTable
{
	/// <summary>
	/// Ids of the common sound effects, as SoundManager.Play takes them.
	/// </summary>
	public static class CommonSe
	{
		public const int se1_resurrection = 1;
		public const int se9_player_death = 9;
		public const int se21_result_ok = 21;
	}

	/// <summary>
	/// Item categories an item is held under, as MasterData.GetItemData takes them.
	/// </summary>
	public static class PossessionType
	{
		public const int Item = 1;
		public const int Cheat = 6;
		public const int EvolutionMaterial = 8;
	}
}

namespace Data.MasterDataTable
{
	// Imported by name only (using Data.MasterDataTable); the ids live in the class MasterDataTable.
}
