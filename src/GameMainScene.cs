/*
 * Drives the main hub screen. On start it fits the character camera to the screen, plays music and
 * wires up the body component. It then replays any action requested when returning from a menu
 * scene, may show a Tapjoy placement, and starts the tutorial. Scene buttons call the public
 * OnTouch handlers; most of them return early while controller.is_lock is set, and each builds its
 * popup by filling a typed param from PopupManager.GetParam and passing it to Show. The attack,
 * event boss and castle-move flows write the chosen stage, grade, helper and cheat items into the
 * shared RunGameLoad data, save GameMain as the return scene and then request the RunGameLoad
 * scene. The callbacks take and release controller.is_lock around each popup chain.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Network.Api.DataModel;
using Kayac.Lobi.SDK;
using Data;
using Icon;
using Network;
using Stamina;
using System;

/// <summary>
/// ゲームメインシーン
/// </summary>
public class GameMainScene : SceneBase
{
	#region enum

	/// <summary>
	/// 編成・実行モードフラグ
	/// </summary>
	private enum eDisplay {
		Illegal = -1,
		GameMain = 0,	///< 実行モード
		Prepare,		///< 編成モード
	}

	#endregion

	/// <summary>
	/// 初回表示時の着せ替えするテクスチャの数
	/// </summary>
	private const int TweenNum = 2;
	/// <summary>
	/// 初回表示時の着せ替えするテクスチャのカウント
	/// </summary>
	private int m_tweenCount = 0;

	#region Field

	/// <summary>
	/// 画面上部の機能ボタンや経験値などのキャラ情報表示があるアレ
	/// </summary>
	[SerializeField]
	private CommonHeader m_header = null;

	/// <summary>
	/// コンテンツノード
	/// </summary>
	[SerializeField]
	private GameObject m_body = null;

	/// <summary>
	/// モデル表示用カメラのノード
	/// </summary>
	[SerializeField]
	private GameObject m_modelNode = null;

	/// <summary>
	/// ボディのGameMainクラス
	/// </summary>
	private BodyGameMain m_gameMain = null;
	/// <summary>
	/// ゲームを動かし始めたか
	/// </summary>
	private bool m_isRunGame = false;

	/// <summary>
	/// 奪われたお城の情報
	/// </summary>
	private List<Territory> m_lostTerritoryList;

	/// <summary>
	/// コルーチンのキュー
	/// </summary>
	private Queue<Func<IEnumerator>> coroutineFuncQueue;

	/// <summary>
	/// Ranking master id that OnRanking looks up to get the period and territory of the weekly
	/// ranking.
	/// </summary>
	private int m_rankingId = 0;

	/// <summary>
	/// Goal territory id used by the castle-move stage search; OnTouchGotoRunGame and
	/// SetRunGameData both set it to 2 before searching.
	/// </summary>
	private int m_lasTerritoryId = 0;

	/// <summary>
	/// モデル表示用カメラの基本の幅
	/// </summary>
	private float DefaultModelCameraWidth = 1.1f;

	/// <summary>
	/// モデル表示用カメラの基本の高さ
	/// </summary>
	private float DefaultModelCameraHeight = 0.9f;

	#endregion


	#region MonoBehaviour component


	/// <summary>
	/// ボディ要素を取得する
	/// </summary>
	/// <value>The get body.</value>
	public BodyGameMain GetBody
	{
		// Unity's overloaded bool test also treats a destroyed object as missing, so a missing or
		// destroyed body node returns null instead of attempting the component lookup. Otherwise
		// it returns the BodyGameMain on the body node itself, whereas Start searches its
		// children.
		get {
			// nullだとコンポーネントの取得に失敗するからそこだけ確認しておく
			if(!m_body) {
				return null;
			}
			
			return m_body.GetComponent<BodyGameMain>();
		}
	}


	#endregion


	#region Framework function

	/// <summary>
	/// このクラスのインスタンスがロードされた時に一度だけ呼出されます。
	/// 同じスクリプト内のライフサイクル関数の中で一番初めに呼び出されます
	/// </summary>
	protected override void Awake()
	{
		base.Awake();
		
		// Only logs the missing reference; Awake carries on with the camera setup.
		if(m_header == null) {
			Debug.LogError("There is not a necessary object.");
		}	

		/**
		 * モデル表示用カメラのビューポートにキャラが表示されるようにnguiのBG縦幅にあわせる
		 * カメラを更に小さくして歪まなくすることにした。
		 * */
		Camera modelCam = m_modelNode.GetComponent<Camera>();
		// Keeps the character viewport undistorted by shrinking one axis of the camera rect and
		// centring it. The bottom edge always starts 0.07 of the screen up, and the base size is
		// scaled by DefaultModelCameraWidth and DefaultModelCameraHeight.
		if(modelCam){
			// baseRate is the reference height-to-width ratio, about 1.779; modelRate is the
			// device's own height-to-width ratio.
			float baseRate = 1281f/720f;
			float modelRate = (float)Screen.height/(float)Screen.width;
			float newWidth;
			// Screen is less tall than the reference, so the width shrinks. For a 1536x2048
			// screen, modelRate is 1.333, newWidth is 0.75, x is 0.125, width is 0.825 and height
			// is 0.9.
			if(baseRate > modelRate){
				newWidth = modelRate/baseRate;
				modelCam.rect = new Rect((1f-newWidth)*0.5f, 0.07f, newWidth*DefaultModelCameraWidth, DefaultModelCameraHeight);
			}else{
				// Screen is taller than the reference, so the height shrinks. For 1125x2436,
				// modelRate is about 2.165 and newWidth is about 0.822. That gives y ≈ 0.07 +
				// 0.089 = 0.159, width 1.1 and height ≈ 0.74.
				newWidth = baseRate/modelRate;
				modelCam.rect = new Rect(0,0.07f+(1f-newWidth)*0.5f, DefaultModelCameraWidth, newWidth*DefaultModelCameraHeight);
			}
		}

		/* フェードは一番上に表示させる */
		Fader.instance.SetFaderLayer("Popup");
	}

	/// <summary>
	/// 最初のフレーム更新の前に呼出されます
	/// </summary>
	protected override void Start()
	{
		base.Start();

		// Marks the global controller as being in the main scene; endScene switches it to RUNGAME
		// only when a run was started from here.
		controller.game_flg = Controller.GAME_FLG.GAMEMAIN;

		// BGM再生
		SingletonMonoBehaviour<SoundManager>.Instance.PlayBGM(1, 0f, 0f, 1f);

		// Every later handler uses this cached reference, so Start must run before any button
		// handler touches m_gameMain.
		m_gameMain = m_body.GetComponentInChildren<BodyGameMain>();
		m_gameMain.CheckModePosition (true);
		m_gameMain.gameObject.SetActive (true);	// アクティブに切り替えて見えるようにしておく。

		// 親シーンの設定
		m_gameMain.ParentScene = this;

		// メニュー画面から戻る系があれば処理
		GameMainSaveInfo info =
			SingletonMonoBehaviour<MenuSceneInfo>.Instance.GetRequestSceneInfo<GameMainSaveInfo>();
		// The request is read first and then all saved scene entries are cleared, so the requested
		// action is replayed only on this one arrival.
		SingletonMonoBehaviour<MenuSceneInfo>.Instance.ClearAllSaveScene();

		// コルーチンキュー初期化
		coroutineFuncQueue = new Queue<Func<IEnumerator>>();
		if(coroutineFuncQueue.Count > 0){
			StartCoroutine(popupShow());
		}

		// メニュー画面からの遷移時処理
		if(info != null){
			// menuMoveEvent waits for the tutorial lock to clear before replaying the requested
			// button action.
			StartCoroutine(menuMoveEvent(info));
		}

		// タップジョイ関連の処理 //
		tapjoyProc();

		// canShowTapjoyPlacement is checked first, so selectTapjoyPlacementType, which throws when
		// neither flag is set, always finds one. The flags are cleared afterwards so the placement
		// appears once per arrival.
		if (canShowTapjoyPlacement()) {
			// タップジョイのプレースメント(広告?)を表示
			TapjoyController.PlacementType placement = selectTapjoyPlacementType();
			SingletonMonoBehaviour<TapjoyController>.Instance.ShowPlacement(placement);
			// 表示要件を消す
			controller.AdvertiseData.Tapjoy.DisableAllViaFlags();
		}


		// GUIDツイート処理
		GuidTweetManager gt = this.gameObject.GetComponent<GuidTweetManager>();
		// A tweet link routes through linkToMenu, which maps the link text onto menu actions.
		gt.ChangeSceneRequest += linkToMenu; 
		gt.Show ();


		// The achievement list is created only when it is empty, then refreshed every time the
		// scene starts.
		if( SingletonBase<UserData>.Instance.AchievementData.AchievementDataList.Count == 0 ){
			SingletonBase<UserData>.Instance.AchievementData.CreateAchievementData();
		}
		// 実績の更新、失敗してもよさげ
		SingletonBase<UserData>.Instance.AchievementData.UpdateAchievementData();
		
		
		// このシーンを通過していない人の強制チュートリアル開始
		var Tutorial_Mgr = TutorialManager.getInstance();
		// While the tutorial popup is up, the lock blocks every guarded button; the popup's close
		// callback releases it.
		if (Tutorial_Mgr != null)
		{
			this.controller.is_lock = true;
			Tutorial_Mgr.ShowTutorialPopUp( NKBDefine.TutorialPageNo.GAME_MAIN, () =>
			{
				this.controller.is_lock = false;
			}, false);
		}
	}

	/// <summary>
	/// メニューからの遷移処理対応
	/// </summary>
	/// <returns>The event.</returns>
	/// <param name="info">Info.</param>
	private IEnumerator menuMoveEvent(GameMainSaveInfo info)
	{
		// Polling each frame until unlock matters because each OnTouch handler returns immediately
		// while the lock is held, which would drop the replayed action.
		while (controller.is_lock) {
			yield return null;
		}

		// Modes without a case, such as Main, which this scene saves for itself when leaving, do
		// nothing here.
		switch(info.Mode)
		{
			case GameMainSaveInfo.eMode.Move:
				OnTouchGotoRunGame();
				break;
			case GameMainSaveInfo.eMode.Attack:
				OnTouchAttack();
				break;
			case GameMainSaveInfo.eMode.Box:
				OnTouchInBox();
				break;
			case GameMainSaveInfo.eMode.Mission:
				OnTouchMission();
				break;
		}
	}

	private bool canShowTapjoyPlacement()
	{
		// Returns true when the player arrived from the title or the result scene; these are the
		// same two flags selectTapjoyPlacementType tests.
		TapjoyAdvertiseData data = (Controller.getInstance().AdvertiseData.Tapjoy);

		// タイトルから来るフラグがあるか
		if (data.isViaTitleScene) {
			return true;
		}
		
		// 戻る時に来るフラグがあるか
		if (data.isViaResultScene) {
			return true;
		}

		return false;
	}

	private TapjoyController.PlacementType selectTapjoyPlacementType()
	{
		TapjoyAdvertiseData data = (Controller.getInstance().AdvertiseData.Tapjoy);

		// The result-scene flag wins when both flags are set. Under the title flag alone,
		// iOSSubmitting picks a separate first-boot placement.
		if (data.isViaResultScene) {
			return TapjoyController.PlacementType.ResultBack;
		}
		
		if (data.isViaTitleScene) {
			if (Controller.getInstance().iOSSubmitting)
				return TapjoyController.PlacementType.FirstBoot_iOSSubmit;
			else
				return TapjoyController.PlacementType.FirstBoot;
		}
		
		// Reached only when neither flag is set, which Start rules out by calling
		// canShowTapjoyPlacement first.
		throw new System.InvalidOperationException();
	}

	private IEnumerator popupShow()
	{
		while (true) {
			if (coroutineFuncQueue.Count > 0) {
				// Each queued delegate is started by its method name, so it must be a
				// parameterless IEnumerator method of this component, such as OnRanking. The loop
				// waits for each one to finish before dequeuing the next and hides all popups once
				// the queue is empty.
				yield return StartCoroutine(coroutineFuncQueue.Dequeue().Method.Name);
			} else {
				PopupManager.Instance.HideAll();
				yield break;
			}
		}
	}

	/// <summary>
	/// 開始時に城を取得したら配置される
	/// </summary>
	private IEnumerator OnEventConquestSuccess()
	{
		yield return null;

		// Shows the acquired-rank popup for UserData.CheckTerritory, then clears that field so the
		// same conquest is not announced again. The close button releases the lock.
		RankGetPopupParam param = PopupManager.Instance.GetParam<RankGetPopupParam>();
		param.territory = SingletonBase<UserData>.Instance.CheckTerritory;
		param.CallbackLordBtn = OnTouchCastle;
		param.CallbackCloseBtn = () => {
			controller.is_lock = false;
		};
		PopupManager.Instance.Show<RankGetPopup>(param, true);
		SingletonBase<UserData>.Instance.CheckTerritory = null;

		// WaitForSeconds(0) resumes on a later frame, so this polls until the modal closes, and a
		// queue runner moves on only after that.
		while (PopupManager.Instance.IsShowing()) {
			yield return new WaitForSeconds(0.0f);	// ポップアップ、モーダル待ち
		}

		yield return null;
	}

	/// <summary>
	/// 失った城を探す
	/// </summary>
	/// <returns>The lost territory.</returns>
	private List<Territory> FindLostTerritory ()
	{
		// Collects territories whose status is 2. The revenge callback in OnTerritoryLost sets a
		// territory's status to 1, which keeps it out of the next search. Returns an empty list
		// when nothing matches.
		List<Territory> changeList = new List<Territory> ();
		UserData userData = SingletonBase<UserData>.Instance;

		foreach( Territory pair in userData.Territory.DataList ) {
			if( pair.status == 2 ) {
				changeList.Add (pair);
			}
		}
		return changeList;
	}

	/// <summary>
	/// 開始時に城を奪われたときに配置される
	/// </summary>
	private IEnumerator OnTerritoryLost()
	{
		yield return null;

		// Shows one RankLostPopup per entry in m_lostTerritoryList and waits for each to close
		// before showing the next, so they appear one at a time.
		foreach( Territory territory in m_lostTerritoryList ) {
			PopupManager popupMgr = PopupManager.Instance;
			
			// 今見ている領域
			TerritoriesData baseData = SingletonBase<MasterData>.Instance.GetTerritoriesData(territory.territory_id);
			// Builds a level-1 Skill from the territory's master skill_id only to read its name
			// for the effect text.
			Network.Api.DataModel.Skill skillData = new Network.Api.DataModel.Skill( baseData.skill_id, 1);
			
			RankLostPopupParam param = popupMgr.GetParam<RankLostPopupParam>();
			// ランキングマップID
			param.AreaID = territory.BaseData.area_id;
			// 城ID
			param.CastleID = territory.territory_id;
			// ランキングテキスト
			param.NextRankText = DataUtil.GetTerritoryRankingString(territory);
			// スコアテキスト
			param.AcquiredScoreText = DataUtil.GetTerritoryHeighScoreString(territory);
			// 残スコアテキスト
			param.RestScoreText = DataUtil.GetTerritoryTargetScoreString(territory);
			// 効果テキスト
			param.Effect = skillData.SkillData.name;

			if( territory.main_character != null ) {
				param.NekoID = territory.main_character.main_character_id;
			} else {
				// int.MinValue marks that the territory has no main character.
				param.NekoID = int.MinValue;
			}

			//閉じるコールバック
			void closeCallback()
			{
				popupMgr.Hide();
			}
			param.CallbackCloseBtn = closeCallback;

			// 復讐コールバック
			void revangeCallback()
			{
				// The local functions capture this iteration's territory, so each popup's revenge
				// button updates its own territory.
				bool Predicate( Territory pred )
				{
					return pred.territory_id == territory.territory_id;
				}
				// Sets status to 1 on the matching entry in UserData's territory list;
				// FindLostTerritory tests that same field against 2.
				Territory t = SingletonBase<UserData>.Instance.Territory.DataList.Find( Predicate );
				t.status = 1;

				popupMgr.Hide();
			}
			param.CallbackRevengeBtn = revangeCallback;
			
			// 表示
			popupMgr.Show<RankLostPopup>(param, false);

			while (popupMgr.IsShowing()) {
				yield return new WaitForSeconds(0.0f);	// ポップアップ、モーダル待ち
			}
		}

		yield return null;
	}
	
	/// <summary>
	/// 開始時にデイリーミッション完了時に起動
	/// </summary>
	private IEnumerator OnDairyMission()
	{
		yield return null;

		// Shows the newest daily mission if there is one; with none, no popup is added.
		setMissionPopup(onTouchOkMissionPopup);
		
		while (PopupManager.Instance.IsShowing()) {
			yield return new WaitForSeconds(0.0f);	// ポップアップ、モーダル待ち
		}
		
		yield return null;
	}
	
	/// <summary>
	/// 開始時にイベントミッション完了したときに配置される
	/// </summary>
	private IEnumerator OnEventMission()
	{
		yield return null;

		// Shows the newest event mission if there is one; with none, no popup is added.
		setEventPopup(onTouchOkMissionPopup);
		
		while (PopupManager.Instance.IsShowing()) {
			yield return new WaitForSeconds(0.0f);	// ポップアップ、モーダル待ち
		}
		
		yield return null;
	}

	/// <summary>
	/// クリア報酬を受け取る
	/// </summary>
	private IEnumerator OnClearMission()
	{
		yield return null;

		// Hands the clear-mission list to MissionPopupExecuter and waits for its popups to close,
		// then reinitializes the list.
		MissionPopupExecuter MissionChecker = new MissionPopupExecuter(controller.GameData.GameMainLoad.ClearMissionList, controller);
		MissionChecker.ShowPopup();

		while (PopupManager.Instance.IsShowing()) {
			yield return new WaitForSeconds(0.0f);	// ポップアップ、モーダル待ち
		}

		controller.GameData.GameMainLoad.InitializeClearMissionList();

		yield return null;
	}
	
	/// <summary>
	/// 週間ランキングのポップアップ
	/// </summary>
	private IEnumerator OnRanking()
	{
		yield return null;
		
		// ランキング状態の取得
		RankingDatesData rankDate = SingletonBase<MasterData>.Instance.GetRankingDatesData(m_rankingId);
		// 終了時間との差
		TimeSpan span = SystemUtils.GetTimeDifference( Utils.UnixTime2DateTime(rankDate.EffectivePeriodTo), Controller.getInstance().CurrentTime);
		// 終了まで一時間を切っている場合は次の週間ランキング開催の表示なし
		if( span.Days < 1 && span.Hours < 1 ) {
			// Both the day part and the hour part must be below one, meaning under an hour is left
			// or the end has passed. With 1 day and 0 hours left, Days is 1 and the popup still
			// shows.
			yield break;
		}

		// Messages 334 and 333 supply the comment and grade texts; the period and territory come
		// from the ranking row for m_rankingId.
		RankStartPopupParam param = PopupManager.Instance.GetParam<RankStartPopupParam>();
		param.OkBtnCallback = () => {
			PopupManager.Instance.Hide();
		};
		param.CommentText = SingletonBase<MasterData>.Instance.GetMessagText(334);
		param.GradeText = SingletonBase<MasterData>.Instance.GetMessagText(333);
		param.EffectivePeriodFrom = rankDate.effective_period_from;
		param.EffectivePeriodTo = rankDate.effective_period_to;
		param.TerritoryId = rankDate.territory_id;
		param.GradeId = SingletonBase<UserData>.Instance.GradeId;
		// Without ranking results, the previous grade falls back to the current GradeId, so both
		// grade fields match.
		if( SingletonBase<UserData>.Instance.RankingResultData != null ) {
			param.PreviousGradeId = SingletonBase<UserData>.Instance.RankingResultData.previous_user_grade_id;
		} else {
			param.PreviousGradeId = SingletonBase<UserData>.Instance.GradeId;
		}
		
		PopupManager.Instance.Show<RankStartPopup>(param, false);

		while (PopupManager.Instance.IsShowing()) {
			yield return new WaitForSeconds(0.0f);	// ポップアップ、モーダル待ち
		}
		
		yield return null;
	}

	/// <summary>
	/// 毎フレーム呼び出されます
	/// </summary>
	protected override void Update()
	{
		base.Update();
	}

	/// <summary>
	/// 仮想関数です。シーンが終わるときに呼ばれます
	/// </summary>
	protected override void endScene()
	{
		// Icons are released and the global flag set to RUNGAME only when a run was started from
		// this scene; other exits leave both as they are.
		base.endScene();

		if(m_isRunGame)
		{
			SingletonMonoBehaviour<Icon.IconManager>.Instance.Release();
			setRunGameData();
		}
	}

	#endregion


	#region Button Event function
	/// <summary>
	/// どんちゃんボタンタッチ時
	/// </summary>
	public void OnTouchMoney()
	{
		// Same lock guard as the other buttons. The shop opens stacked over open popups (replace
		// false), focused on the money tab; the jewel and heart buttons differ only in the tab.
		if( controller.is_lock ) {
			return;
		}
		// マネーの方にフォーカス
		ShowShopDisplay(false,ShopMainPopup.eShopId.Money);
	}
	/// <summary>
	/// まんたんちゃんボタンタッチ時
	/// </summary>
	public void OnTouchJewel()
	{
		if( controller.is_lock ) {
			return;
		}
		// にゃんこ玉の方にフォーカス
		ShowShopDisplay(false,ShopMainPopup.eShopId.Jewel);
	}
	/// <summary>
	/// 体力不足のポップアップからの天降り
	/// </summary>
	public void OnTouchHeart()
	{
		if( controller.is_lock ) {
			return;
		}
		// 体力回復の方にフォーカス
		ShowShopDisplay(false,ShopMainPopup.eShopId.Heart);
	}
	/// <summary>
	/// ランキングボタンタッチ時
	/// </summary>
	public void OnTouchRanking()
	{
		if( controller.is_lock ) {
			return;
		}
		// Only users signed in to Lobi get the ranking; otherwise the tap does nothing.
		if (LobiCoreBridge.IsSignedIn() ) {
			LobiRankingBridge.PresentRanking();
		}
	}
	/// <summary>
	/// 過去の城一覧ボタンタッチ時
	/// </summary>
	public void OnTouchCastle()
	{
	}

	/// <summary>
	/// ミッションボタンタッチ時
	/// </summary>
	public void OnTouchMission()
	{
		if( controller.is_lock ) {
			return;
		}

		// Hands off to the body, which switches the mission display.
		m_gameMain.OnTouchSwitchMission();
	}

	private void setMissionPopup(Action func, bool isNew = true)
	{
		Mission mission = null;
		// isNew picks the newest daily mission; false asks for the current one instead.
		if(isNew){
			mission = SingletonBase<UserData>.Instance.GetNewDairyMission();
		}else{
			mission = SingletonBase<UserData>.Instance.GetCurrentDairyMission(false);
		}

		if( mission == null ) {
			return;
		}
		
		MissionCommonPopupParam param = PopupManager.Instance.GetParam<MissionCommonPopupParam>();
		param.MakeParam( mission, MissionCommonPopup.Type.Daily );
		param.CallbackOKButton = onTouchOkMissionPopup;
		param.CallbackToggleButton = OnTouchEvent;
		
		PopupManager.Instance.Show<MissionCommonPopup>(param, false);

		// is_new is cleared after the popup is shown, so the mission no longer counts as new.
		if( mission != null ) {
			mission.is_new = 0;
		}
	}

	private void setEventPopup(Action func)
	{
		Mission newMission = SingletonBase<UserData>.Instance.GetNewEventMission();
		if( newMission == null ) {
			return;
		}
		
		EventMissionPopupParam param = PopupManager.Instance.GetParam<EventMissionPopupParam>();
		param.MakeParam( newMission, MissionCommonPopup.Type.Event );
		param.CallbackOKButton = onTouchOkMissionPopup;
		param.CallbackEventButton = onTouchEventDetailEventMissonPopup;
		
		// Shown with replace true, unlike the daily popup, which stacks.
		PopupManager.Instance.Show<EventMissionPopup>(param, true);
		
		if( newMission != null ) {
			newMission.is_new = 0;
		}
	}
	
	private void onTouchOkMissionPopup()
	{
		PopupManager.Instance.Hide();
	}
	
	private void onTouchEventDetailEventMissonPopup(Mission mission)
	{
		
		if( controller.is_lock ) {
			return;
		}
		
		Debug.Log("on touch event detail event misson popup!");

		WebViewPopupParam param = PopupManager.Instance.GetParam<WebViewPopupParam>();
		// Beginner missions open a different web view type. ID and title come from the mission,
		// and the date is its start time formatted as year/month/day hour:minute.
		if(mission.BaseData.MissionType == Data.MissionData.Type.Beginner){
			param.Type = WebViewPopupParam.AccessType.BeginnerMission;
		}else{
			param.Type = WebViewPopupParam.AccessType.EventMission;
		}
		param.ID = mission.mission_id;
		param.Title = mission.BaseData.name;
		param.Date = Utils.UnixTime2DateTime(mission.BaseData.EffectivePeriodFrom).ToString("yyyy/MM/dd HH:mm");
		PopupManager.Instance.Show<WebViewPopup>(param, false);
	}
	public void OnTouchEvent()
	{
		if( controller.is_lock ) {
			return;
		}
		Debug.Log("on touch Event!");

		Mission mission = SingletonBase<UserData>.Instance.GetCurrentEventMission();
		if( mission == null ) {
			return;
		}
		
		EventMissionPopupParam param = PopupManager.Instance.GetParam<EventMissionPopupParam>();
		param.MakeParam( mission, MissionCommonPopup.Type.Event );
		param.CallbackOKButton = onTouchOkMissionPopup;
		// Novices get only the detail button; others also get a toggle that switches the body's
		// mission display.
		if(SingletonBase<UserData>.Instance.IsNovice){
			param.CallbackEventButton = onTouchEventDetailEventMissonPopup;
		}else{
			param.CallbackToggleButton = m_gameMain.OnTouchSwitchMission;
			param.CallbackEventButton = onTouchEventDetailEventMissonPopup;
		}
		
		PopupManager.Instance.Show<EventMissionPopup>(param, true);
	}

	/// <summary>
	/// 世界地図ボタンタッチ時
	/// </summary>
	public void OnTouchWorldMapView()
	{
		if( controller.is_lock ) {
			return;
		}
		// Locks before saving and leaving so a second tap can't start another transition; the lock
		// is not released because the scene changes.
		controller.is_lock = true;
		// モード設定
		GameMainSaveInfo info = new GameMainSaveInfo();
		info.Mode = GameMainSaveInfo.eMode.Main;
		// Saves GameMain in Main mode as the scene to return to, then passes the world map its own
		// request info through RequestInfo.
		SingletonMonoBehaviour<MenuSceneInfo>.Instance.SaveNowScene(info);

		// モード設定
		WorldMapSaveInfo wminfo = new WorldMapSaveInfo();
		wminfo.Mode = WorldMapSaveInfo.eMode.Normal;
		SingletonMonoBehaviour<MenuSceneInfo>.Instance.RequestInfo = wminfo;

		ChangeSceneFromGameMain("WorldMapView");
	}
	/// <summary>
	/// メニュー画面となるメニューボタンタッチ時
	/// </summary>
	public void OnTouchMenu()
	{
		if( controller.is_lock ) {
			return;
		}
		// Same pattern as the world map button, but the menu receives no request info.
		controller.is_lock = true;
		// モード設定
		GameMainSaveInfo info = new GameMainSaveInfo();
		info.Mode = GameMainSaveInfo.eMode.Main;
		SingletonMonoBehaviour<MenuSceneInfo>.Instance.SaveNowScene(info);
		ChangeSceneFromGameMain("Menu");
	}
	/// <summary>
	/// フレンドBOX押されたとき
	/// </summary>
	public void OnTouchInBox()
	{
		if( controller.is_lock ) {
			return;
		}
		
		JushinBoxPopupParam param = PopupManager.Instance.GetParam<JushinBoxPopupParam>();
		// The friend list move happens only from that button; it saves the return info and takes
		// the lock just before changing scene.
		param.CallbackFriendList = () => {
			GameMainSaveInfo gameMainInfo = new GameMainSaveInfo();
			gameMainInfo.Mode = GameMainSaveInfo.eMode.Main;
			SingletonMonoBehaviour<MenuSceneInfo>.Instance.SaveNowScene(gameMainInfo);
			
			FriendListSaveInfo info = new FriendListSaveInfo();
			SingletonMonoBehaviour<MenuSceneInfo>.Instance.RequestInfo = info;
			
			controller.is_lock = true;
			
			ChangeSceneFromGameMain("FriendList");
		};
		
		param.CallbackClose = () => {
			// Closing the box asks the body to refresh at once.
			m_gameMain.MSGCMD_ImmediateUpdate();
		};
		
		PopupManager.Instance.Show<JushinBoxPopup>(param, false);
	}
	
	/// <summary>
	/// 城攻めボタンタッチ時
	/// </summary>
	public void OnTouchAttack()
	{
		if( controller.is_lock ) {
			return;
		}

		// 現在選択しているステージIDから参照可能な選択肢を提示する
		StageData stageData = SingletonBase<MasterData>.Instance.GetStageData( SingletonBase<UserData>.Instance.CurrentStageId );
		if( stageData == null ) {
			PopupManager.Instance.SystemErrShow(this);
			return;
		}

		SelectGradeCPopupParam param = PopupManager.Instance.GetParam<SelectGradeCPopupParam>();
		param.StageID = SingletonBase<UserData>.Instance.CurrentStageId;
		param.CallbackCloseBtn = () => {
			PopupManager.Instance.HideAll();
			controller.is_lock = false;
		};
		// The difficulty callback writes two values into RunGameLoad before the stamina flow: the
		// start territory's clear_status (0 when the player has no data for it) and the event
		// flag. The flow's helper callback reads IsEvent back.
		param.CallbackDifficultyBtn = ( grade_id, isEvent ) => {
            
            StageData stage_data = SingletonBase<MasterData>.Instance.GetStageData(SingletonBase<UserData>.Instance.CurrentStageId);
            
			Territory territory = SingletonBase<UserData>.Instance.GetTerritoryData( stage_data.start_territory_id );
            
			if( territory == null ) {
				controller.GameData.RunGameLoad.ClearStatus = 0;
			} else {
				controller.GameData.RunGameLoad.ClearStatus = territory.clear_status;
			}
			
			controller.GameData.RunGameLoad.IsEvent = isEvent;
			StartCoroutine(OnCastleAttackStaminaCheckFlow(
				SingletonBase<UserData>.Instance.CurrentStageId,
				grade_id ));
		};
		
		PopupManager.Instance.Show<SelectGradeCPopup>(param, true);
	}

	/// <summary>
	/// イベントボスへ挑む
	/// </summary>
	public void OnTouchEventBoss()
	{
		SelectEventBossPopupParam param = PopupManager.Instance.GetParam<SelectEventBossPopupParam>();
		// Reuses moveEventBoss with a fresh param from PopupManager.
		moveEventBoss(param);
	}

	public void moveEventBoss(SelectEventBossPopupParam select_param)
	{
		if( controller.is_lock ) {
			return;
		}
		// The lock is held while the boss popup is open. Only the close button releases it; the
		// boss button continues into the stamina flow at grade 1.
		controller.is_lock = true;
		
		select_param.CallbackCloseBtn = () => {
			PopupManager.Instance.HideAll();
			controller.is_lock = false;
		}; 
		select_param.CallbackEventBossBtn = ( stage_id ) => {
			StartCoroutine(OnCastleAttackStaminaCheckFlow(
				stage_id,
				1 ));
		};
		
		select_param.CallbackEventInfoBtn = () => {
			NoticeSaveInfo info2 = new NoticeSaveInfo();
			info2.Mode = NoticeSaveInfo.eMode.EventInfo;
			SingletonMonoBehaviour<MenuSceneInfo>.Instance.RequestInfo = info2;
			// SceneNames[23] is the same scene OnTouchNoticeButton opens, entered here in
			// event-info mode.
			ChangeSceneFromGameMain(Controller.SceneNames[23]);
		};

		PopupManager.Instance.Show<SelectEventBossPopup>(select_param, true);
	}

	/// <summary>
	/// 次の場所へ移動を待つ
	/// </summary>
	public void OnTouchCastleMoveStop()
	{
		Common2ButtonPopupParam param = PopupManager.Instance.GetParam<Common2ButtonPopupParam>();

		// Looks up the current stage's start and goal territories. Message 3 is formatted with the
		// goal name first, then the start name. If either territory is missing the text is empty;
		// if the stage row is missing the text is left unset.
		int stageId = SingletonBase<UserData>.Instance.CurrentStageId;
		StageData stage_data = null;
		TerritoriesData BeforeTerritory = null;
		TerritoriesData NextTerritory = null;
		if(SingletonBase<MasterData>.Instance.StagesDatas.TryGetValue(stageId, out stage_data)){
			if(!SingletonBase<MasterData>.Instance.TerritoriesDatas.TryGetValue(stage_data.start_territory_id, out BeforeTerritory)){
				BeforeTerritory = null;
			}
			if(!SingletonBase<MasterData>.Instance.TerritoriesDatas.TryGetValue(stage_data.goal_territory_id, out NextTerritory)){
				NextTerritory = null;
			}
			if(BeforeTerritory != null && NextTerritory != null) {
				string text = SingletonBase<MasterData>.Instance.GetMessagText( 3 );
				param.Text = string.Format(text, NextTerritory.name, BeforeTerritory.name);
			}
			else {
				param.Text = string.Empty;
			}
		}

		// お城間移動中
		param.Title = SingletonBase<MasterData>.Instance.GetMessagText(290);

		param.CallbackLeftBtn = () => {
			PopupManager.Instance.Hide();
		};
		// The yes button skips the wait. It shows the communication popup and sends a quest-skip
		// request for the stage mapped from the start territory, or -1 when the stage row is
		// missing.
		param.CallbackRightBtn = () => {
			// 「はい」を押すと、移動をスキップ！
			CommunicationPopupParam net_param = PopupManager.Instance.GetParam<CommunicationPopupParam>();
			PopupManager.Instance.Show<CommunicationPopup>(net_param, true);
			
			ApiReqQuestSkip api = ApiFlowManager.Instance.CreateApi<ApiReqQuestSkip>();
			
			if(stage_data!=null) {
				api.TerritoryId = SingletonBase<MasterData>.Instance.GetStageIDFromTerritoryID(stage_data.start_territory_id);
			} else {
				// 未開チェックは既に行われているので取得失敗は本来ありえない
				// ここの領域IDが-1を返してくるってことはMastarの不整合
				api.TerritoryId = -1;
			}
			
			// On success the popup closes and the screen fades out over 0.5 s. When the fade ends,
			// everything under the root gets an immediate-update message, the screen fades back in
			// over 1 s, and the handler is cleared so later fades don't rerun it.
			api.OnSuccessCallbak = (obj) => {
				// ポップアップを閉じた後でフェードアウト演出。
				// フェードアウト終了後に次のシーンを上に持ってくる
				PopupManager.Instance.Hide();
				Fader.instance.onFinishedFade = () => {
					m_gameMain.transform.root.BroadcastMessage (MSGCMD.IMMEDIATEUPDATE, SendMessageOptions.DontRequireReceiver);
					Fader.instance.FadeIn(1.0f);
					Fader.instance.onFinishedFade = null;
				};
				Fader.instance.FadeOut(0.5f);
				
				return 0;
			};
			
			// コールバック指定が受け取れるように後に登録
			ApiFlowManager.Instance.PushApi(api, true);
		};
		
		param.RightImg = Common2ButtonPopupParam.eButtonImg.Hai;
		param.LeftImg = Common2ButtonPopupParam.eButtonImg.Iie;
		PopupManager.Instance.Show<Common2ButtonPopup>(param, false);
	}
	/// <summary>
	/// 次の場所へすぐ移動
	/// </summary>
	public void OnTouchCastleMoveEndNow()
	{
		MainKagoPopupParam param = PopupManager.Instance.GetParam<MainKagoPopupParam>();
		param.CancelBtnCallback = () => {
			PopupManager.Instance.Hide();
		};
		
		// Moving right away costs jewels. With fewer than 10, only the shop prompt is shown and no
		// request is sent. Otherwise a skip request is sent for the stage mapped from the goal
		// territory.
		param.OkBtnCallback = () => {
			// 宝石のチェックして減らして移動しない
			if( SingletonBase<UserData>.Instance.Jewel < 10 ) {
				// お転婆姫が持ってきてくれない
				SetupMotHaveMoveCost();
				
			} else {
				// 通信ポップアップ
				CommunicationPopupParam net_param = PopupManager.Instance.GetParam<CommunicationPopupParam>();
				PopupManager.Instance.Show<CommunicationPopup>(net_param, true);
				
				ApiReqQuestSkip api = ApiFlowManager.Instance.CreateApi<ApiReqQuestSkip>();
				int stageId = SingletonBase<UserData>.Instance.CurrentStageId;
				StageData stage_data = null;
				if(SingletonBase<MasterData>.Instance.StagesDatas.TryGetValue(stageId, out stage_data)){
					api.TerritoryId = SingletonBase<MasterData>.Instance.GetStageIDFromTerritoryID(stage_data.goal_territory_id);
				}else{
					api.TerritoryId = -1;
				}
				
				// Success closes all popups, locks input, starts the body's move animation and
				// reports a fixed exchange item to Tapjoy. When the animation ends, an OK popup
				// releases the lock and reloads GameMain.
				api.OnSuccessCallbak = (obj) => {
					PopupManager.Instance.HideAll();
					
					controller.is_lock = true;
					
					m_gameMain.transform.BroadcastMessage (MSGCMD.STARTMOVEANIM, SendMessageOptions.DontRequireReceiver);
					
					PurchaseItem item = new PurchaseItem { purchase_item_id = 9003 };
					SingletonMonoBehaviour<TapjoyController>.Instance.Purcase(TapjoyController.PurcaseType.Exchange, item);
					
					m_gameMain.OnEndMoveAnimationCallbak = () => {
						Common1ButtonPopupParam endParam = PopupManager.Instance.GetParam<Common1ButtonPopupParam>();
						endParam.Text = SingletonBase<MasterData>.Instance.GetMessagText(136);
						endParam.ButtonImg = Common1ButtonPopupParam.eButtonImg.OK;
						endParam.CallbackBtn = () => {
							controller.is_lock = false;
							PopupManager.Instance.HideAll();
							requestChangeScene("GameMain", SCENE_CHANGE_DEFAULT_TIME);
						};
						
						PopupManager.Instance.Show<Common1ButtonPopup>(endParam, true);
					};
					
					return 0;
				};

				// Failure code 104 leads to the same shop prompt as the local jewel check.
				api.SetFailedCallbak(104, (obj) => {
					SetupMotHaveMoveCost();
					return 1;
				});
				
				// 通信
				ApiFlowManager.Instance.PushApi(api, true);
			}
		};
		
		PopupManager.Instance.Show<MainKagoPopup>(param, false);
	}

	/// <summary>
	/// イベント通知ボタンを押す
	/// </summary>
	public void OnTouchNoticeButton()
	{
		ChangeSceneFromGameMain( Controller.SceneNames[23] );
	}

	/// <summary>
	/// お城に移動に必要なジュエルが無いのでショップへ続くポップアップ
	/// </summary>
	private void SetupMotHaveMoveCost()
	{
		Common2ButtonPopupParam param = PopupManager.Instance.GetParam<Common2ButtonPopupParam>();
		
		// マンタンちゃんがいないよ
		param.CallbackLeftBtn = () => {
			// Cancel only closes this prompt; the shop button opens the jewel shop with replace
			// true, swapping out the prompt.
			PopupManager.Instance.Hide();
		};
		param.CallbackRightBtn = () => {
			// マンタンちゃん持ってくるよ的な移動
			ShowShopDisplay(true, ShopMainPopup.eShopId.Jewel);
		};
		
		param.Title = SingletonBase<MasterData>.Instance.GetMessagText(298);
		param.Text = SingletonBase<MasterData>.Instance.GetMessagText(147);
		param.RightImg = Common2ButtonPopupParam.eButtonImg.Shope;
		param.LeftImg = Common2ButtonPopupParam.eButtonImg.Cancel;
		
		PopupManager.Instance.Show<Common2ButtonPopup>(param, false);
	}
	
	/// <summary>
	/// スキン適用演出ワンクッション終了後のコールバック
	/// </summary>
	public void OnFinishDisplayTween()
	{		
		// Counts finished skin tweens. Once two have arrived, the same count as TweenNum, the body
		// is activated and input unlocked; any later call repeats the unlock.
		m_tweenCount++;
		if (2 <= m_tweenCount) {
			controller.is_lock = false;
			m_gameMain.gameObject.SetActive(true);
		}
	}

	#endregion


	/// <summary>
	/// ゲームメインのめも
	/// </summary>
	private void setRunGameData()
	{
		// Called from endScene only when a run was started from this scene.
		controller.game_flg = Controller.GAME_FLG.RUNGAME;
	}

	/// <summary>
	/// シーンチェンジ
	/// </summary>
	/// <param name="next">行き先のシーン。異なればいいことだけしか許されていない</param>
	private void ChangeSceneFromGameMain(string next)
	{
		// Every transition from this scene uses the default scene change time.
		requestChangeScene(next, SCENE_CHANGE_DEFAULT_TIME);
	}

	/// <summary>
	/// ぼろ儲けシーンを見せる
	/// </summary>
	/// <param name="replace">Trueの場合は重ねず切り替える。</param>
	/// <param name="shopid">シーンが見せるショップのID</param>
	private void ShowShopDisplay(bool replace, ShopMainPopup.eShopId shopid = ShopMainPopup.eShopId.Money)
	{
		// ぼろ儲けパラメータ作る
		ShopMainPopupParam param = PopupManager.Instance.GetParam<ShopMainPopupParam>();
		// replace false stacks the shop over open popups; true replaces the current one.
		param.ShopId = shopid;

		PopupManager.Instance.Show<ShopMainPopup>(param,replace);
	}

	/// <summary>
	/// 体力チェック対応(領地)
	/// </summary>
	private IEnumerator OnCastleAttackStaminaCheckFlow(int select_stage_id, int select_grade_id) 
	{
		// ポップアップ
		CommunicationPopupParam net_param = PopupManager.Instance.GetParam<CommunicationPopupParam>();
		// The communication popup stays up while the cost row is looked up and the check request
		// runs.
		PopupManager.Instance.Show<CommunicationPopup>(net_param, false);

		// GameMainLoadに設定するために、ステージ情報持ってくる
		StageStaminaCostData cost_data
			= SingletonBase<MasterData>.Instance.GetStageStaminaCost(select_stage_id, select_grade_id );
		if(cost_data == null ) {
			PopupManager.Instance.SystemErrShow(this);
			// 情報が見つからない
			yield break;
		}

		// 体力チェック
		bool is_stamina_short = false;
		bool is_request = false;

		ApiReqQuestCheckStamina quest_check_stamina = ApiFlowManager.Instance.CreateApi<ApiReqQuestCheckStamina>();
		quest_check_stamina.StageId = cost_data.stage_id;
		quest_check_stamina.GradeId = cost_data.grade_id;
		
		// The success callback sets is_stamina_short when the server reports the stage can't be
		// entered, and clears is_request. The loop below polls that flag each frame, which is how
		// the coroutine waits for the response.
		quest_check_stamina.OnSuccessCallbak = (obj) =>{
			ApiReqQuestCheckStamina api = obj as ApiReqQuestCheckStamina;
			if(api.IsEnable) {
				// ok! 状態続行! コールバックが終わったらis_requestを落としてNeko情報の受付開始 -> 進化なしキャラ選択ポップアップ
			} else {
				// 中断! ハートショートポップアップ
				is_stamina_short = true;
			}
			is_request = false;
			
			return 0;
		};
		
		// is_request is raised before the push so the wait loop cannot pass before the callback
		// has run.
		is_request = true;
                            
		// コールバック指定が受け取れるように後に登録
		ApiFlowManager.Instance.PushApi(quest_check_stamina, true);
		
		while(is_request) {
			yield return null;
		}
		
		// Short stamina opens the heart popup, replacing the current one; otherwise helper friend
		// selection follows.
		if( is_stamina_short ) {
			// ハートショートポップアップ
			HeartShortPopupParam param = PopupManager.Instance.GetParam<HeartShortPopupParam>();
			
			PopupManager.Instance.Show<HeartShortPopup>(param, true);
		} else {
			// 次へ進むならヘルパーフレンドの選択へ
			SelectFriendPopupParam param = PopupManager.Instance.GetParam<SelectFriendPopupParam>();
			param.stage_id = select_stage_id;
			param.grade_id = select_grade_id;
			param.CallbackHelperSelect = (friend, selectCheatItemList) => {
				RunGameLoadData runGameLoad = Controller.getInstance().GameData.RunGameLoad;

				// For event stages, the event control row must exist and be active when the helper
				// is chosen. Otherwise an error popup is put up, its OK unlocks and closes all
				// popups, and the run is not started.
				if( runGameLoad.IsEvent ) {
					bool is_active = false;
					StageEventControlsData eventControl = SingletonBase<MasterData>.Instance.GetStageEventControlsData(param.stage_id, param.grade_id);
					if(eventControl != null){
						is_active = eventControl.IsActive();
					}
					if(!is_active){
						Common1ButtonPopupParam err_param = PopupManager.Instance.GetParam<Common1ButtonPopupParam>();

						err_param.Title = SingletonBase<MasterData>.Instance.GetMessagText( 271 );
						err_param.Text = SingletonBase<MasterData>.Instance.GetMessagText( 272 );
						err_param.ButtonImg = Common1ButtonPopupParam.eButtonImg.OK;
						err_param.CallbackBtn = () => {
							controller.is_lock = false;
							PopupManager.Instance.HideAll();
						};		

						PopupManager.Instance.ShowPut<Common1ButtonPopup>(err_param);
						return;
					}
				}
				PopupManager.Instance.HideAll();
				
				controller.is_lock = true;
				
				// m_isRunGame makes endScene release icons and set the RUNGAME flag when this
				// scene ends.
				m_isRunGame = true;
				
				// モード設定
				GameMainSaveInfo info = new GameMainSaveInfo();
				info.Mode = GameMainSaveInfo.eMode.Main;
				SingletonMonoBehaviour<MenuSceneInfo>.Instance.SaveNowScene(info);

				// ゲームメインーランゲーム画面へ移動させる際
				runGameLoad.StageId = param.stage_id;
				runGameLoad.StageGrade = param.grade_id;
				// 今はミッションは何もない状態
				runGameLoad.MissionId = 1;

				// ヘルパ設定
				runGameLoad.HelperFriend = friend;

				// 猫チートアイテム
				runGameLoad.CheatItemList = selectCheatItemList;
				
				// 主人公の猫とヘルパー
				SingletonBase<UserData>.Instance.ReflectSelectedNyankoIndexFromList();
				// Applies the selected main character and support character indexes from their
				// lists before the scene changes.
				SingletonBase<UserData>.Instance.ReflectSelectedToriIndexFromList();

				ChangeSceneFromGameMain("RunGameLoad");

			};
			PopupManager.Instance.Show<SelectFriendPopup>(param, true);
		}
		
		yield break;
	}


	/// <summary>
	/// タップジョイ関連の処理
	/// </summary>
	private void tapjoyProc()
	{
		UserData ud = SingletonBase<UserData>.Instance;
	}

	public void linkToMenu(string linkTo)
	{
		// Splits the link on underscores: the first part picks the action, and a second part, when
		// present, goes to the summon or shop menu as ParamsStr. For example "shop_jewel" sets
		// ParamsStr to "jewel" and calls OnTapShop, while an unlisted word such as "news" becomes
		// ParamsStr for OnTapListMenu.
		string[] param = linkTo.Split ('_');
		if (param.Length < 1) return;

		// Finds the menu panel by the name Unity gives an instantiated prefab, so the panel must
		// already exist in the scene.
		MenuController menuController = UnityEngine.GameObject.Find ("MenuPanel(Clone)").GetComponent<MenuController> ();
		switch (param [0]) {
		case "title": menuController.OnMenuTap (Controller.GAME_FLG.TITLE); break;
		case "main": menuController.OnMenuTap (Controller.GAME_FLG.GAMEMAIN); break;
		case "run": OnTouchGotoRunGame ();break;
		case "ranking": OnTouchRanking ();break;

		case "character": menuController.OnTapCharacter ();break;
		case "achievement": menuController.OnTapAchievement ();break;
		case "summon": if(param.Length > 1) menuController.ParamsStr = param[1]; menuController.OnTapSummon ();break;
		case "shop": if(param.Length > 1) menuController.ParamsStr = param[1]; menuController.OnTapShop ();break;
		case "movie": OnTouchMovie();break;

		default:
			menuController.ParamsStr = param [0];
			menuController.OnTapListMenu ();
			break;
		}

		return;
	}

	/// <summary>
	/// シーンチェンジに予期せぬ処理進めてくるのでオーバーライド
	/// </summary>
	/// <param name="next">Next.</param>
	protected override void changeScene(string next)
	{
		// Leaving from SceneNames[8] empties the back history first, so afterwards it holds only
		// that scene; from any other scene, this scene is pushed on top.
		if (this.sceneName == Controller.SceneNames[8]) {
			SceneBase.beforeSceneName.Clear();
			SceneBase.beforeSceneName.TrimExcess();
		}

		SceneBase.beforeSceneName.Push(this.sceneName);

		// Loads the next level directly with the synchronous Unity call.
		Application.LoadLevel(next);
	}

	/// <summary>
	/// お知らせの詳細を開く
	/// </summary>
	/// <param name="id">情報のID</param>
	private void openInfoDetail(int id)
	{
		// ぐるぐる
		CommunicationPopupParam param = PopupManager.Instance.GetParam<CommunicationPopupParam>();
		PopupManager.Instance.Show<CommunicationPopup>(param, false);

		ApiReqInfoList api_info_list = ApiFlowManager.Instance.CreateApi<ApiReqInfoList>();	// APIオブジェクト生成
		// On success, finds the info entry with the given id to fill the web view's title and
		// start date. If no entry matches, those fields keep the values GetParam returned.
		api_info_list.OnSuccessCallbak = (obj) => {
			// 成功時処理
			controller.is_lock = true;
			
			WebViewPopupParam webParam = PopupManager.Instance.GetParam<WebViewPopupParam>();
			webParam.Type = WebViewPopupParam.AccessType.Info;
			webParam.ID = id;
			webParam.CallbackClose = () => {
				PopupManager.Instance.HideAll();
				controller.is_lock = false;
			};
			
			foreach( Network.Api.DataModel.Informations info in api_info_list.InfoList )
			{
				if( info.id == id )
				{
					webParam.Title = info.title;
					webParam.Date = Utils.UnixTime2DateTime(info.effective_period_from).ToString("yyyy/MM/dd HH:mm");
					break;
				}
			}
			
			PopupManager.Instance.Show<WebViewPopup>(webParam, false);
			
			return 0;
		};
		// Failure code 1600 removes the communication popup and unlocks.
		api_info_list.SetFailedCallbak(1600, (obj) => {
			// ぐるぐる解除
			PopupManager.Instance.HideAll();
			controller.is_lock = false;
			return 1;
		});

		ApiFlowManager.Instance.PushApi(api_info_list, true);
	}

	/// <summary>
	/// 次の場所へ行くボタンが押された
	/// </summary>
	public void OnTouchGotoRunGame()
	{
		if( controller.is_lock ) {
			return;
		}

		// Goal territory 2 is the target OnCastleMoveStaminaCheckFlow searches for.
		m_lasTerritoryId = 2;

		// Locked before the coroutine starts; the coroutine unlocks after showing the item popup.
		controller.is_lock = true;
		
		StartCoroutine(OnCastleMoveStaminaCheckFlow());
	}

	/// <summary>
	/// お城移動の体力チェック開始
	/// </summary>
	/// <returns></returns>
	private IEnumerator OnCastleMoveStaminaCheckFlow()
	{
		int grade = SingletonBase<UserData>.Instance.GradeId;

		bool is_stage = false;
		StageData to_stage_data = null;
		StageData stagedata = SingletonBase<MasterData>.Instance.GetStageData( SingletonBase<UserData>.Instance.CurrentStageId );
		if( stagedata != null ) {
			// Scans every stage for one that starts where the current stage starts and ends at
			// m_lasTerritoryId, keeping the first match in dictionary order. With no match, or no
			// current stage, the system error popup is shown.
			foreach( var pair in SingletonBase<MasterData>.Instance.StagesDatas ) {
				if(  pair.Value.start_territory_id == stagedata.start_territory_id
					&& pair.Value.goal_territory_id == m_lasTerritoryId ) 
				{
					to_stage_data = pair.Value;
					is_stage = true;
					break;
				}
			}
		}

		if( is_stage == false ) {
			PopupManager.Instance.SystemErrShow(this);
			// 情報が見つからない
			yield break;
		}

		
		// 体力チェックを行ってくだされば
		CheatItemPopupParam param = PopupManager.Instance.GetParam<CheatItemPopupParam>();
		// Grade is fixed at 1 here and in the run data, whatever the player's GradeId.
		param.StageId = to_stage_data.id;
		param.GradeId = 1;
		param.MyNyanko = SingletonBase<UserData>.Instance.GetShutujinMainCharacter();
		param.Tori = SingletonBase<UserData>.Instance.GetShutujinSupportCharacter();
		param.HelpNyanko = null;
		
		param.CallbackSyutsuzinBtn = () => {
			// 選択しているアイテムNo.
			List<int> useList = PopupManager.Instance.GetCurrent().GetComponentInChildren<BodyPrepare>().GetUseItemList();
			
			// ポップアップを消す
			PopupManager.Instance.Hide();
			
			// touchロック
			controller.is_lock = true;
			
			// レーンゲームへの移行設定
			RunGameLoadData runGameLoad = Controller.getInstance().GameData.RunGameLoad;
			// stage_idをセット ------------
			runGameLoad.StageId = to_stage_data.id;
			// stage_gradeをセット ---------
			runGameLoad.StageGrade = 1;
			// missionIdをセット 今は何もなし ------
			runGameLoad.MissionId = 1;

			// ヘルパは省略
			runGameLoad.HelperFriend = null;

			// 猫チートアイテム
			runGameLoad.CheatItemList = useList;
			// A null item list from the popup body becomes an empty list, so RunGameLoad always
			// gets a list.
			if(runGameLoad.CheatItemList == null) {
				runGameLoad.CheatItemList = new List<int>();
			}
			
			// シュツジン状態の猫を指定する
			for( int nyankoIndex = 0; nyankoIndex < SingletonBase<UserData>.Instance.NyankoList.Count; ++nyankoIndex ) {
				MainCharacter nyan = SingletonBase<UserData>.Instance.NyankoList[nyankoIndex];
				// The first main character set up as Shutujin becomes the selected index; if none
				// is, SelectedNyankoIndex keeps its earlier value.
				if( nyan.SetUp == SetUpType.Shutujin ) {
					runGameLoad.SelectedNyankoIndex = nyankoIndex;
					break;
				}
			}
			
			// シュツジン状態のナップルを指定する
			for( int toriIndex = 0; toriIndex < SingletonBase<UserData>.Instance.ToriList.Count; ++toriIndex ) {
				SupportCharacter tori = SingletonBase<UserData>.Instance.ToriList[toriIndex];
				// Same rule for support characters: the first Shutujin entry wins, otherwise
				// SelectedToriIndex is unchanged.
				if( tori.SetUp == SetUpType.Shutujin ) {
					runGameLoad.SelectedToriIndex = toriIndex;
					break;
				}
			}
			
			// ゲーム神社に飛ばす
			requestChangeScene("RunGameLoad", SCENE_CHANGE_DEFAULT_TIME);
		};
		PopupManager.Instance.Show<CheatItemPopup>(param, true);
		
		// Unlocks right after the popup is shown so its own buttons work; the sortie callback
		// locks again before changing scene.
		controller.is_lock = false;
		yield break;
	}

	/// <summary>
	/// ゲームデータセットアップコールバック(神社を通らなくする処理)
	/// </summary>
	public void SetRunGameData()
	{
		// Fills RunGameLoad like the sortie callback of OnCastleMoveStaminaCheckFlow but without a
		// popup: goal territory 2, grade 1, no helper and an empty item list.
		m_lasTerritoryId = 2;
		
		// ゲームの種類やステージを設定する。
		int grade = SingletonBase<UserData>.Instance.GradeId;
		
		bool is_stage = false;
		StageData to_stage_data = null;
		StageData stagedata = SingletonBase<MasterData>.Instance.GetStageData( SingletonBase<UserData>.Instance.CurrentStageId );
		if( stagedata != null ) {
			foreach( var pair in SingletonBase<MasterData>.Instance.StagesDatas ) {
				if(  pair.Value.start_territory_id == stagedata.start_territory_id
					&& pair.Value.goal_territory_id == m_lasTerritoryId ) 
				{
					to_stage_data = pair.Value;
					is_stage = true;
					break;
				}
			}
		}
		
		if( is_stage == false ) {
			PopupManager.Instance.SystemErrShow(this);
			// 情報が見つからない
			return;
		}

		// レーンゲームへの移行設定
		RunGameLoadData runGameLoad = Controller.getInstance().GameData.RunGameLoad;
		// stage_idをセット ------------
		runGameLoad.StageId = to_stage_data.id;
		// stage_gradeをセット ---------
		runGameLoad.StageGrade = 1;
		// missionIdをセット 今は何もなし ------
		runGameLoad.MissionId = 1;
		
		// ヘルパ設定
		runGameLoad.HelperFriend = null;
		
		// 猫チートアイテム
		runGameLoad.CheatItemList = new List<int>();
		
		// シュツジン状態の猫を指定する
		for( int nyankoIndex = 0; nyankoIndex < SingletonBase<UserData>.Instance.NyankoList.Count; ++nyankoIndex ) {
			MainCharacter nyan = SingletonBase<UserData>.Instance.NyankoList[nyankoIndex];
			if( nyan.SetUp == SetUpType.Shutujin ) {
				runGameLoad.SelectedNyankoIndex = nyankoIndex;
				break;
			}
		}
		
		// シュツジン状態のナップルを指定する
		for( int toriIndex = 0; toriIndex < SingletonBase<UserData>.Instance.ToriList.Count; ++toriIndex ) {
			SupportCharacter tori = SingletonBase<UserData>.Instance.ToriList[toriIndex];
			if( tori.SetUp == SetUpType.Shutujin ) {
				runGameLoad.SelectedToriIndex = toriIndex;
				break;
			}
		}
	}

	
	//動画再生
	public void OnTouchMovie()
	{
		if( controller.is_lock ) {
			return;
		}
		// Plays the video only when the movie manager reports it is ready; otherwise the failure
		// popup appears at once.
		if (controller.MovieManager.IsReady()) {
			controller.MovieManager.Show (movieCallback);

		} else {
			movieShowFailure("広告が再生できませんでした");
		}
	}

	private void movieCallback(MovieManager.Status status)
	{
		switch (status) {

		case MovieManager.Status.Success:
			movieShowSuccess ();
			break;

		case MovieManager.Status.Failure:
			movieShowFailure ("広告が最後まで再生されませんでした。");
			break;
		}

		// Reset after every finished playback, whatever the status; statuses other than Success
		// and Failure show no popup.
		controller.GameData.isPlayedRungame = false;
	}
	
	private void movieShowSuccess()
	{
		// Adds the 10000 reward named in the popup, saves user data, and stores the current
		// TotalRun under the LastPlacementShow setting.
		HttpClientAlternative.AddItem (3, 10000, true);
		Controller.getInstance().SaveDataManager.SaveUserData (null);
		SingletonMonoBehaviour<SaveDataManager>.Instance.SaveSetting (SaveDataSetting.Type.LastPlacementShow,
		                                                              SingletonBase<UserData>.Instance.AchievementData.TotalRun);
		PopupManager popupMgr = PopupManager.Instance;
		Common1ButtonPopupParam param = popupMgr.GetParam<Common1ButtonPopupParam>();

		param.Title = "報酬取得";
		// {0:#,0} inserts group separators, so 10000 shows as 10,000.
		param.Text = string.Format( "{0:#,0}銭ゲットしました！", 10000);
		param.CallbackBtn = () => {
			popupMgr.Hide();
			// Closing the popup reloads the GameMain scene.
			requestChangeScene("GameMain", SCENE_CHANGE_DEFAULT_TIME);
		};
		
		popupMgr.ShowSwap<Common1ButtonPopup>(param);
	}
	
	private void movieShowFailure(string str)
	{
		PopupManager popupMgr = PopupManager.Instance;
		Common1ButtonPopupParam param = popupMgr.GetParam<Common1ButtonPopupParam>();
		MasterData masterData = SingletonBase<MasterData>.Instance;
		
		// 入力の確認等
		param.Title = masterData.GetMessagText( 150 );
		// The title is message 150 and the text is the caller's reason; the popup is swapped in,
		// and closing it reloads GameMain.
		param.Text = str;
		param.CallbackBtn = () => {
			popupMgr.Hide();
			
			requestChangeScene("GameMain", SCENE_CHANGE_DEFAULT_TIME);
		};
		
		popupMgr.ShowSwap<Common1ButtonPopup>(param);
	}
}
