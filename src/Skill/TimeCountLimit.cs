namespace Skill
{
	/// <summary>
	/// TimeCount that fires at most Skill_value3 times.
	/// </summary>
	public class TimeCountLimit : TimeCount
	{
		protected override int ActivateMax
		{
			get { return (SkillData != null) ? SkillData.Skill_value3 : -1; }
		}
	}
}
