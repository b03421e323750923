namespace Data
{
	/// <summary>
	/// Rank needed to use the skill of a territory during a period.
	/// </summary>
	public class SkillControlData
	{
		public int id { get; set; }
		public int territory_id { get; set; }
		public string available_rank { get; set; }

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
