/*
 * Holds per-level boss stats such as hp, gauges, attack, defence, score, exp bonus and reward lot
 * settings. The int dates are stored without conversion.
 */
namespace Data
{
	public class BossLevelData
	{
		public int enemy_id
		{
			get;
			set;
		}

		public int level
		{
			get;
			set;
		}

		public int hp
		{
			get;
			set;
		}

		public int anger_gauge
		{
			get;
			set;
		}

		public int faint_gauge
		{
			get;
			set;
		}

		public int attack
		{
			get;
			set;
		}

		public int defence
		{
			get;
			set;
		}

		public int score
		{
			get;
			set;
		}

		public int distance
		{
			get;
			set;
		}

		public int grade
		{
			get;
			set;
		}

		public int lot_count
		{
			get;
			set;
		}

		public int enemy_reward_id
		{
			get;
			set;
		}

		public int lot_quantity
		{
			get;
			set;
		}

		public int created_at
		{
			get;
			set;
		}

		public int updated_at
		{
			get;
			set;
		}

		public int exp_bonus
		{
			get;
			set;
		}

		/// <summary>
		/// Looked up in MasterData by enemy_reward_id on every read; the result is not cached.
		/// </summary>
		public BossRewardData RewardData
		{
			get
			{
				return SingletonBase<MasterData>.Instance.GetBossRewardData(this.enemy_reward_id);
			}
		}
	}
}
