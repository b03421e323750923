/*
 * Runs the login sequence as a per-frame state machine. status picks the phase (user data load,
 * Lobi login, Tapjoy wait, finish) and step tracks progress inside that phase. Update dispatches
 * on status every frame; nextStatus moves to the next phase in declaration order and resets step,
 * while setStatus jumps straight to a named phase. Lobi account creation runs through coroutines
 * and a chain of SDK callbacks named by string, which move step forward. The finish phase requests
 * the change to the next scene.
 */
using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Kayac.Lobi.SDK;
using LitJson;
using Network;
using Network.Api;
using Network.Api.DataModel;
using Data;
using GooglePlayGames;

/// <summary>
/// ログインシーン.
/// </summary>
public class LoginScene : SceneBase
{
	/// <summary>
	/// Shared timeout in seconds for three waits: the Lobi sign-in, the icon file and Tapjoy
	/// readiness.
	/// </summary>
	private const float TapjoyTimeOutSecond = 10.0f;
	private enum Status
	{
		UserDataLoad = 0,
		LobiLogin,
		 TapjoyLogin,
		Finish,
	}
	/// <summary>
	/// nextStep increments the raw value, so declaration order matters. CreateWait plus one is
	/// Created, which the account-creation callback chain relies on.
	/// </summary>
	private enum Step
	{
		Start = 0,
		Wait,
		End,
		CreateWait,
		Created,
	}

	private float timer;

	private int status;
	private int step;

	//遷移シーン
	private string nextScene = "Title";

	/// <summary>
	/// Awake
	/// </summary>
	protected override void Awake ()
	{
		base.Awake ();
	}
	/// <summary>
	/// Start this instance.
	/// </summary>
	protected override void Start ()
	{
		base.Start ();

		controller.game_flg = Controller.GAME_FLG.LOGIN;

		SingletonMonoBehaviour<SoundManager>.Instance.StopBGM();

		// Both set to zero, which starts at UserDataLoad with Step.Start.
		step = 0;
		status = 0;

		GooglePlayGames.PlayGamesPlatform.Activate ();
	}
	/// <summary>
	/// Update this instance.
	/// </summary>
	protected override void Update ()
	{
		base.Update ();
		switch ((Status)status) {
		case Status.UserDataLoad:
			if (controller.SaveDataManager.IsReady) {
				// Existing save data is loaded. Otherwise a first-run user is built with initial
				// items, a starter main character, fresh achievement data and full volumes, then
				// saved before moving on.
				if (controller.SaveDataManager.CheckUserData ()) {
					controller.SaveDataManager.IsFisrt = false;
					controller.SaveDataManager.LoadUserData (string.Empty);
				} else {
					//データがないので初期値をいれる
					controller.SaveDataManager.IsFisrt = true;
					Network.Api.DataModel.User userData = SingletonBase<UserData>.Instance.UserParam;
					userData.item = SingletonBase<UserData>.Instance.GetInitItemList ();
					SingletonBase<UserData>.Instance.UpdataUserData (userData, (int)controller.CurrentUnixTime);
					//ニャンコ
					MainCharacter tempNyanko = DataUtil.CreateMainCharaData (10010,1,1, 0, 1, 0, 1, (int)controller.CurrentUnixTime);
					tempNyanko.is_new = false; //最初の一枚は新規じゃないようにする
					SingletonBase<UserData>.Instance.NyankoList.Add (tempNyanko);

					SingletonBase<UserData>.Instance.AchievementData = new Achievement ();
					SingletonBase<UserData>.Instance.AchievementData.CreateAchievementData ();
					SingletonBase<UserData>.Instance.BgmVolume = 1.0f;
					SingletonBase<UserData>.Instance.SeVolume = 1.0f;

					DateTime tmpTime = DateTime.Now;
					Debug.Log("ユーザー作成時間："+ tmpTime);
					DateTime ksTime = new DateTime(2016, 10, 31, 23, 59, 59);

					// A user created before the fixed cutoff time gets 60 more of item_id 1, and
					// the user data is updated with the changed list.
					if (ksTime > tmpTime) {
						foreach(Item tmpItem in userData.item){
							if(tmpItem.item_id == 1){
								tmpItem.quantity += 60;
								SingletonBase<UserData>.Instance.UpdataUserData (userData, (int)controller.CurrentUnixTime);
							}
						}
					}

					controller.SaveDataManager.SaveUserData (null);
				}
				nextStatus ();
			}
			break;
		case Status.LobiLogin:
			updateLobiLogin ();
			break;
		case Status.TapjoyLogin:
			updateTapjoyLogin ();
			break;
		case Status.Finish:
			onChangeScene ();
			break;
		}
	}
	/// <summary>
	/// ステータス更新
	/// </summary>
	private void updateUserDataLoad ()
	{
		switch ((Step)step) {
		case Step.Start:
			if (controller.SaveDataManager.IsReady) {
				nextStep ();
			}
			break;
		case Step.Wait:
			timer += Time.deltaTime;
			if (!LobiCoreBridge.IsSignedIn ()) {
				nextStep ();
				return;
			}
			if (timer >= TapjoyTimeOutSecond) {
				setStatus (Status.TapjoyLogin);
			}
			break;
		case Step.End:
			nextStatus ();
			break;
		}
	}

