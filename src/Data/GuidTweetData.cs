/*
 * Describes one guide message: priority, a condition type and value, link, text, balloon type and
 * effective window. The condition type is read as a UIDef enum and the period strings as long Unix
 * times, both computed on each read.
 */
namespace Data
{
	public class GuidTweetData
	{
		public int id
		{
			get;
			set;
		}

		public int priority
		{
			get;
			set;
		}

		public int condition_type
		{
			private get;
			set;
		}

		/// <summary>
		/// A plain cast, with no check that condition_type matches a defined enum value.
		/// </summary>
		public UIDef.GuidTweetConditionType ConditionType
		{
			get
			{
				return (UIDef.GuidTweetConditionType)this.condition_type;
			}
		}

		public int condition_value
		{
			get;
			set;
		}

		public string link_to
		{
			get;
			set;
		}

		public string text
		{
			get;
			set;
		}

		public int balloon_type
		{
			get;
			set;
		}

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
	}
}
