/*
 * Holds an area level, an enemy id and level, and a rate.
 */
namespace Data
{
	public class EnemyChoise
	{
		public int area_lv
		{
			get;
			set;
		}

		public int enemy_id
		{
			get;
			set;
		}

		public int enemy_lv
		{
			get;
			set;
		}

		public int rate
		{
			get;
			set;
		}
	}
}
