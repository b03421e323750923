namespace Data
{
	/// <summary>
	/// スキル: a skill. type is the check kind of the skill, skill_unique_id the behaviour it runs.
	/// </summary>
	public class SkillData
	{
		public int id { get; set; }
		public string name { get; set; }
		public string description { get; set; }
		public int type { get; set; }
		public int skill_unique_id { get; set; }
	}
}
