using UnityEngine;

namespace Skill
{
	/// <summary>
	/// A cheat item used at the start: when the start jump ends, its item skill (a dash for
	/// DASH_TIME seconds, or a shield) starts once, and the component ends.
	/// </summary>
	public class StartCheatSkill : SkillBehaviour
	{
		/// <summary>Seconds the start dash lasts.</summary>
		private const decimal DASH_TIME = 5m;

		private SkillManager.CheckType type = SkillManager.CheckType.None;

		public void SetCheatSkill(SkillManager manager, SkillManager.CheckType type)
		{
			SetSkill(manager, null);
			this.type = type;
			manager.OnCheckStartCheatSkill += onCheckStartCheatSkill;
		}

		private void onCheckStartCheatSkill()
		{
			skillManager.OnCheckStartCheatSkill -= onCheckStartCheatSkill;
			skillManager.SetDefaultSkill(type, (type == SkillManager.CheckType.Dash) ? DASH_TIME : 0m);
			this.gameObject.SetActive(false);
		}
	}
}
