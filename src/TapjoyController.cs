/*
 * Wraps the Tapjoy SDK for four jobs: connection upkeep, placement loading, rewarded-video results
 * and analytics tracking. LateAwake arms a 5-second timer and calls Init, which subscribes the
 * SDK's static events once. Update then retries the connection every 5 seconds while disconnected,
 * and re-requests the MoviePlay placement every 5 seconds while its content is not ready.
 * Placements are cached by name in placementList; their names come from PlacementType and from
 * master-data entries. Video events set isMovieSuccess, and a placement dismissal turns that flag
 * into OnFinished or OnFailed.
 */
using UnityEngine;
using System.Collections.Generic;
using TapjoyUnity;
using Network.Api.DataModel;

public class TapjoyController : MovieBase<TapjoyController>
{
	public enum PlacementType
	{
		FirstBoot,
		ResultBack,
		ShopBack,
		MoviePlay,

		FirstBoot_iOSSubmit,
	}

	#region イベント計測
	public enum TrackType
	{
		AppVersion,				//アプリバージョン
		UserId,					//ユーザーID
		UserLevel,				//ユーザーLv
		UserFriendCount,		//フレンドの数
		TutorialProgress,		//チュートリアルの進捗度
		CastleCount,			//城の数
	}

	public enum EventTrackType
	{
		PointItem,				//所持ポイント
		SummonMaterial,			//召喚石素材
		EvolutionMatterial,		//進化獣素材
		StartParam,				//初期値
	}

	/// <summary>
	/// Holds the last value sent for each TrackType. Init seeds every key with 0, so a first Track
	/// call with value 0 counts as unchanged and sends nothing.
	/// </summary>
	private Dictionary<TrackType, long> beforeTrackDatas = new Dictionary<TrackType, long>();
	/// <summary>
	/// Keys combine the event type and the parameter name. For example, a parameter named x under
	/// PointItem is stored as PointItem_x.
	/// </summary>
	private Dictionary<string, long> beforeEventTrackDatas = new Dictionary<string, long>();
	#endregion
	#region 課金計測
	public enum PurcaseType
	{
		Exchange,			//交換
		Purchase,			//購入
	}
	#endregion
	#region コーホート分析
	/// <summary>
	/// Numbering starts at 1. Cohort maps Cohort_1 and Cohort_2 to cohort slots 1 and 2.
	/// </summary>
	public enum CohortType
	{
		Cohort_1 = 1,
		Cohort_2,
		Cohort_3,
		Cohort_4,
		Cohort_5,
	}
	#endregion

	/// <summary>
	/// Keys are the PlacementType names plus the placement strings from master data. Values are
	/// checked for null before use.
	/// </summary>
	public Dictionary<string, TJPlacement> placementList = new Dictionary<string, TJPlacement>();

	/// <summary>
	/// One countdown shared by the reconnect branch and the placement-refresh branch of Update.
	/// </summary>
	float timer = 0f;

	/// <summary>
	/// Written by the video start, error and complete events; read when a placement is dismissed.
	/// </summary>
	bool isMovieSuccess = false;

	public bool IsReady
	{
		get
		{
			// Reflects only the SDK connection, not whether any content has loaded.
			return Tapjoy.IsConnected;
		}
	}

	public bool IsMovieReady
	{
		get
		{
			// Looks up MoviePlay under its enum name, whereas ShowPlacement may swap in a
			// master-data placement name through getPlacementName.
			if(!placementList.ContainsKey(PlacementType.MoviePlay.ToString())) return false;
			TJPlacement movieTallyPlacement = placementList[PlacementType.MoviePlay.ToString()];
			if( movieTallyPlacement != null &&  movieTallyPlacement.IsContentReady() && movieTallyPlacement.IsContentAvailable()){
				return true;
			}
			return false;
		}
	}

	public TJPlacement placementHome;
	// Tapjoyへの接続が切れた場合は再度コネクト
	public void RetryConnect()
	{
		if (!IsReady)
		{
			Tapjoy.Connect();
		}
	}

	protected override void LateAwake()
	{
		base.LateAwake();

		timer = 5f;

		Init();
	}

