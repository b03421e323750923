namespace Data
{
	/// <summary>
	/// Reward row of a mini game.
	/// </summary>
	public class MiniGameRewardData
	{
		public int id { get; set; }
		public int reward_type { get; set; }
		public int reward_value_1 { get; set; }
		public int reward_value_2 { get; set; }
	}
}
