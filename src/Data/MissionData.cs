/*
 * Holds one row of the missions table. The period columns keep their stored MySQL datetime
 * strings, and each read of EffectivePeriodFrom or EffectivePeriodTo converts them to Unix seconds
 * with Network.Utils.
 */
namespace Data
{
	/// <summary>
	/// ミッション: one row of the missions table.
	/// </summary>
	public class MissionData
	{
		/// <summary>
		/// Values of the type column.
		/// </summary>
		public static class Type
		{
			public const int Default = 1;
			public const int Daily = 2;
			public const int Event = 3;
			public const int Beginner = 4;
			public const int EventOld = 5;
		}

		public int id { get; set; }
		public string name { get; set; }
		public int type { get; set; }

		public int MissionType
		{
			get { return type; }
		}

		public string effective_period_from { get; private set; }
		public int EffectivePeriodFrom
		{
			// The conversion runs again on every read, and its long result is cast to int.
			get { return (int)Network.Utils.MysqlDateTime2UnixTime(effective_period_from); }
		}

		public string effective_period_to { get; private set; }
		public int EffectivePeriodTo
		{
			get { return (int)Network.Utils.MysqlDateTime2UnixTime(effective_period_to); }
		}
	}
}
