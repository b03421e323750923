/*
 * Drives the title screen through a state machine stepped by Update. Start picks the next scene
 * from tutorial progress, starts Google Play and NCMB login, and diverts to the Lobi error when
 * the user is not signed in. The normal path goes through name entry for new users, then loads
 * master and sound data with a progress bar. It then waits for login, offers a cloud backup
 * restore, initialises purchases, waits for their restore and requests the scene change. Each
 * error state shows a system popup and then waits for a tap before moving to the error default
 * scene.
 */
using CodeStage.AntiCheat.Storage;

using Kayac.Lobi.SDK;

using LitJson;

using Network;
using Network.Api;
using Network.Api.Request;
using Network.Api.Response;

using static NKBDefine;

using NCMB;

using System.Collections.Generic;
using System.Security;

using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

using Data;

using Stores;

using BI2;

public class TitleScene : SceneBase
{
	/// <summary>
	/// nextState adds one, so PurchaseInit, PurchaseRestoreWait and End must stay in this order;
	/// the states after End are entered only through changeState.
	/// </summary>
	private enum State
	{
		Start,
		UserDataRequest,
		DataLoad,
		PurchaseInit,
		PurchaseRestoreWait,

		End,

		NetworkError,
		CreateUser,
		LobiError,

		SystemError,
	}

	private enum CommonStep
	{
		Start,
		Wait,
		End,
	}

	private enum UserDataRequestStep
	{
		Start,
		LoginWait,
		Get,
		GetWait,
		End,
	}

	private enum UserDataLoadStep
	{
		Start,
		Wait,
		SoundLoadWait,

		End,
	}

	private enum UpdateEndStep
	{
		Start,
		Wait,
		ChangeSceenCall,

		End,
	}

	/// <summary>
	/// Seconds allowed for the NCMB readiness wait and for the backup lookup in
	/// updateUserDataRequest.
	/// </summary>
	private const float	WaitTime = 10f;

	private GameObject	startLabel;

	private State	state = State.Start;
	private int		step = 0;

	/// <summary>
	/// Stays GAMEMAIN_LOAD unless Start finds zero tutorial progress, a backup restore chooses
	/// again, or an error path swaps in the error default scene.
	/// </summary>
	private Controller.GAME_FLG	nextScene = Controller.GAME_FLG.GAMEMAIN_LOAD;

	private DownloadController	downloadController;

	private ApiRequestResult	networkErrorResult;

	/// <summary>
	/// Passed to LoadSecondary in updateDataLoad; nothing in this class sets it to true.
	/// </summary>
	private bool		forceReloadMasterData = false;

	private ProgressController		progressBar;
	private UILabel					AppVersionLabel;
	private bool					isTouchStart;
	private UILabel					infoLabel;
	protected void OnEnable()
	{
		// With NGUI's fallThrough set to this object, input that hits no widget is sent here, so
		// taps on empty screen reach OnClick.
		UICamera.fallThrough = this.gameObject;
	}

	private void OnDisable()
	{
		UICamera.fallThrough = null;
	}

	private void UpdateLate()
	{
		isTouchStart = false;
	}

	private void OnClick()
	{
		isTouchStart = true;
	}