	/// <summary>
	/// The early return means placements are only refreshed once connected. At 60 frames per
	/// second, the 5-second timer runs out after about 300 frames.
	/// </summary>
	void Update()
	{
		if(!IsReady)
		{
			timer -= Time.deltaTime;
			if ( timer <= 0f) 
			{
				RetryConnect();
				timer = 5f;
			}
			return ;
		}

		if(!IsMovieReady)
		{
			timer -= Time.deltaTime;
			if ( timer <= 0f) 
			{
				SetPlacement(PlacementType.MoviePlay);
				timer = 5f;
			}
		}
	}

	#region Tapjoy初期化
	bool isInitEnd = false;

	/// <summary>
	/// isInitEnd makes a second call do nothing. Without it, every handler would be added twice,
	/// and beforeTrackDatas.Add would throw on the duplicate keys.
	/// </summary>
	public void Init()
	{
		if(!isInitEnd)
		{
			Tapjoy.OnConnectSuccess  	+= HandleOnTapjoyConnectSuccess;
			Tapjoy.OnConnectFailure  	+= HandleTapjoyOnConnectFailure;

			Tapjoy.OnVideoStart			+= HandleOnVideoStart;
			Tapjoy.OnVideoError			+= HandleOnVideoError;
			Tapjoy.OnVideoComplete		+= HandleOnVideoComplete;

			Tapjoy.OnGetCurrencyBalanceResponse		+= HandleOnGetCurrencyBalanceResponse;
			Tapjoy.OnGetCurrencyBalanceResponseFailure	+= HandleOnGetCurrencyBalanceResponseFailure;
			Tapjoy.OnEarnedCurrency						+= HandleOnEarnedCurrency;

			TJPlacement.OnRequestSuccess += HandleOnPlacementRequestSuccess;
			TJPlacement.OnRequestFailure += HandleOnPlacementRequestFailure;
			TJPlacement.OnContentReady += HandleOnPlacementContentReady;
			TJPlacement.OnContentShow += HandleOnPlacementContentShow;
			TJPlacement.OnContentDismiss  += HandleOnPlacementContentDismiss;

			TJPlacement.OnPurchaseRequest 	+= HandleOnPurchaseRequest;
			TJPlacement.OnRewardRequest		+= HandleOnRewardRequest;


			foreach(TrackType i in System.Enum.GetValues(typeof(TrackType)))
			{
				beforeTrackDatas.Add(i,0);
			}

			isInitEnd = true;
		}
	}
	
	/// <summary>
	/// Unity does not call a method with this name by itself, so other code must call it. The
	/// events are static, so any handler left attached keeps firing after this component is gone.
	/// </summary>
	public void Destroy()
	{
		if(isInitEnd)
		{
			Tapjoy.OnConnectSuccess 	-= HandleOnTapjoyConnectSuccess;
			Tapjoy.OnConnectFailure 	-= HandleTapjoyOnConnectFailure;
			
			Tapjoy.OnVideoStart			-= HandleOnVideoStart;
			Tapjoy.OnVideoError			-= HandleOnVideoError;
			Tapjoy.OnVideoComplete		-= HandleOnVideoComplete;
			
			Tapjoy.OnGetCurrencyBalanceResponse		-= HandleOnGetCurrencyBalanceResponse;
			Tapjoy.OnGetCurrencyBalanceResponseFailure	-= HandleOnGetCurrencyBalanceResponseFailure;
			Tapjoy.OnEarnedCurrency						-= HandleOnEarnedCurrency;
			
			TJPlacement.OnContentDismiss -= HandleOnPlacementContentDismiss;
			TJPlacement.OnContentReady -= HandleOnPlacementContentReady;
			TJPlacement.OnContentShow -= HandleOnPlacementContentShow;
			TJPlacement.OnRequestFailure -= HandleOnPlacementRequestFailure;
			TJPlacement.OnRequestSuccess -= HandleOnPlacementRequestSuccess;


			TJPlacement.OnPurchaseRequest 	-= HandleOnPurchaseRequest;
			TJPlacement.OnRewardRequest		-= HandleOnRewardRequest;
		}
	}

	//接続成功
	private void HandleOnTapjoyConnectSuccess()
	{
		ShowMessage("HandleOnConnectSuccess");
		// After each successful connect, content is requested for every known placement.
		SetPlacement();
	}
	
	// 接続失敗
	private void HandleTapjoyOnConnectFailure()
	{
		ShowMessage("HandleOnConnectFailure");
	}
	
