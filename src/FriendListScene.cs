/*
 * Controls the friend list screen. On Start it takes the sort order and mode from the pending
 * request info, or else from the saved info for this scene, or else uses Entry and Normal. It then
 * starts a coroutine that has FriendListView fetch the list and redraw it. The touch handlers open
 * popups: detail fetches the selected friend's info for a user detail popup, release confirms and
 * then calls the remove API, and sort opens an order popup whose choice reloads the list. The
 * view's CurrentData is the shared selection read by detail, release and the remove success
 * handler. The FriendDataNone failure handlers show an error popup whose button reloads the list.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Network;
using Network.Api.DataModel;
using Network.Api;


/// <summary>
/// フレンド一覧.
/// </summary>
public class FriendListScene : SceneBase
{
	/// <summary>
	/// The scene's own sort enum. Start and OnTouchSortExec translate into it, and
	/// FriendListViewRefresh translates it into the view's enum, which in turn maps to a request
	/// sort id. Adding an order means adding a case to each of those switches.
	/// </summary>
	public enum eSort
	{
		Entry = 0,
		Level,
		Power,
		Element,
		Rarity,
		Login,
	}

	[SerializeField]
	private FriendListView m_friendListView;
	/// <summary>
	/// Changed only in Start and OnTouchSortExec, and read by FriendListViewRefresh. It holds
	/// Entry, the enum default of 0, until Start assigns it.
	/// </summary>
	private eSort Sort { get; set; }


	protected override void Awake()
	{
		base.Awake();
	}


	protected override void Start()
	{
		base.Start();

		FriendListSaveInfo saveScene = SingletonMonoBehaviour<MenuSceneInfo>.Instance.GetCurrentSaveScne<FriendListSaveInfo>();
		FriendListSaveInfo request = SingletonMonoBehaviour<MenuSceneInfo>.Instance.GetRequestSceneInfo<FriendListSaveInfo>();
		controller.game_flg = Controller.GAME_FLG.FRIEND_LIST;
		// Request info takes priority over saved info. Only the request can set a mode, so a scene
		// restored from saved info always starts in Normal mode.
		FriendListSaveInfo.eMode mode = FriendListSaveInfo.eMode.Normal;
		FriendListSaveInfo.eSort sort = FriendListSaveInfo.eSort.Entry;
		if (request != null)
		{
			sort = request.Sort;
			mode = request.Mode;
		}
		else if (saveScene != null)
		{
			sort = saveScene.Sort;
		}
		// Cleared only after the request has been read into sort and mode above.
		SingletonMonoBehaviour<MenuSceneInfo>.Instance.RequestInfo = null;
		if (saveScene != null)
		{
			SingletonMonoBehaviour<MenuSceneInfo>.Instance.RemoveNowScene();
		}

		// フレンド詳細ボタンを押した
		m_friendListView.CallbackDetail = OnTouchDetail;

		// A value outside these six cases leaves Sort unchanged, which is Entry on first Start.
		switch(sort)
		{
			case FriendListSaveInfo.eSort.Entry:
			{
				this.Sort = eSort.Entry;
			}
			break;
			case FriendListSaveInfo.eSort.Level:
			{
				this.Sort = eSort.Level;
			}
			break;
			case FriendListSaveInfo.eSort.Power:
			{
				this.Sort = eSort.Power;
			}
			break;
			case FriendListSaveInfo.eSort.Element:
			{
				this.Sort = eSort.Element;
			}
			break;
			case FriendListSaveInfo.eSort.Rarity:
			{
				this.Sort = eSort.Rarity;
			}
			break;
			case FriendListSaveInfo.eSort.Login:
			{
				this.Sort = eSort.Login;
			}
			break;
		}

		// The fetch starts a frame later because the coroutine yields once before sending the
		// request.
		StartCoroutine(FriendListViewRefresh());

		// Search mode also opens the search popup, but only once the controller lock is released
		// (see moveEvent).
		if (FriendListSaveInfo.eMode.Search == mode)
		{
			StartCoroutine(moveEvent(mode));
		}
	}

	protected override void endScene()
	{
		base.endScene();
	}

	/// <summary>
	/// モードに合わせて処理を行います
	/// 
	/// </summary>
	/// <param name="modeType">Mode type.</param>
	private IEnumerator moveEvent(FriendListSaveInfo.eMode modeType)
	{
		// Polls once per frame while controller.is_lock is set.
		while(controller.is_lock)
		{
			yield return null;
		}

		switch(modeType)
		{
			// Normal mode needs no extra action.
			case FriendListSaveInfo.eMode.Normal:
			{

			}
			break;
			case FriendListSaveInfo.eMode.Search:
			{
				OnTouchFriendSearch();
			}
			break;
		}

	}

	/// <summary>
	/// 詳細ボタンが押された
	/// 
	/// </summary>
	public void OnTouchDetail()
	{
		// CurrentData stays null until a list item has been held in the view, and the touch is
		// ignored until then.
		Network.Api.DataModel.Friend friendData = m_friendListView.CurrentData;
		if (friendData == null)
		{
			return;
		}

		// 接続中ポップアップ表示
		CommunicationPopupParam createParam = PopupManager.Instance.GetParam<CommunicationPopupParam>();
		// The communication popup stays up during the request; the success handler swaps it for
		// the detail popup with ShowReplace.
		PopupManager.Instance.Show<CommunicationPopup>(createParam); 

		// フレンド情報取得
		ApiReqFriendGetInfo api = SingletonMonoBehaviour<ApiFlowManager>.Instance.CreateApi<ApiReqFriendGetInfo>();
		api.FriendId = friendData.display_id;
		api.OnSuccessCallbak = OnFriendGetInfoSuccessResult;
		// Only the FriendDataNone code is routed to this scene's failure handler; other codes are
		// not routed here.
		api.SetFailedCallbak(ApiResultCode.FriendDataNone, OnFriendGetInfoFailureResult);
		SingletonMonoBehaviour<ApiFlowManager>.Instance.PushApi(api, true);
	}

	/// <summary>
	/// ソートボタンが押された
	/// 
	/// </summary>
	public void OnTouchSort()
	{
		FriendOrderPopupParam param = PopupManager.Instance.GetParam<FriendOrderPopupParam>();
		param.CallbackOrder = OnTouchSortExec;
		// The popup reports the chosen order as an int through OnTouchSortExec.
		PopupManager.Instance.ShowSwap<FriendOrderPopup>(param);
	}

	/// <summary>
	/// 解除ボタンが押された
	/// 
	/// </summary>
	public void OnTouchFriendRelease()
	{
		Network.Api.DataModel.Friend friendData = m_friendListView.CurrentData;
		if (friendData == null)
		{
			return;
		}

		// フレンド解除ポップアップ表示
		FriendPopupParam createParam = PopupManager.Instance.GetParam<FriendPopupParam>();
		// The lambda below captures this local friendData, so the remove request uses the friend
		// selected when the confirm popup opened.
		createParam.FriendData = friendData;
		createParam.WindowType = FriendPopup.eWindowType.ReleaseConfirm;
		createParam.CallbackOK = () =>
		{
			// 接続中ポップアップ表示
			CommunicationPopupParam createCommunicationParam = PopupManager.Instance.GetParam<CommunicationPopupParam>();
			// ShowReplace swaps the confirm popup for the communication popup while the request
			// runs.
			PopupManager.Instance.ShowReplace<CommunicationPopup>(createCommunicationParam); 

			// フレンド解除
			ApiReqFriendRemove api = SingletonMonoBehaviour<ApiFlowManager>.Instance.CreateApi<ApiReqFriendRemove>();
			api.FriendId = friendData.display_id;
			api.OnSuccessCallbak = OnFriendRemoveSuccessResult;
			api.SetFailedCallbak(ApiResultCode.FriendDataNone, OnFriendRemoveFailureResult);
			SingletonMonoBehaviour<ApiFlowManager>.Instance.PushApi(api, true);
		};
		PopupManager.Instance.Show<FriendPopup>(createParam); 
	}

	/// <summary>
	/// 申請ボタンが押された
	/// 
	/// </summary>
	public void OnTouchFriendSearch()
	{
		InvitationPopupParam createParam = PopupManager.Instance.GetParam<InvitationPopupParam>();
		createParam.m_Type = InvitationPopup.Type.Search;
		PopupManager.Instance.Show<InvitationPopup>(createParam); 
	}

	/// <summary>
	/// 戻るボタンが押された
	/// 
	/// </summary>
	public void OnTouchBack()
	{
		// is_lock also guards against a second back press. It is set before the scene change and
		// is not released here.
		if (controller.is_lock)
		{
			return; 
		}
		
		controller.is_lock = true;

		// With no saved info the back target is GameMain. Otherwise the saved game flag is mapped
		// to a scene name, falling back to GameMain when the mapping returns an empty string.
		SceneSaveInfoBase info = SingletonMonoBehaviour<MenuSceneInfo>.Instance.GetCurrentSaveScne<SceneSaveInfoBase>();
		if(info == null)
		{
			requestChangeScene("GameMain", SCENE_CHANGE_DEFAULT_TIME);
		}
		else
		{
			string sceneName = SingletonMonoBehaviour<MenuSceneInfo>.Instance.GetSceneNameFromGameflg(info.Scene);
			if(sceneName == string.Empty)
			{
				sceneName = "GameMain";
			}
			requestChangeScene(sceneName, SCENE_CHANGE_DEFAULT_TIME);
		}
	}

	/// <summary>
	/// ソートの実行
	/// 
	/// </summary>
	/// <param name="selectSortType">Select sort type.</param>
	public void OnTouchSortExec(int selectSortType)
	{
		// Closes the order popup first, whether or not the list is reloaded.
		PopupManager.Instance.Hide();

		// Starting from the current Sort means an unmatched popup value keeps the order, and the
		// check below then skips the reload.
		eSort sortType = Sort;
		switch((FriendOrderPopup.SortType)selectSortType)
		{
			case FriendOrderPopup.SortType.Entry:	sortType = eSort.Entry;		break;
			case FriendOrderPopup.SortType.Level:	sortType = eSort.Level;		break;
			case FriendOrderPopup.SortType.Power:	sortType = eSort.Power;		break;
			case FriendOrderPopup.SortType.Element:	sortType = eSort.Element;	break;
			case FriendOrderPopup.SortType.Rarity:	sortType = eSort.Rarity;	break;
			case FriendOrderPopup.SortType.Login:	sortType = eSort.Login;		break;
		}
		
		// Picking the order already shown makes no API call.
		if(Sort != sortType)
		{
			Sort = sortType;

			StartCoroutine(FriendListViewRefresh());
		}
	}

	/// <summary>
	/// フレンド一覧を表示します
	/// 
	/// </summary>
	private IEnumerator FriendListViewRefresh()
	{
		// 同フレーム内でAPI
		yield return null;

		// Sort is read after the first yield, so a sort change made in the same frame as the call
		// is still used.
		FriendListView.eSort sortType = FriendListView.eSort.Entry;
		switch(Sort)
		{
			case eSort.Entry:	sortType = FriendListView.eSort.Entry;		break;
			case eSort.Level:	sortType = FriendListView.eSort.Level;		break;
			case eSort.Power:	sortType = FriendListView.eSort.Power;		break;
			case eSort.Element:	sortType = FriendListView.eSort.Element;	break;
			case eSort.Rarity:	sortType = FriendListView.eSort.Rarity;		break;
			case eSort.Login:	sortType = FriendListView.eSort.Login;		break;
		}
		// SetSortType must come before OnStartGetFriendList, because the request's sort id is
		// computed from the view's Sort when the request is built.
		m_friendListView.SetSortType(sortType);
		m_friendListView.OnStartGetFriendList();

		// Waits at least one frame, then keeps waiting while either list callback has not yet
		// cleared IsRequesting. After a failure, RefreshView still runs with the previous list.
		do
		{
			yield return null;
		} while(m_friendListView.IsRequesting);

		// Items are rebuilt only when a list exists, but MSG_Refresh is always broadcast.
		m_friendListView.RefreshView();
	}


	/// <summary>
	/// フレンド情報取得成功イベントリスナー
	/// 
	/// </summary>
	/// <returns>The associated item success result.</returns>
	/// <param name="apiReq">API リクエスト.</param>
	private int OnFriendGetInfoSuccessResult(ApiReqBase apiReq)
	{
		ApiReqFriendGetInfo req = apiReq as ApiReqFriendGetInfo;

		UserInfoDetailPopupParam createParam = PopupManager.Instance.GetParam<UserInfoDetailPopupParam>();
		// The detail popup takes a Ranker, so the friend info is copied into one, with high_score
		// fixed at 0.
		createParam.UserInfo = new Ranker();
		createParam.UserInfo.name = req.FriendUserInfo.name;
		// プレイヤーのランク(レベル)
		createParam.UserInfo.level = req.FriendUserInfo.level;
		// プレイヤーのフレンドID
		createParam.UserInfo.display_id = req.FriendUserInfo.display_id;
		// プレイヤーの最高スコア
		createParam.UserInfo.high_score = 0;
		// プレイヤーのメインにうゃんこのID
		createParam.UserInfo.main_character_id = req.FriendUserInfo.main_character.main_character_id;
		// プレイヤーのメインにうゃんこのレベル
		createParam.UserInfo.main_character_level = req.FriendUserInfo.main_character.level;
		// プレイヤーのメインにうゃんこのPgr
		createParam.MainCharacterExp = req.FriendUserInfo.main_character.exp;
		// プレイヤーのメインにうゃんこのスキルレベル
		createParam.MainCharacterSkillLevel = req.FriendUserInfo.main_character.skill_level;
		// プレイヤーのメインにうゃんこのスキル経験値
		createParam.MainCharacterSkillExp = req.FriendUserInfo.main_character.skill_exp;
		// プレイヤーのメインにうゃんこラックポイント
		createParam.MainCharacterLuck = req.FriendUserInfo.main_character.luck;
		// プレイヤーのサポートうゃんこのID
		createParam.UserInfo.support_character_id = req.FriendUserInfo.support_character.support_character_id;
		// プレイヤーのサポートうゃんこのレベル
		createParam.SupportCharacterLevel = req.FriendUserInfo.support_character.level;
		// equipment may be null or hold fewer than three entries. Each slot is filled only when
		// its index exists; for example, a two-element array fills slots 1 and 2 and leaves slot 3
		// unset.
		if (req.FriendUserInfo.equipment != null)
		{
			int accessoryIndex = 0;
			if(accessoryIndex < req.FriendUserInfo.equipment.Length)
			{
				// プレイヤーの装備1のID
				createParam.UserInfo.first_equipment_id = req.FriendUserInfo.equipment[accessoryIndex].equipment_id;
				// プレイヤーの装備1のレベル
				createParam.Accessory1Level = req.FriendUserInfo.equipment[accessoryIndex].level;
			}
			accessoryIndex++;
			if(accessoryIndex < req.FriendUserInfo.equipment.Length)
			{
				// プレイヤーの装備2のID
				createParam.UserInfo.second_equipment_id = req.FriendUserInfo.equipment[accessoryIndex].equipment_id;
				// プレイヤーの装備2のレベル
				createParam.Accessory2Level = req.FriendUserInfo.equipment[accessoryIndex].level;
			}
			accessoryIndex++;
			if(accessoryIndex < req.FriendUserInfo.equipment.Length)
			{
				// プレイヤーの装備3のID
				createParam.UserInfo.third_equipment_id = req.FriendUserInfo.equipment[accessoryIndex].equipment_id;
				// プレイヤーの装備3のレベル
				createParam.Accessory3Level = req.FriendUserInfo.equipment[accessoryIndex].level;
			}
		}

		createParam.Mode = UserInfoDetailPopup.eMode.Friend;
		// The detail popup's remove action reuses the release flow, which reads CurrentData, still
		// the friend whose detail is shown.
		createParam.CallbackFrendRemove = OnTouchFriendRelease;
		PopupManager.Instance.ShowReplace<UserInfoDetailPopup>(createParam); 
		return (int)ApiResultCode.Ok;
	}

	/// <summary>
	/// フレンド情報取得失敗イベントリスナー
	/// 
	/// </summary>
	/// <returns>The item failure result.</returns>
	/// <param name="apiReq">API リクエスト.</param>
	private int OnFriendGetInfoFailureResult(ApiReqBase apiReq)
	{
		// Any other code returns Ok without showing a popup.
		if (apiReq.ResultData.result_code == ApiResultCode.FriendDataNone)
		{
			// 共通ポップアップの表示ウィンドウパラメータ初期化
			Common1ButtonPopupParam param = PopupManager.Instance.GetParam<Common1ButtonPopupParam>();
			// タイトル
			param.Title = SingletonBase<Data.MasterData>.Instance.GetMessagText(150);
			// テキスト
			param.Text = SingletonBase<Data.MasterData>.Instance.GetErrorMessage(apiReq.ResultData);
			// エラー文言（一回押したら全ポップアップを消して、一覧を再取得）
			param.CallbackBtn = () =>
			{
				PopupManager.Instance.Hide();
				// After the error is dismissed, the popup closes and the list is fetched again.
				StartCoroutine(FriendListViewRefresh());
			};
			// ポップアップ表示
			PopupManager.Instance.ShowReplace<Common1ButtonPopup>(param);
			// Returned instead of Ok once this handler has shown its own error popup.
			return (int)ApiResultCode.ResultErrorLocalizedOnly;
		}

		return (int)ApiResultCode.Ok;
	}

	/// <summary>
	/// フレンド解除成功イベントリスナー
	/// 
	/// </summary>
	/// <returns>The remove success result.</returns>
	/// <param name="apiReq">API リクエスト.</param>
	private int OnFriendRemoveSuccessResult(ApiReqBase apiReq)
	{
		// フレンド解除ポップアップ表示
		FriendPopupParam createParam = PopupManager.Instance.GetParam<FriendPopupParam>();
		// Reads CurrentData at success time, not the friendData captured when the removal was
		// confirmed.
		createParam.FriendData = m_friendListView.CurrentData;
		createParam.WindowType = FriendPopup.eWindowType.ReleaseComplete;

		// ここで助っ人にする
		List<HelperFriend> helperList = SingletonBase<Data.UserData>.Instance.Helper.dataList;
		// Every helper with the removed friend's display_id is reset to None now. The reload after
		// OK then recomputes all helper statuses from the new list.
		for(int i = 0; i < helperList.Count; i++)
		{
			if(helperList[i].display_id == m_friendListView.CurrentData.display_id)
			{
				helperList[i].status = (int)HelperFriend.eStatus.None;
			}
		}

		// HideAll closes this popup and any below it, such as the detail popup, before the list is
		// reloaded.
		createParam.CallbackOK = () =>
		{
			// フレンド一覧の再取得
			PopupManager.Instance.HideAll();
			StartCoroutine(FriendListViewRefresh());
		};
		PopupManager.Instance.ShowReplace<FriendPopup>(createParam); 
		return (int)ApiResultCode.Ok;
	}

	/// <summary>
	/// フレンド解除失敗イベントリスナー
	/// 
	/// </summary>
	/// <returns>The remove failure result.</returns>
	/// <param name="apiReq">API リクエスト.</param>
	private int OnFriendRemoveFailureResult(ApiReqBase apiReq)
	{
		// Handled like the info failure: only FriendDataNone gets the error popup and the reload.
		if (apiReq.ResultData.result_code == ApiResultCode.FriendDataNone)
		{
			// 共通ポップアップの表示ウィンドウパラメータ初期化
			Common1ButtonPopupParam param = PopupManager.Instance.GetParam<Common1ButtonPopupParam>();
			// タイトル
			param.Title = SingletonBase<Data.MasterData>.Instance.GetMessagText(150);
			// テキスト
			param.Text = SingletonBase<Data.MasterData>.Instance.GetErrorMessage(apiReq.ResultData);
			// エラー文言（一回押したら全ポップアップを消して、一覧を再取得）
			param.CallbackBtn = () =>
			{
				PopupManager.Instance.Hide();
				StartCoroutine(FriendListViewRefresh());
			};
			// ポップアップ表示
			PopupManager.Instance.ShowReplace<Common1ButtonPopup>(param);
			return (int)ApiResultCode.ResultErrorLocalizedOnly;
		}

		return (int)ApiResultCode.Ok;
	}

}
