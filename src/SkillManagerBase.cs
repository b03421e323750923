using UnityEngine;

/// <summary>
/// The part of skill handling shared by the run game (SkillManager) and the menus
/// (SkillManagerUI): the skills that only raise a stat. The subclasses say what raising a stat
/// means for them.
/// Skill unique ids handled here: 1 attack up, 2 defence up (both by the value), 3 maximum
/// health up, 4 score rate up (percent).
/// </summary>
public class SkillManagerBase : MonoBehaviour
{
	private const int UNIQUE_ID_ATTACK = 1;
	private const int UNIQUE_ID_DEFENCE = 2;
	private const int UNIQUE_ID_HEALTH = 3;
	private const int UNIQUE_ID_SCORE = 4;

	/// <summary>
	/// Applies a skill's stat part. Skills without master data do nothing.
	/// </summary>
	public virtual void AddSkillData(Network.Api.DataModel.Skill data, bool isRunGame = true)
	{
		if (data == null || data.SkillData == null || data.SkillLvData == null)
		{
			return;
		}

		switch (data.SkillData.skill_unique_id)
		{
			case UNIQUE_ID_ATTACK:
				calcPlayerParameter(CalcType.Add, CalcParameterType.Attack, data.Skill_value1);
				break;

			case UNIQUE_ID_DEFENCE:
				calcPlayerParameter(CalcType.Add, CalcParameterType.Defence, data.Skill_value1);
				break;

			case UNIQUE_ID_HEALTH:
				setHealthMax(data.Skill_value1);
				break;

			case UNIQUE_ID_SCORE:
				setScoreScale(data.Skill_value1);
				break;
		}
	}

	protected virtual void calcPlayerParameter(CalcType type, CalcParameterType paramType, int value)
	{
	}

	protected virtual void setHealthMax(int value)
	{
	}

	protected virtual void setScoreScale(int value)
	{
	}
}
