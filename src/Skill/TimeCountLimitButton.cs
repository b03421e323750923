namespace Skill
{
	/// <summary>
	/// Skill-button TimeCount that fires at most Skill_value3 times.
	/// </summary>
	public class TimeCountLimitButton : TimeCountButton
	{
		protected override int ActivateMax
		{
			get { return (SkillData != null) ? SkillData.Skill_value3 : -1; }
		}
	}
}
