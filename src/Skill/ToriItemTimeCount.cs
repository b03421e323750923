namespace Skill
{
	/// <summary>
	/// The support bird's item: every Skill_value1 seconds it brings its item skill for
	/// Skill_value2 seconds, with no limit, the same way as TimeCount.
	/// </summary>
	public class ToriItemTimeCount : TimeCount
	{
	}
}