	/// <summary>
	/// LOBIのログイン
	/// </summary>
	private void updateLobiLogin ()
	{
		switch ((Step)step) {
		case Step.Start:
			// If already signed in, step goes Start, Wait, End over three frames, then on to the
			// next phase. Otherwise account creation starts and step parks at CreateWait until a
			// callback advances it.
			if (LobiCoreBridge.IsSignedIn ()) {
				nextStep ();
			} else {
				StartCoroutine (createLobiAccount ());
				step = (int)Step.CreateWait;
			}
			break;
		case Step.Wait:
			nextStep ();
			break;
		case Step.End:
			nextStatus ();
			break;
		case Step.CreateWait:
			break;
		// Reached from CreateWait through onConnectionResult. The icon coroutine sets step back to
		// Start, where the signed-in check then leads through Wait and End to the next phase.
		case Step.Created:
			StartCoroutine (SetLobiIcon ());
			step = (int)Step.CreateWait;
			break;
		}
	}

	private IEnumerator createLobiAccount ()
	{
		yield return null;
		// The callback is passed by its method name as a string, so SignupWithBaseNameCallback
		// must keep that name. If sign-in is still false after the timeout, the rest of the Lobi
		// phase is skipped for the Tapjoy one.
		LobiCoreAPIBridge.SignupWithBaseName (name, "SignupWithBaseNameCallback", SingletonBase<UserData>.Instance.Name);
		timer = 0.0f;
		while (!LobiCoreBridge.IsSignedIn ()) {
			yield return null;
			timer += Time.deltaTime;
			if (timer >= TapjoyTimeOutSecond) {
				setStatus (Status.TapjoyLogin);
				yield break;
			}
		}
	}

	private IEnumerator SetLobiIcon ()
	{
		//ニャンコアイコンの設定
		int seriesId = SingletonBase<UserData>.Instance.SelectedNyankoData.SeriesId;
		string iconPath = "chara_01001_th_s.png";
		string iconName = "NyankoIcon.png";
		string filepath = Path.Combine (Application.streamingAssetsPath, iconPath);
		WWW www = new WWW (filepath);
		yield return www;
		string toPath = Path.Combine (Application.temporaryCachePath, iconName);
		// Copies the bundled icon, read through WWW, into the temporary cache so that a plain file
		// path can be handed to UpdateUserIcon.
		File.WriteAllBytes (toPath, www.bytes);
		string result = Path.Combine (Application.temporaryCachePath, iconName);
		timer = 0.0f;
		while (!File.Exists (result)) {
			yield return null;
			timer += Time.deltaTime;
			if (timer >= TapjoyTimeOutSecond) //アイコンが読めなくても進む
				yield break;
		}
		Debug.Log ("iconPath : " + iconPath);
		Debug.Log ("filepath : " + filepath);
		Debug.Log ("toPath : " + toPath);
		Debug.Log ("result : " + result);
		Debug.Log ("File.Exists : " + File.Exists (result));
		LobiCoreAPIBridge.UpdateUserIcon (name, "UpdateUserIconCallback", result);
		step = (int)Step.Start;
	}

	private void SignupWithBaseNameCallback (string message)
	{
		Debug.Log ("SignupWithBaseNameCallback : " + message);
		JsonData jd = JsonMapper.ToObject (message);
		string statusCode = (string)jd ["status_code"];

		// A zero status code means sign-up succeeded. A score of 0 is then sent, and its callback
		// looks up the player's own ranking entry.
		if (int.Parse (statusCode) == 0) {
			LobiRankingAPIBridge.SendRanking (name, "SendScoreCallback", "score", 0);
		}
	}

	private void SendScoreCallback (string message)
	{
		Debug.Log ("SendScoreCallback : " + message);
		LobiRankingAPIBridge.GetRanking (name, "GetRankingCallback", "score",
			LobiRankingAPIBridge.RankingRange.All,
			LobiRankingAPIBridge.RankingCursorOrigin.Self,
			1, 1);
	}

	private void GetRankingCallback (string message)
	{
		Debug.Log ("GetRankingCallback : " + message);
		JsonData jd = JsonMapper.ToObject (message);

		// The name comes from the self_order entry of the ranking result and is registered with
		// the server via set_name. That request's result callback advances step from CreateWait to
		// Created.
		string lobiName = (string)jd ["result"] ["self_order"] ["name"];
		SingletonMonoBehaviour<ApiRequestManager>.Instance.RequestUser (
			UserProtocol.set_name, onConnectionResult, lobiName);
	}

	/// <summary>
	/// 名称登録情報が確定
	/// </summary>
	private void onConnectionResult (ApiRequestResult result)
	{
		nextStep ();
	}

	/// <summary>
	/// アップデートアイコンコールバック
	/// </summary>
	private void UpdateUserIconCallback (string message)
	{
		Debug.Log ("UpdateUserIconCallback : " + message);
	}

	private void updateTapjoyLogin ()
	{
		switch ((Step)step) {
		case Step.Start:
			timer = 0.0f;
			nextStep ();
			break;
		case Step.Wait:
			timer += Time.deltaTime;
			// This phase always ends at Finish: readiness reaches it through nextStatus, and
			// hitting TapjoyTimeOutSecond jumps there directly.
			if (SingletonMonoBehaviour<TapjoyController>.Instance.IsReady) {
				nextStatus ();
			} else {
				if (timer >= TapjoyTimeOutSecond)
					setStatus (Status.Finish);
			}
			break;
		case Step.End:
			nextStatus ();
			break;
		}
	}

	public void onChangeScene ()
	{
		controller.is_lock = true;
		requestChangeScene (nextScene, SCENE_CHANGE_DEFAULT_TIME);
	}

	private void nextStep ()
	{
		step += 1;
	}

	private void nextStatus ()
	{
		status += 1;
		step = 0;
	}

	private void setStatus (Status status)
	{
		this.status = (int)status;
		step = 0;
	}
}	
