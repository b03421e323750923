/*
 * Names one item category by id. Its datetime strings have private setters and are read as int
 * Unix times through CreatedAt and UpdatedAt.
 */
using Network;
namespace Data
{
	public class ItemCategoriesData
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

		public string created_at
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

		public string updated_at
		{
			get;
			private set;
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
