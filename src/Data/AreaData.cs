/*
 * Holds one area row with its map id. CreatedAt and UpdatedAt convert the stored datetime strings
 * to int Unix times on each read.
 */
namespace Data
{
	public partial class AreaData
	{
		public int id
		{
			get;
			set;
		}

		public string name
		{
			get;
			set;
		}

		public int map_id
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
