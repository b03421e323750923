/*
 * Holds four attack ids and two interval strings for one boss pattern. It builds action names by
 * joining the enum name to an interval with a colon.
 */
using UnityEngine;

namespace Data
{
	public class BossPatternData
	{
		public const int ATTACK_PATTERN_NUM = 4;

		public int pattern_id
		{
			get;
			set;
		}

		public int attack_1
		{
			get;
			set;
		}

		public int attack_2
		{
			get;
			set;
		}

		public int attack_3
		{
			get;
			set;
		}

		public int attack_4
		{
			get;
			set;
		}

		public string attack_interval
		{
			get;
			set;
		}

		public string after_attack_interval
		{
			get;
			set;
		}

		/// <summary>
		/// Index 0 to 3 picks attack_1 to attack_4; any other index logs an error and returns null.
		/// The id is cast to ActionPatternName, so an id with no defined name prints as its number.
		/// </summary>
		private string GetAttackPatternName(int index)
		{
			int num = 0;
			switch (index)
			{
			case 0:
				num = this.attack_1;
				break;
			case 1:
				num = this.attack_2;
				break;
			case 2:
				num = this.attack_3;
				break;
			case 3:
				num = this.attack_4;
				break;
			default:
				Debug.LogError("attack_" + (index + 1).ToString() + " is not found.");
				return null;
			}
			return ((ActionPatternName)num).ToString();
		}

		public string GetAttackIntervalActionName(int index)
		{
			string attackPatternName = this.GetAttackPatternName(index);
			if (attackPatternName != null)
			{
				return attackPatternName + ":" + this.attack_interval;
			}
			return null;
		}

		/// <summary>
		/// Always uses the idle action, paired with after_attack_interval.
		/// </summary>
		public string GetAfterAttackIntervalActionName()
		{
			return ActionPatternName.idle.ToString() + ":" + this.after_attack_interval.ToString();
		}
	}
}
