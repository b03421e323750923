/*
 * Describes one banner: where it is shown, its link, priority, image and effective window. The raw
 * columns are set as int or string and read back through typed properties: DisplayPlace as a UIDef
 * enum, and the dates as long Unix times converted on every read.
 */
namespace Data
{
	public class BannerData
	{
		public int id
		{
			get;
			set;
		}

		public int display_place
		{
			private get;
			set;
		}

		/// <summary>
		/// A plain cast with no range check, so an unknown display_place yields an unnamed enum
		/// value.
		/// </summary>
		public UIDef.BannerDisplayPlace DisplayPlace
		{
			get
			{
				return (UIDef.BannerDisplayPlace)this.display_place;
			}
		}

		public string name
		{
			get;
			set;
		}

		public string link_to
		{
			get;
			set;
		}

		public int priority
		{
			get;
			set;
		}

		public string image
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

		public string created_at
		{
			private get;
			set;
		}

		public long CreatedAt
		{
			get
			{
				return Network.Utils.MysqlDateTime2UnixTime(this.created_at);
			}
		}

		public string updated_at
		{
			private get;
			set;
		}

		public long UpdatedAt
		{
			get
			{
				return Network.Utils.MysqlDateTime2UnixTime(this.updated_at);
			}
		}
	}
}