	//通貨プレイスメントセット
	public void SetPlacement()
	{
		// When disconnected, it only starts a reconnect; HandleOnTapjoyConnectSuccess calls this
		// method again once the connection succeeds.
		if(!IsReady)
		{
			RetryConnect();
			return;
		}

		foreach(var elem in System.Enum.GetValues(typeof(PlacementType)) )
		{
			string name = elem.ToString();
			Debug.Log("placement_default set : " + name);
			// ContainsKey keeps a name that appears in both loops to a single placement, although
			// RequestContent then runs for it once per loop.
			if(!placementList.ContainsKey(name))
			{
				placementList.Add(name, TJPlacement.CreatePlacement(name));
			}
			if( placementList[name] != null )
			{
				placementList[name].RequestContent();
			}
		}
		
		var data = Data.MasterData.Instance.PlacementListDatas;
		foreach (var elem in data)
		{
			string name = elem.Value.placement;
			Debug.Log("placement_list set : " + name);
			if(!placementList.ContainsKey(name))
			{
				placementList.Add(name, TJPlacement.CreatePlacement(name));
			}
			if( placementList[name] != null )
			{
				placementList[name].RequestContent();
			}
		}
	}

	//通貨プレイスメントセット
	public void SetPlacement(PlacementType type)
	{
		if(!IsReady)
		{
			RetryConnect();
			return;
		}

		string name = type.ToString();

		if(!placementList.ContainsKey(name))
		{
			placementList.Add(name, TJPlacement.CreatePlacement(name));
		}
		if( placementList[name] != null )
		{
			placementList[name].RequestContent();
		}
	}

	public bool ShowPlacement(PlacementType placementType)
	{
		// The name may be swapped for a master-data placement whose content is loaded.
		string placementStr = getPlacementName(placementType);
		// A name that was never added, as happens before SetPlacement has run, yields null.
		TJPlacement placement;
		// TryGetValue returns null rather than throwing when the name is missing.
		placementList.TryGetValue(placementStr, out placement);
		Debug.Log("placement Check : " + placementStr + " : " + placement);
		if (placement != null)
		{
			Debug.Log("placement IsReady : " + placement.IsContentReady() + " : " + placement.IsContentAvailable());
			if (placement.IsContentReady() && placement.IsContentAvailable())
			{
				Debug.Log("placement ShowContent");
				placement.ShowContent();
				return true;
			}
			else
			{
				return false;
			}
		}
		else
		{
			return false;
		}
	}

	/// <summary>
	/// Only the first master entry whose ShowTiming equals the enum name is considered, because the
	/// loop breaks there. For MoviePlay, that entry's placement name is returned if its content is
	/// ready and available; otherwise the result is "MoviePlay" itself.
	/// </summary>
	string getPlacementName(PlacementType placementType)
	{
		string name = placementType.ToString();

		var data = Data.MasterData.Instance.PlacementListDatas;
		foreach (var elem in data)
		{
			var showData = elem.Value;

			if (showData.ShowTiming != name) continue;
			Debug.Log("Change Placement : " + showData.placement);
			TJPlacement placement;
			placementList.TryGetValue(showData.placement, out placement);
			if(placement != null){
				if(placement.IsContentReady() && placement.IsContentAvailable())
				{
					name = showData.placement;
				}
			}
			break;
		}

		return name;
	}

	//ユーザーの持っているアイテムを取得して渡す
	Dictionary<int, int> setUserItemList()
	{
		Dictionary<int, int> itemList = new Dictionary<int, int>();

		//ユーザーが所持しているアイテム取得
		var userItemList = Data.UserData.Instance.UserParam.item;
		foreach(Item x in userItemList)
		{
			itemList.Add(x.item_id, x.quantity);
		}

		//クライアント所持アイテム
		var userCheatItemData = Data.UserData.Instance.CheatItem.GetList();
		foreach(var x in userCheatItemData)
		{
			itemList.Add(x.Key, x.Value);
		}

		//召喚素材
		var userSummonData = Data.UserData.Instance.SummonMaterial.GetList();
		foreach(var x in userSummonData)
		{
			itemList.Add(x.Key, x.Value);
		}

		//進化素材
		var userEvolutionData = Data.UserData.Instance.EvolutionMaterial.GetList();
		foreach(var x in userEvolutionData)
		{
			itemList.Add(x.Key, x.Value);
		}

		return itemList;
	}

