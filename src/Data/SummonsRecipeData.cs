/*
 * Carries one summons recipe record, keeping timestamps as text with int views converted on each
 * read.
 */
namespace Data
{
	public class SummonsRecipeData
	{


		public SummonsRecipeData ()
		{
		}


		public int id { get; private set; }
		public string name { get; private set; }
		public int summons_type { get; private set; }
		public int summons_grade { get; private set; }
		public int chain_summon_id { get; private set; }
		public int rarity { get; private set; }
		public string description { get; private set; }
		public string effective_period_from { get; private set; }
		/// <summary>
		/// Each read converts the stored text again; nothing is cached.
		/// </summary>
		public int EffectivePeriodFrom { get { return (int)Network.Utils.MysqlDateTime2UnixTime(effective_period_from); } }
		public string effective_period_to { get; private set; }
		public int EffectivePeriodTo { get { return (int)Network.Utils.MysqlDateTime2UnixTime(effective_period_to); } }
		public int effective_period { get; private set; }
		public int summons_id { get; private set; }
		public string created_at { get; private set; }
		public int CreatedAt { get { return (int)Network.Utils.MysqlDateTime2UnixTime(created_at); } }
		public string updated_at { get; private set; }
		public int UpdatedAt { get { return (int)Network.Utils.MysqlDateTime2UnixTime(updated_at); } }

		/// <summary>
		/// The only property here with a public setter, so it is the one value outside code can
		/// change; every record field above is set only inside the class.
		/// </summary>
		public int summons_count { get; set; }
	}
}
