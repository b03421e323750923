namespace Data
{
	/// <summary>
	/// Starting score, money and distance of a run, by the rarity of the character.
	/// </summary>
	public class MoveAreaStartpointData
	{
		public int rarity { get; set; }
		public int start_score { get; set; }
		public int start_money { get; set; }
		public int start_distance { get; set; }
	}
}
