namespace Data
{
	/// <summary>
	/// Parameters of a main character at one level.
	/// </summary>
	public class NyankoDamaLvData
	{
		public string main_character_id { get; set; }
		public int level { get; set; }
		public int exp { get; set; }
		public int hp { get; set; }
		public int attack { get; set; }
		public int defence { get; set; }
		public int jump { get; set; }
		public int score_bonus { get; set; }
	}
}
