namespace Buff
{
	/// <summary>
	/// The user's evolution materials (進化素材, item category 8) by item id. Filled by
	/// ApiReqEvolutionMaterial and by the user's item list (ids 18 to 28, UserData.UpdataUserData).
	/// </summary>
	public class EvolutionMaterialBuff : ItemNumBuff
	{
		/// <summary>
		/// Evolution material ids: the eleven ids 18 to 28 (ItemID.ID_SUMMONS_PARTS to
		/// ID_SUMMONING_GOD_JEWEL), in the order the list request checks them.
		/// </summary>
		public enum eID
		{
			Attack = ItemID.ID_SUMMONS_PARTS,					// 18
			Defense = ItemID.ID_SUMMONING_STONE,				// 19
			Skillup = ItemID.ID_SUMMONING_SPHERE_FIRE,			// 20
			Range = ItemID.ID_SUMMONING_SPHERE_WATER,			// 21
			Sortie = ItemID.ID_SUMMONING_SPHERE_THUNDER,		// 22
			Exp = ItemID.ID_SUMMONING_SPHERE_WOOD,				// 23
			Body = ItemID.ID_SUMMONING_JEWEL_FIRE,				// 24
			Grit = ItemID.ID_SUMMONING_JEWEL_WATER,				// 25
			Appeal = ItemID.ID_SUMMONING_JEWEL_THUNDER,			// 26
			Mastery = ItemID.ID_SUMMONING_JEWEL_WOOD,			// 27
			Friendship = ItemID.ID_SUMMONING_GOD_JEWEL,			// 28
		}

		public EvolutionMaterialBuff()
		{
		}
	}
}
