/*
 * Holds one area conquest daily bonus row: its area, bonus id, percent and effective window. The
 * date columns are stored as datetime strings, and each PascalCase property converts its string
 * through Network.Utils.MysqlDateTime2UnixTime on every read.
 */
namespace Data
{
	public class AreaConquestDailyBonusData
	{
		public int id
		{
			get;
			set;
		}

		public int area_id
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
		/// Can only be written from outside; read it through EffectivePeriodFrom.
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

		/// <summary>
		/// The conversion result is cast to int, unlike the long period properties.
		/// </summary>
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
