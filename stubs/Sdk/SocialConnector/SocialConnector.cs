// Stand-in for the SocialConnector plugin (OS share sheet): records the shared text; nothing is shown.
using System.Collections.Generic;

public static class SocialConnector
{
	private static readonly List<string> shared = new List<string>();

	public static void Share(string text)
	{
		shared.Add(text);
		Debug.Log("SocialConnector.Share: " + text);
	}
}
