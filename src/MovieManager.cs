/*
 * Plays a rewarded video through one of two ad providers and reports the result to a caller. Start
 * adds a TapjoyController and a UnityAdsController to this GameObject and points both providers'
 * finish and fail hooks at success and failure. Show picks a ready provider, mutes the BGM,
 * freezes Time.timeScale and stores the callback. The provider's hook later restores the volume
 * and the time scale and hands the result to that callback. CurrentStatus gates the whole cycle:
 * while it is Playing, Show refuses to start and IsReady reports false.
 */
using UnityEngine;
using System;

public class MovieManager : MonoBehaviour
{
	public enum Status
	{
		None,
		Playing,
		Success,
		Failure,
	}

	public enum Tyep
	{
		Tapjoy,
		UnityAds,
	}
	[HideInInspector]
	public Status CurrentStatus = Status.None;

	public const string InGameAdvertisingName = "広告";
	public const string InGameShowingName = "再生";

	public const int GameMainMovieRewardMoney = 10000;

	float				volumeKeep;
	/// <summary>
	/// Set only when playback actually starts; read by success and failure.
	/// </summary>
	private Action<Status> callback;
	private TapjoyController tapjoy;
	private UnityAdsController unityAds;

	private void Start()
	{
		// Show and IsReady dereference these fields, so they must not run before Start has
		// assigned them.
		tapjoy = gameObject.AddComponent<TapjoyController>();
		tapjoy.OnFinished = success;
		tapjoy.OnFailed = failure;

		unityAds = gameObject.AddComponent<UnityAdsController>();
		unityAds.OnFinished = success;
		unityAds.OnFailed = failure;
	}

	private void success()
	{
		// Only the first hook after a Show counts; a repeated or late hook finds the status
		// already settled and does nothing.
		if (CurrentStatus != Status.Playing) return;
		CurrentStatus = Status.Success;
		// Puts back the BGM volume that Show saved in volumeKeep before muting.
		SoundManager.Instance.SetBGMVolume(volumeKeep, 0.5f, 0.0f);
		Time.timeScale = 1.0f;
		if (callback != null) callback.Invoke(CurrentStatus);
	}
	private void failure()
	{
		if (CurrentStatus != Status.Playing) return;
		CurrentStatus = Status.Failure;
		SoundManager.Instance.SetBGMVolume(volumeKeep, 0.5f, 0.0f);
		Time.timeScale = 1.0f;
		if (callback != null) callback.Invoke(CurrentStatus);
	}

	/// <summary>
	/// Returns true only when the chosen provider's movie was ready and playback began. If the
	/// provider is not ready, the callback gets Failure at once and false is returned. If a play is
	/// already running, it returns false without invoking the callback.
	/// </summary>
	public bool Show(Tyep type, Action<Status> callback = null)
	{
		if (CurrentStatus == Status.Playing)
			return false;

		switch ( type )
		{
			case Tyep.Tapjoy:
				if ( tapjoy.IsMovieReady )
				{
					CurrentStatus = Status.Playing;
					volumeKeep = SoundManager.Instance.MainVolume;
					SoundManager.Instance.SetBGMVolume(0.0f, 0.0f, 0.0f);
					// Pauses game time while the ad plays; success and failure set it back to 1.
					Time.timeScale = 0.0f;
					tapjoy.ShowPlacement(TapjoyController.PlacementType.MoviePlay);
					this.callback = callback;
					return true;
				}
				break;

			case Tyep.UnityAds:
				if ( unityAds.IsMovieReady )
				{
					CurrentStatus = Status.Playing;
					volumeKeep = SoundManager.Instance.MainVolume;
					SoundManager.Instance.SetBGMVolume(0.0f, 0.0f, 0.0f);
					Time.timeScale = 0.0f;
					unityAds.ShowRewardedAd();
					this.callback = callback;
					return true;
				}
				break;
		}

		if (callback != null) callback.Invoke(Status.Failure);
		return false;
	}
	/// <summary>
	/// Tries every provider once, starting at a random one. With two values, Range(0, 2) yields 0
	/// or 1, because the int overload excludes its upper bound. Offset 1 checks UnityAds first (1 %
	/// 2 = 1), then Tapjoy (2 % 2 = 0).
	/// </summary>
	public bool Show(Action<Status> callback = null)
	{
		// The count comes from the enum, so a new Tyep value joins the rotation, but IsReady and
		// Show return false for it until their switches handle it.
		int countOfTyep = Enum.GetValues(typeof(Tyep)).Length;

		int offset = UnityEngine.Random.Range(0, countOfTyep);//取得開始位置をランダムで決める
		for ( int i=0; i<countOfTyep; ++i ) {
			int num = (offset + i) % countOfTyep;//取得開始位置からインデックスを回しながら取得
			if ( IsReady((Tyep)num) )
				return Show((Tyep)num, callback);
		}

		if (callback != null) callback.Invoke(Status.Failure);
		return false;
	}

	public bool IsReady(Tyep type)
	{
		if (CurrentStatus == Status.Playing)
			return false;

		switch ( type )
		{
			case Tyep.Tapjoy:	return tapjoy.IsMovieReady;
			case Tyep.UnityAds:	return unityAds.IsMovieReady;
		}
		return false;

	}
	//動画をひとつでも見れるかチェック
	public bool IsReady()
	{
		return IsReady(Tyep.Tapjoy) || IsReady(Tyep.UnityAds);
	}

	//アクティブかどうか
	public bool IsActive()
	{
		var userData = Data.UserData.Instance;
		// The result is always the same as IsReady().
		if ( !IsReady() ) return false;

		return true;
	}
}
