// Stand-in for the SocialWorker plugin (SWorker.SocialWorker): records each post and answers Success; nothing is posted.
using System;
using System.Collections.Generic;

namespace SWorker
{
	public static class SocialWorker
	{
		/// <summary>
		/// One post handed to a service.
		/// </summary>
		public struct Post
		{
			public string Message;
			public string Url;
		}

		private static readonly List<Post> posts = new List<Post>();

		public static void PostTwitter(string message, string url, string imagePath, Action<SocialWorkerResult> onResult)
		{
			Record("Twitter", message, url, onResult);
		}

		public static void PostFacebook(string imagePath, Action<SocialWorkerResult> onResult)
		{
			Record("Facebook", string.Empty, string.Empty, onResult);
		}

		public static void PostLine(string message, string imagePath, Action<SocialWorkerResult> onResult)
		{
			Record("Line", message, string.Empty, onResult);
		}

		private static void Record(string service, string message, string url, Action<SocialWorkerResult> onResult)
		{
			posts.Add(new Post { Message = message, Url = url });
			Debug.Log("SocialWorker: post to " + service);
			if (onResult != null)
				onResult(SocialWorkerResult.Success);
		}
	}
}
