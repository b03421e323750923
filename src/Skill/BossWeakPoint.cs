/*
 * Raises player attack while the current boss is weak to the skill's element. SetSkill subscribes
 * to the SkillManager's in and out checks. The in check adds DefaultAttack × Skill_value2 / 100,
 * so 200 and 30 give +60, and the out check subtracts that amount only if it was added.
 */
using UnityEngine;

namespace Skill {
	/// <summary>
	/// ボス弱点攻撃
	/// </summary>
	public class BossWeakPoint : SkillBehaviour {

		private bool isEnabled = false;


		override public void SetSkill(SkillManager manager, Network.Api.DataModel.Skill data) {
			base.SetSkill(manager, data);
			skillManager.OnCheckBossWeakPointIn += onCheckBossWeakPointIn;
			skillManager.OnCheckBossWeakPointOut += onCheckBossWeakPointOut;

			isEnabled = false;
		}

		private void onCheckBossWeakPointIn() {
			if( runGame.BossManager.CurrentActiveBoss.IsWeakPoint( (NKBDefine.ElementType)SkillData.Skill_value1 ) ) {
				this.runGame.Player.Attack += runGame.Player.Parameter.DefaultAttack * SkillData.Skill_value2 / 100f;
				this.isEnabled = true;
				Debug.Log("onCheckBossWeakPointIn" + runGame.Player.Attack);
			}
		}
		private void onCheckBossWeakPointOut() {
			if( this.isEnabled ) {
				this.runGame.Player.Attack -= runGame.Player.Parameter.DefaultAttack * SkillData.Skill_value2 / 100f;
				this.isEnabled = false;
				Debug.Log("onCheckBossWeakPointOut" + runGame.Player.Attack);
			}
		}
	}
}