	//課金計測(サーバーから取ってくる値を送る)
	public void TrackPurchase(string itemName, string currencyName, double itemPrice, string campaignId = null)
	{
		// When disconnected this returns without sending or retrying, unlike the other tracking
		// methods.
		if(IsReady)
		{
			Tapjoy.TrackPurchase(itemName, "JPY", itemPrice, campaignId);
		}
	}

	public class EventParam{
		public string Name = string.Empty;
		public long Value;

		public EventParam(string name, long value)
		{
			Name = name;
			Value = value;
		}
	}

	#endregion

	#region イベント計測

	//ユーザー指標イベント
	public void Track(TrackType type, long value)
	{
		Debug.Log("Track : " + type + " : " + value);
		if(!IsReady)
		{
			RetryConnect();
			return;
		}

		// Skips values equal to the last one sent. For AppVersion and UserId the value only drives
		// this check; the data sent comes from elsewhere.
		if(beforeTrackDatas[type] == value) return;

		switch(type)
		{
			case TrackType.AppVersion:
				Tapjoy.SetAppDataVersion("a.1.1.0");
				break;
			case TrackType.UserId:
				Tapjoy.SetUserID(SingletonMonoBehaviour<Network.Api.ApiRequestManager>.Instance.UserID);
				break;
			case TrackType.UserLevel:
				Tapjoy.SetUserLevel((int)value);
				break;
			case TrackType.UserFriendCount:
				Tapjoy.SetUserFriendCount((int)value);
				break;
			case TrackType.TutorialProgress:
			case TrackType.CastleCount:
				Tapjoy.TrackEvent(type.ToString(), value);
				break;
		}

		// Updated only after a send attempt, so a skipped call while disconnected leaves the old
		// value in place.
		beforeTrackDatas[type] = value;
	}

	//イベント計測
	public void EventTrack(EventTrackType type, List<EventParam> paramList)
	{
		Debug.Log("EventTrack : " + type + " : " + paramList);
		// Unlike Track, this does not return when disconnected: it still records the values and
		// calls TrackEvent.
		if(!IsReady)
		{
			RetryConnect();
		}
		if(paramList == null) return;


		//前回と同じ値ならパラメータから除外する
		for ( int i=paramList.Count-1; i>=0; --i ) {
			var param = paramList[i];
			var key = type.ToString() + "_" + param.Name;
			if ( beforeEventTrackDatas.ContainsKey(key) )
			{
				if (beforeEventTrackDatas[key] == param.Value) {
					// EventParam does not override Equals, so Remove matches this exact object.
					paramList.Remove(param);
					continue;
				}

				//変更があった場合のみ値を更新
				beforeEventTrackDatas[key] = param.Value;
			}
			else {
				//登録
				beforeEventTrackDatas.Add(key, param.Value);
			}
		}

		switch(type)
		{
			case EventTrackType.PointItem:
			case EventTrackType.SummonMaterial:
			case EventTrackType.EvolutionMatterial:
			case EventTrackType.StartParam:
				foreach(var value in paramList)
				{
					Tapjoy.TrackEvent(type.ToString(), value.Name, value.Value);
					Debug.Log("EventTrack : " + value.Name + " : " + value.Value);
				}
				break;
		}
	}

	//課金計測 
	public void Purcase(PurcaseType type, PurchaseItem purchaseData)
	{
		Debug.Log("Purcase : " + type + " : " + purchaseData);
		if(!IsReady)
		{
			RetryConnect();
			return;
		}
		
		//有料課金以外ははじく
		int purchaseItemId = purchaseData.purchase_item_id;
		var itemData = SingletonBase<Data.MasterData>.Instance.GetPurchaseItemData(purchaseItemId);
		var paymentType = itemData.PaymentType;
		// Items paid any other way stop here; both PurcaseType values send the same purchase data.
		if(paymentType != Data.MasterDefine.PaymentType.monetary)	return;

		var itemName = itemData.name;
		var paymentTypeStr = paymentType.ToString();
		var itemPrice = itemData.price;

		switch(type)
		{
			case PurcaseType.Exchange:
			case PurcaseType.Purchase:
				TrackPurchase(itemName, paymentTypeStr, itemPrice, null); break;
		}
	}
	#endregion

