/*
 * Drives a two-tab popup, one tab for received presents and one for pending friend requests, with
 * badge counts on each tab. Touches on the body view come back through the callbacks wired in
 * Setup. The touch handlers show a confirm popup, then swap in a communication popup and push a
 * server request. The result handlers then show outcome popups and restart the matching
 * list-refresh coroutine. The doReqPresentAllTake flag is shared between the take buttons and the
 * take-result handler so that one handler can report both single and bulk takes. Setup writes into
 * the Param object that OnStart creates, so OnStart must run before Setup.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

public class JushinBoxPopup : PopupBase
{
	/// <summary>
	/// Optional title label; Setup only writes to it when it is assigned.
	/// </summary>
	[SerializeField] private UILabel m_uiTitle = null;
	[SerializeField] private JushinBoxBodyView BodyView;
	/// <summary>
	/// Badge labels are found by child path on first use in refreshBadge and cached here, so the
	/// lookup runs only once per label.
	/// </summary>
	private UILabel presentBadgeLabel;
	private UILabel friendBadgeLabel;
	/// <summary>
	/// Set to false by the single-take OK path and to true by the take-all OK path, always before
	/// the request is pushed; OnGetPresentTakeSuccessResult reads it to choose which result dialog
	/// to build.
	/// </summary>
	private bool doReqPresentAllTake = false;

	private enum eMode
	{
		Present,
		Friend
	}
	/// <summary>
	/// The tab this popup last acted on; OnTouchSwitchDisplay compares it with BodyView.Mode to
	/// tell whether the shown tab really changed.
	/// </summary>
	private eMode Mode{ get; set;}

	private JushinBoxPopupParam Param{ get; set;}

	/// <summary>
	/// Param is created here with no callbacks, and Setup later fills it in; calling Setup before
	/// this point would dereference a null Param.
	/// </summary>
	protected override void OnStart () {
		Initialize();

		//パラメータ初期化
		Param = new JushinBoxPopupParam();

		//バッジ初期化
		refreshBadge();
	}

	/// <summary>
	/// Every appearance starts on the present tab, whatever tab was open last time.
	/// </summary>
	protected override void OnBeginTranslateAppear() {
		Mode = eMode.Present;
		BodyView.SwitchDisplay(JushinBoxBodyView.eMode.Present);
	}

	/// <summary>
	/// The present list is only fetched once the appear transition has finished.
	/// </summary>
	protected override void OnFinishedTranslateAppear() {
		StartCoroutine(PresentListViewRefresh());
	}

	/// <summary>
	/// param must be a JushinBoxPopupParam; otherwise castParam is null and the first assignment
	/// throws. Only the three callbacks are copied into the Param made in OnStart.
	/// </summary>
	public override void Setup(PopupParamBase param) {
		JushinBoxPopupParam castParam = param as JushinBoxPopupParam;
		Param.CallbackClose		= castParam.CallbackClose;
		Param.CallbackRecievePresent	= castParam.CallbackRecievePresent;
		Param.CallbackFriendList	= castParam.CallbackFriendList;

		if( m_uiTitle != null ) {
			m_uiTitle.text = SingletonBase<Data.MasterData>.Instance.GetMessagText( 81 );
		}

		//BodyView設定
		BodyView.CallbackClose				= OnTouchClose;
		BodyView.CallbackSwitchDisplay			= OnTouchSwitchDisplay;
		BodyView.PresentListView.CallbackTake		= OnTouchPresentTake;
		BodyView.PresentListView.CallbackTakeAll	= OnTouchPresentAllTake;
		BodyView.FriendListView.CallbackApprove		= OnTouchFriendApprove;
		BodyView.FriendListView.CallbackRefuse		= OnTouchFriendRefuse;
		BodyView.FriendListView.CallbackDetail		= OnTouchFriendDetail;
	}

	//--------Private----------
	private void refreshBadge() {
		// Each badge's parent object is hidden when its count is zero, so a count of 0 leaves no
		// "0" badge on screen. For example, 3 presents makes the present badge visible with text
		// "3". A null Present or FriendRequstList leaves that badge as it was.
		if( presentBadgeLabel == null ) {
			presentBadgeLabel = BodyView.transform.FindChild("PresentTab/font_present/Badge/Num").GetComponent<UILabel>();
		}
		if( friendBadgeLabel == null ) {
			friendBadgeLabel = BodyView.transform.FindChild("FriendTab/font_friend/Badge/Num").GetComponent<UILabel>();
		}

		if( SingletonBase<Data.UserData>.Instance.Present != null ) {
			int presentCount =  SingletonBase<Data.UserData>.Instance.Present.dataList.Count;
			presentBadgeLabel.parent.gameObject.SetActive(presentCount != 0);
			presentBadgeLabel.text = presentCount.ToString();
		}

		if( SingletonBase<Data.UserData>.Instance.FriendRequstList != null ) {
			int friendCount =  SingletonBase<Data.UserData>.Instance.FriendRequstList.Count;
			friendBadgeLabel.parent.gameObject.SetActive(friendCount != 0);
			friendBadgeLabel.text = friendCount.ToString();
		}
	}

	//--------Button Action----------
	public void OnTouchClose() {
		// The popup is hidden before the close callback runs, so the callback sees this popup
		// already gone.
		PopupManager.Instance.Hide();
		if( Param.CallbackClose != null ) {
			Param.CallbackClose();
		}
	}

	/// <summary>
	/// BodyView.Mode already holds the touched tab, and Mode holds the last tab handled here. Only
	/// a mismatch triggers a switch and a list fetch. For example, BodyView.Mode Friend with Mode
	/// Present switches to Friend and fetches friend requests. Touching the tab that is already
	/// open matches both values and does nothing.
	/// </summary>
	public void OnTouchSwitchDisplay() {
		if( BodyView.Mode == JushinBoxBodyView.eMode.Present
			&& Mode == eMode.Friend ) {
			Mode = eMode.Present;
			BodyView.SwitchDisplay(JushinBoxBodyView.eMode.Present);

			StartCoroutine(PresentListViewRefresh());
		}
		else if ( BodyView.Mode == JushinBoxBodyView.eMode.Friend
				 && Mode == eMode.Present ) {
			Mode = eMode.Friend;
			BodyView.SwitchDisplay(JushinBoxBodyView.eMode.Friend);

			StartCoroutine(FriendRequestListViewRefresh());
		}
	}

	/// <summary>
	/// Does nothing when no row is selected. Otherwise the confirm popup is laid over this one, and
	/// only its OK sends the request.
	/// </summary>
	public void OnTouchPresentTake() {
		Network.Api.DataModel.Present presentData = BodyView.PresentListView.CurrentData;
		if( presentData == null ) {
			return;
		}

		//受け取る
		PresentPopupParam param = PopupManager.Instance.GetParam<PresentPopupParam>();
		param.PresentData = presentData;
		param.WindowType = PresentPopup.eWindowType.Confirm;
		// From and To are the same sequence id, so exactly one present is requested. The
		// communication popup replaces the confirm popup while the request runs, and the success
		// or failure handler later replaces it with the result.
		param.CallbackOK = delegate()
		{
			doReqPresentAllTake = false;

			//通信
			CommunicationPopupParam	communicationParam = PopupManager.Instance.GetParam<CommunicationPopupParam>();
			PopupManager.Instance.ShowReplace<CommunicationPopup>(communicationParam);

			Network.ApiReqPresentTake apiPresentTake = SingletonMonoBehaviour<Network.ApiFlowManager>.Instance.CreateApi<Network.ApiReqPresentTake>();
			//1個ずつのみの受け取り
			apiPresentTake.PresentSequenceIdFrom = presentData.present_sequence_id;
			apiPresentTake.PresentSequenceIdTo = presentData.present_sequence_id;
			apiPresentTake.OnSuccessCallbak = this.OnGetPresentTakeSuccessResult;
			apiPresentTake.SetFailedCallbak( Network.Api.ApiResultCode.PresentError, OnGetPresentTakeFailuerResult );
			apiPresentTake.SetFailedCallbak( Network.Api.ApiResultCode.LimitOver, OnGetPresentTakeFailuerResult );
			SingletonMonoBehaviour<Network.ApiFlowManager>.Instance.PushApi(apiPresentTake, true);
	};
		PopupManager.Instance.ShowPut<PresentPopup>(param);
	}

	/// <summary>
	/// Returns without a dialog when the list is null or empty. Otherwise the confirm text is
	/// formatted with the list count; for 4 presents, a {0} item in the text becomes "4".
	/// </summary>
	public void OnTouchPresentAllTake() {
		if( BodyView.PresentListView.PresentList == null ) {
			return;
		}
		if( BodyView.PresentListView.PresentList.Count == 0 ) {
			return;
		}

		string title = SingletonBase<Data.MasterData>.Instance.GetMessagText(87);
		string	text  = SingletonBase<Data.MasterData>.Instance.GetMessagText(88);
		text = String.Format( text, (BodyView.PresentListView.PresentList.Count) );


		//受け取る
		Common2ButtonPopupParam param2 = PopupManager.Instance.GetParam<Common2ButtonPopupParam>();
		param2.Title = title;
		param2.Text	= text;
		param2.LeftImg = Common2ButtonPopupParam.eButtonImg.Cancel;
		param2.RightImg = Common2ButtonPopupParam.eButtonImg.OK;
		param2.CallbackLeftBtn = delegate()
		{
			PopupManager.Instance.Hide();
		};
		// Requests the whole sequence-id range from SequanceIDMin to SequanceIDMax in one call.
		// The same success and failure handlers as the single take are used, and
		// doReqPresentAllTake tells them which case they are handling.
		param2.CallbackRightBtn = delegate()
		{
			doReqPresentAllTake = true;

			//通信
			CommunicationPopupParam	communicationParam = PopupManager.Instance.GetParam<CommunicationPopupParam>();
			PopupManager.Instance.ShowReplace<CommunicationPopup>(communicationParam);


			//通信
			int sequanceMin = BodyView.PresentListView.SequanceIDMin;
			int sequanceMax = BodyView.PresentListView.SequanceIDMax;
			Network.ApiReqPresentTake apiPresentTake = SingletonMonoBehaviour<Network.ApiFlowManager>.Instance.CreateApi<Network.ApiReqPresentTake>();
			//一括受け取り
			apiPresentTake.PresentSequenceIdFrom = sequanceMin;
			apiPresentTake.PresentSequenceIdTo = sequanceMax;
			apiPresentTake.OnSuccessCallbak = this.OnGetPresentTakeSuccessResult;
			apiPresentTake.SetFailedCallbak( Network.Api.ApiResultCode.PresentError, OnGetPresentTakeFailuerResult );
			apiPresentTake.SetFailedCallbak( Network.Api.ApiResultCode.LimitOver, OnGetPresentTakeFailuerResult );
			SingletonMonoBehaviour<Network.ApiFlowManager>.Instance.PushApi(apiPresentTake, true);
		};
		PopupManager.Instance.ShowPut<Common2ButtonPopup>(param2);
	}

	/// <summary>
	/// Approving follows the same confirm, communication, request sequence as taking a present. The
	/// friend is sent by display_id, and three result codes go to the failure handler.
	/// </summary>
	public void OnTouchFriendApprove() {

		Network.Api.DataModel.Friend friendData = BodyView.FriendListView.CurrentData;
		if( friendData == null ) {
			return;
		}

		//OK押したら認証して
		FriendPopupParam param = PopupManager.Instance.GetParam<FriendPopupParam>();
		param.FriendData = friendData;
		param.WindowType = FriendPopup.eWindowType.ApproveConfirm;
		param.CallbackOK = delegate()
		{
			//通信
			CommunicationPopupParam	communicationParam = PopupManager.Instance.GetParam<CommunicationPopupParam>();
			PopupManager.Instance.ShowReplace<CommunicationPopup>(communicationParam);

			Network.ApiReqFriendApprove apiApp = SingletonMonoBehaviour<Network.ApiFlowManager>.Instance.CreateApi<Network.ApiReqFriendApprove>();
			apiApp.FriendId = friendData.display_id;
			apiApp.OnSuccessCallbak = this.OnFriendApproveSuccessResult;
			apiApp.SetFailedCallbak( Network.Api.ApiResultCode.FriendDataNone, this.OnFriendApproveFailureResult );
			apiApp.SetFailedCallbak( Network.Api.ApiResultCode.MyFriendLimitOver, this.OnFriendApproveFailureResult );
			apiApp.SetFailedCallbak( Network.Api.ApiResultCode.OtherFriendLimitOver, this.OnFriendApproveFailureResult );
			SingletonMonoBehaviour<Network.ApiFlowManager>.Instance.PushApi(apiApp, true);
		};
		PopupManager.Instance.ShowPut<FriendPopup>(param);
	}

	/// <summary>
	/// Same pattern as approval, but only FriendDataNone is routed to the failure handler.
	/// </summary>
	public void OnTouchFriendRefuse() {
		Network.Api.DataModel.Friend friendData = BodyView.FriendListView.CurrentData;
		if( friendData == null ) {
			return;
		}

		FriendPopupParam param = PopupManager.Instance.GetParam<FriendPopupParam>();
		param.FriendData = friendData;
		param.WindowType = FriendPopup.eWindowType.RefuseConfirm;
		param.CallbackOK = delegate()
		{
			//通信
			CommunicationPopupParam	communicationParam = PopupManager.Instance.GetParam<CommunicationPopupParam>();
			PopupManager.Instance.ShowReplace<CommunicationPopup>(communicationParam);

			Network.ApiReqFriendReject apiRef = SingletonMonoBehaviour<Network.ApiFlowManager>.Instance.CreateApi<Network.ApiReqFriendReject>();
			apiRef.FriendId = friendData.display_id;
			apiRef.OnSuccessCallbak = this.OnFriendRejectSuccessResult;
			apiRef.SetFailedCallbak( Network.Api.ApiResultCode.FriendDataNone, this.OnFriendRejectFailureResult );
			SingletonMonoBehaviour<Network.ApiFlowManager>.Instance.PushApi(apiRef, true);
		};
		PopupManager.Instance.ShowPut<FriendPopup>(param);
	}

	/// <summary>
	/// No confirm step comes first, so the communication popup is put on top of this popup rather
	/// than replacing a confirm popup. The success handler then replaces it with the detail popup.
	/// </summary>
	public void OnTouchFriendDetail() {
		Network.Api.DataModel.Friend friendData  = BodyView.FriendListView.CurrentData;
		if( friendData == null ) {
			return;
		}

		CommunicationPopupParam	communicationParam = PopupManager.Instance.GetParam<CommunicationPopupParam>();
		PopupManager.Instance.ShowPut<CommunicationPopup>(communicationParam);

		Network.ApiReqFriendGetInfo apiReq = SingletonMonoBehaviour<Network.ApiFlowManager>.Instance.CreateApi<Network.ApiReqFriendGetInfo>();
		apiReq.FriendId = friendData.display_id;
		apiReq.OnSuccessCallbak = this.OnFriendGetInfoSuccessResult;
		apiReq.SetFailedCallbak( Network.Api.ApiResultCode.FriendDataNone, this.OnFriendGetInfoFailureResult );
		SingletonMonoBehaviour<Network.ApiFlowManager>.Instance.PushApi(apiReq, true);
	}

	/// <summary>
	/// The do-while always waits at least one frame before checking IsRequesting. It then polls
	/// once per frame until the list request ends, and only then redraws the list and recounts the
	/// badges.
	/// </summary>
	private IEnumerator PresentListViewRefresh() {
		BodyView.PresentListView.OnStartGetPresentList();
		do {
			yield return null;
		}while( BodyView.PresentListView.IsRequesting );

		BodyView.PresentListView.RefreshView();
		refreshBadge();
	}


	/// <summary>
	/// Same polling pattern as PresentListViewRefresh, applied to the friend request list.
	/// </summary>
	private IEnumerator FriendRequestListViewRefresh(){
		BodyView.FriendListView.OnStartGetList();
		do {
			yield return null;
		}while(BodyView.FriendListView.IsRequesting);
		BodyView.FriendListView.RefreshView();
		refreshBadge();
	}


	//データを最新状態にする
	private IEnumerator UserDataRefresh(Action onFinichCallback) {
		yield return null;// 返却されたダイアログパラメータをサンプリングするため 

		// The eight requests run one after another. Each is pushed only after the previous one has
		// reached the End state.
		List<Network.ApiReqBase> apiReqList = new List<Network.ApiReqBase>();
		apiReqList.Add(SingletonMonoBehaviour<Network.ApiFlowManager>.Instance.CreateApi<Network.ApiReqUserGet>());
		apiReqList.Add(SingletonMonoBehaviour<Network.ApiFlowManager>.Instance.CreateApi<Network.ApiReqCheatItemList>());
		apiReqList.Add(SingletonMonoBehaviour<Network.ApiFlowManager>.Instance.CreateApi<Network.ApiReqMainCharacterList>());
		apiReqList.Add(SingletonMonoBehaviour<Network.ApiFlowManager>.Instance.CreateApi<Network.ApiReqSupportCharacterList>());
		apiReqList.Add(SingletonMonoBehaviour<Network.ApiFlowManager>.Instance.CreateApi<Network.ApiReqEquipmentList>());
		apiReqList.Add(SingletonMonoBehaviour<Network.ApiFlowManager>.Instance.CreateApi<Network.ApiReqSummonsMaterialList>());
		apiReqList.Add(SingletonMonoBehaviour<Network.ApiFlowManager>.Instance.CreateApi<Network.ApiReqEvolutionMaterial>());
		apiReqList.Add(SingletonMonoBehaviour<Network.ApiFlowManager>.Instance.CreateApi<Network.ApiReqSummonsRecipelist>());

		bool isFailed = false;
	
		foreach(Network.ApiReqBase apiReq in apiReqList) {
			SingletonMonoBehaviour<Network.ApiFlowManager>.Instance.PushApi(apiReq, true);

			// 通信完了待ち 
			do {
				yield return null;
			} while(apiReq.ApiState!=Network.ApiReqBase.eState.End);
	
			// 失敗返却確認
			if(apiReq.IsFailed || !apiReq.ResultData.IsSucceed()) {
				isFailed = true;
				break;
			}
		}
		apiReqList.Clear();
		apiReqList = null;

		// On failure onFinichCallback is never called, so no result popup follows the take.
		if( isFailed ) {
			// 失敗返却
			yield break;
		}

		//UI更新猶予
		yield return null;

		// 成功コールバック
		if(onFinichCallback!=null) {
			onFinichCallback.Invoke();
		}
	}

	/// <summary>
	/// Runs after a take succeeds on the server. It snapshots the affected owned character, reloads
	/// user data through UserDataRefresh, and only then builds the result popups. It returns 0
	/// right away, before the refresh has finished.
	/// </summary>
	private int OnGetPresentTakeSuccessResult( Network.ApiReqBase apiReq ) {
		//ユーザーデータ更新前取得
		//ループ防止のため、コピーを作っておく
		Network.Api.DataModel.MainCharacter preNyanko = null;
		Network.Api.DataModel.SupportCharacter preTori = null;
		// Snapshots are only taken for single takes whose present type is 2 or 3; value_1 is used
		// as the character id. If the character is not owned yet, the snapshot stays null and the
		// plain result path is used later.
		if( doReqPresentAllTake == false ) {
			if( BodyView.PresentListView.CurrentData.type == 2//ネコ
				|| BodyView.PresentListView.CurrentData.type == 3 ) {//トリ
				if( BodyView.PresentListView.CurrentData.type == 2 ) {
					//メイン
					Network.Api.DataModel.MainCharacter data = DataUtil.GetOwnMainCharaByID( BodyView.PresentListView.CurrentData.value_1 );
					if( data != null ) {
						preNyanko = new Network.Api.DataModel.MainCharacter();
						DataUtil.CopyTo( preNyanko, data );
					}
				}else {
					//サポート
					Network.Api.DataModel.SupportCharacter data = DataUtil.GetOwnSupportCharaByID( BodyView.PresentListView.CurrentData.value_1 );
					if( data != null ) {
						preTori = new Network.Api.DataModel.SupportCharacter();
						DataUtil.CopyTo( preTori, data );
					}
				}
			}
		}

		// The lambda runs only after all eight user-data requests succeed. Lookups inside it
		// therefore see the refreshed records, which are compared against the snapshots taken
		// above.
		StartCoroutine(UserDataRefresh(() => {
			Network.ApiReqPresentTake apiPresentTake = apiReq as Network.ApiReqPresentTake;
			if( doReqPresentAllTake == false ) {
				//１個ずつの受け取り結果
				if( apiPresentTake.TakeNum > 0 ) {
					//受け取った
					PresentPopupParam param = PopupManager.Instance.GetParam<PresentPopupParam>();
					param.PresentData =  BodyView.PresentListView.CurrentData;
					param.WindowType = PresentPopup.eWindowType.Recieve;
					param.CallbackOK = delegate()
					{
						//ダブったら演出を差し込む（ネコ、トリのみ）
						if( preNyanko != null || preTori != null ) {
							if( preNyanko != null ){
								//ネコ演出
								Network.Api.DataModel.MainCharacter postNyanko = DataUtil.GetOwnMainCharaByID( preNyanko.main_character_id );
								// An unchanged luck value takes the limit popup path; a changed
								// value shows the before and after records. For example, luck 4
								// before and 5 after takes the else branch.
								if( preNyanko.luck == postNyanko.luck ) {
									//限界演出
									NekoDavuriMaxPopupParam param2 = PopupManager.Instance.GetParam<NekoDavuriMaxPopupParam>();
									param2.NyankoData = postNyanko;
									param2.Soul = 0;
									// Only the first overlap entry is shown. When there is none, a
									// Reward with reward_type -1 is passed instead of null.
									if( apiPresentTake.OverlapDatas.Count >= 1 ) {
										param2.RewardData = apiPresentTake.OverlapDatas[0];
									}else {
										Debug.Log( "ダブリ時のアイテム入手データ取得失敗" );
										Network.Api.DataModel.Reward reward = new Network.Api.DataModel.Reward();
										reward.reward_type	= -1;
										param2.RewardData	= reward;
									}
									PopupManager.Instance.Show<NekoDavuriMaxPopup>(param2, true);
								}else {
									//超絶演出
									NekoTokugiSPopupParam param2 = PopupManager.Instance.GetParam<NekoTokugiSPopupParam>();
									param2.BeforeData = preNyanko;
									param2.AfterData = postNyanko;
									if( apiPresentTake.OverlapDatas.Count >= 1 ) {
										param2.RewardData = apiPresentTake.OverlapDatas[0];
									}else {
										Network.Api.DataModel.Reward reward = new Network.Api.DataModel.Reward();
										reward.reward_type	= -1;
										param2.RewardData	= reward;
									}
									param2.CallbackClose = delegate() {
											StartCoroutine(PresentListViewRefresh());
									};
									PopupManager.Instance.ShowReplace<NekoLuckSPopup>(param2);
								}
							}else {
								//トリ演出
								Network.Api.DataModel.SupportCharacter postTori = DataUtil.GetOwnSupportCharaByID( preTori.support_character_id );
								ToriKyoukaPopupParam param2 = PopupManager.Instance.GetParam<ToriKyoukaPopupParam>();
								param2.ToriID = preTori.support_character_id;
								param2.PreLevel = preTori.level;
								param2.NextLevel = postTori.level;
								if( apiPresentTake.OverlapDatas.Count >= 1 ) {
									param2.RewardData = apiPresentTake.OverlapDatas[0];
								}else {
									Network.Api.DataModel.Reward reward = new Network.Api.DataModel.Reward();
									reward.reward_type	= -1;	//何もナシ
									param2.RewardData	= reward;
								}
								param2.CallbackOK = delegate() {
									StartCoroutine(PresentListViewRefresh());
								};
								PopupManager.Instance.ShowReplace<ToriKyoukaPopup>(param2);
							}
						}else {
							PopupManager.Instance.Hide();
							StartCoroutine(PresentListViewRefresh());
						}
					};
					PopupManager.Instance.ShowReplace<PresentPopup>(param);
				}
				else {
					//受け取れなかった
					Common1ButtonPopupParam  param = PopupManager.Instance.GetParam<Common1ButtonPopupParam>();
					param.Title = SingletonBase<Data.MasterData>.Instance.GetMessagText(83);
					param.Text = SingletonBase<Data.MasterData>.Instance.GetMessagText(86);
					param.ButtonImg = Common1ButtonPopupParam.eButtonImg.OK;
					param.CallbackBtn = delegate() {
						PopupManager.Instance.Hide();
						StartCoroutine(PresentListViewRefresh());
					};
					PopupManager.Instance.ShowReplace<Common1ButtonPopup>(param);
				}
			}else {
				//まとめて受け取りの結果（受け取れた受け取れなかったどちらの結果も画面は同じなので、
				//同じことを行う）
				string	title = SingletonBase<Data.MasterData>.Instance.GetMessagText(87);
				string	text  = string.Empty;
				//受け取れてないものがある
				if( BodyView.PresentListView.PresentList.Count > apiPresentTake.TakeNum ) {
					//受け取れなかった
					text  = SingletonBase<Data.MasterData>.Instance.GetMessagText(89);
				}else {
					//受け取った
					text  = SingletonBase<Data.MasterData>.Instance.GetMessagText(90);
				}
				text = String.Format( text, (BodyView.PresentListView.PresentList.Count) );

				Common1ButtonPopupParam  param = PopupManager.Instance.GetParam<Common1ButtonPopupParam>();
				param.Title = title;
				param.Text = text;
				param.ButtonImg = Common1ButtonPopupParam.eButtonImg.OK;
				param.CallbackBtn = delegate() {
					PopupManager.Instance.Hide();
					StartCoroutine(PresentListViewRefresh());
				};
				PopupManager.Instance.ShowReplace<Common1ButtonPopup>(param);
			}

			//コールバック呼ぶ
			if( Param.CallbackRecievePresent != null ) {
				Param.CallbackRecievePresent();
			}
		}));

		return 0;
	}

	/// <summary>
	/// Both handled codes replace the communication popup with an error dialog and return 2, and
	/// both refresh the present list when OK is pressed. PresentError shows the server's error
	/// message, while LimitOver shows a fixed master-data text. Any other code returns 0 without a
	/// dialog.
	/// </summary>
	private int OnGetPresentTakeFailuerResult ( Network.ApiReqBase apiReq ) {
		if( apiReq.ResultData.result_code == Network.Api.ApiResultCode.PresentError ) {
			Common1ButtonPopupParam param = PopupManager.Instance.GetParam<Common1ButtonPopupParam>();
			param.Title = SingletonBase<Data.MasterData>.Instance.GetMessagText(150);
			param.Text = SingletonBase<Data.MasterData>.Instance.GetErrorMessage(apiReq.ResultData);
			param.CallbackBtn = delegate	()
			{
				PopupManager.Instance.Hide();
				StartCoroutine(PresentListViewRefresh());
			};
			PopupManager.Instance.ShowReplace<Common1ButtonPopup>(param);

			//抜ける為2扱い
			return 2;
		}
		else if ( apiReq.ResultData.result_code == Network.Api.ApiResultCode.LimitOver ) {
			//アイテムが限度まで持てない場合
			Common1ButtonPopupParam param = PopupManager.Instance.GetParam<Common1ButtonPopupParam>();
			param.Title = SingletonBase<Data.MasterData>.Instance.GetMessagText(150);
			param.Text = SingletonBase<Data.MasterData>.Instance.GetMessagText(20113);
			param.CallbackBtn = delegate	()
			{
				PopupManager.Instance.Hide();
				StartCoroutine(PresentListViewRefresh());
			};
			PopupManager.Instance.ShowReplace<Common1ButtonPopup>(param);

			//抜ける為2扱い
			return 2;
		}

		return 0;

	}


	/// <summary>
	/// Copies the friend's info into a Ranker for the detail popup. high_score is set to 0, and the
	/// detail popup then replaces the communication popup.
	/// </summary>
	private int OnFriendGetInfoSuccessResult( Network.ApiReqBase apiReq ) {
		Network.ApiReqFriendGetInfo apiReqFriendGetInfo = apiReq as Network.ApiReqFriendGetInfo;
		//ユーザー詳細を出す
		UserInfoDetailPopupParam param = PopupManager.Instance.GetParam<UserInfoDetailPopupParam>();
		param.UserInfo = new Network.Api.DataModel.Ranker();
		param.UserInfo.name = apiReqFriendGetInfo.FriendUserInfo.name;
		param.UserInfo.level = apiReqFriendGetInfo.FriendUserInfo.level;
		param.UserInfo.display_id = apiReqFriendGetInfo.FriendUserInfo.display_id;
		param.UserInfo.high_score = 0;
		param.UserInfo.main_character_id = apiReqFriendGetInfo.FriendUserInfo.main_character.main_character_id;
		param.UserInfo.main_character_level = apiReqFriendGetInfo.FriendUserInfo.main_character.level;
		param.MainCharacterExp = apiReqFriendGetInfo.FriendUserInfo.main_character.exp;
		param.MainCharacterSkillLevel = apiReqFriendGetInfo.FriendUserInfo.main_character.skill_level;
		param.MainCharacterSkillExp = apiReqFriendGetInfo.FriendUserInfo.main_character.skill_exp;
		param.MainCharacterLuck = apiReqFriendGetInfo.FriendUserInfo.main_character.luck;
		param.UserInfo.support_character_id = apiReqFriendGetInfo.FriendUserInfo.support_character.support_character_id;
		param.SupportCharacterLevel = apiReqFriendGetInfo.FriendUserInfo.support_character.level;

		//装備を取得
		if( apiReqFriendGetInfo.FriendUserInfo.equipment != null ) {
			int idx = 0;
			if( idx < apiReqFriendGetInfo.FriendUserInfo.equipment.Length ) {
				param.UserInfo.first_equipment_id 		= apiReqFriendGetInfo.FriendUserInfo.equipment[idx].equipment_id;
				param.Accessory1Level = apiReqFriendGetInfo.FriendUserInfo.equipment[idx].level;
			}
			idx ++;
			if( idx < apiReqFriendGetInfo.FriendUserInfo.equipment.Length ) {
				param.UserInfo.second_equipment_id 		= apiReqFriendGetInfo.FriendUserInfo.equipment[idx].equipment_id;
				param.Accessory2Level = apiReqFriendGetInfo.FriendUserInfo.equipment[idx].level;
			}
			idx ++;
			if( idx < apiReqFriendGetInfo.FriendUserInfo.equipment.Length ) {
				param.UserInfo.third_equipment_id 		= apiReqFriendGetInfo.FriendUserInfo.equipment[idx].equipment_id;
				param.Accessory3Level = apiReqFriendGetInfo.FriendUserInfo.equipment[idx].level;
			}
		}

		param.Mode = UserInfoDetailPopup.eMode.Normal;
		PopupManager.Instance.ShowReplace<UserInfoDetailPopup>(param);

		return 0;
	}

	/// <summary>
	/// FriendDataNone shows the server's error message and refreshes the friend list on OK. Other
	/// codes return 0 with no dialog.
	/// </summary>
	private int OnFriendGetInfoFailureResult( Network.ApiReqBase apiReq ) {
		if( apiReq.ResultData.result_code == Network.Api.ApiResultCode.FriendDataNone ) {
			Common1ButtonPopupParam param = PopupManager.Instance.GetParam<Common1ButtonPopupParam>();
			param.Title = SingletonBase<Data.MasterData>.Instance.GetMessagText(150);
			param.Text = SingletonBase<Data.MasterData>.Instance.GetErrorMessage(apiReq.ResultData);
			param.CallbackBtn = delegate	()
			{
				PopupManager.Instance.Hide();
				StartCoroutine(FriendRequestListViewRefresh());
			};
			PopupManager.Instance.ShowReplace<Common1ButtonPopup>(param);

			//抜ける為2扱い
			return 2;
		}

		return 0;
	}

	/// <summary>
	/// The status update goes to every entry in the local Helper list whose display_id matches, so
	/// the cached data changes without another request.
	/// </summary>
	private int OnFriendApproveSuccessResult( Network.ApiReqBase apiReq ) {
		//ポップアップ
		FriendPopupParam param = PopupManager.Instance.GetParam<FriendPopupParam>();
		param.FriendData = BodyView.FriendListView.CurrentData;
		param.WindowType = FriendPopup.eWindowType.ApproveComplete;

		//フレンドのステータスを3にする
		List<Network.Api.DataModel.HelperFriend> list = SingletonBase<Data.UserData>.Instance.Helper.dataList;
		for( int idx = 0 ; idx < list.Count ; idx ++ ) {
			if( list[idx].display_id == BodyView.FriendListView.CurrentData.display_id ) {
				list[idx].status = (int)Network.Api.DataModel.HelperFriend.eStatus.Friend;
			}
		}

		param.CallbackOK = delegate() {
			PopupManager.Instance.Hide();
			StartCoroutine(FriendRequestListViewRefresh());
		};
		PopupManager.Instance.ShowReplace<FriendPopup>(param);

		return 0;
	}

	/// <summary>
	/// Each handled code shows its own dialog and returns 2. Every dialog's OK refreshes the friend
	/// request list. The own-limit dialog also has a second button, which forwards to
	/// Param.CallbackFriendList when one was supplied.
	/// </summary>
	private int OnFriendApproveFailureResult ( Network.ApiReqBase apiReq ) {
		if( apiReq.ResultData.result_code == Network.Api.ApiResultCode.FriendDataNone ) {
				Common1ButtonPopupParam param = PopupManager.Instance.GetParam<Common1ButtonPopupParam>();
				param.Title = SingletonBase<Data.MasterData>.Instance.GetMessagText(150);
				param.Text = SingletonBase<Data.MasterData>.Instance.GetErrorMessage(apiReq.ResultData);
				param.CallbackBtn = delegate	()
				{
				PopupManager.Instance.Hide();
				StartCoroutine(FriendRequestListViewRefresh());
				};
				PopupManager.Instance.ShowReplace<Common1ButtonPopup>(param);

			//抜ける為2扱い
			return 2;
		}
		else if ( apiReq.ResultData.result_code == Network.Api.ApiResultCode.MyFriendLimitOver ) {
			FriendSippaiPopupParam param = PopupManager.Instance.GetParam<FriendSippaiPopupParam>();
			param.CallbackOK = delegate() {
				PopupManager.Instance.Hide();
					StartCoroutine(FriendRequestListViewRefresh());
			};
			param.CallbackFriendList = delegate() {
				if (Param.CallbackFriendList != null)
				{
					Param.CallbackFriendList();
				}
			};
			PopupManager.Instance.ShowReplace<FriendSippaiPopup>(param);

			//抜ける為2扱い
			return 2;
		}
		else if ( apiReq.ResultData.result_code == Network.Api.ApiResultCode.OtherFriendLimitOver ) {
			Common1ButtonPopupParam param = PopupManager.Instance.GetParam<Common1ButtonPopupParam>();
			param.Title = SingletonBase<Data.MasterData>.Instance.GetMessagText(92);
			param.Text = SingletonBase<Data.MasterData>.Instance.GetMessagText(97);
			param.CallbackBtn = delegate() {
				PopupManager.Instance.Hide();
				StartCoroutine(FriendRequestListViewRefresh());
			};
			PopupManager.Instance.ShowReplace<Common1ButtonPopup>(param);

			//抜ける為2扱い
			return 2;
		}

		return 0;
	}

	/// <summary>
	/// Success shows no dialog. Hide closes the communication popup, and the list is then reloaded
	/// so the rejected request disappears.
	/// </summary>
	private int OnFriendRejectSuccessResult( Network.ApiReqBase apiReq ) {
		//拒否
		PopupManager.Instance.Hide();
		StartCoroutine(FriendRequestListViewRefresh());


		return 0;
	}

	/// <summary>
	/// Mirrors the FriendDataNone branch of the approve and info failure handlers; any other code
	/// returns 0.
	/// </summary>
	private int OnFriendRejectFailureResult ( Network.ApiReqBase apiReq ) {
		if( apiReq.ResultData.result_code == Network.Api.ApiResultCode.FriendDataNone ) {
				Common1ButtonPopupParam param = PopupManager.Instance.GetParam<Common1ButtonPopupParam>();
				param.Title = SingletonBase<Data.MasterData>.Instance.GetMessagText(150);
				param.Text = SingletonBase<Data.MasterData>.Instance.GetErrorMessage(apiReq.ResultData);
				param.CallbackBtn = delegate()
				{
					PopupManager.Instance.Hide();
					StartCoroutine(FriendRequestListViewRefresh());
				};
				PopupManager.Instance.ShowReplace<Common1ButtonPopup>(param);

			//抜ける為2扱い
			return 2;
		}

		return 0;
	}
}
