// Stand-in for Google Play Games for Unity (GooglePlayGames.PlayGamesPlatform): activation makes the local player the Social user.
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames
{
	public class PlayGamesPlatform
	{
		private static PlayGamesPlatform instance;

		private readonly ILocalUser localUser = new LocalPlayer("g");

		private PlayGamesPlatform()
		{
		}

		/// <summary>
		/// Makes Play Games the platform behind UnityEngine.Social; calling it again keeps the
		/// same platform and user.
		/// </summary>
		public static PlayGamesPlatform Activate()
		{
			if (instance == null)
				instance = new PlayGamesPlatform();
			Social.activeUser = instance.localUser;
			return instance;
		}
	}
}
