using System.Collections.Generic;

/// <summary>
/// The users the player has blocked, by user id.
/// </summary>
public class BlackList
{
	public List<string> UserIds { get; set; }

	public BlackList()
	{
		UserIds = new List<string>();
	}
}
