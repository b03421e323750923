// Stand-in for the Tapjoy Unity plugin (TapjoyUnity): connect succeeds, placements get content, shown content plays its video to the end on the next frame; no currency or reward is granted.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace TapjoyUnity
{
	public static class Tapjoy
	{
		public static event Action OnConnectSuccess;
		public static event Action OnConnectFailure;
		public static event Action OnVideoStart;
		public static event Action<string> OnVideoError;
		public static event Action OnVideoComplete;
		public static event Action<string, int> OnGetCurrencyBalanceResponse;
		public static event Action<string> OnGetCurrencyBalanceResponseFailure;
		public static event Action<string, int> OnEarnedCurrency;

		private static int userLevel;
		private static readonly Dictionary<int, string> cohortVariables = new Dictionary<int, string>();
		private static readonly List<string> trackedEvents = new List<string>();
		private static readonly List<string> trackedPurchases = new List<string>();

		public static bool IsConnected { get; private set; }

		public static void Connect()
		{
			if (IsConnected)
				return;
			IsConnected = true;
			Action handler = OnConnectSuccess;
			if (handler != null)
				handler();
		}

		public static void SetAppDataVersion(string version)
		{
		}

		public static void SetUserID(string id)
		{
		}

		public static void SetUserLevel(int level)
		{
			userLevel = level;
		}

		public static void SetUserFriendCount(int count)
		{
		}

		public static void SetUserCohortVariable(int index, string value)
		{
			cohortVariables[index] = value;
		}

		public static void TrackEvent(string name, long value)
		{
			trackedEvents.Add(name + "=" + value);
		}

		public static void TrackEvent(string name, string parameter, long value)
		{
			trackedEvents.Add(name + "/" + parameter + "=" + value);
		}

		public static void TrackPurchase(string productId, string currencyCode, double price, string campaignId)
		{
			trackedPurchases.Add(productId + " " + price + " " + currencyCode + " " + campaignId);
		}

		/// <summary>
		/// A placement's content is a video: it starts and plays to the end.
		/// </summary>
		internal static void PlayVideo()
		{
			Action start = OnVideoStart;
			if (start != null)
				start();
			Action complete = OnVideoComplete;
			if (complete != null)
				complete();
		}
	}

	/// <summary>
	/// A reward or purchase request handed to the game from shown content; the game answers
	/// with Completed.
	/// </summary>
	public class TJActionRequest
	{
		public string requestID { get; private set; }

		internal TJActionRequest(string requestId)
		{
			requestID = requestId;
		}

		public void Completed()
		{
		}
	}

	public class TJPlacement
	{
		public static event Action<TJPlacement> OnRequestSuccess;
		public static event Action<TJPlacement, string> OnRequestFailure;
		public static event Action<TJPlacement> OnContentReady;
		public static event Action<TJPlacement> OnContentShow;
		public static event Action<TJPlacement> OnContentDismiss;
		public static event Action<TJPlacement, TJActionRequest, string> OnPurchaseRequest;
		public static event Action<TJPlacement, TJActionRequest, string, int> OnRewardRequest;

		private readonly string name;
		private bool contentAvailable;
		private bool contentReady;

		private TJPlacement(string name)
		{
			this.name = name;
		}

		public static TJPlacement CreatePlacement(string name)
		{
			if (string.IsNullOrEmpty(name))
				return null;
			return new TJPlacement(name);
		}

		public string GetName()
		{
			return name;
		}

		public bool IsContentAvailable()
		{
			return contentAvailable;
		}

		public bool IsContentReady()
		{
			return contentReady;
		}

		/// <summary>
		/// Fetches content: succeeds with content when connected, else fails.
		/// </summary>
		public void RequestContent()
		{
			if (!Tapjoy.IsConnected)
			{
				contentAvailable = false;
				contentReady = false;
				Action<TJPlacement, string> failure = OnRequestFailure;
				if (failure != null)
					failure(this, "Tapjoy is not connected");
				return;
			}
			contentAvailable = true;
			contentReady = true;
			Action<TJPlacement> success = OnRequestSuccess;
			if (success != null)
				success(this);
			Action<TJPlacement> ready = OnContentReady;
			if (ready != null)
				ready(this);
		}

		/// <summary>
		/// Shows the fetched content (nothing is drawn): on the next frame, as the SDK reports it,
		/// show, the video to its end, dismiss. The content is used up; RequestContent fetches new content.
		/// </summary>
		public void ShowContent()
		{
			if (!contentReady)
				return;
			contentReady = false;
			contentAvailable = false;
			Host.Schedule(0f, () => {
				Action<TJPlacement> show = OnContentShow;
				if (show != null)
					show(this);
				Tapjoy.PlayVideo();
				Action<TJPlacement> dismiss = OnContentDismiss;
				if (dismiss != null)
					dismiss(this);
			});
		}
	}
}
