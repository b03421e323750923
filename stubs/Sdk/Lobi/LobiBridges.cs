// Stand-in for the Lobi SDK (Kayac.Lobi.SDK bridges): a local Lobi account made by sign-up, rankings kept in memory, replies sent UnitySendMessage-style.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

namespace Kayac.Lobi.SDK
{
	/// <summary>
	/// The local Lobi account and the messages waiting to be delivered. Replies are JSON objects
	/// {"status_code":"0","result":{...}} (the status a string, an APIStatusCode number), or on
	/// failure {"status_code":"101","error":"..."}; they reach the named GameObject's named method
	/// in a later frame, as the native side's UnitySendMessage does.
	/// </summary>
	internal static class LobiAccount
	{
		private const string AccountFile = "LobiAccount.json";

		private static string loadedFrom;
		private static bool signedInField;
		internal static string uid;
		internal static string userName;
		internal static string iconPath;

		/// <summary>
		/// Best score of the local user per ranking id.
		/// </summary>
		internal static readonly Dictionary<string, long> scores = new Dictionary<string, long>();

		/// <summary>
		/// The account lives on the device, as the SDK keeps it: once signed up it is still signed
		/// in on later launches (a file under Application.persistentDataPath).
		/// </summary>
		internal static bool signedIn
		{
			get
			{
				Load();
				return signedInField;
			}
		}

		private static string FilePath
		{
			get { return Path.Combine(Application.persistentDataPath, AccountFile); }
		}

		private static void Load()
		{
			// Read again when the data folder changes (a new device, as far as the SDK can tell).
			string path = FilePath;
			if (loadedFrom == path)
				return;
			loadedFrom = path;
			signedInField = false;
			uid = null;
			userName = null;
			iconPath = null;
			scores.Clear();
			if (!File.Exists(path))
				return;
			try
			{
				var account = (Dictionary<string, object>)Json.Json.Deserialize(File.ReadAllText(path));
				uid = (string)account["uid"];
				userName = (string)account["name"];
				iconPath = account.ContainsKey("icon") ? (string)account["icon"] : null;
				scores.Clear();
				if (account.ContainsKey("scores"))
				{
					foreach (var pair in (Dictionary<string, object>)account["scores"])
						scores[pair.Key] = Convert.ToInt64(pair.Value);
				}
				signedInField = !string.IsNullOrEmpty(uid);
			}
			catch (Exception e)
			{
				Debug.Log("Lobi: account file unreadable, not signed in: " + e.Message);
				signedInField = false;
			}
		}

		internal static void Store()
		{
			var account = User();
			var best = new Dictionary<string, object>();
			foreach (var pair in scores)
				best[pair.Key] = pair.Value;
			account["scores"] = best;
			File.WriteAllText(FilePath, Json.Json.Serialize(account));
		}

		/// <summary>
		/// Makes a new account and signs in to it.
		/// </summary>
		internal static void Create(string name)
		{
			Load();
			uid = Guid.NewGuid().ToString("N");
			userName = name;
			iconPath = null;
			scores.Clear();
			signedInField = true;
			Store();
		}

		internal static int presentedRankings;

		private struct Message
		{
			public string gameObjectName;
			public string methodName;
			public string json;
		}

		private static readonly Queue<Message> queue = new Queue<Message>();
		private static LobiMessageDispatcher dispatcher;

		internal static Dictionary<string, object> User()
		{
			var user = new Dictionary<string, object>();
			user["uid"] = uid;
			user["name"] = userName;
			user["icon"] = iconPath ?? string.Empty;
			return user;
		}

		internal static void Reply(string gameObjectName, string methodName, Dictionary<string, object> result)
		{
			var message = new Dictionary<string, object>();
			message["status_code"] = ((int)APIStatusCode.Success).ToString();
			message["result"] = result;
			Send(gameObjectName, methodName, Json.Json.Serialize(message));
		}

		internal static void Fail(string gameObjectName, string methodName, APIStatusCode code, string error)
		{
			var message = new Dictionary<string, object>();
			message["status_code"] = ((int)code).ToString();
			message["error"] = error;
			Send(gameObjectName, methodName, Json.Json.Serialize(message));
		}

		/// <summary>
		/// True when signed in; otherwise sends the not-signed-in error and returns false.
		/// </summary>
		internal static bool RequireSignIn(string gameObjectName, string methodName)
		{
			if (signedIn)
				return true;
			Fail(gameObjectName, methodName, APIStatusCode.ResponseError, "not signed in to Lobi");
			return false;
		}

		private static void Send(string gameObjectName, string methodName, string json)
		{
			if (string.IsNullOrEmpty(gameObjectName) || string.IsNullOrEmpty(methodName))
				return;
			queue.Enqueue(new Message { gameObjectName = gameObjectName, methodName = methodName, json = json });
			if (dispatcher == null)
			{
				GameObject go = new GameObject("LobiMessageDispatcher");
				UnityEngine.Object.DontDestroyOnLoad(go);
				dispatcher = go.AddComponent<LobiMessageDispatcher>();
			}
		}

