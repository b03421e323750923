namespace Data
{
	/// <summary>
	/// Reward of a mission level: reward_type is the item category, value_1 the id, value_2 the
	/// quantity.
	/// </summary>
	public class MissionRewardsData
	{
		public int id { get; set; }
		public int reward_type { get; set; }
		public int reward_value_1 { get; set; }
		public int reward_value_2 { get; set; }
		public int reward_value_3 { get; set; }
		public int reward_value_4 { get; set; }
	}
}
