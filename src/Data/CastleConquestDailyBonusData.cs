/*
 * Holds one castle conquest daily bonus row, keyed by num rather than an area id, with a bonus id,
 * percent and effective window. The effective dates read as long Unix times and the created and
 * updated times as int, each converted from its datetime string on every read.
 */
namespace Data
{
	public class CastleConquestDailyBonusData
	{
		public int id
		{
			get;
			set;
		}

		public int num
		{
			get;
			set;
		}

		public string name
		{
			get;
			set;
		}

		public int bonus_id
		{
			get;
			set;
		}

		public int percent
		{
			get;
			set;
		}

		/// <summary>
		/// Only the setter is public; EffectivePeriodFrom is how the value is read.
		/// </summary>
		public string effective_period_from
		{
			private get;
			set;
		}

		public long EffectivePeriodFrom
		{
			get
			{
				return Network.Utils.MysqlDateTime2UnixTime(this.effective_period_from);
			}
		}

		public string effective_period_to
		{
			private get;
			set;
		}

		public long EffectivePeriodTo
		{
			get
			{
				return Network.Utils.MysqlDateTime2UnixTime(this.effective_period_to);
			}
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
