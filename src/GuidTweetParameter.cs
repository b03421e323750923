/// <summary>
/// The guide tweet chosen for the game main screen: its id, text, balloon type, the condition it
/// was chosen by, and what a tap on it does.
/// </summary>
public class GuidTweetParameter
{
	/// <summary>What a tap on the balloon does.</summary>
	public enum ActionType
	{
		/// <summary>Nothing but closing.</summary>
		None,
		/// <summary>Goes to the scene named by LinkTo.</summary>
		ChangeScene,
	}

	public GuidTweetParameter()
	{
		Id = -1;
		Text = string.Empty;
		LinkTo = string.Empty;
		BalloonType = 0;
		ConditionType = UIDef.GuidTweetConditionType.None;
		type = ActionType.None;
	}

	/// <summary>Master id, -1 when none was chosen.</summary>
	public int Id { get; set; }

	public string Text { get; set; }

	/// <summary>Scene to go to on a tap (empty for none).</summary>
	public string LinkTo { get; set; }

	/// <summary>Balloon layout (UIDef.GuidTweetBalloonType values).</summary>
	public int BalloonType { get; set; }

	public UIDef.GuidTweetConditionType ConditionType { get; set; }

	public ActionType type { get; set; }
}
