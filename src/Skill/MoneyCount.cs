using UnityEngine;

namespace Skill
{
	/// <summary>
	/// Counts down one per coin picked up; at zero it grants its item skill for Skill_value2
	/// seconds and starts again, up to Skill_value3 times.
	/// </summary>
	public class MoneyCount : CountBase
	{
		private HitData hitData;

		public override void SetSkill(SkillManager manager, Network.Api.DataModel.Skill data)
		{
			base.SetSkill(manager, data);

			hitData = new HitData(null, null, data.Skill_value1, data.Skill_value1, 0, data.Skill_value3);
			manager.OnHitKoban += onHitKoban;

			runGame.UI.SetSkillCount(hitData.CurrentCount);
			runGame.UI.SetSkillIcon(getSkillIconName(type), false);
		}

		private void onHitKoban(int num, int score, kobanObject.Type kobanType)
		{
			if (hitData.IsDelete) return;
			// 効果中はカウントしない.
			if (checkEnebled(this.type)) return;

			hitData.CurrentCount -= System.Math.Max(1, num);
			runGame.UI.SetSkillCount(System.Math.Max(0, hitData.CurrentCount));

			if (hitData.CurrentCount <= 0)
			{
				hitData.ActivateCount++;
				hitData.CurrentCount = hitData.CountMax;
				activate(SkillData.Skill_value2);

				if (hitData.IsDelete)
				{
					skillManager.OnHitKoban -= onHitKoban;
					runGame.UI.SetSkillIcon(string.Empty, false);
					this.gameObject.SetActive(false);
				}
				else
				{
					runGame.UI.SetSkillCount(hitData.CurrentCount);
				}
			}
		}
	}
}
