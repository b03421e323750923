/*
 * Keeps one persistent game controller alive across scene loads, holding the current game state,
 * shared managers, a server-synchronised clock and the device's Android back-button handling.
 * Awake claims the singleton slot, creates the web view, save data and movie managers, and sets a
 * lock that Update lifts once local save data is ready. FixedUpdate and OnApplicationPause detect
 * gaps in the local clock and call resume, which re-bases the server time after long gaps.
 * OnWaitExchangeProcess is a coroutine that sends a shop exchange request, waits on flags set by
 * its callbacks, then refreshes material and item lists before showing a result popup.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using System.Security;
using Network;
using Network.Api.Response;
using Network.Api.DataModel;
using Data;

public class Controller : MonoBehaviour
{
	/// <summary>
	/// Screen states; each value's integer is used as an index into SceneNames, so the order of the
	/// two must match.
	/// </summary>
	public enum GAME_FLG {
		SETUP,
		LOGIN,
		LOGO,
		OPENING_MOVIE,
		TUTORIAL,
		TITLE,
		DAILY_LOGIN,
		GAMEMAIN_LOAD,
		GAMEMAIN,
		PREPARE,
		WORLDMAP,
		PREPARE_WORLDMAP,
		RUNGAME_LOAD,
		RUNGAME,
		RESULT,
		ORGANIZE_TOP,
		ORGANIZE,
		RANKING,
		EQUIPMENT_LIST,
		EQUIPMENT_BOOK,
		SUMMON,
		EVOLVE,
		MENU,
		NOTICE,
		HELP,
		FRIEND_LIST,
		LENGTH,
	}
    /// <summary>
    /// Seconds between fixed steps beyond which the app is treated as having been suspended.
    /// </summary>
    private const float judgeResumeTime = 1f;
    /// <summary>
    /// Seconds of clock gap (600, ten minutes) beyond which resume re-bases the server time.
    /// </summary>
    private const float judgeChangeTerminalTime = 600f;
    private const int DEPTH_ANDROIDBACKBTN = 60;
	private static Controller instance = null;
	private GAME_FLG gameFlg;
    private bool _lock = false;
    private bool localDataLoadLock = false;
    private bool _quitpopup = false;
    public bool iOSSubmitting = false;
    private bool pauseStatusLock = false;
    private DateTime beforeDateTimeNow;
    private RunGame _rungame = null;
    private SaveDataManager saveDataManager = null;
    private PurchaseManager purchaseManager = null;
    private WebViewManager webViewManager = null;
    private bool isFlash = false;
	public bool IsFirstBoot = false;

	/// <summary>
	/// Indexed by GAME_FLG: PREPARE shares "GameMain" and PREPARE_WORLDMAP shares "WorldMapView";
	/// LENGTH has no entry, since the array holds 26 names for indices 0 to 25.
	/// </summary>
	public static string[] SceneNames =
	{
		"SETUP",
		"Login",
		"Logo",
		"OPENING_MOVIE",
		"Tutorial",
		"Title",
		"DailyLogin",
		"GameMainLoad",
		"GameMain",
		"GameMain",
		"WorldMapView",
		"WorldMapView",
		"RunGameLoad",
		"RunGame",
		"Result",
		"OrganizeTop",
		"Organize",
		"Ranking",
		"EquipmentList",
		"EquipmentBook",
		"Summon",
		"Evolve",
		"Menu",
		"Notice",
		"Help",
		"FriendList",
	};

	/// <summary>
	/// Plain array lookup, so passing LENGTH (index 26) throws an index-out-of-range exception.
	/// </summary>
	public static string GetSceneName(GAME_FLG scene)
	{
		return SceneNames[(int)scene];
	}

    public GAME_FLG game_flg
    {
        set {
            this.gameFlg = value;
            // Entering LOGIN resets the server time base and the client reference time together.
            if(this.gameFlg == GAME_FLG.LOGIN) {
                // ログイン時にサーバ時間を更新
                SetCurrentServerTime(Network.Utils.DateTime2UnixTime(DateTime.UtcNow));
            }
            // Battles run at 30 frames per second; every other state uses the value of
            // DEPTH_ANDROIDBACKBTN, which is 60.
            if (this.gameFlg == Controller.GAME_FLG.RUNGAME)
            {
                Application.targetFrameRate = 30;
            }
            else
            {
                Application.targetFrameRate = DEPTH_ANDROIDBACKBTN;
            }
        }
        get { return this.gameFlg; }
    }

    public bool is_lock {
        set { this._lock = value; }
        // Reads as locked while local save data is still loading, whatever was last assigned.
        get { return this._lock || localDataLoadLock == true; }
    }
    public bool is_quitpopup
    {
        set { this._quitpopup = value; }
        get { return this._quitpopup; }
    }

    public RunGame rungame
    {
        set { this._rungame = value; }
        get {
            // Searched for lazily and only while in RUNGAME; in other states the cached value is
            // returned unchanged.
            if (this._rungame == null && this.game_flg == Controller.GAME_FLG.RUNGAME) {
                GameObject obj = GameObject.Find("RunGameController");
                if(obj != null) {
                    this._rungame = GameObject.Find("RunGameController").GetComponent<RunGame>();
                } else {
                    this._rungame = null;
                }
            }
            return this._rungame;
            }
    }
	public GameData GameData
	{
		set;
		get;
	}
	public AdvertiseData AdvertiseData
	{
		set;
		get;
	}
    public SaveDataManager SaveDataManager
    {
        get { return this.saveDataManager; }
    }
    public PurchaseManager PurchaseManager
    {
        get { return this.purchaseManager; }
    }
    public WebViewManager WebViewManager
    {
        get { return this.webViewManager; }
    }
	public MovieManager MovieManager
	{
		private set;
		get;
	}

    // 現在の画面取得
    public SceneBase GetCurrentScene()
    {
        // Finds the scene root by name, e.g. RUNGAME gives "RunGameScene" and PREPARE gives
        // "GameMainScene"; throws if no such object exists.
        return GameObject.Find(GetSceneName(game_flg) + "Scene").GetComponent<SceneBase>();
    }

    // instanceのgetter
	public static Controller getInstance()
	{
		return Controller.instance;
	}
	
	// instance判定
    public static bool isExist()
    {
		return Controller.instance != null;
	}

	void Awake()
	{
		// A second controller arriving with a later scene load destroys itself, so only the first
		// instance survives.
		if (Controller.instance != null) {
			Destroy(this.gameObject);
			return;
		}

        // webViewManager作成
        this.setWebViewManager(Screen.width, Screen.height);

        //自分自身をコントローラクラスのインスタンスとして設定する
        Controller.instance = this;
			
		//シーンが移動してもこのオブジェクトが消えないようにする
		DontDestroyOnLoad(Controller.instance.gameObject);

        // ログイン前にサーバ時間取っておく
        SetCurrentServerTime(Network.Utils.DateTime2UnixTime(DateTime.UtcNow));
		// ゲーム中処理中に電話がかかってきてアプリを閉じた場合、
		// シェルがブラックアウトしてしまうことへの対応のため
		// タイトルに戻る前にローカルデータを読み込む
		saveDataManager = base.gameObject.GetComponent<SaveDataManager>();
		saveDataManager.enabled = true;

        // Held until Update sees the save data manager report ready; is_lock reads true meanwhile.
        localDataLoadLock = true;

		// Reading each Instance property makes sure these singletons are reached here during
		// Awake; the local variable itself is only reassigned.
		object singleton = MasterData.Instance;
		singleton = Data.UserData.Instance;
        singleton = ResourceManager.Instance;
		singleton = Network.Api.ApiRequestManager.Instance;
        singleton = NCMBController.Instance;
        singleton.ToString();
		GameData = new GameData();
		MovieManager = base.gameObject.AddComponent<MovieManager>();
		AdvertiseData = new AdvertiseData();
        pauseStatusLock = false;
        beforeDateTimeNow = DateTime.Now;
        currentClientTime = DateTime.Now;

        // Master data loading is started only after the singletons and managers above exist.
        MasterData.Instance.LoadPrimary();
    }

	void Start()
	{
		is_lock = true;
		
		Data.UserData.Instance.SetDefaultData();
	}
	
	// Android用戻るボタンの処理
	void checkAndroidBackButton()
	{
		if (Application.platform == RuntimePlatform.Android) {
            // Back presses are ignored during both loading states.
            if (game_flg == Controller.GAME_FLG.GAMEMAIN_LOAD || game_flg == Controller.GAME_FLG.RUNGAME_LOAD)
            {
                return;
            }
            // Also ignored while any popup is open, which includes the quit popup this method
            // shows.
            if(PopupManager.Instance != null && PopupManager.Instance.IsShowing()) {
                // ポップアップ表示中は無視
				return;
			}
			else if(Input.GetKey(KeyCode.Escape)) {
                // 更新フェイズの時のみ
                if (GetCurrentScene().IsUpdatePhase) {
					// バトル中はポーズする
					if (rungame != null && Time.timeScale > 0)
					{
						// Pauses the battle first so it stays paused while the quit confirmation
						// is on screen.
						var instance = (GetCurrentScene() as RunGameScene);
						instance.onPauseProc();
					}
						
					// 誤終了防止
					is_quitpopup = true;					
					Common2ButtonPopupParam param = PopupManager.Instance.GetParam<Common2ButtonPopupParam>();
					param.Text				 = "アプリケーションを終了しますか？";
					param.CallbackLeftBtn	= onTouchYesButton;
					param.CallbackRightBtn	= onTouchNoButton;
					param.LeftImg			= Common2ButtonPopupParam.eButtonImg.OK;
					param.RightImg			= Common2ButtonPopupParam.eButtonImg.Cancel;
					param.IsMaskEnebled		= false;
					PopupManager.Instance.Show<Common2ButtonPopup>(param, false);
					// Freezes game time until the No button restores it in onTouchNoButton.
					Time.timeScale = 0f;
					var popup = PopupManager.Instance.GetCurrent();
                    // Puts the confirmation above other popups at depth 60.
                    popup.SetDepth(DEPTH_ANDROIDBACKBTN);
                    var widget = NGUITools.AddWidget<UIWidget>(popup.gameObject);
                    widget.name = "guard";
                    widget.depth = 0;
					// A 1024 by 1024 collider on a depth-0 widget under the popup catches taps
					// that miss the two buttons.
					var collider = widget.gameObject.AddComponent<BoxCollider>();
					collider.size = new Vector3(1024, 1024, 1f);
				}
			}
        }
    }

    void onTouchYesButton()
    {
        Application.Quit();
    }
    void onTouchNoButton()
    {
        // Keeps time frozen if a battle exists and the controller is locked; otherwise resumes
        // normal speed.
        if (rungame != null && is_lock) {
			Time.timeScale = 0f;
        }
        else {
			Time.timeScale = 1f;
        }
        PopupManager.Instance.Hide();
        is_quitpopup = false;
    }

	// Update is called once per frame
	void Update()
	{
        checkAndroidBackButton();
        // Polled every frame until the save data manager is ready; IsFirstBoot is then taken from
        // whether a save file had to be created.
        if (this.localDataLoadLock == true)
		{
			if (this.saveDataManager.IsReady)
			{
				this.localDataLoadLock = false;
				this.IsFirstBoot = this.saveDataManager.IsCreateSaveFile();
			}
			else
			{
				this.localDataLoadLock = true;
			}
		}

        if(localDataLoadLock == true)
        {
            return;
        }

        
    }

    public void SetFlash(int count, int start, int end, float time, Color col)
    {
        // Calls arriving while a flash is running are dropped rather than queued.
        if (this.isFlash)
        {
            return;
        }

        this.isFlash = true;
        StartCoroutine(flash(count, start, end, time, col));
    }

    /// <summary>
    /// Starts a new fade each frame the Fader is idle and stops after count fades have begun. With
    /// count 2, one fade starts, the loop waits until it ends, starts a second and then stops. With
    /// count 0, one fade still starts if the Fader is idle, otherwise none.
    /// </summary>
    IEnumerator flash(int count, int start, int end, float time, Color col)
    {
        int fadeCount = 0;
        while (this.isFlash)
        {
            if (!Fader.instance.IsFading())
            {
                setFade(start, end, time, col);
                fadeCount++;
            }
            if (fadeCount >= count)
            {
                this.isFlash = false;
            }
            yield return 0;
        }
    }

    public void setFade(int start, int end, float time, Color col)
    {
        Color startColor = col;
        Color endColor = col;
        // Alphas are given on a 0 to 255 scale: start 255 gives 1.0 and end 0 gives fully
        // transparent.
        startColor.a = start / 255.0f;
        endColor.a = end / 255.0f;
        Fader.instance.Fade(time, startColor, endColor, false);
    }

    public static GameObject LoadObject(string name, bool isAssetBundle = false)
    {
        return LoadObject(name, Vector3.zero, Quaternion.identity, isAssetBundle);
    }

    public static GameObject LoadObject(string name, Vector3 position, Quaternion rotationbool, bool isAssetBundle = false)
    {
        // Loads a prefab from Resources; a missing name logs an error and returns null instead of
        // instantiating.
        GameObject obj = Resources.Load(name) as GameObject;
        if (obj == null)
        {
            Debug.LogError("Resource Not Found Name = " + name);
            return null;
        }

        return UnityEngine.Object.Instantiate(obj, position, rotationbool) as GameObject;
    }

    void FixedUpdate() {
        TimeSpan ts = System.DateTime.Now - this.beforeDateTimeNow;
        // Truncating to whole seconds means the gap must reach 2 seconds to exceed
        // judgeResumeTime; backward clock jumps are caught the same way.
        long total = (long)(ts.TotalSeconds);
        if (total > judgeResumeTime || total < -judgeResumeTime)
        {
            // Marks that this step already ran resume, so OnApplicationPause skips a second call.
            this.pauseStatusLock = true;
            this.resume();
        }
        else
        {
            this.pauseStatusLock = false;
        }

        // Updated every fixed step, so the measured gap is the time since the previous step.
        this.beforeDateTimeNow = DateTime.Now;

    }
    
    void OnApplicationPause(bool pauseStatus) {
        // Runs resume only if FixedUpdate did not just do so; the flag is cleared again at the
        // end.
        if (this.pauseStatusLock == false)
        {
            this.resume();
        }

        // バトル中はポーズする
		if (rungame != null && Time.timeScale > 0)
		{
			var instance = (GetCurrentScene() as RunGameScene);
			instance.onPause();
		}

        this.pauseStatusLock = false;
    }

    void resume() {
        TimeSpan ts = System.DateTime.Now - this.beforeDateTimeNow;
        // Only gaps over 600 seconds in either direction re-base the server time; shorter gaps
        // just move the reference point forward.
        if (ts.TotalSeconds > judgeChangeTerminalTime || ts.TotalSeconds < -judgeChangeTerminalTime) {
            ts = beforeDateTimeNow - currentClientTime;
            Debug.Log("totalSpan : " + ts.TotalSeconds);
            SetCurrentServerTime(Network.Utils.DateTime2UnixTime(DateTime.UtcNow));
        }

        this.beforeDateTimeNow = DateTime.Now;


    }

    public DateTime CurrentTime {
        get { return Network.Utils.UnixTime2DateTime(this.CurrentUnixTime, true); }
    }
    public long CurrentUnixTime {
        // Server time at the last re-base plus local seconds since then, e.g. a base of 1000 read
        // 30 seconds later gives 1030.
        get { return currentServerUnixTime + getElapsedSecond; }
    }

    private long currentServerUnixTime;

    private long getElapsedSecond {
        // Whole seconds since currentClientTime on the local clock; negative if that clock was
        // moved back.
        get { return (long)(System.DateTime.Now - currentClientTime).TotalSeconds; }
    }

    private DateTime currentClientTime;

    /// <summary>
    /// Sets the base time and restarts the elapsed count from now, so CurrentUnixTime equals time
    /// straight after.
    /// </summary>
    public void SetCurrentServerTime(long time) {
        currentServerUnixTime = time;
        SetCurrentClientTime();
    }

    public void SetCurrentClientTime() {
        currentClientTime = System.DateTime.Now;
    }

    //PurchaseManagerをマネージャ内に作成
    public void setPurchaseManager() {
        // Created at most once, as a child object of this controller so it persists with it.
        if (this.purchaseManager == null) {
            GameObject prefabObj = new GameObject();
            purchaseManager = prefabObj.AddComponent<PurchaseManager>();
            prefabObj.name = "PurchaseManager";
            prefabObj.transform.parent = this.transform;
        }
    }

    //WebViewManagerをマネージャ内に作成
    private void setWebViewManager(int screenWidth, int screenHeight) {
        if (this.webViewManager == null) {
            GameObject prefabObj = new GameObject();
            webViewManager = prefabObj.AddComponent<WebViewManager>();
            webViewManager.SetScreenSize(screenWidth, screenHeight);
            prefabObj.name = "WebViewManager";
            prefabObj.transform.parent = this.transform;
        }
    }

    //交換リクエスト
    public System.Collections.IEnumerator OnWaitExchangeProcess(PurchaseItem item_data, System.Collections.IEnumerator onCallBackCoroutine = null, bool isShow = true) {
        //処理中はロック
        bool is_request = true;

		bool is_support_err = false;
		bool is_not_support_err = false;
		int err_code = 0;
		// The callbacks below only set local flags; the loop after PushApi waits on is_request
		// until one of them runs.
		var request = SingletonMonoBehaviour<Network.ApiFlowManager>.Instance.CreateApi<Network.ApiReqShopExchange>();
		request.PurchaseItemId = item_data.purchase_item_id;
		request.OnSuccessCallbak = (Network.ApiReqBase obj) => {
			TapjoyController.Instance.Purcase(TapjoyController.PurcaseType.Exchange, ((ShopExchangeResponse)request.ResultData.response_parameter).purchase_item);
			
			is_request = false;
			return Network.ApiReqBase.OnResultCode.SUCCESS;
		};
		request.OnFailedCallbak = (Network.ApiReqBase obj) => {
			is_request = false;
			is_not_support_err = true;
			return Network.ApiReqBase.OnResultCode.FAIL;
		};
		// Codes 113, 1301, 1302 and 1305 get their own handlers that suppress the default error
		// text, so this method can show a matching message.
		request.SetFailedCallbak(113, (Network.ApiReqBase obj) => {
			is_support_err = true;
			is_not_support_err = false; // この時点はfalseだけど念のため
			is_request = false;
			err_code = 113;
			return Network.ApiReqBase.OnResultCode.ERROR_DESCRIPTION_HIDE;
		});
		request.SetFailedCallbak(1301, (Network.ApiReqBase obj) => {
			is_support_err = true;
			is_not_support_err = false; // この時点はfalseだけど念のため
			is_request = false;
			err_code = 1301;
			return Network.ApiReqBase.OnResultCode.ERROR_DESCRIPTION_HIDE;
		});
		request.SetFailedCallbak(1302, (Network.ApiReqBase obj) => {
			is_support_err = true;
			is_not_support_err = false; // この時点はfalseだけど念のため
			is_request = false;
			err_code = 1302;
			return Network.ApiReqBase.OnResultCode.ERROR_DESCRIPTION_HIDE;
		});
		request.SetFailedCallbak(1305, (Network.ApiReqBase obj) => {
			is_support_err = true;
			is_not_support_err = false; // この時点はfalseだけど念のため
			is_request = false;
			err_code = 1305;
			return Network.ApiReqBase.OnResultCode.ERROR_DESCRIPTION_HIDE;
		});

		SingletonMonoBehaviour<Network.ApiFlowManager>.Instance.PushApi(request, true);
        while (is_request) { yield return null; }

		// Unhandled failures end the coroutine without starting onCallBackCoroutine.
		if (is_not_support_err)
		{
			yield break;
		}
		else if (is_support_err)
		{
			var param = PopupManager.Instance.GetParam<Common1ButtonPopupParam>();
			param.Title				= MasterData.Instance.GetMessagText(150);
			// Message ids are the error code plus 20000, e.g. 1302 gives 21302.
			if (err_code == 113)	param.Text = MasterData.Instance.GetMessagText(20113);
			if (err_code == 1301)	param.Text = MasterData.Instance.GetMessagText(21301);
			if (err_code == 1302)	param.Text = MasterData.Instance.GetMessagText(21302);
			if (err_code == 1305)	param.Text = MasterData.Instance.GetMessagText(21305);
			param.CallbackBtn		= () =>
			{
				PopupManager.Instance.Hide();
				if (onCallBackCoroutine != null) StartCoroutine(onCallBackCoroutine);
			};
			PopupManager.Instance.ShowPut<Common1ButtonPopup>(param);
		}
		else
		{
			// 交換成功の場合

			// 召喚用の素材リストを再取得
			is_request = true;
			Network.ApiReqSummonsMaterialList material_request = SingletonMonoBehaviour<Network.ApiFlowManager>.Instance.CreateApi<Network.ApiReqSummonsMaterialList>();
			material_request.OnSuccessCallbak = (Network.ApiReqBase obj) => {
				is_request = false;
				return Network.ApiReqBase.OnResultCode.SUCCESS;
			};
			material_request.OnFailedCallbak = (Network.ApiReqBase obj) => {
				is_request = false;
				return Network.ApiReqBase.OnResultCode.FAIL;
			};
			SingletonMonoBehaviour<Network.ApiFlowManager>.Instance.PushApi(material_request, true);
			while (is_request) { yield return null; }
            while (PopupManager.Instance.IsTranslating()) { yield return null; }

			// インベントリを再取得
			is_request = true;
			Network.ApiReqCheatItemList cheat_request = SingletonMonoBehaviour<Network.ApiFlowManager>.Instance.CreateApi<Network.ApiReqCheatItemList>();
			cheat_request.OnSuccessCallbak = (Network.ApiReqBase obj) => {
				is_request = false;
				return Network.ApiReqBase.OnResultCode.SUCCESS;
			};
			cheat_request.OnFailedCallbak = (Network.ApiReqBase obj) => {
				is_request = false;
				return Network.ApiReqBase.OnResultCode.FAIL;
			};
			SingletonMonoBehaviour<Network.ApiFlowManager>.Instance.PushApi(cheat_request, true);
			while (is_request) { yield return null; }
            while (PopupManager.Instance.IsTranslating()) { yield return null; }

			List<PurchaseItemContentsData> contentsDatas = MasterData.Instance.GetPurchaseItemContentsDatas(item_data.purchase_item_id);

			if (isShow)
			{
				ShopItemBasePupupParam param = PopupManager.Instance.GetParam<ShopItemBasePupupParam>();
				param.ShopItem			= item_data;
				param.OkAction			= (PurchaseItem data)=>{
					PopupManager.Instance.Hide();
                    if(!ReferenceEquals(onCallBackCoroutine, null)) StartCoroutine(onCallBackCoroutine);
				};
				// Items whose purchase data has more than one content entry use the set-item end
				// popup.
				if (contentsDatas.Count > 1) {
					PopupManager.Instance.ShowPut<ShopSetItemBuyEndPopup>(param);
				}
				else {
					PopupManager.Instance.ShowPut<ShopItemBuyEndPopup>(param);
				}
			}
			else
			{
				if (onCallBackCoroutine != null) StartCoroutine(onCallBackCoroutine);
			}
		}
    }
}
