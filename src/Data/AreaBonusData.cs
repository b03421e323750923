namespace Data
{
	/// <summary>
	/// Bonus ("prey") that an area grants; Type names what the area counts or rewards.
	/// </summary>
	public class AreaBonusData
	{
		public enum Type
		{
			None = 0,
			Score = 1,
			Zeny = 2,
			EnemyLine = 3,
			Fever = 4,
			CastleBoss = 5,
			StrayBoss = 6,
			BossDefeatNum = 7,
			DashBulletCount = 8,
			EnemyDefeatNum = 9,
			ItemPickNum = 10,
			JumpGetNum = 11,
			KobanPickNum = 12,
			KobanPickSerif = 13,
			ProduceNum = 14,
			SpearAttackNum = 15,
			TrampolineGetNum = 16,
			WeaponAttackNum = 17,
		}

		public int id { get; set; }
		public int type { get; set; }
		public int value { get; set; }

		public Type BonusType
		{
			get { return (Type)type; }
		}
	}
}
