namespace Data
{
	/// <summary>
	/// 猫ダマ: base row of a main character. id is the six-digit zero-padded character id.
	/// </summary>
	public class NyankoDamaBaseData
	{
		public string id { get; set; }
		public string series_id { get; set; }
		public string name { get; set; }
		public string description { get; set; }
		public int rarity { get; set; }
		public int element { get; set; }
		public int initial_evolve { get; set; }
		public int max_evolve { get; set; }
		public int max_level { get; set; }
		public int skill_id { get; set; }
		public int speed_id { get; set; }
		public bool achievement_flag { get; set; }
	}
}
