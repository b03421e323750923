/*
 * Carries one summons object record: integer and string fields plus timestamps stored as text,
 * each paired with an int property that converts the text on every read. Only the object id and
 * object type have public setters; every other value can be set only inside the class.
 */
namespace Data
{
	public class SummonsObjectsData
	{

		public SummonsObjectsData ()
		{
		}


		public int summons_id { get; private set; }
		public int summons_object_id { get; set; }
		public int summons_object_type { get; set; }
		public int summons_object_value_1 { get; private set; }
		public string summons_object_value_2 { get; private set; }
		public int summons_object_value_3 { get; private set; }
		public int summons_object_value_4 { get; private set; }
		public int encounter_rate { get; private set; }
		public string effective_period_from { get; private set; }
		/// <summary>
		/// Recomputed on each access with no cached value; the converter's result is cast to int.
		/// </summary>
		public int EffectivePeriodFrom { get { return (int)Network.Utils.MysqlDateTime2UnixTime(effective_period_from); } }
		public string effective_period_to { get; private set; }
		public int EffectivePeriodTo { get { return (int)Network.Utils.MysqlDateTime2UnixTime(effective_period_to); } }
		public int effective_period { get; private set; }
		public string created_at { get; private set; }
		public int CreatedAt { get { return (int)Network.Utils.MysqlDateTime2UnixTime(created_at); } }
		public string updated_at { get; private set; }
		public int UpdatedAt { get { return (int)Network.Utils.MysqlDateTime2UnixTime(updated_at); } }
	}
}
