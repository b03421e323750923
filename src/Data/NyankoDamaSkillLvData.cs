namespace Data
{
	/// <summary>
	/// Skill growth of a main character at one level.
	/// </summary>
	public class NyankoDamaSkillLvData
	{
		public string main_character_id { get; set; }
		public int level { get; set; }
		public int exp { get; set; }
		public int reinforcement_cost { get; set; }
	}
}
