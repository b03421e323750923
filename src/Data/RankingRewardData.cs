namespace Data
{
	/// <summary>
	/// Reward of a ranking for ranks down to lowest_ranking in one grade; id groups the rows
	/// of one reward table, sequence_id numbers the rows.
	/// </summary>
	public class RankingRewardData
	{
		public int sequence_id { get; set; }
		public int id { get; set; }
		public int grade_id { get; set; }
		public int lowest_ranking { get; set; }
		public int reward_type { get; set; }
		public int reward_value_1 { get; set; }
		public int reward_value_2 { get; set; }
	}
}