	#region コーホート分析

	//完全無料→無課金化→課金プレイヤー化　みたいなグループ分け
	public void Cohort(CohortType type, string value)
	{
		Debug.Log("Cohort : " + type + " : " + value);
		if(!IsReady)
		{
			RetryConnect();
			return;
		}
		
		// Cohort_3 to Cohort_5 match no case, so nothing is sent for them.
		switch(type)
		{
			case CohortType.Cohort_1:
				Tapjoy.SetUserCohortVariable(1, value);
				break;
			case CohortType.Cohort_2:
				Tapjoy.SetUserCohortVariable(2, value);
				break;

		}
	}

	#endregion

	#region コールバック
	
	// AndroidではAndroidマーケットからレスポンスがあった際に呼ばれるメソッドです。
	// GetCurrencyBalanceの呼び出しに成功した時に呼び出されます。
	private void HandleOnGetCurrencyBalanceResponse(string currencyName, int amount)
	{
		ShowMessage("Currency Balance: " + currencyName + " " + amount);
	}
	
	// AndroidではAndroidマーケットからレスポンスがない場合などに呼ばれるメソッドです。
	// GetCurrencyBalanceの呼び出しに失敗した時に呼び出されます。
	private void HandleOnGetCurrencyBalanceResponseFailure(string error)
	{
		ShowMessage("HandleOnGetCurrencyBalanceError");
	}
	
	// 正常に通貨を受け取ったときに呼び出されます。
	private void HandleOnEarnedCurrency(string currencyName, int amount)
	{
		ShowMessage("Earned: " + currencyName + " " + amount);
	}
	
	// コンテンツを閉じた後に呼び出されます。
	private void HandleOnViewDidClose(int type)
	{
		ShowMessage("HandleOnViewDidClose: " + type);
		SoundManager.Instance.CurrentBgmFadeIn();
	}
	
	// コンテンツを閉じる直前に呼び出されます。
	private void HandleOnViewWillClose(int type)
	{
		ShowMessage("HandleOnViewWillClose: " + type);
	}
	
	// コンテンツを開いた後に呼び出されます。
	private void HandleOnViewDidOpen(int type)
	{
		ShowMessage("HandleOnViewDidOpen: " + type);
		SoundManager.Instance.CurrentBgmFadeOut();
	}
	
	// コンテンツを開く直前に呼び出されます。
	private void HandleOnViewWillOpen(int type)
	{
		ShowMessage("HandleOnViewWillOpen: " + type);
	}

	// ビデオが再生が完了した際に呼び出されます。
	// コンテンツを閉じる前に呼び出されます。
	private void HandleOnVideoComplete()
    {
		ShowMessage("HandleOnVideoComplete");
		// HandleOnVideoStart clears the flag, so a video counts as a success only if completion
		// follows its start.
		isMovieSuccess = true;
    }

	//ビデオ再生失敗
	private void HandleOnVideoError(string error)
    {
		ShowMessage("HandleOnVideoError");
		isMovieSuccess = false;
    }

	// ビデオの再生が開始した際に呼び出されます。
	private void HandleOnVideoStart()
    {
		ShowMessage("HandleOnVideoStart");
		// Resetting here makes an interrupted video report failure on dismissal.
		isMovieSuccess = false;
    }

	#region プレイスメント
	void  HandleOnPlacementRequestSuccess (TJPlacement placement)
	{
		ShowMessage("HandleOnPlacementRequestSuccess({0}), isAvailable={1}, isReady={2}", placement.GetName(), placement.IsContentAvailable(), placement.IsContentReady());
	}

	void  HandleOnPlacementRequestFailure (TJPlacement placement, string error)
	{
		ShowMessage("HandleOnPlacementRequestFailure({0}, {1})", placement.GetName(), error);
	}

	
	void HandleOnPlacementContentReady (TJPlacement placement)
	{
		ShowMessage("HandleOnPlacementContentReady({0})", placement.GetName());
	}
	
	void  HandleOnPlacementContentShow (TJPlacement placement)
	{
		ShowMessage("HandleOnPlacementContentShow({0})", placement.GetName());
	}
	
