/*
 * Holds three normal and three anger attack pattern ids for one enemy and grade, and picks one of
 * them at random. GetPatternId chooses the normal or anger accessor through a delegate, then walks
 * the cumulative weights 50, 35 and 15 against a roll from 0 to 99. GetPatternData turns the
 * chosen id into a BossPatternData from MasterData.
 */
using System;
using UnityEngine;

namespace Data
{
	public class BossGradeData
	{
		private delegate int GetPatternIdDelegate(int index);

		private const int PATTERN_NUM = 3;

		/// <summary>
		/// Must sum to 100 to cover every roll; weight i selects pattern id i+1.
		/// </summary>
		private static readonly int[] PATTERN_WEIGHTS = new int[]
		{
			50,
			35,
			15
		};

		public int enemy_id
		{
			get;
			set;
		}

		public int grade
		{
			get;
			set;
		}

		public int normal_pattern_id_1
		{
			get;
			set;
		}

		public int normal_pattern_id_2
		{
			get;
			set;
		}

		public int normal_pattern_id_3
		{
			get;
			set;
		}

		public int anger_type
		{
			get;
			set;
		}

		public int anger_pattern_id_1
		{
			get;
			set;
		}

		public int anger_pattern_id_2
		{
			get;
			set;
		}

		public int anger_pattern_id_3
		{
			get;
			set;
		}

		public AngerLevel AngerType
		{
			get
			{
				return (AngerLevel)this.anger_type;
			}
		}

		/// <summary>
		/// An index outside 0 to 2 logs an error and returns 0, which GetPatternData treats as no
		/// pattern.
		/// </summary>
		private int getNormalPatternId(int index)
		{
			int num = index;
			switch (num)
			{
			case 0:
				return this.normal_pattern_id_1;
			case 1:
				return this.normal_pattern_id_2;
			case 2:
				return this.normal_pattern_id_3;
			default:
				Debug.LogError("normal_pattern_id_" + (index + 1).ToString() + " is not found.");
				return 0;
			}
		}

		private int getAngerPatternId(int index)
		{
			int num = index;
			switch (num)
			{
			case 0:
				return this.anger_pattern_id_1;
			case 1:
				return this.anger_pattern_id_2;
			case 2:
				return this.anger_pattern_id_3;
			default:
				Debug.LogError("anger_pattern_id_" + (index + 1).ToString() + " is not found.");
				return 0;
			}
		}

		public int GetPatternId(bool isAnger)
		{
			BossGradeData.GetPatternIdDelegate getPatternIdDelegate;
			if (isAnger)
			{
				getPatternIdDelegate = new BossGradeData.GetPatternIdDelegate(this.getAngerPatternId);
			}
			else
			{
				getPatternIdDelegate = new BossGradeData.GetPatternIdDelegate(this.getNormalPatternId);
			}
			// Range with int arguments excludes the upper bound, so the roll is 0 to 99. A roll of
			// 62 is not below 50, drops to 12, and is then below 35, so it picks index 1.
			int num = UnityEngine.Random.Range(0, 100);
			for (int i = 0; i < 3; i++)
			{
				if (num < BossGradeData.PATTERN_WEIGHTS[i])
				{
					return getPatternIdDelegate(i);
				}
				num -= BossGradeData.PATTERN_WEIGHTS[i];
			}
			// Reached only when the weights sum to less than 100.
			Debug.LogError("pattern check error");
			return getPatternIdDelegate(0);
		}

		public BossPatternData GetPatternData(bool isAnger)
		{
			int patternId = this.GetPatternId(isAnger);
			// An id of 0 means an empty slot, so callers get null.
			if (patternId == 0)
			{
				return null;
			}
			return SingletonBase<MasterData>.Instance.GetBossGradeData(patternId);
		}
	}
}
