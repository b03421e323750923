/*
 * Base record for a ToriGunshi entry with a string id, rarity, level cap, skill id, size and
 * overlap values, all settable only within the class.
 */
namespace Data
{
	public class ToriGunshiBaseData
	{

		public ToriGunshiBaseData ()
		{
		}


		public string id { get; private set; }
		public string name { get; private set; }
		public string description { get; private set; }
		public int rarity { get; private set; }
		public int max_level { get; private set; }
		public int skill_id { get; private set; }
		public int size { get; private set; }
		public string effective_period_from { get; private set; }
		/// <summary>
		/// Unlike the summons records, this type has a start date but no end date or period field;
		/// the int view converts the text on every read.
		/// </summary>
		public int EffectivePeriodFrom { get { return (int)Network.Utils.MysqlDateTime2UnixTime(effective_period_from); } }
		public string created_at { get; private set; }
		public int CreatedAt { get { return (int)Network.Utils.MysqlDateTime2UnixTime(created_at); } }
		public string updated_at { get; private set; }
		public int UpdatedAt { get { return (int)Network.Utils.MysqlDateTime2UnixTime(updated_at); } }
		public int overlap_exp { get; private set; }
		public int overlap_soul { get; private set; }
	}
}
