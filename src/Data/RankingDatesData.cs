namespace Data
{
	/// <summary>
	/// ランキング: period of a ranking of one territory and its reward tables.
	/// </summary>
	public class RankingDatesData
	{
		public int id { get; set; }
		public int territory_id { get; set; }
		public int main_reward_id { get; set; }
		public int sub_reward_id { get; set; }

		public string effective_period_from { get; private set; }
		public long EffectivePeriodFrom
		{
			get { return Network.Utils.MysqlDateTime2UnixTime(effective_period_from); }
		}

		public string effective_period_to { get; private set; }
		public long EffectivePeriodTo
		{
			get { return Network.Utils.MysqlDateTime2UnixTime(effective_period_to); }
		}
	}
}
