namespace Data
{
	/// <summary>
	/// Values of a skill at one level; the description of the skill shows them as @val1..@val3.
	/// </summary>
	public class SkillLvData
	{
		public int skill_id { get; set; }
		public int level { get; set; }
		public int value_1 { get; set; }
		public int value_2 { get; set; }
		public int value_3 { get; set; }
	}
}
