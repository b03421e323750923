using UnityEngine;

namespace Skill
{
	/// <summary>
	/// A skill that counts something (enemies, coins, stars, seconds) and at its target grants
	/// the item skill of its type (SkillManager.CheckType: dash, magnet, gigantic, shield,
	/// burning). The skill icon and count are shown on the run UI.
	/// </summary>
	public class CountBase : SkillBehaviour
	{
		/// <summary>発動するスキルの種類</summary>
		protected SkillManager.CheckType type = SkillManager.CheckType.None;

		protected virtual void Start()
		{
		}

		protected virtual void Update()
		{
		}

		public override void SetSkill(SkillManager manager, Network.Api.DataModel.Skill data)
		{
			base.SetSkill(manager, data);
			if (data != null && data.SkillData != null)
			{
				this.type = (SkillManager.CheckType)data.SkillData.type;
			}
		}

		/// <summary>
		/// True while the item skill of that type is already in effect, so counting pauses.
		/// </summary>
		protected bool checkEnebled(SkillManager.CheckType type)
		{
			switch (type)
			{
				case SkillManager.CheckType.Dash:
					return runGame.is_item_dash;
				case SkillManager.CheckType.Magnet:
					return runGame.is_item_magnet;
				case SkillManager.CheckType.Gigantic:
					return runGame.IsGigantic;
				case SkillManager.CheckType.Shield:
					return runGame.IsShield;
				case SkillManager.CheckType.Burning:
					return runGame.IsFever;
			}
			return false;
		}

		/// <summary>
		/// Sprite name of the skill icon for a type, e.g. "skill_icon_dash"; empty for None.
		/// </summary>
		protected string getSkillIconName(SkillManager.CheckType type)
		{
			switch (type)
			{
				case SkillManager.CheckType.None:
				case SkillManager.CheckType.Num:
					return string.Empty;
			}
			return "skill_icon_" + type.ToString().ToLower();
		}

		/// <summary>
		/// Grants the item skill for the given time (seconds) and shows the charge effect on the
		/// player.
		/// </summary>
		protected void activate(decimal time)
		{
			GameObject go = SingletonMonoBehaviour<EffectManager>.Instance.Create(EffectEnum.ChargeS, Vector3.zero, Quaternion.identity);
			if (go != null)
			{
				go.transform.SetParent(runGame.Player.EffectTransform, false);
			}
			skillManager.SetDefaultSkill(this.type, time);
		}
	}
}
