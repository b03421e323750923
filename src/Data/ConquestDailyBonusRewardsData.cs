/*
 * Holds one reward for a daily bonus id: a reward type and four reward values. The created and
 * updated times convert to int Unix times on each read.
 */
namespace Data
{
	public class ConquestDailyBonusRewardsData
	{
		public int bonus_id
		{
			get;
			set;
		}

		public int reward_type
		{
			get;
			set;
		}

		public int reward_value_1
		{
			get;
			set;
		}

		public int reward_value_2
		{
			get;
			set;
		}

		public int reward_value_3
		{
			get;
			set;
		}

		public int reward_value_4
		{
			get;
			set;
		}

		public string created_at
		{
			get;
			protected set;
		}

		public int CreatedAt
		{
			get
			{
				return (int)Network.Utils.MysqlDateTime2UnixTime(this.created_at);
			}
		}

		public string updated_at
		{
			get;
			protected set;
		}

		public int UpdatedAt
		{
			get
			{
				return (int)Network.Utils.MysqlDateTime2UnixTime(this.updated_at);
			}
		}
	}
}
