namespace Data
{
	/// <summary>
	/// An enemy line of the run game: how many enemies, how many must be beaten, and the bonus.
	/// </summary>
	public class StageEnemyLineData
	{
		public int ID { get; set; }
		public int EnemyNum { get; set; }
		public int ClearNum { get; set; }
		public int BonusPoint { get; set; }
		public int perfect { get; set; }
	}
}
