/*
 * Links a main character series and a support character to a skill id. Every setter is private, so
 * outside code can only read the values, and the dates convert to int Unix times on read.
 */
using Network;
namespace Data
{
	public class BestPartnerBonusData
	{
		public int id
		{
			get;
			private set;
		}

		public int main_character_series_id
		{
			get;
			private set;
		}

		public int support_character_id
		{
			get;
			private set;
		}

		public int skill_id
		{
			get;
			private set;
		}

		public string created_at
		{
			get;
			private set;
		}

		public string updated_at
		{
			get;
			private set;
		}

		public int CreatedAt
		{
			get
			{
				return (int)Utils.MysqlDateTime2UnixTime(this.created_at);
			}
		}

		public int UpdatedAt
		{
			get
			{
				return (int)Utils.MysqlDateTime2UnixTime(this.updated_at);
			}
		}
	}
}
