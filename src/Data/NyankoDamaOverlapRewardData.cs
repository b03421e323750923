namespace Data
{
	/// <summary>
	/// Reward given when a main character is obtained again.
	/// </summary>
	public class NyankoDamaOverlapRewardData
	{
		public int id { get; set; }
		public int main_character_id { get; set; }
		public int reward_type { get; set; }
		public int reward_value_1 { get; set; }
		public int reward_value_2 { get; set; }
	}
}
