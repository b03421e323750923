namespace Skill
{
	/// <summary>
	/// TimeCount whose skill, once its time is up, waits for the player to press the skill
	/// button.
	/// </summary>
	public class TimeCountButton : TimeCount
	{
		protected override bool IsButton
		{
			get { return true; }
		}
	}
}
