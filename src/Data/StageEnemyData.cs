namespace Data
{
	/// <summary>
	/// An enemy that appears in a stage at one grade.
	/// </summary>
	public class StageEnemyData
	{
		public int id { get; set; }
		public int stage_id { get; set; }
		public int grade_id { get; set; }
		public int enemy_id { get; set; }
		public int level { get; set; }
	}
}