	protected override void Awake()
	{
		base.Awake();

		// Starts a non-forced master data load early; updateDataLoad calls LoadSecondary again and
		// waits for it to finish.
		MasterData.GetInstance().LoadMapData(Controller.getInstance());
		MasterData.GetInstance().LoadSecondary(this, false);
        
    }
	protected override void Start()
	{
		base.Start();

		ApiFlowManager.Instance.ApiQueueCount();

		controller.game_flg = Controller.GAME_FLG.TITLE;

		downloadController = FindObjectOfType<DownloadController>();
		downloadController.SetDownloadSceneName("DownloadTitle");

        // 情報表示初期化.
        infoLabel = GameObject.Find( "UI Root (2D)/Camera/Center/Information" ).transform.FindChild( "Label" ).GetComponent<UILabel>();
		progressBar = GameObject.Find("UI Root (2D)/Camera/Center/Progress").GetComponent<ProgressController>();
		progressBar.FormatType = ProgressController.Format.Percentage;
		progressBar.IsDisplay = false;

		startLabel = GameObject.Find( "UI Root (2D)/Camera/Center/start" ).gameObject;
		startLabel.SetActive( false );

        //ゲームメイン・チュートリアルデータ 破棄
        var tutocMNGER = TutorialManager.getInstance();
        if (tutocMNGER != null)
        {
            DestroyImmediate(tutocMNGER.gameObject);
            tutocMNGER = null;
        }

        //user_settingのチュートリアルフラグを参照し、チュートリアルが完了していなければ（まだターンを回していなければ）ゲーム開始時メッセージを再生する
        if (!UserData.GetInstance().IsTutorialEnd)
        {
            TutorialManager.Setup();
        }

        // With zero tutorial progress, the run game scene is chosen instead of the main game.
        if (UserData.GetInstance().UserParam.tutorial_progress == 0)
        {
            nextScene = Controller.GAME_FLG.RUNGAME_LOAD;
        }

        //Social認証
        GooglePlayGames.PlayGamesPlatform.Activate ();
        // The callback runs later. On success the platform user id becomes the API user id; either
        // way NCMB login starts with the current id, and loginGameService lets
        // updateUserDataRequest leave its Start step.
        Social.localUser.Authenticate((bool success) => {
            Debug.Log("Social Login: " + success);
            if (success)
            {
                Debug.Log("Authentication successful");
                Debug.Log(Social.localUser.userName);
                Debug.Log(Social.localUser.id);
                ApiRequestManager.Instance.UserID = Social.localUser.id;
            }
            else
            {
                Debug.Log("Authentication failed");
            }
            NCMBController.Instance.logIn(ApiRequestManager.Instance.UserID);
            loginGameService = true;
        });

        AppVersionLabel = GameObject.Find("AppVersion").GetComponent<UILabel>();
        AppVersionLabel.text = "[AppVersion] 1.1.0";

        //LOBIにサインインしていなければエラー表示へ
        if (!Kayac.Lobi.SDK.LobiCoreBridge.IsSignedIn())
        {
            // Start runs before the first Update, so this replaces the Start state and updateStart
            // never runs.
            changeState(State.LobiError);
        }
    }

	protected override void Update()
	{
		base.Update();
		// While the controller is locked, the whole state machine pauses.
		if( controller.is_lock ){ return; }

		switch( state ){
		case State.Start:
			updateStart();
			break;
		case State.UserDataRequest:
			updateUserDataRequest();
			break;
		case State.DataLoad:
			updateDataLoad();
			break;
		case State.PurchaseInit:
			Controller.getInstance().setPurchaseManager();
			nextState();
			break;
		case State.PurchaseRestoreWait:
			{
				// IsNone skips the restore wait. Otherwise the code waits for IsEnd, and a failed
				// restore goes to the system error.
				if (controller.PurchaseManager.IsNone)
				{
					//何も復元するものがなければ次へ
					nextState();
				}
				else if (controller.PurchaseManager.IsEnd)
				{
					//復元処理結果に応じて動作分岐
					if (!controller.PurchaseManager.Result)
					{
						
						changeState(State.SystemError);
					}
					else
					{
						nextState();
					}
				}
			}
			break;
		case State.End:
			updateEnd();
			break;

		case State.NetworkError:
			updateNetworkError();
			break;
		case State.CreateUser:
			updateCreateUser();
			break;
		case State.LobiError:
			updateLobiError();
			break;
		case State.SystemError:
			updateSystemError();
			break;
		}
	}

	private void updateStart()
	{
		//サーバーからユーザーID取得できていない場合
		if (string.IsNullOrEmpty(ApiRequestManager.Instance.UserID))
		{
			// An empty user id goes straight to the system error popup.
			changeState(State.SystemError);
		}
		else
		{
			startLabel.SetActive(false);

			controller.AdvertiseData.Tapjoy.isViaTitleScene = true;

			//サーバーにユーザーデータがない場合
			if (controller.SaveDataManager.IsFisrt)
			{
				//ユーザー作成
				changeState(State.CreateUser);
			}
			else
			{
				//ユーザーデータ取得→セットアップへ
				changeState(State.DataLoad);
			}
		}
	}

	private bool loginGameService;
	private float userDataRequestTime;
	private void updateUserDataRequest()
	{
		switch( (UserDataRequestStep)step ){
		case UserDataRequestStep.Start:
			// Waits, with no timeout, until the Authenticate callback in Start sets
			// loginGameService.
			if (loginGameService)
			{
				nextStep();
			}
			break;
		case UserDataRequestStep.LoginWait:
			// LoginWait and Get share one timer, which is reset when the backup load starts.
			// Either wait running past WaitTime jumps to End, which moves on to PurchaseInit.
			userDataRequestTime += Time.deltaTime;

			//ニフティデータが読み込み済みならサーバーデータ取得へ
			if ( NCMBController.Instance.IsReadyNifty() )
			{
				nextStep();
                userDataRequestTime = 0;
                NCMBController.Instance.LoadBackUp(CallbackNifty);
            }
            else if (userDataRequestTime > WaitTime)
            {
                step = (int)UserDataRequestStep.End;
            }
            break;
		case UserDataRequestStep.Get:

			userDataRequestTime += Time.deltaTime;

			if ( userDataRequestTime > WaitTime)
			{
				step = (int)UserDataRequestStep.End;
			}

			break;

		// GetWait has no timeout; CallbackNifty enters it while the restore popup is open, and the
		// popup's OK button moves on to End.
		case UserDataRequestStep.GetWait:
			break;

		case UserDataRequestStep.End:
			changeState( State.PurchaseInit );
			break;
		}
	}

