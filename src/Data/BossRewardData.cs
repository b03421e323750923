/*
 * Holds a boss reward row with six reward slots, each made of a rate, type, id and quantity, plus
 * four recipe ids with their own rates. GetRewards turns the filled slots into RewardDetail
 * objects once and caches them. Each RewardDetail resolves its item from MasterData by id and
 * category. The recipe fields are not part of that list.
 */
using System.Collections.Generic;

namespace Data
{
	public class BossRewardData
	{
		/// <summary>
		/// One usable reward slot. The slot's reward type is stored here as category.
		/// </summary>
		public class RewardDetail
		{
			public int rate;

			public int id;

			public int category;

			public int quantity;

			/// <summary>
			/// Looked up on every read, by id and category together.
			/// </summary>
			public ItemDataBase item
			{
				get
				{
					return SingletonBase<MasterData>.Instance.GetItemData(this.id, this.category);
				}
			}

			public RewardDetail(int rate, int id, int category, int quantity)
			{
				this.rate = rate;
				this.id = id;
				this.category = category;
				this.quantity = quantity;
			}
		}

		/// <summary>
		/// Null until the first GetRewards call, then reused as is. Changing the slot properties
		/// afterward does not change the returned list.
		/// </summary>
		private List<BossRewardData.RewardDetail> rewards;

		public int id
		{
			get;
			set;
		}

		public int rate_1
		{
			get;
			set;
		}

		public int reward_type_1
		{
			get;
			set;
		}

		public int reward_id_1
		{
			get;
			set;
		}

		public int reward_quantity_1
		{
			get;
			set;
		}

		public int rate_2
		{
			get;
			set;
		}

		public int reward_type_2
		{
			get;
			set;
		}

		public int reward_id_2
		{
			get;
			set;
		}

		public int reward_quantity_2
		{
			get;
			set;
		}

		public int rate_3
		{
			get;
			set;
		}

		public int reward_type_3
		{
			get;
			set;
		}

		public int reward_id_3
		{
			get;
			set;
		}

		public int reward_quantity_3
		{
			get;
			set;
		}

		public int rate_4
		{
			get;
			set;
		}

		public int reward_type_4
		{
			get;
			set;
		}

		public int reward_id_4
		{
			get;
			set;
		}

		public int reward_quantity_4
		{
			get;
			set;
		}

		public int rate_5
		{
			get;
			set;
		}

		public int reward_type_5
		{
			get;
			set;
		}

		public int reward_id_5
		{
			get;
			set;
		}

		public int reward_quantity_5
		{
			get;
			set;
		}

		public int rate_6
		{
			get;
			set;
		}

		public int reward_type_6
		{
			get;
			set;
		}

		public int reward_id_6
		{
			get;
			set;
		}

		public int reward_quantity_6
		{
			get;
			set;
		}

		public int recipe_id_1
		{
			get;
			set;
		}

		public int recipe_get_rate_1
		{
			get;
			set;
		}

		public int recipe_id_2
		{
			get;
			set;
		}

		public int recipe_get_rate_2
		{
			get;
			set;
		}

		public int recipe_id_3
		{
			get;
			set;
		}

		public int recipe_get_rate_3
		{
			get;
			set;
		}

		public int recipe_id_4
		{
			get;
			set;
		}

		public int recipe_get_rate_4
		{
			get;
			set;
		}

		/// <summary>
		/// A slot is kept only when its rate and quantity are positive and its id and type are
		/// nonzero. Slots are appended in order 1 to 6, so if slot 2 is empty, slot 3 lands at list
		/// index 1 and list positions no longer match slot numbers. Every caller gets the same list
		/// instance, so changes made to it persist.
		/// </summary>
		public List<BossRewardData.RewardDetail> GetRewards()
		{
			if (this.rewards == null)
			{
				this.rewards = new List<BossRewardData.RewardDetail>();
				if (this.rate_1 > 0 && this.reward_id_1 != 0 && this.reward_type_1 != 0 && this.reward_quantity_1 > 0)
				{
					this.rewards.Add(new BossRewardData.RewardDetail(this.rate_1, this.reward_id_1, this.reward_type_1, this.reward_quantity_1));
				}
				if (this.rate_2 > 0 && this.reward_id_2 != 0 && this.reward_type_2 != 0 && this.reward_quantity_2 > 0)
				{
					this.rewards.Add(new BossRewardData.RewardDetail(this.rate_2, this.reward_id_2, this.reward_type_2, this.reward_quantity_2));
				}
				if (this.rate_3 > 0 && this.reward_id_3 != 0 && this.reward_type_3 != 0 && this.reward_quantity_3 > 0)
				{
					this.rewards.Add(new BossRewardData.RewardDetail(this.rate_3, this.reward_id_3, this.reward_type_3, this.reward_quantity_3));
				}
				if (this.rate_4 > 0 && this.reward_id_4 != 0 && this.reward_type_4 != 0 && this.reward_quantity_4 > 0)
				{
					this.rewards.Add(new BossRewardData.RewardDetail(this.rate_4, this.reward_id_4, this.reward_type_4, this.reward_quantity_4));
				}
				if (this.rate_5 > 0 && this.reward_id_5 != 0 && this.reward_type_5 != 0 && this.reward_quantity_5 > 0)
				{
					this.rewards.Add(new BossRewardData.RewardDetail(this.rate_5, this.reward_id_5, this.reward_type_5, this.reward_quantity_5));
				}
				if (this.rate_6 > 0 && this.reward_id_6 != 0 && this.reward_type_6 != 0 && this.reward_quantity_6 > 0)
				{
					this.rewards.Add(new BossRewardData.RewardDetail(this.rate_6, this.reward_id_6, this.reward_type_6, this.reward_quantity_6));
				}
			}
			return this.rewards;
		}
	}
}
