// Stand-in for Unity Ads (UnityEngine.Advertisements): initialising makes every placement ready; a shown ad plays to the end, reported on the next frame, and grants nothing itself.
using System;

namespace UnityEngine.Advertisements
{
	public enum ShowResult
	{
		Failed,
		Skipped,
		Finished,
	}

	public class ShowOptions
	{
		public Action<ShowResult> resultCallback { get; set; }
	}

	public static class Advertisement
	{
		private static int shownCount;

		public static bool isSupported
		{
			get { return true; }
		}

		public static bool isInitialized { get; private set; }

		public static void Initialize(string appId, bool isTestMode)
		{
			isInitialized = true;
		}

		public static bool IsReady(string placementId)
		{
			return isInitialized && !string.IsNullOrEmpty(placementId);
		}

		public static void Show()
		{
			Show(null, null);
		}

		/// <summary>
		/// Plays the ad (nothing is drawn) and, on a later frame as the SDK does, reports Finished,
		/// or Failed when the SDK is not initialised.
		/// </summary>
		public static void Show(string placementId, ShowOptions options)
		{
			ShowResult result = isInitialized ? ShowResult.Finished : ShowResult.Failed;
			if (isInitialized)
				shownCount++;
			Debug.Log("Unity Ads: show " + (placementId ?? "(default)") + " -> " + result);
			if (options != null && options.resultCallback != null)
				Host.Schedule(0f, () => options.resultCallback(result));
		}
	}
}
