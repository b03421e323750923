using UnityEngine;

namespace Skill
{
	/// <summary>
	/// 復活: on death the player comes back with part of its health, once per grant. Skill_value1
	/// is the chance in percent (plus the manager's bonus for the way of death, see CheckType),
	/// Skill_value2 the health restored in percent of the maximum (plus
	/// RecoverResurrectionHealth). Granting it again adds a use and keeps the best values. When
	/// no use is left or the roll fails, the run goes on to its result.
	/// </summary>
	public class Resurrection : SkillBehaviour
	{
		/// <summary>
		/// The ways of death a resurrection can answer; SkillManager keeps one chance bonus per
		/// value.
		/// </summary>
		public enum CheckType
		{
			Fall,
			Damage,
			TimeUp,
		}

		private int restCount = 0;
		private int rate = 0;
		private int recoverRate = 0;
		private bool isSubscribed = false;

		public override void SetSkill(SkillManager manager, Network.Api.DataModel.Skill data)
		{
			base.SetSkill(manager, data);
			restCount++;
			rate = System.Math.Max(rate, data.Skill_value1);
			recoverRate = System.Math.Max(recoverRate, data.Skill_value2);

			manager.IsResurrection = true;
			if (!isSubscribed)
			{
				manager.OnCheckResurrection += onCheckResurrection;
				isSubscribed = true;
			}
		}

		private void onCheckResurrection(RunGame.DeathType deathType)
		{
			int index;
			if (restCount > 0 && toCheckType(deathType, out index))
			{
				int[] bonuses = skillManager.ResurrectionBonuses;
				int chance = rate + ((bonuses != null && index < bonuses.Length) ? bonuses[index] : 0);
				// Random.Range(0, 100) gives 0 to 99, so a chance of 100 always succeeds.
				if (Random.Range(0, 100) < chance)
				{
					restCount--;
					if (restCount <= 0)
					{
						skillManager.IsResurrection = false;
					}

					float percent = Mathf.Min(100f, recoverRate + skillManager.RecoverResurrectionHealth);
					float health = runGame.Player.Parameter.HealthMax * percent / 100f;
					if (health < 1f)
					{
						health = 1f;
					}
					runGame.StartResurrection();
					skillManager.SetHealth(health);
					return;
				}
			}
			runGame.StartResult();
		}

		private static bool toCheckType(RunGame.DeathType deathType, out int index)
		{
			switch (deathType)
			{
				case RunGame.DeathType.Fall:
					index = (int)CheckType.Fall;
					return true;
				case RunGame.DeathType.Damage:
					index = (int)CheckType.Damage;
					return true;
				case RunGame.DeathType.TimeUp:
					index = (int)CheckType.TimeUp;
					return true;
			}
			index = 0;
			return false;
		}
	}
}