	/// <summary>
	/// Called by LoadBackUp. With at least one backup object, it steps from Get to GetWait and
	/// shows the restore popup; a null or empty list jumps to End.
	/// </summary>
	private void CallbackNifty(List<NCMBObject> objectList, NCMBException e)
	{
		// データがあった場合
		if (objectList != null && objectList.Count > 0)
		{
			nextStep();
			RestorePopupParam param = PopupManager.Instance.GetParam<RestorePopupParam>();
			// Closing the restore popup explains that a data download is needed, then ends at the
			// error default scene.
			param.CallbackCloseBtn = () =>
			{
				Common1ButtonPopupParam errorParam = PopupManager.Instance.GetParam<Common1ButtonPopupParam>();
				errorParam.ButtonImg = Common1ButtonPopupParam.eButtonImg.OK;
				errorParam.Title = "データダウンロード";
				errorParam.Text = "続きを遊ぶためには、" + System.Environment.NewLine +
				"いずれかの端末で" + System.Environment.NewLine +
				"データダウンロードを行ってください。";
				errorParam.CallbackBtn = () =>
				{
					PopupManager.Instance.HideAll();
					nextScene = (Controller.GAME_FLG)GetErrorDefaultScene();
					changeState(State.End);
				};
				PopupManager.Instance.Show<Common1ButtonPopup>(errorParam, false);
			};
			param.CallbackOkBtn = () =>
			{
				// The restored user decides the next scene, as Start decided it for the replaced one.
				nextScene = UserData.GetInstance().UserParam.tutorial_progress == 0 ? Controller.GAME_FLG.RUNGAME_LOAD : Controller.GAME_FLG.GAMEMAIN_LOAD;
				nextStep();
			};
			PopupManager.Instance.Show<RestorePopup>(param, false);
		}
		else
		{
			step = (int)UserDataRequestStep.End;
		}
	}

	private void updateDataLoad()
	{
		switch ((UserDataLoadStep)step)
		{
		case UserDataLoadStep.Start:

			progressBar.IsDisplay = true;
			// The listener scales the load fraction to this total, so a progress of 0.42 shows 42
			// of 100.
			progressBar.Total = 100;
			//マスターデータダウンロード
			MasterData.GetInstance().loadSecondaryProgressListener = (progress) => { lock (this) { progressBar.Current = Mathf.RoundToInt(100.0f * progress); } };
			bool isStartLoadMasterData = MasterData.GetInstance().LoadSecondary(this, forceReloadMasterData);

			// When LoadSecondary returns false, the step stays at Start and the load is tried
			// again on the next frame.
			if(isStartLoadMasterData)
			{
				SoundManager.Instance.LoadDatabase();
				nextStep();
			}
			break;
		case UserDataLoadStep.Wait:
			//エラー判定
			if (MasterData.GetInstance().IsErrorSecondary || SoundManager.Instance.IsError)
			{
				
				// An error from either loader ends at the system error. Otherwise both master data
				// and the sound database must be ready before resident sound effects load.
				changeState(State.SystemError);
				break;
			}
			if ( MasterData.GetInstance().IsReadySecondary == false ) { break; }
			if (SoundManager.Instance.IsReadyDatabase() == false) { break; }

			SoundManager.Instance.LoadResidentSE(SoundManager.ResidentType.All);

			// マスタロード完了.
			nextStep();

			break;

		case UserDataLoadStep.SoundLoadWait:

			if (SoundManager.Instance.IsReady() == false) { break; }
				
			nextStep();

			break;
		case UserDataLoadStep.End:
			//表示系オフ
			progressBar.IsDisplay = false;
			// Hides the progress bar and the info label before the login and backup steps.
			SetDispInfo(false);
			changeState( State.UserDataRequest );
			break;
		}
	}

