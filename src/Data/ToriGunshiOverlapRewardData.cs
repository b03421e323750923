/*
 * Reward row for one support character with a sequence id, a reward type, a reward id and a
 * quantity; those five are publicly settable, the timestamps are not.
 */
namespace Data
{
	public class ToriGunshiOverlapRewardData
	{
		public ToriGunshiOverlapRewardData ()
		{
		}

		public int support_character_id {
			get;
			set;
		}

		public int sequence_id {
			get;
			set;
		}

		public int reward_type {
			get;
			set;
		}

		public int reward_id {
			get;
			set;
		}

		public int reward_quantity {
			get;
			set;
		}

		public string created_at { get; private set; }
		public string updated_at { get; private set; }	
		
		/// <summary>
		/// Converted from the private-set text on every read.
		/// </summary>
		public int CreatedAt { get { return (int)Network.Utils.MysqlDateTime2UnixTime(created_at); } }
		public int UpdatedAt { get { return (int)Network.Utils.MysqlDateTime2UnixTime(updated_at); } }


	}
}
