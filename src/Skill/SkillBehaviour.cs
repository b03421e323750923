using UnityEngine;

namespace Skill
{
	/// <summary>
	/// A skill that acts during the run: keeps the manager that granted it, the skill (id, level
	/// and its values) and the run game.
	/// </summary>
	public class SkillBehaviour : SkillBehaviourBase
	{
		/// <summary>スキルを付与したマネージャー</summary>
		protected SkillManager skillManager;

		/// <summary>走っているゲーム</summary>
		protected RunGame runGame;

		/// <summary>スキルのデータ (null for skills granted by a cheat item)</summary>
		protected Network.Api.DataModel.Skill SkillData { get; private set; }

		/// <summary>
		/// スキルセット. Subclasses call this first and then subscribe to the manager's checks.
		/// </summary>
		public virtual void SetSkill(SkillManager manager, Network.Api.DataModel.Skill data)
		{
			this.skillManager = manager;
			this.SkillData = data;
			this.runGame = Controller.getInstance().rungame;
		}
	}
}
