using UnityEngine;
using UnityEngine.Advertisements;
using System.Collections;

/// <summary>
/// Unity広告にて動画やデモ画像のコントロール
/// </summary>
public class UnityAdsController : MovieBase<UnityAdsController>
{

	private float timer = 0;

	/// <summary>
	/// 広告のロード時のコントロール（UnityIAPで試験購入するとき用）
	/// </summary>
	/// <value><c>true</c> if this instance is test; otherwise, <c>false</c>.</value>
	private bool isTest = false;
	private string gameID = "YOUR_UNITY_ADS_GAME_ID";

	/// <summary>
	/// Gets a value indicating whether this instance is movie ready.
	/// </summary>
	/// <value><c>true</c> if this instance is movie ready; otherwise, <c>false</c>.</value>
	public bool IsMovieReady { 
		// Both shows are gated on the "rewardedVideo" placement being ready, including the plain
		// ShowAd.
		get {  
			bool inited = Advertisement.isInitialized;				// 広告モジュールの有無
			bool isReady = Advertisement.IsReady ("rewardedVideo");	//リワード式の広告の再生準備が完了
			return inited && isReady;
		}
	}

	/// <summary>
	/// 遅延Awake
	/// </summary>
	protected override void LateAwake ()
	{
		base.LateAwake ();
		Debug.Log ("Unity Ads LateAwake");
	}

	/**
	 * 初回ロード
	 * 
	 **/
	IEnumerator Start()
	{
		// Unsupported platforms never initialize, so IsMovieReady stays false there.
		if (Advertisement.isSupported) {
			// Checks reachability every 5 seconds and initializes only once a network is
			// reachable.
			while (Application.internetReachability == NetworkReachability.NotReachable) {
				yield return new WaitForSeconds (5f);
			}
			//初始化广告配置
			Advertisement.Initialize (gameID, isTest);
		} else {
			Debug.Log ("********* Platform not supported");
		}
	}

	/// <summary>
	/// 準備された広告を表示する
	/// </summary>
	public void ShowAd()
	{
		// When not ready, nothing is shown and no result callback runs.
		if (IsMovieReady) {
			Advertisement.Show();
		}
	}

	/// <summary>
	/// 報酬式の広告を表示する
	/// </summary>
	public void ShowRewardedAd()
	{
		if (IsMovieReady) {
			var options = new ShowOptions { resultCallback = HandleShowResult };
			Advertisement.Show ("rewardedVideo", options);
		}
	}

	/// <summary>
	/// 広告の閲覧結果で処理を分ける。
	/// </summary>
	/// <param name="result">Result.</param>
	void HandleShowResult (ShowResult result)
	{
		switch (result) {
		case ShowResult.Finished:								//完了
			Debug.Log ("The ad was successfully shown.");
			OnFinished ();
			break;
		// A skipped ad counts as a failure, so OnFinished runs only for a fully watched ad.
		case ShowResult.Skipped:								//途中スキップ
			Debug.Log ("The ad was skipped before reaching the end.");
			OnFailed ();
			break;
		case ShowResult.Failed:									//失敗
			Debug.LogError ("The ad failed to be shown.");
			OnFailed ();
			break;
		}
	}
}