		/// <summary>
		/// Delivers the messages queued before this frame.
		/// </summary>
		internal static void Deliver()
		{
			int count = queue.Count;
			for (int i = 0; i < count; i++)
			{
				Message m = queue.Dequeue();
				// As UnitySendMessage: an object that is not there drops the message (no placeholder).
				GameObject target = Host.FindExisting(m.gameObjectName);
				if (target == null)
				{
					Debug.Log("Lobi: SendMessage target " + m.gameObjectName + " not found for " + m.methodName);
					continue;
				}
				target.SendMessage(m.methodName, m.json);
			}
		}
	}

	/// <summary>
	/// Hidden object that hands the queued Lobi replies out once a frame.
	/// </summary>
	internal class LobiMessageDispatcher : MonoBehaviour
	{
		private void Update()
		{
			LobiAccount.Deliver();
		}
	}

	public static class LobiCoreBridge
	{
		public static bool IsSignedIn()
		{
			return LobiAccount.signedIn;
		}
	}

	public static class LobiCoreAPIBridge
	{
		/// <summary>
		/// Makes the local Lobi account named after baseName and signs in to it.
		/// </summary>
		public static void SignupWithBaseName(string gameObjectName, string callbackMethodName, string baseName)
		{
			if (string.IsNullOrEmpty(baseName))
			{
				LobiAccount.Fail(gameObjectName, callbackMethodName, APIStatusCode.ResponseError, "name is empty");
				return;
			}
			LobiAccount.Create(baseName);
			var result = new Dictionary<string, object>();
			result["user"] = LobiAccount.User();
			LobiAccount.Reply(gameObjectName, callbackMethodName, result);
		}

		public static void UpdateUserName(string gameObjectName, string callbackMethodName, string name)
		{
			if (!LobiAccount.RequireSignIn(gameObjectName, callbackMethodName))
				return;
			if (string.IsNullOrEmpty(name))
			{
				LobiAccount.Fail(gameObjectName, callbackMethodName, APIStatusCode.ResponseError, "name is empty");
				return;
			}
			LobiAccount.userName = name;
			LobiAccount.Store();
			var result = new Dictionary<string, object>();
			result["user"] = LobiAccount.User();
			LobiAccount.Reply(gameObjectName, callbackMethodName, result);
		}

		public static void UpdateUserIcon(string gameObjectName, string callbackMethodName, string filePath)
		{
			if (!LobiAccount.RequireSignIn(gameObjectName, callbackMethodName))
				return;
			if (string.IsNullOrEmpty(filePath) || !File.Exists(filePath))
			{
				LobiAccount.Fail(gameObjectName, callbackMethodName, APIStatusCode.ResponseError, "icon file not found: " + filePath);
				return;
			}
			LobiAccount.iconPath = filePath;
			LobiAccount.Store();
			var result = new Dictionary<string, object>();
			result["user"] = LobiAccount.User();
			LobiAccount.Reply(gameObjectName, callbackMethodName, result);
		}
	}

	public static class LobiRankingAPIBridge
	{
		public enum RankingRange
		{
			All,
		}

		public enum RankingCursorOrigin
		{
			Self,
		}

		/// <summary>
		/// Records the score; the ranking keeps the user's best (highest) score.
		/// </summary>
		public static void SendRanking(string gameObjectName, string callbackMethodName, string rankingId, long score)
		{
			if (!LobiAccount.RequireSignIn(gameObjectName, callbackMethodName))
				return;
			long best;
			if (!LobiAccount.scores.TryGetValue(rankingId, out best) || score > best)
			{
				LobiAccount.scores[rankingId] = score;
				LobiAccount.Store();
			}
			var result = new Dictionary<string, object>();
			result["ranking_id"] = rankingId;
			result["score"] = LobiAccount.scores[rankingId];
			LobiAccount.Reply(gameObjectName, callbackMethodName, result);
		}

		/// <summary>
		/// The local user is the only entry of each ranking: self_order is that entry (absent when
		/// no score was sent), orders the entries from the cursor (1 = self), at most limit.
		/// </summary>
		public static void GetRanking(string gameObjectName, string callbackMethodName, string rankingId,
			RankingRange range, RankingCursorOrigin origin, int cursor, int limit)
		{
			if (!LobiAccount.RequireSignIn(gameObjectName, callbackMethodName))
				return;
			var result = new Dictionary<string, object>();
			result["ranking_id"] = rankingId;
			var orders = new List<object>();
			long score;
			if (LobiAccount.scores.TryGetValue(rankingId, out score))
			{
				Dictionary<string, object> self = LobiAccount.User();
				self["score"] = score;
				self["rank"] = 1;
				result["self_order"] = self;
				if (cursor <= 1 && limit >= 1)
					orders.Add(self);
			}
			else
			{
				result["self_order"] = null;
			}
			result["orders"] = orders;
			result["total"] = LobiAccount.scores.ContainsKey(rankingId) ? 1 : 0;
			LobiAccount.Reply(gameObjectName, callbackMethodName, result);
		}
	}

	public static class LobiRankingBridge
	{
		/// <summary>
		/// Opens Lobi's ranking screen; nothing is drawn, the opening is counted and logged.
		/// </summary>
		public static void PresentRanking()
		{
			LobiAccount.presentedRankings++;
			Debug.Log("Lobi: ranking screen presented");
		}
	}
}
