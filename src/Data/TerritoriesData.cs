/*
 * Territory record whose id, name, map, area and skill ids are publicly settable, while both
 * timestamps are private-set text read back as int on each access.
 */
namespace Data
{
	public class TerritoriesData
	{

		public TerritoriesData ()
		{
		}


		public int id { get; set; }
		public string name { get; set; }
		public int map_id { get; set; }
		public int area_id { get; set; }
		public int skill_id { get; set; }
		public string created_at { get; private set; }
		public int CreatedAt { get { return (int)Network.Utils.MysqlDateTime2UnixTime(created_at); } }
		public string updated_at { get; private set; }
		public int UpdatedAt { get { return (int)Network.Utils.MysqlDateTime2UnixTime(updated_at); } }
	}
}
