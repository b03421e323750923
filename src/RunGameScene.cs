/*
 * Runs the run-game scene. Awake and Start set up the pause UI, screen resolution, BGM and
 * RunGame's scene-change event; the other methods handle pausing, retiring and leaving. Pausing
 * sets Time.timeScale to 0 and saves the RunGame state, and unpausing runs a countdown coroutine
 * that restores that state, the lock flag and the time scale. Both exits, onChangeScene from
 * RunGame and the retire popup's OK button, release the run-game singletons and asset bundles
 * before the next scene loads.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using Data;

public class RunGameScene : SceneBase {

	private const int pauseDepth = 1010;
	private const int unpauseDepth = 1010;
	private RunGame rungame;
	private string nextScene;
	[HideInInspector]
	public bool is_pause = false;
	public UIPanel pausePanel = null;
	public GameObject pauseView = null;
	public GameObject pauseButton = null;
	private RunGame.RUNGAME_STATE keepRungameState;
	private bool onPauseFlg = false;
	private float pauseReleaseTime;

	/// <summary>
	/// 終了
	/// </summary>
	override protected void OnDestroy() {
		base.OnDestroy();
		GC.Collect();
	}


	override protected void Awake() {
		base.Awake();

		// The frame rate also sets the countdown step in unpause: at 30, each frame removes 1/30
		// of a second.
		UnityEngine.Application.targetFrameRate = 30;
		this.pausePanel = GameObject.Find("PausePanel").GetComponent<UIPanel>();
		this.pauseButton = pausePanel.transform.FindChild("btn_pause").gameObject;
		this.pauseView = this.pausePanel.transform.FindChild("pause").gameObject;
		this.pauseView.SetActive(false);
	}

	override protected void Start() {

		base.Start();

		this.is_pause = false;
		this.rungame = controller.rungame;
		this.controller.game_flg = Controller.GAME_FLG.RUNGAME;
		
		// BGM開始
		SoundManager.Instance.PlayBGM(2, 0f, 0f, 1f);

		//////////
		//フェードの位置を調整
		//////////
		this.rungame.OnChangeScene += this.onChangeScene;
		// Fadeの子の位置を原点に戻す
		Transform fadeRoot = Fader.instance.transform;
		for (int i = fadeRoot.childCount - 1; i >= 0; --i) {
			fadeRoot.GetChild (i).localPosition = Vector3.zero;
		}

		// Scales the screen so its height is at most 854 while keeping the aspect ratio. 960x1708
		// gives func 0.5 and a size of 480x854; any height of 854 or less keeps func at 1 and the
		// size unchanged.
		float func = 854.0f / UnityEngine.Screen.height;

		if (func > 1.0f) {
			func = 1.0f;
		}

		int width = (int)(UnityEngine.Screen.width * func);
		int hight = (int)(UnityEngine.Screen.height * func);
		// The last argument is the preferred refresh rate.
		UnityEngine.Screen.SetResolution(width, hight, true, 15);
	}

	override protected void Update() {

		base.Update();
	}

	private void FixedUpdate() {
		if(onPauseFlg == true) {
			// realtimeSinceStartup ignores timeScale, so a pause requested within 0.2 seconds
			// after a countdown ends is dropped, and the flag is cleared either way. FixedUpdate
			// does not run while timeScale is 0, so a request made during the countdown waits
			// until it ends and is then dropped.
			if(Time.realtimeSinceStartup - pauseReleaseTime > 0.2f) {
				this.onPauseProc();
			}
			onPauseFlg = false;
		}
		//プレイヤーがダイレクト中はポーズボタンを出さない
		pauseButton.SetActive(!rungame.Player.IsDirect);
	}

	/// <summary>
	/// シーンを変更する。
	/// </summary>
	public void onChangeScene() {

		//----------
		controller.is_lock = true;
		// Retry reloads the run game; otherwise control returns to the main game load scene.
		if (this.rungame.IsRetry) {
			nextScene = "RunGameLoad";
		} else {
			nextScene = "GameMainLoad";
		}

		// 後始末は全部ここでやる
		if (RunGameRuntimeData.IsExist) {
			RunGameRuntimeData.Instance.UnloadAsset ();
			Destroy (RunGameRuntimeData.Instance.gameObject);
		}

		if (EffectManager.IsExist) {
			EffectManager.Instance.Release ();
			Destroy (EffectManager.Instance.gameObject);
		}

		if (SoundManager.IsExist) {
			SoundManager.Instance.UnloadSE (SoundManager.ResidentType.Rungame);
		}

		if( SingletonMonoBehaviour<Icon.IconManager>.IsExist ) {
			Icon.IconManager.Instance.Release();
		}

		Road.DeleteItemMaterial();
		ResourceManager.Instance.UnloadAssetBundle (false);
		Resources.UnloadUnusedAssets();	// それでも

		// Requested after all cleanup, with no delay.
		requestChangeScene(nextScene, 0f );
	}

	//	-----------------------------------------------------------------------	//
	//	ゲーム制御処理															//
	//	-----------------------------------------------------------------------	//
	/// <summary>
	/// ポーズ。
	/// このメソッド経由でないとポーズに移行できない。
	/// </summary>
	public void onPause()
	{
		// While paused, the toggle runs at once because FixedUpdate stops at timeScale 0;
		// otherwise the request waits for FixedUpdate.
		if(is_pause == true) {
			this.onPauseProc();
		} else {
			onPauseFlg = true;
		}
	}

	public void onPauseProc()
	{
		// timeScale 0 with is_pause false, as during the countdown, does nothing.
		if( Time.timeScale == 0 ) {
			if(is_pause == true) {
				//ポーズ解除
				pauseView.SetActive(false);
				// Started by method name, so renaming unpause breaks this call.
				this.StartCoroutine("unpause", 3);	// 3秒のカウントダウン後にポーズ解除
			}
		} else {
			//----------
			//プレイヤーダイレクトや終了演出中はポーズを行わない。
			if( this.rungame.Player.IsDirect ) {
				// プレイヤーがダイレクト中ならポーズ入らない
				return;
			} else if( this.isEnd == true ) {
				// 終了時もpauseに行かないように
				return;
			}
			//ポーズ開始
			pauseView.SetActive(true);
			this.pausePanel.depth = pauseDepth;
			// Saved so that unpause can put RunGame back in the state it had before PAUSE.
			keepRungameState = rungame.State;
			rungame.State = RunGame.RUNGAME_STATE.PAUSE;
			this.is_pause = true;
			controller.is_lock = true;
			Time.timeScale = 0.0f;
			controller.setFade(128, 128, 0.0f, Color.black);
		}
	}

	/// <summary>
	/// ポーズ解除。
	/// カウントダウン終了後ポーズ解除。
	/// </summary>
	private IEnumerator unpause(float waitTime) {

		this.is_pause = false;	// ポーズ中にポーズボタンを押すと歯車が消えるので
		// カウントダウン表示
		GameObject countdown = GameObject.Instantiate (Resources.Load<GameObject>(RunGameDefine.COUNTDOWN)) as GameObject;
		countdown.transform.parent = GameObject.Find("UI Root (2D)/Camera/Center").transform;
		countdown.transform.localPosition = Vector3.zero;
		countdown.transform.localScale = Vector3.one;
		UILabel label =	countdown.transform.FindChild("Label").GetComponent<UILabel>();
		int spriteTime = (int)waitTime;
		float stepTime = 1f / UnityEngine.Application.targetFrameRate;
		// Counts frames, not scaled time. With 3 and 30 fps it loops about 90 frames and the label
		// runs 3, 2, 1 as (int)waitTime + 1; counting stops while any popup is open.
		while (waitTime > 0.0f) {
			waitTime -= stepTime;
			spriteTime = (int)waitTime + 1;
			label.text = spriteTime.ToString();
			yield return new WaitForEndOfFrame();
			while (PopupManager.Instance.GetCurrent() != null) {
				yield return new WaitForEndOfFrame();
			}
		}
		// Resuming also waits for every popup to close.
		while (PopupManager.Instance.GetCurrent() != null) {
			yield return new WaitForEndOfFrame();
		}
		rungame.State = keepRungameState;
		controller.is_lock = false;
		Time.timeScale = 1.0f;
		this.pausePanel.depth = unpauseDepth;
		controller.setFade(0, 0, 0.0f, Color.black);
		Destroy (countdown);
		// Timestamp read by FixedUpdate's 0.2-second guard.
		pauseReleaseTime = Time.realtimeSinceStartup;
		yield return null;
	}

	/// <summary>
	/// リタイアボタンが押されたときの処理。
	/// </summary>
	public void onRetire()
	{
		// ポーズ解除はしない。ポップアップ消されるだけでポーズ解除できなくなるし。
		Common2ButtonPopupParam param = PopupManager.Instance.GetParam<Common2ButtonPopupParam>();
		param.Title = MasterData.Instance.GetMessagText(287);
		param.Text = MasterData.Instance.GetMessagText(288) + System.Environment.NewLine + System.Environment.NewLine + MasterData.Instance.GetMessagText(289);
		param.LeftImg = Common2ButtonPopupParam.eButtonImg.Cancel;
		param.RightImg = Common2ButtonPopupParam.eButtonImg.OK;
		param.IsMaskEnebled = false;

		// Cancel only lowers the panel depth and hides the popup; the game stays paused.
		param.CallbackLeftBtn = () => {
			//----------
			pausePanel.depth = unpauseDepth;
			PopupManager.Instance.Hide();
		};

		param.CallbackRightBtn = () => {
			//----------
			controller.is_lock = true;

			// Normal time is restored before the timed scene change and the cleanup.
			Time.timeScale = 1.0f;
			this.pauseView.SetActive( false );

			nextScene = "GameMainLoad";
			// Unlike onChangeScene, the change is requested before the cleanup and uses
			// SCENE_CHANGE_DEFAULT_TIME.
			requestChangeScene(nextScene, SCENE_CHANGE_DEFAULT_TIME);

			if (RunGameRuntimeData.IsExist) {
				RunGameRuntimeData.Instance.UnloadAsset ();
				Destroy (RunGameRuntimeData.Instance.gameObject);
			}

			if (EffectManager.IsExist) {
				EffectManager.Instance.Release ();
				Destroy (EffectManager.Instance.gameObject);
			}

			if (SoundManager.IsExist) {
				SoundManager.Instance.UnloadSE (SoundManager.ResidentType.Rungame);
			}
			if( SingletonMonoBehaviour<Icon.IconManager>.IsExist ) {
				Icon.IconManager.Instance.Release();
			}

			Road.DeleteItemMaterial();
			ResourceManager.Instance.UnloadAssetBundle (false);
			Resources.UnloadUnusedAssets();	// それでも

			PopupManager.Instance.Hide();
		};

		// The depth is raised while the popup is open and reset only by Cancel.
		pausePanel.depth = pauseDepth;
		PopupManager.Instance.Show<Common2ButtonPopup> (param, false);
	}
}
