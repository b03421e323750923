// Stand-in for the SocialWorker plugin (SWorker.SocialWorker): records each post and answers Success; nothing is posted.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace SWorker
{
	public static class SocialWorker
	{
		/// <summary>
		/// One post handed to a service.
		/// </summary>
		public struct Post
		{
			public string Service;
			public string Message;
			public string Url;
			public string ImagePath;
		}

		private static readonly List<Post> posts = new List<Post>();

		public static IList<Post> Posts
		{
			get { return posts.AsReadOnly(); }
		}

		public static void PostTwitter(string message, string url, string imagePath, Action<SocialWorkerResult> onResult)
		{
			Record("Twitter", message, url, imagePath, onResult);
		}

		public static void PostFacebook(string imagePath, Action<SocialWorkerResult> onResult)
		{
			Record("Facebook", string.Empty, string.Empty, imagePath, onResult);
		}

		public static void PostLine(string message, string imagePath, Action<SocialWorkerResult> onResult)
		{
			Record("Line", message, string.Empty, imagePath, onResult);
		}

		private static void Record(string service, string message, string url, string imagePath, Action<SocialWorkerResult> onResult)
		{
			posts.Add(new Post { Service = service, Message = message, Url = url, ImagePath = imagePath });
			Debug.Log("SocialWorker: post to " + service);
			if (onResult != null)
				onResult(SocialWorkerResult.Success);
		}
	}
}
