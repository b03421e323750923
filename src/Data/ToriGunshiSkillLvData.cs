/*
 * Per-level stats row for a support character: experience, hp, attack, defence, score bonus and
 * two reinforcement costs, all publicly settable except the timestamps.
 */
namespace Data
{
	public class ToriGunshiSkillLvData
	{
		public ToriGunshiSkillLvData ()
		{
		}
		
		public int support_character_id {
			get;
			set;
		}

		public int level {
			get;
			set;
		}

		public int exp {
			get;
			set;
		}

		public int reinforcement_cost {
			get;
			set;
		}

		public int hp {
			get;
			set;
		}

		public int attack {
			get;
			set;
		}

		public int defence {
			get;
			set;
		}

		public int score_bonus {
			get;
			set;
		}

		/// <summary>
		/// A second cost beside reinforcement_cost; the code here does not link the two.
		/// </summary>
		public int reinforcement_cost_without_fail {
			get;
			set;
		}

		public string created_at { get; private set; }
		/// <summary>
		/// Converted from text on each read.
		/// </summary>
		public int CreatedAt { get { return (int)Network.Utils.MysqlDateTime2UnixTime(created_at); } }
		public string updated_at { get; private set; }
		public int UpdatedAt { get { return (int)Network.Utils.MysqlDateTime2UnixTime(updated_at); } }
	}
}
