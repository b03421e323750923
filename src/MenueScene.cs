/*
 * Drives the menu screen. Each tap handler first checks controller.is_lock, and actions that wait
 * on the server or a scene change set that lock, which their result callbacks or popup buttons
 * clear. Server calls go through ApiFlowManager with success and failure callbacks, and the
 * purchase check is a coroutine that polls the lock until the user request finishes before showing
 * jewel counts. MenuSceneInfo keeps the scene to return to: leaving for notice, friend list or
 * help saves a MenuSaveInfo, Start pops it on return, and the back button reads it to choose the
 * destination.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Network;
using Network.Api;
using Data;
using Network.Api.DataModel;

/// <summary>
/// メニューシーン.
/// </summary>
public class MenueScene : SceneBase
{
	/// <summary>
	/// ボタンの種類
	/// </summary>
	private enum ButtonType
	{
		Notice = 0,	//お知らせ
		User,		//ユーザー詳細
		Name,		//名前変更
		Purchase,	//無課金・有課金
		Inquiry,	//お問い合わせ
		Melrator,		//melrator
		Num			//ボタン数
	}

	/// <summary>
	/// Vertical spacing between menu buttons, applied in Awake.
	/// </summary>
	private const float BUTTON_OFFSET_Y = -60.0f;
	private const string InquiryUrl = "https://support.example/rnHelp?appName=戦国にゃんこ玉Android&cid=YOUR_CONTENT_ID&uid=";
	[SerializeField]
	private UIScrollView objScrollView = null;

	/// <summary>
	/// Awake this instance.
	/// </summary>
	protected override void Awake ()
	{
		base.Awake ();

		// Button i is placed at (i - 1) * BUTTON_OFFSET_Y, so the four buttons land at y = 60, 0,
		// -60 and -120. GameObject.Find returns null for a missing name, and the position line
		// would then throw.
		string[] strObjParent = new string[] { "btn_user", "btn_name", "btn_purchase", "btn_inquiry" };

		GameObject[] objList = new GameObject[strObjParent.Length];

		for(int i=0; i<objList.Length; i++) {
			objList[i] = GameObject.Find(strObjParent[i]);
			objList[i].transform.localPosition = new Vector3(0.0f,((i-1)*BUTTON_OFFSET_Y),0.0f);
		}

		if ( Controller.getInstance().iOSSubmitting ) {
			objList[(int)ButtonType.Melrator].SetActive(false);
		}
	}

	/// <summary>
	/// Start this instance.
	/// </summary>
	protected override void Start ()
	{
		base.Start ();

		controller.is_lock = false;
		controller.game_flg = Controller.GAME_FLG.MENU;
		MenuSaveInfo saveinfo = SingletonMonoBehaviour<MenuSceneInfo>.Instance.GetCurrentSaveScne<MenuSaveInfo>();
		SingletonMonoBehaviour<MenuSceneInfo>.Instance.RequestInfo = null;

		if ( saveinfo != null ) { // メニューに戻った時
			SingletonMonoBehaviour<MenuSceneInfo>.Instance.RemoveNowScene();
		}

		if ( objScrollView != null ) {
			objScrollView.ResetPosition();
		}

	}

	/// <summary>
	/// Update this instance.
	/// </summary>
	protected override void Update ()
	{
		base.Update ();
	}

	protected override void endScene ()
	{
		base.endScene ();
	}

	#region Api Requestメソッド
	/// <summary>
	/// ユーザー情報取得リクエスト
	/// </summary>
	private void RequestUserGet()
	{
		// Entered from OnEndInputName after a successful name change; the lock set here is cleared
		// in OnUserGetSuccess.
		controller.is_lock = true;
		ApiReqUserGet request = SingletonMonoBehaviour<ApiFlowManager>.Instance.CreateApi<ApiReqUserGet>();
		request.OnSuccessCallbak = OnUserGetSuccess;
		request.OnFailedCallbak = OnUserGetSuccess;

		SingletonMonoBehaviour<ApiFlowManager>.Instance.PushApi(request, true);
	}

	/// <summary>
	/// 課金状況確認リクエスト
	/// </summary>
	/// <returns>The purchase check.</returns>
	private IEnumerator RequestPurchaseCheck()
	{
		// The lock doubles as the completion flag. OnUserGetSuccess clears it and the wait loop
		// below resumes only then, so the popup shows PurchaseJewel and FreeJewel after the
		// refresh.
		controller.is_lock = true;
		ApiReqUserGet request = SingletonMonoBehaviour<ApiFlowManager>.Instance.CreateApi<ApiReqUserGet>();
		request.OnSuccessCallbak = OnUserGetSuccess;
		request.OnFailedCallbak = OnUserGetFailed;

		SingletonMonoBehaviour<ApiFlowManager>.Instance.PushApi(request,false);
		do { yield return null; } while( controller.is_lock );

		PurchaseInfoCheckPopupParam purhaseParam = PopupManager.Instance.GetParam<PurchaseInfoCheckPopupParam>();
		purhaseParam.PurchaseCount = SingletonBase<UserData>.Instance.PurchaseJewel;
		purhaseParam.DistributeCount = SingletonBase<UserData>.Instance.FreeJewel;
		PopupManager.Instance.Show<PurchaseInfoCheckPopup>( purhaseParam, false );
	}

	/// <summary>
	/// シリアルコード入力リクエスト
	/// </summary>
	/// <returns>The purchase check.</returns>
	private IEnumerator RequestSerialInput(string code)
	{
		controller.is_lock = true;
		ApiReqSerialInput request = SingletonMonoBehaviour<ApiFlowManager>.Instance.CreateApi<ApiReqSerialInput>();
		request.SerialCode = code;
		request.OnSuccessCallbak = OnSerialInputSuccess;
		// The lock set above is cleared by the OK button of the success popup, or of the failure
		// popup shown for these three result codes.
		request.SetFailedCallbak( 1500, OnSerialInputFailed );
		request.SetFailedCallbak( 1501, OnSerialInputFailed );
		request.SetFailedCallbak( 1502, OnSerialInputFailed );

		SingletonMonoBehaviour<ApiFlowManager>.Instance.PushApi(request,true);
		yield return null;
	}

	/// <summary>
	/// ユーザー情報取得成功
	/// </summary>
	/// <returns>The user get success.</returns>
	/// <param name="result">Result.</param>
	private int OnUserGetSuccess(ApiReqBase result)
	{
		controller.is_lock = false;
		return 0;
	}

	/// <summary>
	/// ユーザー情報取得失敗
	/// </summary>
	/// <returns>The user get failed.</returns>
	/// <param name="result">Result.</param>
	private int OnUserGetFailed(ApiReqBase result)
	{
		// Stopping by string name works only because OnTapPurchase starts the coroutine through
		// the string overload. Stopping it ends its wait loop, so the jewel popup does not appear
		// after a failure.
		StopCoroutine( "RequestPurchaseCheck" );
		// The error popup's close action hides it and clears the lock that RequestPurchaseCheck
		// set.
		PopupManager.Instance.SystemErrShow(SingletonBase<MasterData>.Instance.GetMessagText(150),SingletonBase<MasterData>.Instance.GetMessagText(10000),()=>{
			PopupManager.Instance.Hide();
			controller.is_lock = false;
		});
		return 0;
	}

	/// <summary>
	/// シリアルコード入力成功
	/// </summary>
	/// <param name="result">Result.</param>
	private int OnSerialInputSuccess(ApiReqBase result)
	{
		Common1ButtonPopupParam param = PopupManager.Instance.GetParam<Common1ButtonPopupParam>();
		param.ButtonImg = Common1ButtonPopupParam.eButtonImg.OK;
		param.Title = SingletonBase<MasterData>.Instance.GetMessagText(118);
		param.Text = SingletonBase<MasterData>.Instance.GetMessagText(119);
		param.CallbackBtn = () => {
			// The success popup closes with HideAll, while the failure popup below uses Hide; both
			// clear the lock.
			PopupManager.Instance.HideAll();
			controller.is_lock = false;
		};
		PopupManager.Instance.Show<Common1ButtonPopup>(param,false);
		return 0;
	}

	/// <summary>
	/// シリアルコード入力失敗
	/// </summary>
	/// <param name="obj">Object.</param>
	private int OnSerialInputFailed(ApiReqBase obj)
	{
		Common1ButtonPopupParam param = PopupManager.Instance.GetParam<Common1ButtonPopupParam>();
		param.ButtonImg = Common1ButtonPopupParam.eButtonImg.OK;
		param.Title = SingletonBase<MasterData>.Instance.GetMessagText(120);
		// The failure text is looked up from the response's ResultData, so each routed code can
		// show its own message.
		param.Text = SingletonBase<MasterData>.Instance.GetErrorMessage(obj.ResultData);
		param.CallbackBtn = () => {
			PopupManager.Instance.Hide();
			controller.is_lock = false;
		};
		PopupManager.Instance.Show<Common1ButtonPopup>(param,false);

		return 2;
	}
	#endregion

	#region コールバック
	/// <summary>
	/// コールバック：名前を入力し終わっだ時
	/// </summary>
	/// <param name="result"></param>
	private void OnEndInputName( ApiRequestResult result )
	{
		// First releases the lock set by OnTapChangeName, and a null result just returns. Success
		// relocks through RequestUserGet to refresh user data, while failure relocks and sends the
		// player to the title scene.
		controller.is_lock = false;
		if ( result == null ) {
			return;
		}
		if ( result.IsSucceed() ) {
			// ユーザー情報リクエスト
			RequestUserGet();
		} else {
			controller.is_lock = true;
			requestChangeScene( Controller.GetSceneName( Controller.GAME_FLG.TITLE ), SCENE_CHANGE_DEFAULT_TIME );
		}
	}

	#endregion

	#region ボタン処理
	/// <summary>
	/// 招待ボタン.
	/// </summary>
	public void OnTapInvite()
	{
		if ( controller.is_lock ) {
			return;
		}
		InvitationPopupParam param = PopupManager.Instance.GetParam<InvitationPopupParam>();
		param.m_Type = InvitationPopup.Type.Normal;
		PopupManager.Instance.Show<InvitationPopup>( param, false );
  }

	/// <summary>
	/// お知らせボタン.
	/// </summary>
	public void OnTapNotice()
	{
		if ( controller.is_lock ) {
			return;
		}
		MenuSaveInfo saveinfo = new MenuSaveInfo();
		SingletonMonoBehaviour<MenuSceneInfo>.Instance.SaveNowScene(saveinfo);
		requestChangeScene( Controller.GetSceneName( Controller.GAME_FLG.NOTICE ), SCENE_CHANGE_DEFAULT_TIME );
	}

	/// <summary>
	/// ユーザー詳細ボタン.
	/// </summary>
	public void OnTapUser()
	{
		if ( controller.is_lock ) {
			return;
		}

		Data.UserData userData = SingletonBase<Data.UserData>.Instance;
		UserInfoDetailPopupParam param = PopupManager.Instance.GetParam<UserInfoDetailPopupParam>();
		param.UserInfo = new Ranker();
		param.UserInfo.name = userData.Name;
		param.UserInfo.level = userData.Lv;
		// Indexes NyankoList and ToriList with the stored selections, so both selected indices
		// must be in range for their lists.
		param.UserInfo.main_character_id = userData.NyankoList[userData.SelectedNyankoIndex].main_character_id;
		param.UserInfo.main_character_level = userData.NyankoList[userData.SelectedNyankoIndex].level;
		param.MainCharacterExp = userData.NyankoList[userData.SelectedNyankoIndex].exp;
		param.MainCharacterSkillLevel = userData.NyankoList[userData.SelectedNyankoIndex].skill_level;
		param.MainCharacterSkillExp = userData.NyankoList[userData.SelectedNyankoIndex].skill_exp;
		param.MainCharacterLuck = userData.NyankoList[userData.SelectedNyankoIndex].luck;
		param.UserInfo.support_character_id = userData.ToriList[userData.SelectedToriIndex].support_character_id;
		param.SupportCharacterLevel = userData.ToriList[userData.SelectedToriIndex].level;
		// Equipment boxes are numbered 1 to 3. An empty box leaves its equipment id and accessory
		// level fields as GetParam returned them.
		for(int i=0; i<3; i++) {
			int boxIndex = i+1;
			Equipment ownEquipment = DataUtil.GetOwnEquipmentByBoxID(boxIndex);

			if ( ownEquipment != null ) {
				switch(boxIndex) {
				case 1:
					param.UserInfo.equipment_id_1 = ownEquipment.equipment_id;
					param.Accessory1Level = ownEquipment.level;
					break;
				case 2:
					param.UserInfo.equipment_id_2 = ownEquipment.equipment_id;
					param.Accessory2Level = ownEquipment.level;
					break;
				case 3:
					param.UserInfo.equipment_id_3 = ownEquipment.equipment_id;
					param.Accessory3Level = ownEquipment.level;
					break;
				}

			}
		}
		param.Mode = UserInfoDetailPopup.eMode.Normal;
		PopupManager.Instance.Show<UserInfoDetailPopup>(param,false);
	}

	/// <summary>
	/// フレンド一覧ボタン.
	/// </summary>
	public void OnTapFriend()
	{
		if ( controller.is_lock ) {
			return;
		}
		// The lock stays set through the scene change, which keeps further taps out.
		controller.is_lock = true;
		MenuSaveInfo saveinfo = new MenuSaveInfo();
		SingletonMonoBehaviour<MenuSceneInfo>.Instance.SaveNowScene(saveinfo);
		requestChangeScene( Controller.GetSceneName( Controller.GAME_FLG.FRIEND_LIST ), SCENE_CHANGE_DEFAULT_TIME );
	}

	/// <summary>
	/// 名前変更ボタン.
	/// </summary>
	public void OnTapChangeName()
	{
		if ( controller.is_lock ) {
			return;
		}
		controller.is_lock = true;
		// The lock is released in OnEndInputName once name input finishes.
		SingletonMonoBehaviour<InputNameController>.Instance.Activate( OnEndInputName );
  }

	/// <summary>
	/// シリアルコードボタン
	/// </summary>
	public void OnTapSerialcode()
	{
		if ( controller.is_lock ) {
			return;
		}
		InputSerialCodePopupParam param = PopupManager.Instance.GetParam<InputSerialCodePopupParam>();
		param.CallbackButton = (string code) =>
		{
			// The popup hands back the entered code, which is sent through RequestSerialInput.
			StartCoroutine(RequestSerialInput(code));
		};
		PopupManager.Instance.Show<InputSerialCodePopup>( param, false );
  }


	/// <summary>
	/// 無課金・有課金情報ボタン.
	/// </summary>
	public void OnTapPurchase()
	{
		if ( controller.is_lock ) {
			return;
		}
		// Started by string name so that OnUserGetFailed can stop it with StopCoroutine(string).
		StartCoroutine("RequestPurchaseCheck");
	}

	/// <summary>
	/// ヘルプ.
	/// </summary>
	public void OnTapHelp()
  {
		if ( controller.is_lock ) {
			return;
		}
		MenuSaveInfo saveinfo = new MenuSaveInfo();
		SingletonMonoBehaviour<MenuSceneInfo>.Instance.SaveNowScene(saveinfo);
		requestChangeScene( Controller.GetSceneName( Controller.GAME_FLG.HELP ), SCENE_CHANGE_DEFAULT_TIME );
  }

	/// <summary>
	/// お問い合わせボタン
	/// </summary>
	public void OnTapInquiry()
	{
		if ( controller.is_lock ) {
			return;
		}
    string strUrl = string.Empty;
    string userID = SingletonMonoBehaviour<ApiRequestManager>.Instance.UserID;
    // Nothing opens without a user ID. The ID is appended to InquiryUrl, and Uri.AbsoluteUri gives
    // the escaped form, percent-encoding non-ASCII query text before it reaches OpenURL.
    if (!string.IsNullOrEmpty(userID))
    {
      strUrl = InquiryUrl + userID;
      Uri uri = new Uri( strUrl );
      Application.OpenURL( uri.AbsoluteUri );
    }
  }

	/// <summary>
	/// バックボタン
	/// </summary>
	public void OnTapBack()
	{
		if ( controller.is_lock ) {
			return;
		}
		controller.is_lock = true;
		// With no saved scene, or one whose flag maps to an empty name, the back button goes to
		// GameMain; otherwise it returns to the saved scene.
		SceneSaveInfoBase info = SingletonMonoBehaviour<MenuSceneInfo>.Instance.GetCurrentSaveScne<SceneSaveInfoBase>();
		if ( info == null ) {
			requestChangeScene("GameMain", SCENE_CHANGE_DEFAULT_TIME );
		} else {
			string SceneName = SingletonMonoBehaviour<MenuSceneInfo>.Instance.GetSceneNameFromGameflg(info.Scene);
			if ( SceneName == string.Empty ) {
				SceneName = "GameMain";
			}
			requestChangeScene( SceneName, SCENE_CHANGE_DEFAULT_TIME );
		}
	}

  /// <summary>
  /// ggeeボタン.
  /// </summary>
  public void OnTapMelrator()
	{
		if ( controller.is_lock ) {
			return;
		}
  }
	#endregion

}