	/// <summary>
	/// The dismiss event is static and fires for every placement. MovieManager ignores the
	/// resulting hook unless it is Playing.
	/// </summary>
	void  HandleOnPlacementContentDismiss (TJPlacement placement)
	{
		ShowMessage("HandleOnPlacementContentDismiss({0})", placement.GetName());
		if(isMovieSuccess) OnFinished();
		else OnFailed();
	}
    
    void HandleOnPurchaseRequest (TJPlacement placement, TJActionRequest actionRequest, string productId)
    {
		// productId is split on underscores. The first segment selects the action and the second
		// is its argument; an id with fewer than two segments is ignored.
		var type = productId.Split('_');

		if(type.Length < 2)
		{
			return;
		}

		var callBackName = type[0];

		switch(callBackName)
		{
			case "シーン変更":
				sceneChange(type);
				break;
			case "アイテム付与":
				SingletonMonoBehaviour<Network.Api.ApiRequestManager>.Instance.RequestPresent (
					Network.Api.PresentProtocol.give, 
					resultCallBack,
					0,
					0,
			 		int.Parse(type[1])
				);
				break;

			case "レビュー":
				// Opens the store page, then requests the same present as the item-grant case.
				Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.game&hl=ja");
				SingletonMonoBehaviour<Network.Api.ApiRequestManager>.Instance.RequestPresent (
					Network.Api.PresentProtocol.give, 
					resultCallBack,
					0,
					0,
			 		int.Parse(type[1])
				);
				break;
		}
    }

	void resultCallBack(Network.Api.ApiRequestResult ret)
	{
	}

	void sceneChange(string[] ids)
	{
		// GameObject.Find returns null when no object has that name, and calling GetComponent on
		// null throws. The menu panel therefore has to exist when this runs.
		MenuController controller = GameObject.Find("MenuPanel(Clone)").GetComponent<MenuController>();

		switch(ids[1])
		{
			case "title":
				controller.OnMenuTap(Controller.GAME_FLG.TITLE);
				break;
			case "main":
				controller.OnMenuTap(Controller.GAME_FLG.GAMEMAIN);
				break;
			case "summon":
				// The summon and shop cases read ids[2], so they need a third segment.
				controller.ParamsStr = ids[2];
				controller.OnTapSummon();
				break;
			case "shop":
				controller.ParamsStr = ids[2];
				controller.OnTapShop();
				break;
			case "info":
			case "event":
				// With a third segment, it opens a mission popup for that id; otherwise it opens
				// the list menu with ids[1] as its parameter.
				if(ids.Length > 2)
				{
					var popupDate = PopupManager.Instance.GetParam<WebViewPopupParam>();
					popupDate.Type = WebViewPopupParam.AccessType.EventMission;
					popupDate.ID = int.Parse(ids[2]);

					Data.MissionData missionData = SingletonBase<Data.MasterData>.Instance.MissionDatas[popupDate.ID];
					popupDate.Title = missionData.name;
					// Converts the mission's start time from Unix time and formats it for display.
					popupDate.Date = Network.Utils.UnixTime2DateTime(missionData.EffectivePeriodFrom, true).ToString("yyyy/MM/dd HH:mm");

					PopupManager.Instance.Show<WebViewPopup>(popupDate, false);
				}
				else
				{
					controller.ParamsStr = ids[1];
					controller.OnTapListMenu();
				}
				
				break;
			case "boss":
				if(ids.Length > 2)
				{
					controller.ParamsStr = ids[2];
					controller.OnTapBoss();
				}
				else
				{
					controller.ParamsStr = ids[1];
					controller.OnTapListMenu();
				}
				break;
			default:
				controller.ParamsStr = ids[1];
				controller.OnTapListMenu();
				break;
		}
	}

	private void HandleOnRewardRequest (TJPlacement placement, TJActionRequest actionRequest, string itemId, int quantity)
	{
		ShowMessage("OnRewardRequest {0} {1} {2} {3}", placement.GetName(), actionRequest.requestID, itemId, quantity);
		// This only logs and acknowledges the request; no item is granted here.
		actionRequest.Completed();

	}

	#endregion

	public void ShowMessage(string format, params object[] args)
	{
		// The arguments fill the {0}-style placeholders; calls with no arguments pass the text
		// through unchanged.
		string msg = string.Format(format, args);
		Debug.Log(msg);
	}

	#endregion
}
