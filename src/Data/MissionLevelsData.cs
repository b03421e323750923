namespace Data
{
	/// <summary>
	/// One level of a mission: what it asks for and the reward it gives.
	/// </summary>
	public class MissionLevelsData
	{
		/// <summary>
		/// Values of the mission_requirement column that the code names.
		/// </summary>
		public static class RequirementType
		{
			public const int TermCastleConquestCount = 19;
			public const int RequirementType20 = 20;
		}

		public int mission_id { get; set; }
		public int level { get; set; }
		public int mission_requirement { get; set; }
		public int term { get; set; }
		public int achievement_value_1 { get; set; }
		public int achievement_value_2 { get; set; }
		public string description { get; set; }
		public int reward_id { get; set; }

		public int MissionRequirement
		{
			get { return mission_requirement; }
		}
	}
}
