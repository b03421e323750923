using UnityEngine;

namespace Skill
{
	/// <summary>
	/// Counts down one per score star picked up; at zero it grants its item skill for
	/// Skill_value2 seconds and starts again, up to Skill_value3 times.
	/// </summary>
	public class StarCount : CountBase
	{
		private HitData hitData;

		public override void SetSkill(SkillManager manager, Network.Api.DataModel.Skill data)
		{
			base.SetSkill(manager, data);

			hitData = new HitData(null, null, data.Skill_value1, data.Skill_value1, 0, data.Skill_value3);
			manager.OnHitScore += onHitScore;

			runGame.UI.SetSkillCount(hitData.CurrentCount);
			runGame.UI.SetSkillIcon(getSkillIconName(type), false);
		}

		private void onHitScore(int value, ScoreObject.Type scoreType)
		{
			if (hitData.IsDelete) return;
			if (checkEnebled(this.type)) return;

			hitData.CurrentCount--;
			runGame.UI.SetSkillCount(hitData.CurrentCount);

			if (hitData.CurrentCount <= 0)
			{
				hitData.ActivateCount++;
				hitData.CurrentCount = hitData.CountMax;
				activate(SkillData.Skill_value2);

				if (hitData.IsDelete)
				{
					skillManager.OnHitScore -= onHitScore;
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
