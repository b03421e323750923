/*
 * Runs the summon screen. The player picks a category in SummonBodyView and confirms in a popup,
 * and OnSummonCheckResult then sends a summon request and starts SummonDirectCoroutine, a state
 * machine that advances once per frame and plays the reveal for each returned result. The
 * coroutine waits until both the summon request and a chained equipment list request have
 * succeeded. If more than one result came back it first shows an eleven-slot overview, then loops
 * setup, load, reveal, result popup and release once per result. The state lives in shared fields:
 * requestResult holds the results, currentSummonIndex points at the one shown, summonStatus is an
 * int that nextSummonStatus raises by one, and isSummonSkip cuts the loop short. finishSummon
 * restores the menu, destroys the reveal objects and, after a multi-result summon, opens the list
 * popup.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Network;
using Network.Api.DataModel;
using System;


/// <summary>
/// 召喚シーン.
/// </summary>
public class SummonScene : SceneBase
{
    // ---------------------------------------
    // SerializeField
    [SerializeField] private SummonBodyView objBodyView = null;

    // ---------------------------------------
    // protected

    /// <summary>
    /// 召喚演出状態.
    /// </summary>
    private enum SummonState
    {
        /// <summary>APIリクエスト待ち.</summary>
        ApiRequestWait = 0,
        /// <summary>ポップアップ非表示処理.</summary>
        HidePopup,
        /// <summary>APIリクエスト結果チェック.</summary>
        ApiResultCheck,

        /// <summary>11連召喚の準備.</summary>
        BaseSetup11,    // 11連召喚用のループではないAnimator設定
        /// <summary>
        /// Counts down from the 5-second timer armed in BaseSetup11; a skip, the timer reaching
        /// zero or a Fire1 release moves on to Release11.
        /// </summary>
        ResultWait11,   // 11連召喚 演出待ち
        /// <summary>
        /// Destroys the eleven-slot panel, then jumps to End when skipping; otherwise
        /// nextSummonStatus steps into BaseSetup, so after the overview every result is still
        /// revealed one at a time.
        /// </summary>
        Release11,      // 演出リソース解放

        /// <summary>単発召喚のループ用のAnimator設定.</summary>
        BaseSetup,      // 演出オブジェクトのセットアップ
        /// <summary>
        /// Re-entered from CheckNext for every result after the first; it rearms the 5-second timer
        /// before building the next reveal.
        /// </summary>
        LoopSetup,      // ループ中のAnimator設定
        /// <summary>
        /// Waits until layer 1 of the reveal Animator reaches its LoadWait state; a Fire1 release
        /// jumps it there.
        /// </summary>
        Start,          // 演出開始
        /// <summary>
        /// Polls the model or icon of the current result until it is ready, then sets the
        /// background, light and confetti by rarity.
        /// </summary>
        LoadWait,       // リソース読み込み待ち
        /// <summary>
        /// A skip here goes straight to Release, passing over Result and PopupCloseWait, so no
        /// result popup is opened.
        /// </summary>
        ResultWait,     // 演出結果表示待ち
        Result,         // 演出結果表示
        /// <summary>
        /// Holds while a result popup is showing, so popup callbacks still see the same
        /// currentSummonIndex.
        /// </summary>
        PopupCloseWait, // ポップアップ終了待ち
        Release,        // 演出リソース解放
        /// <summary>
        /// Advances currentSummonIndex and loops back to LoopSetup while results remain and no skip
        /// was requested; otherwise steps into End.
        /// </summary>
        CheckNext,      // 連続演出チェック

        // 演出終了
        End,
        /// <summary>
        /// Placed after End, so nextSummonStatus never reaches it; only ApiResultCheck sets it, and
        /// the coroutine turns it straight into End.
        /// </summary>
        ApiResultError,
    }

    // ---------------------------------------
    // private

    /// <summary>手を動かす表示.</summary>
    public enum eDisply
    {
        /// <summary>ネコ.</summary>
        Nyanko,
        /// <summary>トリ.</summary>
        Tori,
        /// <summary>装備.</summary>
        Soubi,
        /// <summary>巻物.</summary>
        Makimono,
    }

    /// <summary>
    /// Which panel the screen shows; chosen in Start, changed by OnChangeDisplay and OnBackAction,
    /// and read by OnStartSummonCheck to pick the confirmation popup type.
    /// </summary>
    private eDisply displayState = eDisply.Nyanko;
    /// <summary>
    /// Panel shown before the latest OnChangeDisplay; OnBackAction returns to it when leaving the
    /// Makimono panel.
    /// </summary>
    private eDisply lastDisplay = eDisply.Nyanko;

    // 召喚リクエスト
    bool isSummonReqEnd = false;
    /// <summary>
    /// Summon API object whose ResultDataList holds one entry per summon; it is null until the
    /// request succeeds, so every data accessor below depends on it being set first.
    /// </summary>
    private ApiReqSummonsDo requestResult = null;

    //---------------------------------------
    // serialized
    [SerializeField]
    private GameObject prefabSummon11Start = null;      // 11連召喚 演出開始
    /// <summary>
    /// Hidden in Awake and finishSummon and shown only by setupSummon11Base, so it appears only
    /// during multi-result summons; OnTouchSummon11Skip sets the flag the coroutine checks.
    /// </summary>
    [SerializeField]
    private GameObject objSkipButton = null;            // スキップボタン

    /// <summary>
    /// Instantiated once per summon run in setupSummonDirectBase and reused for every result until
    /// finishSummon destroys it.
    /// </summary>
    [SerializeField]
    private GameObject prefabSummonDirect = null;       // 召喚演出プレハブ
    /// <summary>
    /// Parent of the cat model; setupSummonDirectLoop parks it at y = -1000 and waitSummonUpdate
    /// moves it back to the origin once the model has loaded, so a half-loaded model is not seen.
    /// </summary>
    [SerializeField]
    private GameObject objNyankoModelNode = null;       // ネコ表示用のダミー
    /// <summary>
    /// Parent of the bird model, parked and restored the same way as the cat node.
    /// </summary>
    [SerializeField]
    private GameObject objToriModelNode = null;         // トリ表示用のダミー
    [SerializeField]
    private GameObject prefabEquipmentIcon = null;      // 装備アイコン
    /// <summary>
    /// One icon is made per run in setupSummonDirectBase and reparented into the result panel for
    /// each item result.
    /// </summary>
    [SerializeField]
    private GameObject prefabItemIcon = null;           // アイテムアイコン
    /// <summary>
    /// A new copy is made for every result in setupSummonDirectLoop under the ParticleCamera node;
    /// waitSummonUpdate turns on gold or silver confetti by rarity.
    /// </summary>
    [SerializeField]
    private GameObject prefabSummonParticle = null;     // キラキラパーティクル

    // 3Dモデル
    private MenuModelNyanko m_nekoModel = null;
    /// <summary>
    /// Both models are created once in Start and reused: setupSummonDirectLoop calls Setup with the
    /// new character, and releaseSummonUpdate calls Destroy after each reveal.
    /// </summary>
    private MenuModelTori m_toriModel = null;

    // アイテムアイコン
    PartsRootItemIcon0 ItemIcon = null;

    // 召喚演出オブジェクト
    private GameObject summonAnimeObject = null;
    /// <summary>
    /// Animator of summonAnimeObject; the loop sets resetTrigger, IsReady, IsFailed and RareType on
    /// it and reads the state of its layer 1.
    /// </summary>
    private Animator summonAnimator = null;
    /// <summary>
    /// Eleven-slot overview panel, built by setupSummon11Base and destroyed by
    /// releaseSummon11Update.
    /// </summary>
    private GameObject summon11AnimeObject = null;

    private GameObject summonParticleObject = null;

    // 召喚演出用
    private int currentSummonIndex = 0;
    /// <summary>
    /// Result kind from getSummonCategory for the current index; LoopSetup, LoadWait, Result and
    /// Release all switch on it, so it must stay unchanged from LoopSetup through Release.
    /// </summary>
    private int currentSummonCategory = 0;
    /// <summary>
    /// Stored as an int rather than a SummonState so nextSummonStatus can add one; this makes the
    /// enum's member order part of the flow.
    /// </summary>
    private int summonStatus = (int)SummonState.ApiRequestWait;

    /// <summary>
    /// Hides the skip button before the first frame; only setupSummon11Base shows it again.
    /// </summary>
    protected override void Awake()
    {
        base.Awake();

        // スキップボタンは非表示
        objSkipButton.SetActive(false);
    }

    /// <summary>
    /// Creates the two menu models, hooks the body view's callbacks, then picks the starting panel.
    /// Pending request info wins over saved info, and with neither, or with a mode no case matches,
    /// the panel stays Nyanko.
    /// </summary>
    protected override void Start()
    {
        base.Start();
        controller.game_flg = Controller.GAME_FLG.SUMMON;

        // 3Dモデル生成
        m_nekoModel = MenuModel.CreateUIModel<MenuModelNyanko>();
        m_nekoModel.SetNode(objNyankoModelNode);
        m_nekoModel.SetMotion(MenuModelNyanko.MenuMotion.Summon);
        m_toriModel = MenuModel.CreateUIModel<MenuModelTori>();
        m_toriModel.SetNode(objToriModelNode);

        // コールバック設定
        objBodyView.CallDisplayChange = OnChangeDisplay;
        objBodyView.CallSummonStartCheck = OnStartSummonCheck;

        // 保存情報の取得
        SummonSaveInfo saveInfo = SingletonMonoBehaviour<MenuSceneInfo>.Instance.GetCurrentSaveScne<SummonSaveInfo>();
        SummonSaveInfo requestInfo = SingletonMonoBehaviour<MenuSceneInfo>.Instance.GetRequestSceneInfo<SummonSaveInfo>();

        displayState = eDisply.Nyanko;
        if (saveInfo == null && requestInfo == null)
        {
            displayState = eDisply.Nyanko;
        }
        else if (requestInfo != null)
        {
            switch (requestInfo.Mode)
            {
                case SummonSaveInfo.eMode.Nyanko:
                    displayState = eDisply.Nyanko;
                    break;

                case SummonSaveInfo.eMode.Tori:
                    displayState = eDisply.Tori;
                    break;

                case SummonSaveInfo.eMode.Soubi:
                    displayState = eDisply.Soubi;
                    break;
            }
        }
        else if (saveInfo != null)
        {
            switch (saveInfo.Mode)
            {
                case SummonSaveInfo.eMode.Nyanko:
                    displayState = eDisply.Nyanko;
                    break;

                case SummonSaveInfo.eMode.Tori:
                    displayState = eDisply.Tori;
                    break;

                case SummonSaveInfo.eMode.Soubi:
                    displayState = eDisply.Soubi;
                    break;
            }
        }

        // 画面の初期化
        switch (displayState)
        {
            // Makimono is never chosen at start, so the view opens on one of the three summon
            // panels.
            case eDisply.Nyanko:
                objBodyView.OnInitView(SummonBodyView.eDisply.Nyanko);
                break;

            case eDisply.Tori:
                objBodyView.OnInitView(SummonBodyView.eDisply.Tori);
                break;

            case eDisply.Soubi:
                objBodyView.OnInitView(SummonBodyView.eDisply.Soubi);
                break;
        }

        // Consumes the request info so it is applied only once; the saved entry for this scene is
        // removed only when one was found.
        SingletonMonoBehaviour<MenuSceneInfo>.Instance.RequestInfo = null;
        if (saveInfo != null)
        {
            SingletonMonoBehaviour<MenuSceneInfo>.Instance.RemoveNowScene();
        }
    }

    protected override void Update()
    {
        base.Update();
    }

    protected override void endScene()
    {
        base.endScene();
    }

    /// <summary>
    /// Result being revealed; valid only while requestResult is set and currentSummonIndex is below
    /// playSummonCount, which holds from LoopSetup through Release.
    /// </summary>
    private Network.SummonsDoResult currecntSummonData
    {
        get
        {
            return requestResult.ResultDataList[currentSummonIndex];
        }
    }

    /// <summary>
    /// 召喚データの取得.
    /// </summary>
    /// <param name="index">指定のデータ番号.</param>
    public Network.SummonsDoResult indexSummonData( int index )
    {
        return requestResult.ResultDataList[index];
    }

    /// <summary>
    /// 召喚データ取得数.
    /// </summary>
    public int playSummonCount
    {
        // A count above one selects the eleven-slot overview and, in finishSummon, the list popup.
        get { return requestResult.ResultDataList.Count; }
    }

    /// <summary>
    /// 召喚演出をスキップ.
    /// </summary>
    public bool isSummonSkip
    {
        // Reset to false before each request and set by OnTouchSummon11Skip; read in ResultWait11,
        // releaseSummon11Update, setupSummonDirectBase, ResultWait, PopupCloseWait and CheckNext.
        get;
        set;
    }

    // 演出ステート設定
    private void setSummonStatus( SummonState state )
    {
        summonStatus = (int)state;
    }
    // 次の演出ステートへ
    private void nextSummonStatus()
    {
        // Steps to the next SummonState member by value; for example ResultWait (10) becomes
        // Result (11), and CheckNext (14) becomes End (15).
        summonStatus++;
    }

    /// <summary>
    /// 超激ガチャ演出かどうか.
    /// </summary>
    public bool isHighQualitySummon
    {
        // Set from the recipe id in OnSummonCheckResult; it chooses bg_02bs and light_re over
        // bg_02as and light_no before the rarity of each result is applied.
        get;
        set;
    }

    //召喚演出のコルーチン
    private IEnumerator SummonDirectCoroutine()
    {
        // Five-second cap on ResultWait11 and ResultWait; at 60 frames per second it runs out
        // after about 300 frames unless a Fire1 release or a skip ends it first.
        float resultWaitTimer = 5.0f;
        float timer = 0.0f;

        setSummonStatus(SummonState.ApiRequestWait);

        // Starts at the first result; only CheckNext advances it.
        currentSummonIndex = 0;

        // フェード開始
        Fader.instance.Fade(SCENE_CHANGE_DEFAULT_TIME, Color.clear, Color.black);

        while (true )
        {
            // Each pass waits for any running fade to finish, so a Fade started in one state
            // delays the next state until it completes; the opening fade to black also finishes
            // before the request flag is checked.
            while (Fader.instance.IsFading())
            {
                yield return null;
            }

            switch ((SummonState)summonStatus)
            {
                case SummonState.ApiRequestWait: //Api待ち
                    {
                        // Becomes true only in the equipment list success callback, which is
                        // chained after the summon request succeeds.
                        if (isSummonReqEnd == true)
                        {
                            nextSummonStatus();
                        }
                        break;
                    }
                case SummonState.HidePopup: //ポップアップ非表示処理.
                    {
                        // Hides the current popup, such as the communication popup opened in
                        // OnSummonCheckResult, before anything is revealed.
                        PopupManager.Instance.Hide();
                        nextSummonStatus();
                        break;
                    }
                case SummonState.ApiResultCheck: //リクエスト結果チェック
                {
                        // A null result goes to ApiResultError, which ends without a reveal; more
                        // than one result goes on to BaseSetup11, and a single result jumps to
                        // BaseSetup.
                        if (requestResult == null)
                        {
                            setSummonStatus(SummonState.ApiResultError);
                        }
                        else
                        {
                            if (playSummonCount > 1)
                            {
                                nextSummonStatus();
                            }
                            else
                            {
                                setSummonStatus(SummonState.BaseSetup);
                            }
                        }

                        break;
                    }
                case SummonState.BaseSetup11: //11連召喚演出の準備
                    {
                        // setupSummon11Base already advances to ResultWait11, so this case only
                        // adds the fader and menu changes and arms the timer.
                        setupSummon11Base();

                        // アイコン表面を超えたので親に従ってPopUp面へ
                        Fader.instance.SetFaderLayer("Popup");
                        // The menu is hidden for the reveal; the End case turns it back on and
                        // returns the fader to the UI layer.
                        menuObject.SetActive(false);
                        timer = resultWaitTimer;

                        break;
                    }
                case SummonState.ResultWait11: //11連召喚演出中
                    {
                        timer -= Time.deltaTime;
                        if( isSummonSkip == true )
                        {
                            nextSummonStatus();
                        }
                        else if (timer <= 0.0f)
                        {
                            nextSummonStatus();
                        }
                        else if (Input.GetButtonUp("Fire1") == true)
                        {
                            nextSummonStatus();
                        }
                        break;
                    }
                case SummonState.Release11: //11連召喚演出の終了 & 解放
                    {
                        releaseSummon11Update();
                        break;
                    }
                case SummonState.BaseSetup: //召喚演出の準備.
                    {
                        // setupSummonDirectBase itself advances to LoopSetup, or to End when the
                        // skip flag is already set.
                        setupSummonDirectBase();

                        // アイコン表面を超えたので親に従ってPopUp面へ
                        Fader.instance.SetFaderLayer("Popup");
                        menuObject.SetActive(false);

                        break;
                    }
                case SummonState.LoopSetup: //召喚演出のループ設定
                    {
                        // 演出待ち中の最大時間リセット.
                        timer = resultWaitTimer;

                        // ループ中の召喚演出設定
                        setupSummonDirectLoop();
                        break;
                    }
                case SummonState.Start: //召喚演出開始 --InGame  Sound Play:Summon--
                    {
                        // 召喚演出開始.
                        startSummonUpdate();

                        break;
                    }
                case SummonState.LoadWait: //リソース読み込み終了待ち
                    {
                        waitSummonUpdate();
                        break;
                    }
                case SummonState.ResultWait: //召喚演出中
                    {
                        timer -= Time.deltaTime;
                        if (isSummonSkip == true)
                        {
                            // Jumping to Release leaves no result popup open, and CheckNext then
                            // ends the run because the skip flag is still set.
                            setSummonStatus(SummonState.Release);
                        }
                        else if (timer <= 0.0f)
                        {
                            nextSummonStatus();
                        }
                        else if (Input.GetButtonUp("Fire1") == true)
                        {                                             
                            nextSummonStatus();
                        }

                        break;
                    }
                case SummonState.Result: //召喚演出表示
                    {
                        resultSummonUpdate();

                        break;
                    }
                case SummonState.PopupCloseWait: //ポップアップ終了待ち
                    {
                        // Stays here while a popup is showing, which keeps currentSummonIndex
                        // fixed while the popup button callbacks from the Result step read
                        // currecntSummonData.
                        if ( PopupManager.Instance.IsShowing() == false)
                        {
                            nextSummonStatus();
                            // The white fade started here must finish before Release runs, because
                            // every loop pass waits on the fader.
                            Fader.instance.Fade(0.4f, Color.clear, Color.white, true);
                        }
                        else if( isSummonSkip == true )
                        {
                            nextSummonStatus();
                            // With skip set, any popup still open is hidden and the flow moves on
                            // without waiting for the player.
                            PopupManager.Instance.Hide();
                            Fader.instance.Fade(0.4f, Color.clear, Color.white, true);
                        }
                        break;
                    }
                case SummonState.Release: //召喚演出の終了 & 解放
                    {
                        releaseSummonUpdate();

                        break;
                    }
                case SummonState.CheckNext: //連続召喚チェック
                    {
                        // 召喚演出の回数を更新.
                        currentSummonIndex++;
                        // With 3 results and no skip, indexes 1 and 2 go back to LoopSetup; after
                        // the third, the index is 3, equal to playSummonCount, and the flow steps
                        // into End.
                        if (currentSummonIndex < playSummonCount && isSummonSkip == false)
                        {
                            setSummonStatus(SummonState.LoopSetup);
                        }
                        else
                        {
                            nextSummonStatus();
                        }

                        break;
                    }
                case SummonState.End: //召喚演出終了.
                    {
                        // フェード終了
                        Fader.instance.SetFaderLayer("UI");
                        // Returns the fader to the UI layer and fades from white to clear over the
                        // restored menu.
                        Fader.instance.Fade(0.6f, Color.white, Color.clear, true);

                        SingletonMonoBehaviour<SoundManager>.Instance.PlayBGM( (int)SoundDefine.ePlayNo.INGAME_SELECTGACHA_01);

                        // 召喚演出の終了検知.
                        finishSummon();

                        // このメソッドが終わらないと次の画面に遷移ができないため.
                        // 次の画面に遷移する前に召喚演出なしでメニューのフェードイン.
                        menuObject.SetActive(true);

                        // Ends the coroutine; the next summon starts a fresh one from
                        // OnSummonCheckResult.
                        yield break;
                    }
                case SummonState.ApiResultError: //エラー発生（通信終了後に終了）
                    {
                        //終了.
                        setSummonStatus(SummonState.End);
                        break;
                    }
                default: //不正
                    {
                        break;
                    }
            }

            yield return null;

        }
    }

    // 召喚演出の準備.
    private void setupSummonDirectBase()
    {
        // パネルなどのセットアップ
        summonAnimeObject = Instantiate(prefabSummonDirect, Vector2.zero, Quaternion.identity) as GameObject;
        // The reveal object stays inactive until setupSummonDirectLoop enables it for the first
        // result.
        summonAnimeObject.SetActive(false);
        summonAnimator = summonAnimeObject.GetComponent<Animator>();
        // Parented under the body view with worldPositionStays false and given the view's layer,
        // so it sits in the view's local space at scale one.
        summonAnimeObject.transform.SetParent(objBodyView.gameObject.transform, false);
        summonAnimeObject.transform.localScale = Vector3.one;
        summonAnimeObject.layer = objBodyView.gameObject.layer;

        // アイコン
        GameObject item = Instantiate(prefabItemIcon);
        // One icon object serves every item result in the run; it is reparented per result and
        // destroyed in finishSummon.
        ItemIcon = item.GetComponent<PartsRootItemIcon0>();
        ItemIcon.Mode = PartsRootItemIcon0.eMode.IconOnly;

        //背景変更（旧演出用）
        GameObject baseNormalBG = summonAnimeObject.transform.FindChild("BackGroundPanel/NormalBG").gameObject;
        if( baseNormalBG != null )
        {
            UISprite spr = baseNormalBG.GetComponent<UISprite>();
            if( spr != null )
            {
                // 超ガチャ出現用.
                if ( isHighQualitySummon == true )
                {
                    spr.spriteName = "bg_02bs";
                }
                else
                {
                    spr.spriteName = "bg_02as";
                }
            }
        }

        // 光背変更（旧演出用）
        for (int i = 1; i <= 12; ++i)
        {
            // BackLight1 through BackLight12 all get the same light sprite here; waitSummonUpdate
            // later changes them by the result's rarity.
            GameObject baseNormalBGLight = summonAnimeObject.transform.FindChild("BackGroundPanel/NormalBG/BackLight" + i).gameObject;
            if (baseNormalBGLight != null)
            {
                UISprite spr = baseNormalBGLight.GetComponent<UISprite>();
                if (spr != null)
                {
                    // 超ガチャ出現用.
                    if (isHighQualitySummon == true)
                    {
                        spr.spriteName = "light_re";
                    }
                    else
                    {
                        spr.spriteName = "light_no";
                    }
                }
            }
        }

        // スキップ可能ならばスキップ
        if (isSummonSkip == true)
        {
            // With skip already set the run ends without any single reveal; otherwise the next
            // state is LoopSetup.
            setSummonStatus(SummonState.End);
        }
        else
        {
            // 演出開始.
            nextSummonStatus();
        }
    }


    // 召喚演出準備 11連召喚
    private void setupSummon11Base()
    {
        // スキップボタンをActive
        objSkipButton.SetActive(true);

        // パネルなどのセットアップ
        summon11AnimeObject = Instantiate(prefabSummon11Start, Vector2.zero, Quaternion.identity) as GameObject;
        // Kept inactive while its sprites are set, then shown once near the end of this method.
        summon11AnimeObject.SetActive(false);
        summon11AnimeObject.transform.SetParent(objBodyView.gameObject.transform, false);
        summon11AnimeObject.transform.localScale = Vector3.one;
        summon11AnimeObject.layer = objBodyView.gameObject.layer;

        // アイコンリスト作成
        List<UISprite> starObjList = new List<UISprite>();

        for(int i = 0 ; i < 11 ; i++)      // 11ガチャ専用
        { 
            // Collects the eleven DefaultStar sprites from Star00 to Star10; D2 pads the index to
            // two digits, so 3 becomes Star03.
            starObjList.Add( summon11AnimeObject.transform.FindChild("SummonPanel/Star" + string.Format("{0:D2}", i) + "/DefaultStar").gameObject.GetComponent<UISprite>() );
        }

        // 結果が無い分は非表示
        for(var i = playSummonCount ; i < 11 ; i++)        // 11ガチャ専用
        {
            // Slots past the result count are hidden; with 4 results, slots 4 through 10 are
            // disabled.
            starObjList[i].enabled = false;
        }

        // Bit 0 marks a result of 2 and bit 1 a result of 3 or 4; the circle sprite follows the
        // highest bit set.
        uint flag = 0;
        Network.SummonsDoResult retData;
        for (var i = 0 ; i < playSummonCount ; i++)
        {
            retData = indexSummonData(i);
            if (retData == null)
            {
                continue;
            }

            GameObject objHit = summon11AnimeObject.transform.FindChild("SummonPanel/Star" + i.ToString("D2") + "/DefaultStar").gameObject;
            if (objHit == null)
            {
                continue;
            }
            UISprite hitSprite = objHit.GetComponent<UISprite>();
            if (hitSprite == null)
            {
                continue;
            }
            // Results 0 and 1 share the plain sprite; a value not listed leaves the star with its
            // prefab sprite.
            switch (retData.SummonsResult)
            {
                case 0:     //失敗（超激、激レアと被った場合）
                case 1:     //通常
                    hitSprite.spriteName = "ms_tama_no";
                    break;
                case 2:     //レア
                    flag |= 1;
                    hitSprite.spriteName = "ms_tama_re";
                    break;
                case 3:     //激レア
                case 4:     //超激レア
                    flag |= 2;
                    hitSprite.spriteName = "ms_tama_geki";
                    break;

            }
        }

        GameObject CircleObj = summon11AnimeObject.transform.FindChild("SummonPanel/Circle/DefaultCircle").gameObject;
        if (CircleObj != null)
        {
            UISprite CircleSprite = CircleObj.GetComponent<UISprite>();
            if (CircleSprite != null)
            {
                // For example, results 1, 2, 1 give flag 1, so the circle uses ms_be_re; any 3 or
                // 4 sets bit 1 and ms_be_geki wins.
                if ((flag & 2) != 0)
                {
                    CircleSprite.spriteName = "ms_be_geki";
                }
                else if ((flag & 1) != 0)
                {
                    CircleSprite.spriteName = "ms_be_re";
                }
                else
                {
                    CircleSprite.spriteName = "ms_be_no";
                }
            }
        }

        //パネル表示
        summon11AnimeObject.SetActive(true);

        // フェード開始
        Fader.instance.Fade(SCENE_CHANGE_DEFAULT_TIME,  Color.white, Color.clear, true);

        // Stops the background music over one second and plays sound 306, the same start sound
        // each single reveal plays in setupSummonDirectLoop.
        SingletonMonoBehaviour<SoundManager>.Instance.StopBGM(1.0f);

        //召喚演出開始SE
        SingletonMonoBehaviour<SoundManager>.Instance.Play(306, SoundManager.Port.Item, 0, 100);

        //演出開始
        nextSummonStatus();
    }

    // ループ中の召喚演出設定
    private void setupSummonDirectLoop()
    {
        // 召喚のループ設定.
        currentSummonCategory = getSummonCategory(currentSummonIndex);


        // item stays null for cat, bird and equipment results and for a category matching no case,
        // so only item results are reparented below.
        GameObject item = null;
        switch (currentSummonCategory)
        {
            // ネコ
            case (int)Network.Define.LOGBONUS_TYPE.NYANKO:
                // Setup starts loading the model; waitSummonUpdate polls IsSetupModel before
                // showing it.
                m_nekoModel.Setup(currecntSummonData.MainCharacter);
                break;

            // トリ
            case (int)Network.Define.LOGBONUS_TYPE.TORI:
                m_toriModel.Setup(currecntSummonData.SupportCharacter);
                break;

            // アクセサリ
            case (int)Network.Define.LOGBONUS_TYPE.EQUIP:
                // Equipment has no object in the reveal; its details appear only in the popup of
                // the Result step.
                break;

            // アイテム
            case (int)Network.Define.LOGBONUS_TYPE.CAP_ITEM:
            case (int)Network.Define.LOGBONUS_TYPE.CHEAT:
                // Reactivates the shared icon from setupSummonDirectBase, which
                // releaseSummonUpdate deactivated after the previous item result.
                item = ItemIcon.gameObject;
                item.SetActive(true);
                if (currentSummonCategory == (int)Network.Define.LOGBONUS_TYPE.CHEAT)
                {
                    ItemIcon.ItemID = currecntSummonData.CheatItem.cheat_item_id;
                }
                else
                {
                    // Money results always show item id 3, the same id popupSummonItem puts in its
                    // popup.
                    ItemIcon.ItemID = 3;
                }
                ItemIcon.ApplyParts();
                break;
        }

        //コスト削減のため、アイテム表示はState切り替わるだけ
        if (item != null)
        {
            // アイテムのパレント先.
            Transform itemParent = null;

            // 親情報の取得.
            if (currecntSummonData.SummonsResult == (int)SummonRarity.FAILED)
            {
                // Failed results put the icon under ResultPanel/Failed/Item and all others under
                // ResultPanel/Success/Item; worldPositionStays false keeps its local layout.
                itemParent = summonAnimeObject.transform.FindChild("ResultPanel/Failed/Item");
            }
            else
            {
                itemParent = summonAnimeObject.transform.FindChild("ResultPanel/Success/Item");
            }

            // 親情報のセット.
            item.transform.SetParent(itemParent, false);
            item.transform.localRotation = Quaternion.identity;
            item.transform.localScale = Vector3.one;
        }

        // 召喚用ノードの表示の位置を設定.
        objNyankoModelNode.transform.localPosition = new Vector3(0, -1000.0f, 0);
        objToriModelNode.transform.localPosition = new Vector3(0, -1000.0f, 0);

        ItemIcon.transform.localPosition = new Vector3(0, -1000.0f, 0);
        // パネルなどのセットアップ.
        summonAnimeObject.SetActive(true);
        // resetTrigger is fired for the new result, IsReady stays false until waitSummonUpdate
        // finishes loading, and IsFailed and RareType are set from the result's SummonsResult.
        summonAnimator.SetTrigger("resetTrigger");
        summonAnimator.SetBool("IsReady", false);
        summonAnimator.SetBool("IsFailed", currecntSummonData.SummonsResult == (int)SummonRarity.FAILED );
        summonAnimator.SetInteger("RareType", currecntSummonData.SummonsResult);

        // フェード開始
        Fader.instance.Fade(SCENE_CHANGE_DEFAULT_TIME, Color.white, Color.clear, true);

        SingletonMonoBehaviour<SoundManager>.Instance.StopBGM(1.0f);

        //召喚演出開始SE
        SingletonMonoBehaviour<SoundManager>.Instance.Play(306, SoundManager.Port.Item, 0, 100);

        //演出背景制御（超激ガチャだけ特殊）
        //背景変更予定
        GameObject baseNormalBG = summonAnimeObject.transform.FindChild("BackGroundPanel/NormalBG").gameObject;
        // The background and lights set in setupSummonDirectBase are set again for every result,
        // undoing the rarity sprites waitSummonUpdate chose for the previous one.
        if (baseNormalBG != null)
        {
            UISprite spr = baseNormalBG.GetComponent<UISprite>();
            if (spr != null)
            {
                // 超ガチャ出現用.
                if (isHighQualitySummon == true)
                {
                    spr.spriteName = "bg_02bs";
                }
                else
                {
                    spr.spriteName = "bg_02as";
                }
            }
        }

        // 光背変更予定
        for (int i = 1; i <= 12; ++i)
        {
            GameObject baseNormalBGLight = summonAnimeObject.transform.FindChild("BackGroundPanel/NormalBG/BackLight" + i).gameObject;
            if (baseNormalBGLight != null)
            {
                UISprite spr = baseNormalBGLight.GetComponent<UISprite>();
                if (spr != null)
                {
                    // 超ガチャ出現用.
                    if (isHighQualitySummon == true)
                    {
                        spr.spriteName = "light_re";
                    }
                    else
                    {
                        spr.spriteName = "light_no";
                    }
                }
            }
        }

        //------
        summonParticleObject = Instantiate(prefabSummonParticle, Vector2.zero, Quaternion.identity) as GameObject;
        // A new particle object is made for each result with both confetti children off;
        // waitSummonUpdate turns one of them on by rarity and activates the object.
        summonParticleObject.SetActive(false);
        summonParticleObject.transform.FindChild("ConfettiGold").gameObject.SetActive(false);
        summonParticleObject.transform.FindChild("ConfettiSilver").gameObject.SetActive(false);
        // Parented under the reveal's ParticleCamera node and given that node's layer.
        summonParticleObject.transform.SetParent(summonAnimeObject.gameObject.transform.FindChild("ParticleCamera").transform, false);
        summonParticleObject.transform.localScale = Vector3.one;
        summonParticleObject.layer = summonAnimeObject.gameObject.transform.FindChild("ParticleCamera").gameObject.layer;

        //次へ
        nextSummonStatus();
    }



    // 召喚結果から召喚の種類を取得.
    private int getSummonCategory(int index)
    {
        // The first filled field decides, in the order MainCharacter, SupportCharacter, Equipment,
        // CheatItem, then a non-zero Money; an entry with both Equipment and Money counts as
        // equipment. A null entry, or one with none of these set, returns 0.
        int giftCategory = 0;
        Network.SummonsDoResult resultdata = indexSummonData(index);
        if (resultdata == null)
        {
            return 0;
        }

        if (resultdata.MainCharacter != null)
        {
            giftCategory = (int)Network.Define.LOGBONUS_TYPE.NYANKO;
        }
        else if (resultdata.SupportCharacter != null)
        {
            giftCategory = (int)Network.Define.LOGBONUS_TYPE.TORI;
        }
        else if (resultdata.Equipment != null)
        {
            giftCategory = (int)Network.Define.LOGBONUS_TYPE.EQUIP;
        }
        else if (resultdata.CheatItem != null) //見習いおてつだいさんのチートアイテム
        {
            giftCategory = (int)Network.Define.LOGBONUS_TYPE.CHEAT;
        }
        else if (resultdata.Money != 0)
        {
            giftCategory = (int)Network.Define.LOGBONUS_TYPE.CAP_ITEM;
        }

        return giftCategory;
    }

    // 召喚演出開始
    private void startSummonUpdate()
    {
        // A Fire1 release jumps layer 1 straight to its LoadWait state.
        if (Input.GetButtonUp("Fire1") == true)
        {
            summonAnimator.Play("LoadWait", 1);
        }
        // Once layer 1 is in LoadWait, a zero-length fade holds the screen white while the result
        // loads.
        if (summonAnimator.GetCurrentAnimatorStateInfo(1).IsName("LoadWait") == true)
        {
            // フェード解除
            Fader.instance.Fade(0.0f, Color.white, Color.white);

            //次へ
            nextSummonStatus();
        }
    }

    // 分離したセットアップ終了待ち.
    private void waitSummonUpdate()
    {
        // Stays false for a category that no case handles, which keeps the coroutine in LoadWait.
        bool isSetupEnd = false;

        switch (currentSummonCategory)
        {
            // ネコ
            case (int)Network.Define.LOGBONUS_TYPE.NYANKO:
                // For cats the node returns to the origin and the Summon motion is set again on
                // the newly loaded model.
                if (m_nekoModel.IsSetupModel() == true)
                {
                    isSetupEnd = true;
                    objNyankoModelNode.transform.localPosition = Vector3.zero;
                    m_nekoModel.SetMotion(MenuModelNyanko.MenuMotion.Summon);
                }
                break;

            // トリ
            case (int)Network.Define.LOGBONUS_TYPE.TORI:
                if (m_toriModel.IsSetupModel() == true)
                {
                    isSetupEnd = true;
                    objToriModelNode.transform.localPosition = Vector3.zero;
                }
                break;

            // アクセサリ
            case (int)Network.Define.LOGBONUS_TYPE.EQUIP:
                // Equipment has nothing to load, so it is ready at once.
                isSetupEnd = true;
                break;

            // アイテム
            case (int)Network.Define.LOGBONUS_TYPE.CAP_ITEM:
            case (int)Network.Define.LOGBONUS_TYPE.CHEAT:
                // Item icons need no loading; the icon is simply moved back from y = -1000.
                ItemIcon.transform.localPosition = Vector3.zero;
                isSetupEnd = true;
                break;
        }


        if (isSetupEnd == true)
        {
            // フェード解除
            Fader.instance.Fade(1.0f, Color.white, Color.clear);
            // The white screen fades out over one second and IsReady is set true now that the
            // result is in place.
            summonAnimator.SetBool("IsReady", true);

            // 決定がスキップさせてしまうため入力と再生を自前で行なう.
            StartCoroutine(resultSePlay(!(currecntSummonData.SummonsResult == (int)SummonRarity.FAILED)));

            // 背景変更予定
            int rareType = 0;
            // rareType groups results: failed and normal give 0, rare gives 1, and super rare and
            // X rare give 2; it picks the lights, BackMark, BackWave and confetti below.
            GameObject baseNormalBG = summonAnimeObject.transform.FindChild("BackGroundPanel/NormalBG").gameObject;
            if (baseNormalBG != null)
            {
                UISprite spr = baseNormalBG.GetComponent<UISprite>();
                if (spr != null)
                {
                    switch (currecntSummonData.SummonsResult)
                    {
                        case (int)SummonRarity.FAILED: //失敗
                        case (int)SummonRarity.DEFAULT: //通常
                            {
                                rareType = 0;
                                spr.spriteName = "bg_02as";
                                break;
                            }
                        case (int)SummonRarity.RARE: //レア
                            {
                                rareType = 1;
                                spr.spriteName = "bg_02bs";
                                break;
                            }
                        case (int)SummonRarity.SUPER_RARE: //超激
                        case (int)SummonRarity.X_RARE: //激
                            {
                                rareType = 2;
                                spr.spriteName = "bg_02cs";
                                break;
                            }
                    }
                }
            }

            // 光背変更予定
            for (int i = 1; i <= 12; ++i)
            {
                // For example, a RARE result gives rareType 1, so all twelve lights use light_re,
                // BackMark uses bg_03b, BackWave uses bg_04b and the silver confetti is turned on.
                GameObject baseNormalBGLight = summonAnimeObject.transform.FindChild("BackGroundPanel/NormalBG/BackLight" + i).gameObject;
                if (baseNormalBGLight != null)
                {
                    UISprite spr = baseNormalBGLight.GetComponent<UISprite>();
                    if (spr != null)
                    {
                        switch (rareType)
                        {
                            case 0: //通常
                                {
                                    spr.spriteName = "light_no";
                                    break;
                                }
                            case 1: //レア
                                {
                                    spr.spriteName = "light_re";
                                    break;
                                }
                            case 2: //超激でガチャ
                                {
                                    spr.spriteName = "light_geki";
                                    break;
                                }
                        }
                    }
                }
            }

            // 成功
            GameObject ObjC = summonAnimeObject.transform.FindChild("BackGroundPanel/SuccessBG/BackMark").gameObject;
            if (ObjC != null)
            {
                UISprite spr = ObjC.GetComponent<UISprite>();
                if (spr != null)
                {
                    switch (rareType)
                    {
                        case 0: //通常
                            {
                                spr.spriteName = "bg_03a";
                                break;
                            }
                        case 1: //レア
                            {
                                spr.spriteName = "bg_03b";
                                break;
                            }
                        case 2: //超激でガチャ
                            {
                                spr.spriteName = "bg_03c";
                                break;
                            }
                    }
                }
            }

            // 成功
            GameObject ObjD = summonAnimeObject.transform.FindChild("BackGroundPanel/SuccessBG/BackWave").gameObject;
            if (ObjD != null)
            {
                UISprite spr = ObjD.GetComponent<UISprite>();
                if (spr != null)
                {
                    switch (rareType)
                    {
                        case 0: //通常
                            {
                                spr.spriteName = "bg_04";
                                break;
                            }
                        case 1: //レア
                            {
                                spr.spriteName = "bg_04b";
                                break;
                            }
                        case 2: //超激でガチャ
                            {
                                spr.spriteName = "bg_04c";
                                break;
                            }
                    }
                }
            }

            // Only rareType 1 and 2 get confetti; a failed or normal result activates the particle
            // object with both confetti children still off.
            if (rareType==2)
            {
                summonParticleObject.transform.FindChild("ConfettiGold").gameObject.SetActive(true);
            }
            else if (rareType == 1)
            {
                summonParticleObject.transform.FindChild("ConfettiSilver").gameObject.SetActive(true);
            }

            summonParticleObject.gameObject.SetActive(true );

            //次へ
            nextSummonStatus();
        }
    }

    // 召喚結果表示
    private void resultSummonUpdate()
    {
        // Opens one popup for the category and advances at once, leaving PopupCloseWait to wait
        // for it to close; a category with no case opens nothing, and PopupCloseWait passes
        // straight on.
        switch (currentSummonCategory)
        {
            // ネコ
            case (int)Network.Define.LOGBONUS_TYPE.NYANKO:
                popupSummonCharacter();
                break;

            // トリ
            case (int)Network.Define.LOGBONUS_TYPE.TORI:
                popupSummonPet();
                break;

            // アクセサリ
            case (int)Network.Define.LOGBONUS_TYPE.EQUIP:
                popupSummonAccessory();
                break;

            // アイテム
            case (int)Network.Define.LOGBONUS_TYPE.CAP_ITEM:
            case (int)Network.Define.LOGBONUS_TYPE.CHEAT:
                popupSummonItem();
                break;
        }
        //次へ
        nextSummonStatus();
    }

    // 召喚演出：SE再生.
    private IEnumerator resultSePlay(bool isSuccess)
    {
        // Waits 0.7 seconds of frame time, then plays 307 for any non-failed result and 308 for a
        // failed one; it runs beside the state machine, so later state changes or a skip do not
        // stop it.
        float timer = 0.7f;

        // タイマー中は待機.
        while (timer > 0.0f)
        {
            timer -= Time.deltaTime;
            yield return null;
        }

        if (isSuccess == true)
        {
            SingletonMonoBehaviour<SoundManager>.Instance.Play(307, SoundManager.Port.Item, 0, 100);
        }
        else
        {
            SingletonMonoBehaviour<SoundManager>.Instance.Play(308, SoundManager.Port.Item, 0, 100);
        }
    }

    // 結果表示：キャラクター.
    private void popupSummonCharacter()
    {
        // A new cat opens its detail popup; a duplicate first shows a one-button notice whose OK
        // handler opens the follow-up popup.
        if (currecntSummonData.IsNyankoSkillUp == false)
        {
            // ダブリでない時.
            NekoShosaiSPopupParam param = PopupManager.Instance.GetParam<NekoShosaiSPopupParam>();
            param.NyankoData = currecntSummonData.MainCharacter;
            PopupManager.Instance.Show<NekoShosaiSPopup>(param);
        }
        else
        {
            //かぶり時はポップアップ被りを防止するためダブリ専用ポップアップを開く
            Common1ButtonPopupParam param2 = PopupManager.Instance.GetParam<Common1ButtonPopupParam>();
            param2.ButtonImg = Common1ButtonPopupParam.eButtonImg.OK;
            param2.Text = SingletonBase<Data.MasterData>.Instance.GetMessagText((int)Data.MessageDefine.NEKO_OVERLAP_EXPLANATION);
            param2.Title = SingletonBase<Data.MasterData>.Instance.GetMessagText((int)Data.MessageDefine.CHANCE_FIT_NYANKO);
            param2.CallbackBtn = () =>
            {
                // The handler reads currecntSummonData when OK is pressed, while the coroutine is
                // still in PopupCloseWait. Equal luck before and after means the max popup with
                // the soul amount; a change opens the luck popup with both records.
                Network.Api.DataModel.MainCharacter lastData = currecntSummonData.MainCharacterLast;
                Network.Api.DataModel.MainCharacter nextData = currecntSummonData.MainCharacter;
                //  ダブリ時のレベルチェック
                if (lastData.luck == nextData.luck)
                {  // はMAXレベル
                    NekoDavuriMaxPopupParam param = PopupManager.Instance.GetParam<NekoDavuriMaxPopupParam>();
                    param.NyankoData = currecntSummonData.MainCharacter;
                    param.Soul = currecntSummonData.Soul;
                    // Only the first overlap reward is shown; with none, a Reward whose
                    // reward_type is -1 is passed instead.
                    if (currecntSummonData.OverlapDatas.Count >= 1)
                    {
                        param.RewardData = currecntSummonData.OverlapDatas[0];
                    }
                    else
                    {
                        Debug.Log("ダブリ時のアイテム入手データ取得失敗");
                        Reward dWork = new Reward();
                        dWork.reward_type = -1;
                        param.RewardData = dWork;
                    }
                    PopupManager.Instance.Show<NekoDavuriMaxPopup>(param, true);
                }
                else
                { //まだLevelUP可
                    NekoTokugiSPopupParam param = PopupManager.Instance.GetParam<NekoTokugiSPopupParam>();
                    param.BeforeData = lastData;
                    param.AfterData = nextData;
                    if (currecntSummonData.OverlapDatas.Count >= 1)
                    {
                        param.RewardData = currecntSummonData.OverlapDatas[0];
                    }
                    else
                    {
                        Debug.Log("ダブリ時のアイテム入手データ取得失敗");
                        Reward dWork = new Reward();
                        dWork.reward_type = -1;
                        param.RewardData = dWork;
                    }
                    PopupManager.Instance.Show<NekoLuckSPopup>(param, true);
                }
            };
            PopupManager.Instance.Show<Common1ButtonPopup>(param2);
        }
    }

    // 結果表示：サポートキャラクター.
    private void popupSummonPet()
    {
        // A new bird opens its detail popup; a duplicate first shows a one-button notice whose OK
        // handler chooses the follow-up popup.
        if (currecntSummonData.IsToriSkillUp == false)
        {
            ToriShosaiSPopupParam param = PopupManager.Instance.GetParam<ToriShosaiSPopupParam>();
            param.ToriData = currecntSummonData.SupportCharacter;
            PopupManager.Instance.Show<ToriShosaiSPopup>(param);
        }
        else
        {
            //かぶり時はポップアップ被りを防止するためダブリ専用ポップアップを開く
            Common1ButtonPopupParam param2 = PopupManager.Instance.GetParam<Common1ButtonPopupParam>();
            param2.ButtonImg = Common1ButtonPopupParam.eButtonImg.OK;
            param2.Text = SingletonBase<Data.MasterData>.Instance.GetMessagText((int)Data.MessageDefine.TORI_OVERLAP_EXPLANATION);
            // At max level the max popup gets max_level and the soul amount; otherwise the
            // level-up popup shows level - 1 to level, e.g. 4 to 5 for a bird now at level 5.
            param2.CallbackBtn = () =>
            {
                //  ダブリ時のレベルチェック
                if (currecntSummonData.SupportCharacter.BaseData.max_level == currecntSummonData.SupportCharacter.level)
                {  // はMAXレベル
                    ToriKyoukaMaxPopupParam param = PopupManager.Instance.GetParam<ToriKyoukaMaxPopupParam>();
                    param.ToriID = currecntSummonData.SupportCharacter.support_character_id;
                    param.Level = currecntSummonData.SupportCharacter.BaseData.max_level;
                    param.Soul = currecntSummonData.Soul;
                    if (currecntSummonData.OverlapDatas.Count >= 1)
                    {
                        param.RewardData = currecntSummonData.OverlapDatas[0];
                    }
                    else
                    {
                        Debug.Log("ダブリ時のアイテム入手データ取得失敗");
                        Reward dWork = new Reward();
                        dWork.reward_type = -1;
                        param.RewardData = dWork;
                    }
                    PopupManager.Instance.Show<ToriKyoukaMaxPopup>(param, true);
                }
                else
                { //まだLevelUP可
                    ToriKyoukaPopupParam param = PopupManager.Instance.GetParam<ToriKyoukaPopupParam>();
                    param.ToriID = currecntSummonData.SupportCharacter.support_character_id;
                    param.PreLevel = currecntSummonData.SupportCharacter.level - 1;
                    param.NextLevel = currecntSummonData.SupportCharacter.level;
                    if (currecntSummonData.OverlapDatas.Count >= 1)
                    {
                        param.RewardData = currecntSummonData.OverlapDatas[0];
                    }
                    else
                    {
                        Debug.Log("ダブリ時のアイテム入手データ取得失敗");
                        Reward dWork = new Reward();
                        dWork.reward_type = -1;
                        param.RewardData = dWork;
                    }
                    PopupManager.Instance.Show<ToriKyoukaPopup>(param, true);
                }
            };
            PopupManager.Instance.Show<Common1ButtonPopup>(param2);
        }
    }

    // 結果表示：装備
    private void popupSummonAccessory()
    {
        // When IsEquipmentMax is true, closing the detail popup opens a notice; the close handler
        // is assigned to the param object after Show has already received it.
        SoubiShosaiPopupParam param = PopupManager.Instance.GetParam<SoubiShosaiPopupParam>();
        param.EquipmentData = currecntSummonData.Equipment;
        param.WindowType = 0;   // OKボタンしかない
        PopupManager.Instance.Show<SoubiShosaiPopup>(param);

        //装備満タンの時はダブリ除外した状態（装備が存在しないことチェック）
        if (currecntSummonData.IsEquipmentMax == true)
        {
            param.CallbackCloseBtn = () =>
            {
                Common1ButtonPopupParam param2 = PopupManager.Instance.GetParam<Common1ButtonPopupParam>();
                param2.ButtonImg = Common1ButtonPopupParam.eButtonImg.OK;
                param2.Text = SingletonBase<Data.MasterData>.Instance.GetMessagText((int)Data.MessageDefine.DEVICE_OVERLAP_EXPLANATION);
                PopupManager.Instance.Show<Common1ButtonPopup>(param2);
                // The notice's button handler is also assigned after Show, on the same param
                // object; pressing it hides the top popup.
                param2.CallbackBtn = () =>
                {
                    PopupManager.Instance.Hide();
                };
            };
        }
    }

    // 結果表示：アイテム.
    private void popupSummonItem()
    {
        int itemId;
        int itemNum;
        // Cheat results use the cheat item's id and quantity; money results use item id 3 with
        // Money as the count, matching the icon shown in setupSummonDirectLoop.
        if (currentSummonCategory == (int)Network.Define.LOGBONUS_TYPE.CHEAT)
        {
            // チート
            itemId = currecntSummonData.CheatItem.cheat_item_id;
            itemNum = currecntSummonData.CheatItem.quantity;
        }
        else
        {
            // にゃんこチケット
            itemId = 3;
            itemNum = currecntSummonData.Money;
        }


        // アイテムリストから該当idを検索.
        Data.ItemDataBase data = SingletonBase<Data.MasterData>.Instance.GetItemData(itemId,currentSummonCategory);

        // アイテムデータから得られたデータの挿入.
        Network.Api.DataModel.Present present = new Network.Api.DataModel.Present
        {
            present_sequence_id = 0,
            type = currentSummonCategory,
            value_1 = itemId,
            value_2 = 0,
            value_3 = 0,
            value_4 = 0,
            quantity = itemNum,
            title = string.Empty,
            description = data.description,
            accepted = 0
        };

        // 結果表示のポップアップ.
        PresentPopupParam param = PopupManager.Instance.GetParam<PresentPopupParam>();
        // The Present is built only to feed the popup: type is the category, value_1 the item id,
        // quantity the count, and the description comes from the master item data looked up by id
        // and category.
        param.PresentData = present;
        param.WindowType = PresentPopup.eWindowType.Summon;
        // OK only hides the popup; PopupCloseWait then finds none showing and moves on.
        param.CallbackOK = () => { PopupManager.Instance.Hide(); };

        // 画面に表示.
        PopupManager.Instance.Show<PresentPopup>(param);
    }

    // 召喚格納物破棄.
    private void releaseSummonUpdate()
    {
        // Frees what setupSummonDirectLoop prepared for this result: the cat or bird model is
        // destroyed, while the shared item icon is only detached and hidden so the next item
        // result can reuse it.
        switch (currentSummonCategory)
        {
            // ネコ
            case (int)Network.Define.LOGBONUS_TYPE.NYANKO:
                m_nekoModel.Destroy();
                break;

            // トリ
            case (int)Network.Define.LOGBONUS_TYPE.TORI:
                m_toriModel.Destroy();
                break;

            // アクセサリ
            case (int)Network.Define.LOGBONUS_TYPE.EQUIP:
                break;

            // アイテム
            case (int)Network.Define.LOGBONUS_TYPE.CAP_ITEM:
            case (int)Network.Define.LOGBONUS_TYPE.CHEAT:
                ItemIcon.transform.parent = null;
                ItemIcon.gameObject.SetActive(false);
                break;
        }

        nextSummonStatus();
    }

    // 召喚演出格納物破棄 11連召喚.
    private void releaseSummon11Update()
    {
        // フェード解除
        Fader.instance.Fade(0.0f, Color.clear, Color.white, true);

        // The screen has just been set to white at once; if skip was pressed the run then ends,
        // otherwise BaseSetup builds the single reveal for the first result.
        if (summon11AnimeObject != null)
        {
            summon11AnimeObject.SetActive(false);
            // Detached before DestroyObject, which in Unity removes the object only at the end of
            // the frame.
            summon11AnimeObject.transform.parent = null;
            DestroyObject(summon11AnimeObject);
        }

        if (isSummonSkip == true)
        {
            setSummonStatus(SummonState.End);
        }
        else
        {
            nextSummonStatus();
        }
    }

    // 召喚演出終了.
    private void finishSummon()
    {
        // Refreshes the body view, unlocks the controller and re-enables the buttons that
        // OnSummonCheckResult disabled.
        objBodyView.OnSeupDisplayEvent();
        controller.is_lock = false;
        objBodyView.SetActiveButton(true);

        // The reveal object and the shared icon are destroyed together; both exist only after
        // BaseSetup has run, and a skip during the eleven-slot overview reaches End without it.
        if (summonAnimeObject != null)
        {
            summonAnimeObject.SetActive(false);
            summonAnimeObject.transform.parent = null;
            DestroyObject(summonAnimeObject);

            Destroy(ItemIcon.gameObject);
        }

        objSkipButton.SetActive(false);

        //　連続召喚モードなら演出終わったら一覧画面起動
        if (playSummonCount > 1)
        {
            // With more than one result the list popup opens after the reveals, including when
            // they were skipped.
            Summon11PopupParam param = PopupManager.Instance.GetParam<Summon11PopupParam>();
            PopupManager.Instance.Show<Summon11Popup>(param);
        }
    }

    /// <summary>
    /// 召喚演出をスキップ：11連召喚用.
    /// </summary>
    public void OnTouchSummon11Skip()
    {
        // スキップフラグ.
        isSummonSkip = true;
    }

    //召喚チュートリアルの追加
    private IEnumerator StartTutorial()
    {
        // Waits one frame, then shows the summon summary popup; its OK button unlocks the
        // controller, hides the popup and re-enables the view's buttons.
        yield return null;

        SummaryPopupParam param = PopupManager.Instance.GetParam<SummaryPopupParam>();
        param.Type = SummaryPopup.Type.Summon;
        param.CallbackOKButton = () => {
            controller.is_lock = false;
            PopupManager.Instance.Hide();
            objBodyView.SetActiveButton(true);
        };
        PopupManager.Instance.Show<SummaryPopup>(param);

    }

    /// <summary>
    /// 戻るボタン.
    /// </summary>
    public void OnBackAction()
    {
        // ポップアップ表示中は他のアクションを受け付けない.
        if (controller.is_lock == true)
        {
            return;
        }

        // 召喚画像を表示中.
        if (displayState == eDisply.Makimono)
        {
            // 召喚画像から戻る.
            switch (lastDisplay)
            {
                // On the Makimono panel, back returns to the panel shown before it; if that was
                // also Makimono, the default case falls back to Nyanko.
                case eDisply.Nyanko: //ネコの進化素材召喚
                    objBodyView.OnInitView(SummonBodyView.eDisply.Nyanko);
                    displayState = eDisply.Nyanko;
                    break;

                case eDisply.Tori: //トリの進化素材召喚
                    objBodyView.OnInitView(SummonBodyView.eDisply.Tori);
                    displayState = eDisply.Tori;
                    break;

                case eDisply.Soubi: //装備の進化素材召喚
                    objBodyView.OnInitView(SummonBodyView.eDisply.Soubi);
                    displayState = eDisply.Soubi;
                    break;

                default: //それ以外は、ネコの進化素材召喚
                    objBodyView.OnInitView(SummonBodyView.eDisply.Nyanko);
                    displayState = eDisply.Nyanko;
                    break;

            }

            // lastDisplay now equals displayState, which is no longer Makimono, so the next back
            // press leaves the scene.
            lastDisplay = displayState;
        }
        else
        {
            // 通常時は画面遷移
            controller.is_lock = true;

            // 後方の情報を設定.
            SceneSaveInfoBase saveScene = SingletonMonoBehaviour<MenuSceneInfo>.Instance.GetCurrentSaveScne<SceneSaveInfoBase>();

            // 方向情報を取得.
            if (saveScene == null)
            {
                // is_lock was set first so no other action runs during the transition; with no
                // saved scene, or a saved scene whose name lookup is empty, the target is
                // GameMain.
                requestChangeScene("GameMain", SCENE_CHANGE_DEFAULT_TIME);
            }
            else
            {
                string sceneName = SingletonMonoBehaviour<MenuSceneInfo>.Instance.GetSceneNameFromGameflg(saveScene.Scene);
                if (sceneName == string.Empty)
                {
                    sceneName = "GameMain";
                }

                requestChangeScene(sceneName, SCENE_CHANGE_DEFAULT_TIME);
            }
        }
    }

    /// <summary>
    /// 購入画面表示.
    /// </summary>
    /// <param name="replace">置き換え.</param>
    private void ShowShopDisplay(bool replace, ShopMainPopup.eShopId shopid = ShopMainPopup.eShopId.Money)
    {
        //ランダム決定されたショップのIDを渡して、所持JSで使う
        ShopMainPopupParam param = PopupManager.Instance.GetParam<ShopMainPopupParam>();
        // replace is passed straight to Show; both touch handlers pass false.
        param.ShopId = shopid;

        // 所持JSショップ
        PopupManager.Instance.Show<ShopMainPopup>(param, replace);
    }

    /// <summary>
    /// ショップ画面へ.
    /// </summary>
    public void OnTouchMoney()
    {
        // ポップアップ表示中は他のアクションを受け付けない.
        if (controller.is_lock == true)
        {
            return;
        }

        // 購入画面表示.
        ShowShopDisplay(false, ShopMainPopup.eShopId.Money);
    }

    /// <summary>
    /// ショップ画面へ.
    /// </summary>
    public void OnTouchJewel()
    {
        // ポップアップ表示中は他のアクションを受け付けない.
        if (controller.is_lock == true)
        {
            return;
        }

        // 購入画面表示.
        ShowShopDisplay(false, ShopMainPopup.eShopId.Jewel);
    }

    /// <summary>
    /// 召喚表示切り替え.
    /// </summary>
    private void OnChangeDisplay()
    {
        // ポップアップ表示中は他のアクションを受け付けない.
        if (controller.is_lock == true)
        {
            return;
        }

        // The current panel is recorded before reading the view's new DisplayState, so
        // OnBackAction can return to it from Makimono.
        lastDisplay = displayState;

        // A DisplayState matching no case leaves displayState unchanged.
        switch (objBodyView.DisplayState)
        {
            case SummonBodyView.eDisply.Nyanko:
                displayState = eDisply.Nyanko;
                break;

            case SummonBodyView.eDisply.Tori:
                displayState = eDisply.Tori;
                break;

            case SummonBodyView.eDisply.Soubi:
                displayState = eDisply.Soubi;
                break;

            case SummonBodyView.eDisply.Makimono:
                displayState = eDisply.Makimono;
                break;
        }

		objBodyView.OnSeupDisplayEvent();
    }

    /// <summary>
    /// 召喚前の確認ポップアップ.
    /// </summary>
    private void OnStartSummonCheck(int quality, int num)
    {
        // ポップアップ表示中は他のアクションを受け付けない.
        if (controller.is_lock == true)
        {
            return;
        }

        SummonStartCheckPopupParam param = PopupManager.Instance.GetParam<SummonStartCheckPopupParam>();

        // The popup type follows the current panel, with Makimono mapped to Recipe.
        switch (displayState)
        {
            case eDisply.Nyanko:
                param.Type = SummonStartCheckPopup.eType.Nyanko;
                break;

            case eDisply.Tori:
                param.Type = SummonStartCheckPopup.eType.Tori;
                break;

            case eDisply.Soubi:
                param.Type = SummonStartCheckPopup.eType.Soubi;
                break;

            case eDisply.Makimono:
                param.Type = SummonStartCheckPopup.eType.Recipe;
                break;
        }

        // quality 0 gives Normal; any other value, such as 1, gives Heigh.
        if (quality == 0)
        {
            param.Quality = SummonStartCheckPopup.eQuality.Normal;
        }
        else
        {
            param.Quality = SummonStartCheckPopup.eQuality.Heigh;
        }

        // num becomes SummonCount; the popup's result comes back through OnSummonCheckResult.
        param.SummonCount = num;
        param.ResultAction = OnSummonCheckResult;

        // One summon a tap; the popup passes RepeatNum on in its result, which the request sends.
        param.RepeatNum = 1;

        PopupManager.Instance.ShowReplace<SummonStartCheckPopup>(param);
    }

    /// <summary>
    /// 召喚前の確認ポップアップの結果.
    /// </summary>
    private void OnSummonCheckResult(SummonStartCheckPopupResult ret)
    {
        // ショップへ遷移するか
        if (ret.IsShop == true)
        {
            // 召喚一覧更新.
            objBodyView.OnSeupDisplayEvent();
        }
        else
        {
            // API通信中表示
            CommunicationPopupParam param = PopupManager.Instance.GetParam<CommunicationPopupParam>();
            // The communication popup stays up until the coroutine's HidePopup step hides it after
            // both requests have succeeded.
            PopupManager.Instance.Show<CommunicationPopup>(param,true);

            // 召喚リクエスト.
            ApiReqSummonsDo apiSummon = SingletonMonoBehaviour<ApiFlowManager>.Instance.CreateApi<ApiReqSummonsDo>();
            apiSummon.RecipeId = ret.RecipeId;
            // RecipeId and RepeatNum come from the confirmation popup's result; RecipeId also
            // decides the high-quality flag below.
            apiSummon.RepeatNum = ret.RepeatNum;
            //リクエスト完了フラグ OFF
            isSummonReqEnd = false;
            // Clearing the result and flags before the coroutine starts keeps it waiting in
            // ApiRequestWait and drops the previous run's data; the high-quality flag is true for
            // recipe ids 2, 4, 6, 8, 10, 12 and 100 to 699, so 4 and 150 qualify while 13 and 700
            // do not.
            requestResult = null;
            // 演出状態の初期化.
            isSummonSkip = false;

            // 超激での判定.
            isHighQualitySummon = (
                ret.RecipeId == 2 || ret.RecipeId == 4 || ret.RecipeId == 6 ||
                ret.RecipeId == 8 || ret.RecipeId == 10 || ret.RecipeId == 12 ||
                (ret.RecipeId >= 100 && ret.RecipeId <= 699)
            );

            //Apiの前に召喚コルーチン起動（短い）
            StartCoroutine(SummonDirectCoroutine());

            //-----------
            apiSummon.OnSuccessCallbak = (arg) =>
            {
                // The summon result is stored first, but the reveal waits until the chained
                // equipment list request also succeeds.
                requestResult = (arg as ApiReqSummonsDo);
                //ガチャ結果が来たので、次に装備情報を最新化
                ApiReqEquipmentList apiEquList = SingletonMonoBehaviour<ApiFlowManager>.Instance.CreateApi<ApiReqEquipmentList>();
                apiEquList.OnSuccessCallbak = (arg2) =>
                {
                    //演出開始可能に.
                    isSummonReqEnd = true;
                    // Only this callback lets ApiRequestWait move on.
                    return 0;
                };
                SingletonMonoBehaviour<ApiFlowManager>.Instance.PushApi(apiEquList, true);
                return 0;
            };

            // The coroutine is already running when the request is queued, so its opening fade
            // overlaps the network wait.
            SingletonMonoBehaviour<ApiFlowManager>.Instance.PushApi(apiSummon, true);

            // The buttons stay off until finishSummon turns them back on.
            objBodyView.SetActiveButton(false);
        }
    }
}
