using Network.Api.DataModel;

/// <summary>
/// Skill effects shown in the menus: what a character's skill adds to its attack, defence,
/// health and score rate, worked out the same way as in the run but without a run.
/// </summary>
public class SkillManagerUI : SkillManagerBase
{
	private MainCharacter nekoData;

	/// <summary>スキルで上がる攻撃力</summary>
	public int Attack { get; private set; }

	/// <summary>スキルで上がる防御力</summary>
	public int Defence { get; private set; }

	/// <summary>スキルで上がる体力</summary>
	public int Health { get; private set; }

	/// <summary>スキルで上がるスコア倍率 (percent)</summary>
	public int ScoreScale { get; private set; }

	/// <summary>True when the skill changed one of the values.</summary>
	public bool isAddSkill { get; private set; }

	/// <summary>
	/// Works out the values for a character's own skill.
	/// </summary>
	public void SetNekoParam(MainCharacter neko)
	{
		nekoData = neko;
		Attack = 0;
		Defence = 0;
		Health = 0;
		ScoreScale = 0;
		isAddSkill = false;

		if (neko == null)
		{
			return;
		}
		Network.Api.DataModel.Skill skill = neko.SkillData;
		if (skill != null && skill.skill_id != 0)
		{
			AddSkillData(skill, false);
		}
	}

	protected override void calcPlayerParameter(CalcType type, CalcParameterType paramType, int value)
	{
		int add = value;
		if (type == CalcType.Mul)
		{
			// Percent of the character's own stat, as in the run.
			int baseValue = 0;
			if (nekoData != null && nekoData.LvData != null)
			{
				baseValue = (paramType == CalcParameterType.Attack) ? nekoData.LvData.attack : nekoData.LvData.defence;
			}
			add = baseValue * value / 100;
		}

		if (paramType == CalcParameterType.Attack)
		{
			Attack += add;
		}
		else
		{
			Defence += add;
		}
		isAddSkill = true;
	}

	protected override void setHealthMax(int value)
	{
		Health += value;
		isAddSkill = true;
	}

	protected override void setScoreScale(int value)
	{
		ScoreScale += value;
		isAddSkill = true;
	}
}
