/*
 * Holds one boss master row: series, weak element, anger rates, max level, description and gauges.
 * Unlike the string-dated rows, created_at and updated_at are plain ints here.
 */
namespace Data
{
	public class BossData
	{
		public int id
		{
			get;
			set;
		}

		public int series_id
		{
			get;
			set;
		}

		public string name
		{
			get;
			set;
		}

		public int weak_element
		{
			get;
			set;
		}

		public int anger_attack_increase_rate
		{
			get;
			set;
		}

		public int anger_defence_increase_rate
		{
			get;
			set;
		}

		public int max_level
		{
			get;
			set;
		}

		public string description
		{
			get;
			set;
		}

		public int anger_gauge
		{
			get;
			set;
		}

		public int faint_gauge
		{
			get;
			set;
		}

		public int created_at
		{
			get;
			set;
		}

		public int updated_at
		{
			get;
			set;
		}
	}
}