	private void updateEnd()
	{
		// The normal path skips Wait and changes scene at once; error paths enter End at Wait, so
		// they wait for a Fire1 press first. After ChangeSceenCall the step becomes End, which has
		// no case, so the change is requested once.
		switch( (UpdateEndStep)step ){
		case UpdateEndStep.Start:
			{
				//すぐ遷移
				step = (int)UpdateEndStep.ChangeSceenCall;
			}
			break;

		case UpdateEndStep.Wait:
			{
				if( Input.GetButtonDown("Fire1") )
				{
					nextStep();
					startLabel.SetActive( false );
					break;
				}
			}
			break;
		case UpdateEndStep.ChangeSceenCall:
			{
				requestChangeScene(nextScene, SCENE_CHANGE_DEFAULT_TIME);
				nextStep();
			}
			break;
		}
	}

	private void updateNetworkError()
	{
		switch( (CommonStep)step ){
		case CommonStep.Start:
			{
				PopupManager.Instance.SystemErrShow(MasterData.GetInstance().GetMessagText(150), MasterData.GetInstance().GetErrorMessage(networkErrorResult), onClickErrorPopup);
				nextStep();
			}
			break;

		case CommonStep.Wait:
			{
			}
			break;
		// onClickErrorPopup moves Wait to End, and End waits until the popup is gone before
		// leaving.
		case CommonStep.End:
			{
				if (PopupManager.Instance.IsShowing())
				{
					break;
				}

				nextScene = (Controller.GAME_FLG)GetErrorDefaultScene();
				changeState(State.End);
				// changeState resets step to 0, so the Wait step must be set after it.
				step = (int)UpdateEndStep.Wait;
			}
			break;
		}
	}

	private void updateLobiError()
	{
		switch( (CommonStep)step ){
		case CommonStep.Start:
			{
				// Same sequence as updateNetworkError, but with a fixed message id instead of an
				// API result.
				PopupManager.Instance.SystemErrShow(MasterData.GetInstance().GetMessagText(150), MasterData.GetInstance().GetMessagText(10000), onClickErrorPopup);
				nextStep();
			}
			break;

		case CommonStep.Wait:
			{
			}
			break;
		case CommonStep.End:
			{
				if (PopupManager.Instance.IsShowing())
				{
					break;
				}

				nextScene = (Controller.GAME_FLG)GetErrorDefaultScene();
				changeState(State.End);
				step = (int)UpdateEndStep.Wait;
			}
			break;
		}
	}

	private void updateSystemError()
	{
		switch( (CommonStep)step ){
		case CommonStep.Start:
			{
				// Same sequence again, used by the start, data-load and purchase-restore failures.
				PopupManager.Instance.SystemErrShow(MasterData.GetInstance().GetMessagText(150), MasterData.GetInstance().GetMessagText(30000), onClickErrorPopup);
				nextStep();
			}
			break;

		case CommonStep.Wait:
			{
			}
			break;
		case CommonStep.End:
			{
				if (PopupManager.Instance.IsShowing())
				{
					break;
				}

				nextScene = (Controller.GAME_FLG)GetErrorDefaultScene();
				changeState(State.End);
				step = (int)UpdateEndStep.Wait;
			}
			break;
		}
	}

	/// <summary>
	/// Shared by the three error popups; it moves their Wait step to End.
	/// </summary>
	private void onClickErrorPopup()
	{
		PopupManager.Instance.Hide();
		nextStep();
	}

	//--------
	// 名前入力画面呼出し
	private void updateCreateUser()
	{
		switch( (CommonStep)step ){
		case CommonStep.Start:
			{
				// Passing a hide callback makes InputNameController open in tutorial mode.
				// onEndInputName then moves Wait to End, and the title goes on to data loading
				// whatever the result.
				InputNameController.Instance.Activate(onEndInputName, onHideInputName);
				nextStep();
			}
			break;
		case CommonStep.Wait:
			{
			}
			break;
		case CommonStep.End:
			{
				changeState(State.DataLoad);
			}
			break;
		}
	}

	private void onEndInputName(ApiRequestResult result)
	{
		nextStep();
	}

	/// <summary>
	/// The empty body still makes the hide callback non-null.
	/// </summary>
	private void onHideInputName()
	{
	}
	//--------

	private void changeState(State nextState)
	{
		// Every state starts at step 0.
		state = nextState;
		step = 0;
	}
	private void nextState()
	{
		changeState((State)((int)state + 1));
	}

	private void changeStep(int nextStep)
	{
		step = nextStep;
	}
	private void nextStep()
	{
		step++;
	}

	// インフォメーション文章取得(表示はしない).
	private void SetInfoText(string text)
	{
		this.infoLabel.text = text;
	}
	private void SetDispInfo(bool flg)
	{
		infoLabel.gameObject.SetActive(flg);
	}
}
