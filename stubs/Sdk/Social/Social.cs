// Stand-in for Unity's social API (UnityEngine.Social, UnityEngine.SocialPlatforms.ILocalUser): the local player, who signs in at once.
using System;
using System.Security.Cryptography;
using System.Text;
using UnityEngine.SocialPlatforms;

namespace UnityEngine.SocialPlatforms
{
	public interface ILocalUser
	{
		string id { get; }
		string userName { get; }
		void Authenticate(Action<bool> callback);
	}

	/// <summary>
	/// The person at this computer: the user name of the account the game runs under, and an id
	/// made from it and the machine name, so it stays the same from run to run.
	/// </summary>
	internal class LocalPlayer : ILocalUser
	{
		private readonly string idPrefix;
		private bool signedIn;

		internal LocalPlayer(string idPrefix)
		{
			this.idPrefix = idPrefix;
		}

		public string id
		{
			get { return signedIn ? idPrefix + StableNumber() : string.Empty; }
		}

		public string userName
		{
			get { return signedIn ? Environment.UserName : string.Empty; }
		}

		public void Authenticate(Action<bool> callback)
		{
			signedIn = true;
			if (callback != null)
				callback(true);
		}

		private static string StableNumber()
		{
			byte[] hash = SHA256.HashData(Encoding.UTF8.GetBytes(Environment.MachineName + "/" + Environment.UserName));
			var sb = new StringBuilder();
			for (int i = 0; i < 20; i++)
				sb.Append((char)('0' + hash[i] % 10));
			return sb.ToString();
		}
	}
}

namespace UnityEngine
{
	public static class Social
	{
		/// <summary>
		/// Set by a platform's activation (GooglePlayGames.PlayGamesPlatform.Activate); before
		/// that, the default local platform's user.
		/// </summary>
		internal static ILocalUser activeUser;

		public static ILocalUser localUser
		{
			get
			{
				if (activeUser == null)
					activeUser = new LocalPlayer("local_");
				return activeUser;
			}
		}
	}
}
