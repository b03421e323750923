/*
 * Plays the summon (gacha) presentation from the moment the player confirms a draw until the
 * result screens close. OnSummonCheckResult, handed out through GetSummmonAction, stores the
 * request and starts two coroutines. It then sends the summon API call and, when that succeeds, an
 * equipment-list call. SummonDirectCoroutine is a per-frame state machine over SummonState, kept
 * in the int summonStatus. It waits for both calls, optionally plays the multi-draw opening, then
 * loops once per result. CatchSummonEndCoroutine waits for that machine to finish, then shows the
 * soul, result and optional ad-draw popups before tearing the objects down.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Network;
using Network.Api.DataModel;


/// <summary>
/// ガチャ演出の管理
/// </summary>
public class SummonDirector : MonoBehaviour
{
    [SerializeField]
    private GameObject objSkipButton;  /**< スキップボタン.*/
    [SerializeField]
    private GameObject prefabSummon11Start;  /**< 11連ガチャ演出 .*/
    [SerializeField]
    private GameObject prefabSummonParticle; /**< 花吹雪.*/
    [SerializeField]
    private GameObject prefabSummonDirect;   /**< 通常ガチャ演出.*/
    [SerializeField]
    private GameObject prefabItemIcon;   /**< アイテムアイコンを含むプレファブ.*/
    private GameObject menuObject;  /**< メニューオブジェクト.*/
    private GameObject objNyankoModelNode;  /**< にゃんこモデルのノード.*/
    /// <summary>
    /// Character model shown for main-character results; created in Start, Setup per result and
    /// Destroy on release.
    /// </summary>
    private MenuModelNyanko m_nekoModel;
    private GameObject touchNyankoObj; /**< 帰還時ににゃんこのタッチするやつ .*/

    private GameObject summonAnimeObject;  /**< 通常ガチャ演出プレファブ格納先 .*/
    private Animator summonAnimator;       /**< 通常ガチャ演出のアニメータ コマンドを送る時に使用する.*/
    private GameObject summon11AnimeObject; /**< 11連ガチャ開始演出 プレファブ格納先. */
    private GameObject summonParticleObject; /**< 花吹雪 プレファブ格納先 .*/
    private GameObject summonBody;   /**< 全体プレファブ格納先 .*/
    private Controller controller;  /**< 背景クリックを無効にするのに使用する. */
    private Camera modelCamera;     /**< モデル表示用をカメラ. */
    private GameObject homeCharaModel;  /**< HOMEにゃんこのモデル  .*/
    private GameObject skipBtn;  /**< 11連スキップボタン.*/
    private PartsRootItemIcon0 ItemIcon;   /**< アイテムアイコン. */

    /// <summary>
    /// Kept as an int so nextSummonStatus can add 1, which makes the declaration order of
    /// SummonState part of the flow.
    /// </summary>
    private int summonStatus;   /**< ガチャ演出の進行度. */
    /// <summary>
    /// Index into requestResult.ResultDataList of the result being presented; reset to 0 when the
    /// coroutine starts and raised in CheckNext.
    /// </summary>
    private int currentSummonIndex; /**< 演出引当てデータ進行度 .*/
    /// <summary>
    /// Value from getSummonCategory for the current result: 0 unrecognised, 1 money, 2 main
    /// character, 3 support character, 4 equipment, 6 cheat item; every per-result switch branches
    /// on it.
    /// </summary>
    private int currentSummonCategory;   /**< 演出カテゴリ. */
    private int requestSummonId;   /**< リクエストしたガチャID. */
    private int requestSummonNum;   /**< リクエストしたガチャ回数. */
    /// <summary>
    /// Becomes true only in the equipment-list success callback, so ApiRequestWait waits for both
    /// requests, not just the summon.
    /// </summary>
    private bool isSummonReqEnd;  /**< ガチャAPIリクエストが終了したかチェック用フラグ. */
    /// <summary>
    /// Set by the skip button and cleared at each new request; ResultWait11, BaseSetup, ResultWait,
    /// PopupCloseWait, Release11 and CheckNext all read it to cut the presentation short.
    /// </summary>
    public bool isSummonSkip {get;set;}
    /// <summary>
    /// Recomputed from the recipe ID on each request; picks the stronger background sprites before
    /// per-result tiers override them.
    /// </summary>
    public bool isHighQualitySummon {get;set;}
    /// <summary>
    /// Set true only by SetNormalSummon; once set, it stops CatchSummonEndCoroutine from offering
    /// another ad-funded draw.
    /// </summary>
    private bool isAdSummon;    /**< 動画ガチャ用だったらtrue .*/
    private ApiReqSummonsDo requestResult;  /**< 演出で使うガチャデータ. */

    /// <summary>
    /// ガチャの進行.
    /// </summary>
    private enum SummonState{
        ApiRequestWait,
        HidePopup,
        ApiResultCheck,
        BaseSetup11,
        ResultWait11,
        Release11,
        BaseSetup,
        LoopSetup,
        Start,
        LoadWait,
        ResultWait,
        Result,
        PopupCloseWait,
        Release,
        CheckNext,
        End,
        ApiResultError
    }

    /// <summary>
    /// Reads the response stored by the summon success callback, so it is meaningful only after
    /// that callback has run.
    /// </summary>
    public Network.SummonsDoResult indexSummonData(int index)
    {
        return requestResult.ResultDataList[index];
    }
    /// <summary>
    /// Number of results in the response; a value above 1 selects the multi-draw opening and the
    /// Summon11Popup at the end.
    /// </summary>
    public int playSummonCount
    {
        get
        {
            return requestResult.ResultDataList.Count;
        }
    }

    // 現在の演出用ガチャデータ
    private Network.SummonsDoResult currecntSummonData
    {
        get
        {
            return requestResult.ResultDataList[currentSummonIndex];
        }
    }
    // 新規にゃんこいるかなチェック
    private bool isNewNyanko
    {
        get
        {
            for (int i = 0; i < playSummonCount; i++)
            {
                if (indexSummonData(i).isNew)
                    return true;
            }
            return false;
        }
    }
    /// <summary>
    /// Snapshot of isNewNyanko taken before an ad draw replaces requestResult, so a new character
    /// from the first draw still counts when the second draw ends.
    /// </summary>
    private bool isNewNyankoPreAd {get;set;}
    //演出にゃんこのマスターID
    private int currentNyankoId {get;set;}

    public System.Action CallbackCloseButton {get;set;}    /**< ガチャ終了後ボタン.*/
    public System.Action<Network.Api.DataModel.MainCharacter> CallbackForcedShutsujin {get;set;} /**< 娘の出陣.*/

    /// <summary>
    /// Finds the menu panel and touch object under the UI-layer camera and builds two containers.
    /// NyankoNode is placed under the Player-layer camera, turned 180 degrees on Y so the model
    /// faces the camera. SummonBody is placed under the UI camera and holds every instantiated
    /// presentation prefab. Start relies on NyankoNode existing.
    /// </summary>
    void Awake()
    {
        isNewNyankoPreAd = false;

        currentNyankoId = Data.UserData.Instance.SelectedNyankoData.main_character_id;
        controller = Controller.getInstance();
        menuObject = NGUITools.FindCameraForLayer(LayerMask.NameToLayer("UI")).transform.FindChild("MenuPanel(Clone)").gameObject;
        touchNyankoObj = NGUITools.FindCameraForLayer(LayerMask.NameToLayer("UI")).transform.FindChild("GameMain/touchNyanko").gameObject;
        GameObject obj = new GameObject("NyankoNode");
        obj.transform.localRotation = Quaternion.Euler(0,180.0f,0);
        // Parenting with worldPositionStays false keeps the rotation set above as a local rotation
        // relative to the camera.
        obj.transform.SetParent(NGUITools.FindCameraForLayer(LayerMask.NameToLayer("Player")).transform,false);
        obj.layer = LayerMask.NameToLayer("Player");
        objNyankoModelNode = obj;
        GameObject body = new GameObject("SummonBody");
        body.transform.SetParent(NGUITools.FindCameraForLayer(LayerMask.NameToLayer("UI")).transform,false);
        summonBody = body;

        // The same Player camera; its depth is raised to 3 during the presentation and set back to
        // 2 afterwards.
        modelCamera = NGUITools.FindCameraForLayer(LayerMask.NameToLayer("Player")).GetComponent<Camera>();
        homeCharaModel = NGUITools.FindCameraForLayer(LayerMask.NameToLayer("Player")).transform.FindChild("pos/nyako_model").gameObject;
    }

    void Start()
    {
        // Binds the model to the node built in Awake, which is why this runs in Start and not
        // earlier.
        m_nekoModel = MenuModel.CreateUIModel<MenuModelNyanko>();
        m_nekoModel.SetNode(objNyankoModelNode);
        m_nekoModel.SetMotion(MenuModelNyanko.MenuMotion.Summon);
    }

    /// <summary>
    /// ダブり,素材ガチャ引当ヒョウ時アクションのセットアップ.
    /// </summary>
    /// <returns>The summon action.</returns>
    public System.Action<SummonStartCheckPopupResult> GetSummmonAction()
    {
        return this.OnSummonCheckResult;
    }

    /// <summary>
    /// ガチャポップアップから確認選択後の処理.
    /// </summary>
    /// <param name="ret">Ret.</param>
    private void OnSummonCheckResult(SummonStartCheckPopupResult ret)
    {
        if (ret.IsShop)
        {
            // まだ流し続ける
            return;
        }
        else
        {
            this.requestSummonId = ret.RecipeId;
            this.requestSummonNum = ret.RepeatNum;

            CommunicationPopupParam prm = PopupManager.Instance.GetParam<CommunicationPopupParam>();
            PopupManager.Instance.Show<CommunicationPopup>(prm,true);

            ApiReqSummonsDo apiSummon = ApiFlowManager.Instance.CreateApi<ApiReqSummonsDo>();
            apiSummon.RecipeId = ret.RecipeId;
            apiSummon.RepeatNum = ret.RepeatNum;
            controller.is_lock = true;
            isSummonReqEnd = false;
            // Cleared so a response from an earlier draw can never be presented; ApiResultCheck
            // sends a still-null value to ApiResultError.
            requestResult = null;
            isSummonSkip = false;
            // True for the listed recipe IDs or any ID from 100 to 699 inclusive; for example
            // RecipeId 150 gives true and RecipeId 5 gives false.
            isHighQualitySummon = ret.RecipeId == 2 || ret.RecipeId == 3 || ret.RecipeId == 4 || ret.RecipeId == 6 ||
                                  ret.RecipeId == 8 || ret.RecipeId == 10 || ret.RecipeId == 12 || (100 <= ret.RecipeId && ret.RecipeId <= 699);
            Coroutine summonCor = StartCoroutine(SummonDirectCoroutine());
            // Receives the first coroutine's handle and yields on it, so the closing popups start
            // only after SummonDirectCoroutine has ended.
            StartCoroutine(CatchSummonEndCoroutine(summonCor));
            // The equipment-list request is pushed only from inside the summon success callback,
            // so the two calls run in sequence and requestResult is already stored when
            // isSummonReqEnd becomes true.
            apiSummon.OnSuccessCallbak = (obj) => {
                requestResult = obj as ApiReqSummonsDo;
                ApiReqEquipmentList api = ApiFlowManager.Instance.CreateApi<ApiReqEquipmentList>();
                api.OnSuccessCallbak = (obj2) =>{
                    isSummonReqEnd = true;
                    return 0;
                };
                ApiFlowManager.Instance.PushApi(api,true);
                return 0;
            };
            ApiFlowManager.Instance.PushApi(apiSummon,true);
        }
    }

    /// <summary>
    /// Runs after the presentation ends and after any popup it left open, such as Summon11Popup,
    /// has closed. It then restores the home screen's model and touch object. A new character that
    /// changed the selected character sends the player straight to the sortie callback and leaves
    /// this object alive. Otherwise it shows the summon popup and either offers an ad-funded extra
    /// draw or destroys the presentation objects and this component.
    /// </summary>
    private IEnumerator CatchSummonEndCoroutine(Coroutine cor)
    {
        yield return cor;
        while(PopupManager.Instance.IsShowing())
            yield return null;
        int soulNum = 0;
        // Sums Soul over the first requestSummonNum results; for example 11 results each carrying
        // 5 gives 55.
        for (int i = 0; i < requestSummonNum; i++)
            soulNum += indexSummonData(i).Soul;
        // The soul popup appears only for recipe 2 when the total is non-zero, and its close
        // button gets the same callback as the final summon popup.
        if (requestSummonId == 2 && soulNum != 0)
        {
            
            SummonSoulPopupParam soulParam = PopupManager.Instance.GetParam<SummonSoulPopupParam>();
            soulParam.CallbackCloseButton = CallbackCloseButton;
            soulParam.SoulNum = soulNum;
            PopupManager.Instance.Show<SummonSoulPopup>(soulParam,false);
            while(PopupManager.Instance.IsShowing())
                yield return null;            
        }
        // Undoes the depth 3 and hidden home model set at the start of SummonDirectCoroutine.
        modelCamera.depth = 2;
        homeCharaModel.SetActive(true);
        touchNyankoObj.SetActive(true);

        //新規すがた取得時は出陣画面へ
        if (isNewNyanko || isNewNyankoPreAd)
        {
            if (currentNyankoId != Data.UserData.Instance.SelectedNyankoData.main_character_id )
            {
                CallbackForcedShutsujin(Data.UserData.Instance.SelectedNyankoData);
                yield break;
            }
        } 

        SummonPopupParam summonParam = PopupManager.Instance.GetParam<SummonPopupParam>();
        summonParam.CallbackCloseButton = CallbackCloseButton;
        summonParam.CallbackForcedShutsujin = CallbackForcedShutsujin;
        PopupManager.Instance.Show<SummonPopup>(summonParam,false);
        // The extra-draw offer needs an ordinary recipe, no earlier ad draw, no new character and
        // a movie ready to play. Waiting for IsTranslating lets the summon popup finish opening
        // before its Mask child is looked up.
        if (!isHighQualitySummon && !isAdSummon && !isNewNyanko && controller.MovieManager.IsReady())
        {
            while(PopupManager.Instance.IsTranslating())
                yield return null;
            GameObject mask = NGUITools.FindCameraForLayer(LayerMask.NameToLayer("Popup")).transform.FindChild("SummonPopup(Clone)/Mask").gameObject;
            mask.SetActive(true);
            SummonOneMorePopupParam oneMoreParam = PopupManager.Instance.GetParam<SummonOneMorePopupParam>();
            oneMoreParam.CallbackOkButton = this.OnTouchMovieResurrection;
            // Cancel hides the mask and popup and destroys SummonBody and this component.
            // Accepting keeps everything alive because the ad draw reuses this director.
            oneMoreParam.CallbackCancelButton = () =>
            {
                mask.SetActive(false);
                PopupManager.Instance.Hide();
                DestroyImmediate(summonBody);
                Destroy(this.gameObject);
            };
            PopupManager.Instance.ShowPut<SummonOneMorePopup>(oneMoreParam);
        }
        else
        {
            DestroyImmediate(objNyankoModelNode);
            DestroyImmediate(summonBody);
            Destroy(this.gameObject);
        }
    }

    /// <summary>
    /// Readiness is checked again because time may have passed since the offer was shown; if no
    /// movie is ready, a failure message replaces the offer.
    /// </summary>
    private void OnTouchMovieResurrection()
    {
        MovieManager.Tyep type = MovieManager.Tyep.Tapjoy;
        if (controller.MovieManager.IsReady())
            controller.MovieManager.Show(MovieCallback);
        else
            MovieShowFailure("広告が再生できませんでした");
    }

    /// 動画広告コールバック
    private void MovieCallback(MovieManager.Status status)
    {
        switch(status)
        {
            case MovieManager.Status.Success:
                SetNormalSummon();
                break;

            case MovieManager.Status.Failure:
                MovieShowFailure("広告が最後まで再生されませんでした。");
                break;
        }
    }

    /// <summary>
    /// Hides the offer and calls HttpClientAlternative.AddItem with item 3 and a quantity from the
    /// summons condition data for (1, 3). It then feeds a recipe-1, single-repeat request through
    /// the normal OnSummonCheckResult path. isNewNyanko is captured first because that request
    /// nulls and replaces requestResult.
    /// </summary>
    private void SetNormalSummon()
    {
        PopupManager.Instance.Hide();
        HttpClientAlternative.AddItem(
            3,
            Data.MasterData.Instance.GetSummonsConditionData(1,3).quantity,
            true
        );
        SummonStartCheckPopupResult result = new SummonStartCheckPopupResult();
        result.RecipeId = 1;
        result.RepeatNum = 1;
        result.IsShop = false;
        this.isAdSummon = true;
        this.isNewNyankoPreAd = this.isNewNyanko;
        this.OnSummonCheckResult(result);
    }

    /// <summary>
    /// ShowSwap replaces whatever popup is showing, so the failure message takes the offer's place
    /// instead of stacking on it.
    /// </summary>
    private void MovieShowFailure(string str)
    {
        Common1ButtonPopupParam param = PopupManager.Instance.GetParam<Common1ButtonPopupParam>();
        param.Title = Data.MasterData.Instance.GetMessagText(150);
        param.Text = str;
        param.CallbackBtn = () => {
            PopupManager.Instance.Hide();
        };
        PopupManager.Instance.ShowSwap<Common1ButtonPopup>(param);
    }

    /// <summary>
    /// 演出を行うコルーチン
    /// </summary>
    private IEnumerator SummonDirectCoroutine()
    {
        float resultWaitTimer = 5.0f;
        float timer = 0;
        setSummonStatus(SummonState.ApiRequestWait);
        currentSummonIndex = 0;

        while(PopupManager.Instance.IsTranslating())
            yield return null;
        Fader.instance.Fade(0.3f,Color.clear,Color.black,false);
        modelCamera.depth = 3;
        homeCharaModel.SetActive(false);
        touchNyankoObj.SetActive(false);

        while (true)
        {
            while(Fader.instance.IsFading())
                yield return null;
            switch((SummonState)summonStatus)
            {
                case SummonState.ApiRequestWait:
                {
                    if (isSummonReqEnd)
                        nextSummonStatus();
                }break;
                // Closes the communication popup opened in OnSummonCheckResult once both API calls
                // have returned.
                case SummonState.HidePopup:
                {
                    PopupManager.Instance.Hide();
                    nextSummonStatus();
                }break;
                case SummonState.ApiResultCheck:
                {
                    if (requestResult == null)
                    {
                        setSummonStatus(SummonState.ApiResultError);
                    }
                    else
                    {
                        // More than one result steps into BaseSetup11; a single result skips the
                        // opening and goes straight to BaseSetup.
                        if (1 < this.playSummonCount)
                            nextSummonStatus();
                        else
                            setSummonStatus(SummonState.BaseSetup);
                    }
                }break;

                //11連ガチャの開始演出
                case SummonState.BaseSetup11:
                {
                    // setupSummon11Base advances the state itself, so the timer is armed here for
                    // ResultWait11; the fader moves to the Popup layer for the rest of the
                    // presentation.
                    setupSummon11Base();
                    Fader.instance.SetFaderLayer("Popup");
                    menuObject.SetActive(false);
                    timer = resultWaitTimer;
                }break;
                case SummonState.ResultWait11:
                {
                    // The opening ends on skip, after 5 seconds, or on a Fire1 release, whichever
                    // comes first.
                    timer -= Time.deltaTime;
                    if (isSummonSkip)
                    {
                        nextSummonStatus();
                    }
                    else if (timer <= 0)
                    {
                        nextSummonStatus();
                    }
                    else if (Input.GetButtonUp("Fire1"))
                    {
                        nextSummonStatus();
                    }
                }break;
                case SummonState.Release11:
                {
                    releaseSummon11Update();
                }break;

                //通常ガチャの結果演出
                case SummonState.BaseSetup:
                {
                    // setupSummonDirectBase advances or jumps to End itself; the menu stays hidden
                    // until the End state.
                    setupSummonDirectBase();
                    Fader.instance.SetFaderLayer("Popup");
                    menuObject.SetActive(false);
                }break;
                case SummonState.LoopSetup:
                {
                    // The 5-second wait is re-armed for every result, not once per run.
                    timer = resultWaitTimer;
                    setupSummonDirectLoop();
                }break;
                case SummonState.Start:
                {
                    startSummonUpdate();
                }break;
                case SummonState.LoadWait:
                {
                    waitSummonUpdate();
                }break;
                case SummonState.ResultWait:
                {
                    timer -= Time.deltaTime;
                    // Skipping jumps straight to Release, bypassing Result and PopupCloseWait, so
                    // no result popup opens; CheckNext then sees the flag and ends the loop.
                    if (isSummonSkip)
                    {
                        setSummonStatus(SummonState.Release);
                    }
                    else if (timer <= 0)
                    {
                        nextSummonStatus();
                    }
                    else if (Input.GetButtonUp("Fire1"))
                    {
                        nextSummonStatus();
                    }
                }break;
                case SummonState.Result:
                {
                    resultSummonUpdate();
                }break;
                case SummonState.PopupCloseWait:
                {
                    // Advances once the result popup is closed, or closes it when skip is pressed;
                    // either way a 0.4 s fade to white covers the swap to the next result.
                    if (!PopupManager.Instance.IsShowing())
                    {
                        nextSummonStatus();
                        Fader.instance.Fade(0.4f,Color.clear,Color.white,true);
                    }
                    else if(isSummonSkip)
                    {
                        nextSummonStatus();
                        PopupManager.Instance.Hide();
                        Fader.instance.Fade(0.4f,Color.clear,Color.white,true);
                    }
                }break;
                case SummonState.Release:
                {
                    releaseSummonUpdate();
                }break;
                case SummonState.CheckNext:
                {
                    // Example with 3 results: after index 2 is presented the index becomes 3,
                    // which is not below 3, so the machine moves on to End.
                    currentSummonIndex++;
                    if (currentSummonIndex < playSummonCount && !isSummonSkip)
                        setSummonStatus(SummonState.LoopSetup);
                    else
                        nextSummonStatus();
                }break;
                case SummonState.End:
                {
                    // Returns the fader to the UI layer and fades out of white. It stops the
                    // item-port sound and plays BGM 1. finishSummon then unlocks input and removes
                    // objects, and the menu is shown again before the coroutine exits.
                    Fader.instance.SetFaderLayer("UI");
                    Fader.instance.Fade(0.6f,Color.white,Color.clear,true);
                    SingletonMonoBehaviour<SoundManager>.Instance.Stop(SoundManager.Port.Item);
                    SingletonMonoBehaviour<SoundManager>.Instance.PlayBGM(1, 1f, 0f, 1f);
                    finishSummon();
                    menuObject.SetActive(true);
                    yield break;
                }
                case SummonState.ApiResultError:
                {
                    // Routed through End so a failed request still restores the fader, sound and
                    // menu.
                    setSummonStatus(SummonState.End);
                }break;
            }
            
            yield return null;
        }
    }

    /// <summary>
    /// 演出用ガチャ登場待機.
    /// </summary>
    private void waitSummonUpdate()
    {
        bool isReady = false;
        switch(currentSummonCategory)
        {
            case 2:
            {
                if (m_nekoModel.IsSetupModel())
                {
                    isReady = true;
                    // Moves the model from the off-screen y of -1000 set in setupSummonDirectLoop
                    // to its display spot in front of the camera.
                    objNyankoModelNode.transform.localPosition =  new Vector3(-0.05f, -1f, 6f);
                    m_nekoModel.SetMotion(MenuModelNyanko.MenuMotion.Summon);
                    
                }
            }break;
            // Support character and unrecognised results have nothing to load and are ready at once.
            case 0:
            case 3:
            {
                isReady = true;
            }break;
            case 4:
            {
                isReady = true;
            }break;
            case 1:
            case 6:
            {
                // Brings the icon back from its off-screen parking position to its anchor inside
                // the result panel.
                ItemIcon.transform.localPosition = Vector3.zero;
                isReady = true;
            }break;
        }
        if (isReady)
        {
            Fader.instance.Fade(1.0f,Color.white,Color.clear,false);
            summonAnimator.SetBool("IsReady",true);
            StartCoroutine(resultSePlay(currecntSummonData.SummonsResult != 0));
            // Tier 0, 1 or 2 from SummonsResult: 0 or 1 gives tier 0, 2 gives tier 1, 3 or 4 gives
            // tier 2. Any other value leaves the base sprite as set earlier and uses tier 0 for
            // the rest.
            int backgroundType = 0;
            // 背景更新
            GameObject normalBackListight = summonAnimeObject.transform.FindChild("BackGroundPanel/NormalBG").gameObject;
            if (normalBackListight != null)
            {
                UISprite spring = normalBackListight.GetComponent<UISprite>();
                if (spring != null)
                {
                    switch (currecntSummonData.SummonsResult)
                    {
                        case 0:
                        case 1:
                        {
                            spring.spriteName = "bg_02as";
                        }
                        break;
                        case 2:
                        {
                            backgroundType = 1;
                            spring.spriteName = "bg_02bs";
                        }
                        break;
                        case 3:
                        case 4:
                        {
                            backgroundType = 2;
                            spring.spriteName = "bg_02cs";
                        }
                        break;
                    }
                }
            }
            // Twelve back-light children named BackLight1 to BackLight12 all take the tier's light
            // sprite.
            for (int i = 1; i <= 12; i++)
            {
                GameObject backLight = summonAnimeObject.transform.FindChild("BackGroundPanel/NormalBG/BackLight" + i).gameObject;
                if (backLight != null)
                {
                    UISprite spring = backLight.GetComponent<UISprite>();
                    if (spring != null)
                    {
                        if(2 == backgroundType)
                        {
                            spring.spriteName = "light_geki";
                        }
                        else if(1 == backgroundType)
                        {
                            spring.spriteName = "light_re";
                        }
                        else
                        {
                            spring.spriteName = "light_no";
                        }
                    }
                }
            }
            // 光背景更新
            GameObject successBackMark = summonAnimeObject.transform.FindChild("BackGroundPanel/SuccessBG/BackMark").gameObject;
            if (successBackMark != null)
            {
                UISprite spring = successBackMark.GetComponent<UISprite>();
                if (spring != null)
                {
                    if(2 == backgroundType)
                    {
                        spring.spriteName = "bg_03c";
                    }
                    else if(1 == backgroundType)
                    {
                        spring.spriteName = "bg_03b";
                    }
                    else
                    {
                        spring.spriteName = "bg_03a";
                    }
                }
            }
            GameObject successBackWave = summonAnimeObject.transform.FindChild("BackGroundPanel/SuccessBG/BackWave").gameObject;
            if (successBackWave != null)
            {
                UISprite spring = successBackWave.GetComponent<UISprite>();
                if (spring != null)
                {
                    if(2 == backgroundType)
                    {
                        spring.spriteName = "bg_04c";
                    }
                    else if(1 == backgroundType)
                    {
                        spring.spriteName = "bg_04b";
                    }
                    else
                    {
                        spring.spriteName = "bg_04";
                    }
                }
            }
            // 背景パーティクルオン
            if(2 == backgroundType)
            {
                summonParticleObject.transform.FindChild("ConfettiGold").gameObject.SetActive(true);
            }
            else if(1 == backgroundType)
            {
                summonParticleObject.transform.FindChild("ConfettiSilver").gameObject.SetActive(true);
            }
            
            summonParticleObject.gameObject.SetActive(true);
            nextSummonStatus();
        }
    }

    /// <summary>
    /// 演出進行度のセット.
    /// </summary>
    /// <param name="state">State.</param>
    private void setSummonStatus(SummonState state)
    {
        summonStatus = (int)state;
    }

    /// <summary>
    /// 演出進行度の進行.
    /// </summary>
    private void nextSummonStatus()
    {
        summonStatus += 1;
    }

    /// <summary>
    /// Instantiates the result animation prefab inactive under SummonBody; LoopSetup activates it
    /// once the first result is configured. It also creates the single item icon that every item or
    /// money result reuses. If skip was pressed during the opening, the state jumps to End and no
    /// result is presented.
    /// </summary>
    private void setupSummonDirectBase()
    {
        summonAnimeObject = GameObject.Instantiate(prefabSummonDirect,Vector2.zero,Quaternion.identity) as GameObject;
        summonAnimeObject.SetActive(false);
        summonAnimator = summonAnimeObject.GetComponent<Animator>();
        summonAnimeObject.transform.SetParent(summonBody.gameObject.transform,false);
        summonAnimeObject.transform.localScale = Vector3.one;
        summonAnimeObject.layer = summonBody.gameObject.layer;

        GameObject icon = Instantiate<GameObject>(prefabItemIcon);
        ItemIcon = icon.GetComponent<PartsRootItemIcon0>();
        ItemIcon.Mode = PartsRootItemIcon0.eMode.IconOnly;
        // 背景更新
        GameObject normalBackListight = summonAnimeObject.transform.FindChild("BackGroundPanel/NormalBG").gameObject;
        if (normalBackListight != null)
        {
            UISprite spring = normalBackListight.GetComponent<UISprite>();
            if (spring != null)
            {
                // Initial background from recipe quality only; waitSummonUpdate later overwrites
                // it with the tier of each individual result.
                if(isHighQualitySummon)
                {
                    spring.spriteName = "bg_02bs";
                }
                else
                {
                    spring.spriteName = "bg_02as";
                }
            }
        }
        for (int i = 1; i <= 12; i++)
        {
            GameObject backLight = summonAnimeObject.transform.FindChild("BackGroundPanel/NormalBG/BackLight" + i).gameObject;
            if (backLight != null)
            {
                UISprite spring = backLight.GetComponent<UISprite>();
                if (spring != null)
                {
                    if(isHighQualitySummon)
                    {
                        spring.spriteName = "light_re";
                    }
                    else
                    {
                        spring.spriteName = "light_no";
                    }
                }
            }
        }

        if (isSummonSkip)
            setSummonStatus(SummonState.End);
        else
        {
            // 即次へ
            nextSummonStatus();
        }
    }

    /// <summary>
    /// Adds the skip button at a fixed UI position, wired to OnTouchSummon11Skip, and instantiates
    /// the opening prefab. It colours one star per result and the central circle by the best
    /// outcome, then starts the opening sound and advances.
    /// </summary>
    private void setupSummon11Base()
    {
        skipBtn = Instantiate<GameObject>(objSkipButton);
        skipBtn.transform.SetParent( NGUITools.FindCameraForLayer(LayerMask.NameToLayer("UI")).transform, false);
        skipBtn.transform.localPosition = new Vector3( 180.0f, 208.0f, 0.0f );
        skipBtn.SetActive(true);
        skipBtn.GetComponentInChildren<UIButton>().onClick.Add(new EventDelegate(OnTouchSummon11Skip));

        summon11AnimeObject = GameObject.Instantiate(prefabSummon11Start,Vector2.zero,Quaternion.identity) as GameObject;
        summon11AnimeObject.SetActive(false);
        summon11AnimeObject.transform.SetParent(summonBody.gameObject.transform,false);
        summon11AnimeObject.transform.localScale = Vector3.one;
        summon11AnimeObject.layer = summonBody.gameObject.layer;

        List<UISprite> stars = new List<UISprite>();

        // 星の元画像リスト
        for (int i = 0 ; i < 11 ; i++ )
        {
            // Stars are named Star00 to Star10; slots from playSummonCount upward are disabled,
            // for example with 5 results Star05 to Star10 are hidden.
            stars.Add(summon11AnimeObject.transform.FindChild("SummonPanel/Star"+string.Format("{0:D2}",i)+"/DefaultStar").gameObject.GetComponent<UISprite>());
        }
        for (int i = playSummonCount ; i < 11 ; i++ )
        {
            stars[i].enabled = false;
        }
        // Bit 0x1 records any result of 2 and bit 0x2 any result of 3 or 4; for results [0, 2, 3]
        // the value is 3 and the circle takes the 0x2 sprite, since that bit is checked first.
        uint resultPram = 0;
        for (int i = 0 ; i < playSummonCount ; i++ )
        {
            Network.SummonsDoResult result = indexSummonData(i);
            if (result == null)
                continue;
            GameObject star = summon11AnimeObject.transform.FindChild("SummonPanel/Star"+i.ToString("D2")+"/DefaultStar").gameObject;
            if (star == null)
                continue;
            UISprite fooStar = star.GetComponent<UISprite>();
            if (fooStar == null)
                continue;
            switch(result.SummonsResult)
            {
                case 0:
                case 1:
                {
                    fooStar.spriteName = "ms_tama_no";
                }
                break;
                case 2:
                {
                    resultPram |= 0x1;
                    fooStar.spriteName = "ms_tama_re";
                }
                break;
                case 3:
                case 4:
                {
                    resultPram |= 0x2;
                    fooStar.spriteName = "ms_tama_geki";
                }
                break;
            }
        }
        // 地球の更新
        GameObject circle = summon11AnimeObject.transform.FindChild("SummonPanel/Circle/DefaultCircle").gameObject;
        if (circle != null)
        {
            UISprite bgCircle = circle.GetComponent<UISprite>();
            if (bgCircle != null)
            {
                if ((resultPram & 0x2) != 0)
                {
                    bgCircle.spriteName = "ms_be_geki";
                }
                else if ((resultPram & 0x1) != 0)
                {
                    bgCircle.spriteName = "ms_be_re";
                }
                else
                {
                    bgCircle.spriteName = "ms_be_no";
                }
            }
        }

        summon11AnimeObject.SetActive(true);

        Fader.instance.Fade(0.3f,Color.white,Color.clear,true);
        SingletonMonoBehaviour<SoundManager>.Instance.StopBGM(0);
        SingletonMonoBehaviour<SoundManager>.Instance.Play(306,SoundManager.Port.Item);
        nextSummonStatus();
    }

    /// <summary>
    /// Prepares one result: it picks the category and starts the model setup or fills the icon. It
    /// parks both model and icon off-screen, shows one star per maximum evolution stage, and resets
    /// the animator parameters. It also resets the background to the quality default and creates a
    /// fresh particle instance with both confetti types off. The reveal itself waits for LoadWait.
    /// </summary>
    private void setupSummonDirectLoop()
    {
        currentSummonCategory = getSummonCategory(currentSummonIndex);
        GameObject icon = null;
        switch(currentSummonCategory)
        {
            case 2:
            {
                // Model setup can finish on a later frame; waitSummonUpdate polls IsSetupModel
                // before showing it.
                m_nekoModel.Setup(currecntSummonData.MainCharacter as Network.Api.DataModel.MainCharacter);
            }break;
            case 3:
            {
                
            }break;
            case 4:
            {
                
            }break;
            case 1:
            case 6:
            {
                icon = ItemIcon.gameObject;
                icon.SetActive(true);
                if (currentSummonCategory == 6)
                {
                    ItemIcon.ItemID = currecntSummonData.CheatItem.cheat_item_id;
                }
                else
                {
                    // Category 1 always displays item 3, while category 6 shows the cheat item
                    // from the result.
                    ItemIcon.ItemID = 3;
                }
                ItemIcon.ApplyParts();
            }break;
        }
        if (icon != null)
        {
            // 初期位置を前に持ってくる
            Transform point = null;
            // A SummonsResult of 0 anchors the icon in the Failed panel, any other value in the
            // Success panel, matching the IsFailed parameter set below.
            if (currecntSummonData.SummonsResult == 0)
                point = summonAnimeObject.transform.FindChild("ResultPanel/Failed/Item");
            else
                point = summonAnimeObject.transform.FindChild("ResultPanel/Success/Item");
            icon.transform.SetParent(point,false);
            icon.transform.localRotation = Quaternion.identity;
            icon.transform.localScale = Vector3.one;
        }

        // Both are moved far below view so nothing shows before LoadWait positions the one that
        // applies.
        objNyankoModelNode.transform.localPosition = new Vector3(0.0f, -1000.0f, 0.0f);
        ItemIcon.transform.localPosition = new Vector3(0.0f, -1000.0f, 0.0f);

        List<UISprite> stars = new List<UISprite>();

        // 星の元画像リスト
        for (int i = 1 ; i <= 6 ; i++ )
        {
            stars.Add(summonBody.transform.FindChild("SummonDirect(Clone)/StarPanel/Star"+string.Format("{0:D2}",i)+"/DefaultStar").gameObject.GetComponent<UISprite>());
        }
        // 最大進化段階
        int evolution = currecntSummonData.MainCharacter != null ? SingletonBase<Data.MasterData>.Instance.GetNyankoDamaBaseData(currecntSummonData.MainCharacter.main_character_id).max_evolve : 0;
        for (int i = 0 ; i < stars.Count ; i++ )
        {
            if (i < evolution)
            {
                stars[i].enabled = true;
            }
            else
            {
                stars[i].enabled = false;
            }
        }
        // 星位置調整
        Transform starPos = summonBody.transform.FindChild("SummonDirect(Clone)/StarPanel").gameObject.transform;
        // Each stage fewer than 6 shifts the row 35 units right to keep it centred; for example 3
        // stages gives x = 105. Six stages, or any value not listed, including 0, puts it at x =
        // 0.
        switch (evolution)
        {
        case 1:
            starPos.localPosition = new Vector3( 175.0f, 120.0f, 0.0f );
            break;
        case 2:
            starPos.localPosition = new Vector3( 140.0f, 120.0f, 0.0f );
            break;
        case 3:
            starPos.localPosition = new Vector3( 105.0f, 120.0f, 0.0f );
            break;
        case 4:
            starPos.localPosition = new Vector3( 70.0f, 120.0f, 0.0f );
            break;
        case 5:
            starPos.localPosition = new Vector3( 35.0f, 120.0f, 0.0f );
            break;
        case 6:
        default:
            starPos.localPosition = new Vector3( 0.0f, 120.0f, 0.0f );
            break;
        }

        summonAnimeObject.SetActive(true);

        // resetTrigger restarts the animation for this result. IsReady stays false until LoadWait,
        // and IsFailed and RareType come from SummonsResult.
        summonAnimator.SetTrigger("resetTrigger");
        summonAnimator.SetBool("IsReady",false);
        summonAnimator.SetBool("IsFailed", currecntSummonData.SummonsResult == 0);
        summonAnimator.SetInteger("RareType", currecntSummonData.SummonsResult);

        Fader.instance.Fade(0.3f,Color.white,Color.clear,true);
        SingletonMonoBehaviour<SoundManager>.Instance.StopBGM(0);
        SingletonMonoBehaviour<SoundManager>.Instance.Play(306,SoundManager.Port.Item);

        // 背景更新
        GameObject normalBackListight = summonAnimeObject.transform.FindChild("BackGroundPanel/NormalBG").gameObject;
        if (normalBackListight != null)
        {
            UISprite spring = normalBackListight.GetComponent<UISprite>();
            if (spring != null)
            {
                if(isHighQualitySummon)
                {
                    spring.spriteName = "bg_02bs";
                }
                else
                {
                    spring.spriteName = "bg_02as";
                }
            }
        }
        for (int i = 1; i <= 12; i++)
        {
            GameObject backLight = summonAnimeObject.transform.FindChild("BackGroundPanel/NormalBG/BackLight" + i).gameObject;
            if (backLight != null)
            {
                UISprite spring = backLight.GetComponent<UISprite>();
                if (spring != null)
                {
                    if(isHighQualitySummon)
                    {
                       spring.spriteName = "light_re";
                    }
                    else
                    {
                        spring.spriteName = "light_no";
                    }
                }
            }
        }

       // 背景パーティクルをセット
        summonParticleObject = GameObject.Instantiate(prefabSummonParticle,Vector2.zero,Quaternion.identity) as GameObject;
        summonParticleObject.SetActive(false);
        summonParticleObject.transform.FindChild("ConfettiGold").gameObject.SetActive(false);
        summonParticleObject.transform.FindChild("ConfettiSilver").gameObject.SetActive(false);
        summonParticleObject.transform.SetParent(summonAnimeObject.gameObject.transform.FindChild("ParticleCamera").transform,false);
        summonParticleObject.transform.localScale = Vector3.one;
        summonParticleObject.layer = summonAnimeObject.gameObject.transform.FindChild("ParticleCamera").gameObject.layer;
        nextSummonStatus();
    }


    /// <summary>
    /// 指定したindexで表示する必要のあるカテゴリ取得.
    /// </summary>
    /// <returns>The summon category.</returns>
    /// <param name="index">Index.</param>
    private int getSummonCategory(int index)
    {
        // Priority order is main character, support character, equipment, item, money; 0 means
        // nothing recognised and only the LoadWait step handles it.
        int ret = 0;
        Network.SummonsDoResult data = indexSummonData(index);
        if (data == null)
            return 0;

        if (data.MainCharacter != null) 
        {
            ret = 2;
        } 
        else if (data.SupportCharacter != null) 
        {
            ret = 3;
        } 
        else if (data.Equipment != null) 
        {
            ret = 4;
        } 
        else if (data.CheatItem != null) 
        {
            ret = 6;
        } 
        else if (data.Money != 0)
        {
            ret = 1;
        }
        return ret;
    }


    /// <summary>
    /// A Fire1 release forces animator layer 1 into its LoadWait state, skipping the build-up.
    /// Whether skipped or played out, reaching that state cuts to white instantly and advances, so
    /// LoadWait's fade from white hides the switch.
    /// </summary>
    private void startSummonUpdate()
    {
        if (Input.GetButtonUp("Fire1"))
        {
            // 腹が見えないうちにスキップ
            summonAnimator.Play("LoadWait",1);
        }
        if (summonAnimator.GetCurrentAnimatorStateInfo(1).IsName("LoadWait"))
        {
            Fader.instance.Fade(0.0f,Color.white,Color.white,false);
            // スキップしない場合は本当に表示開始
            nextSummonStatus();
        }
    }


    /// <summary>
    /// Only categories 2, 1 and 6 open a popup; for 3, 4 and 0 nothing opens, so PopupCloseWait
    /// passes at once when no other popup is showing.
    /// </summary>
    private void resultSummonUpdate()
    {
        switch(currentSummonCategory)
        {
            case 2:
            {
                popupSummonCharacter();
            }break;
            case 3:
            {
                
            }break;
            case 4:
            {
                
            }break;
            case 1:
            case 6:
            {
                popupSummonItem();
            }break;
        }
        nextSummonStatus();
    }
    /// <summary>
    /// The model is destroyed each time and set up again for the next main-character result. The
    /// icon is detached and hidden but kept, because finishSummon destroys it.
    /// </summary>
    private void releaseSummonUpdate()
    {
        switch(currentSummonCategory)
        {
            case 2:
            {
                m_nekoModel.Destroy();
            }break;
            case 3:
            {
            }break;
            case 4:
            {
            }break;
            case 1:
            case 6:
            {
                ItemIcon.transform.parent = null;
                ItemIcon.gameObject.SetActive(false);
            }break;
        }
        nextSummonStatus();
    }

    

    /// <summary>
    /// Instantly whites out the screen to hide the switch, destroys the opening prefab, and goes to
    /// End if skip was pressed, otherwise to BaseSetup.
    /// </summary>
    private void releaseSummon11Update()
    {
        Fader.instance.Fade(0.0f,Color.clear,Color.white,true);
        if (summon11AnimeObject != null)
        {
            summon11AnimeObject.SetActive(false);
            summon11AnimeObject.transform.parent = null;
            DestroyObject(summon11AnimeObject);
        }
        if (isSummonSkip)
            setSummonStatus(SummonState.End);
        else
        {
            // 即次へ
            nextSummonStatus();
        }
    }

    /// <summary>
    /// Unlocks background input and destroys the result prefab and the shared icon. It then opens
    /// Summon11Popup for multi-result draws, which CatchSummonEndCoroutine waits to see closed
    /// before its own popups appear.
    /// </summary>
    private void finishSummon()
    {
        controller.is_lock = false;
        if (summonAnimeObject != null)
        {
            summonAnimeObject.SetActive(false);
            summonAnimeObject.transform.parent = null;
            DestroyObject(summonAnimeObject);
            Destroy(ItemIcon.gameObject);
        }
        Destroy(skipBtn);
        if (1 < playSummonCount)
        {
            Summon11PopupParam param = PopupManager.Instance.GetParam<Summon11PopupParam>();
            PopupManager.Instance.Show<Summon11Popup>(param,false);
        }
    }

    /// <summary>
    /// Started from waitSummonUpdate so the result sound lands 0.7 s after the reveal begins; sound
    /// 307 plays when SummonsResult is non-zero and 308 otherwise.
    /// </summary>
    private IEnumerator resultSePlay(bool isSuccess)
    {
        float timer = 0.7f;
        while(timer > 0)
        {
            timer -= Time.deltaTime;
            yield return null;
        }
        if (isSuccess)
            SingletonMonoBehaviour<SoundManager>.Instance.Play(307,SoundManager.Port.Item);
        else
            SingletonMonoBehaviour<SoundManager>.Instance.Play(308,SoundManager.Port.Item);
    }

    private void popupSummonCharacter()
    {
        // A result that is not a skill-up opens the character detail popup, passing the new flag.
        // A skill-up first shows a message popup whose OK button opens a follow-up popup.
        if (!currecntSummonData.IsNyankoSkillUp)
        {
            NyankoOrganizePopupParam param = PopupManager.Instance.GetParam<NyankoOrganizePopupParam>();
            param.SelectNyankoId = currecntSummonData.MainCharacter.main_character_id;
            param.isOrganize = false;
            param.isNewNyanko = currecntSummonData.isNew;
            param.CallbackCloseButton = () =>
            {
                PopupManager.Instance.Hide();
            };
            PopupManager.Instance.Show<NyankoOrganizePopup>(param,false);
        }
        else
        {
            Common1ButtonPopupParam param = PopupManager.Instance.GetParam<Common1ButtonPopupParam>();
            param.ButtonImg = Common1ButtonPopupParam.eButtonImg.OK;
            param.Text = Data.MasterData.Instance.GetMessagText(57);
            param.Title = Data.MasterData.Instance.GetMessagText(294);
            param.CallbackBtn = () => {
                Network.Api.DataModel.MainCharacter before = currecntSummonData.MainCharacterLast;
                Network.Api.DataModel.MainCharacter after = currecntSummonData.MainCharacter;
                // Unchanged luck opens the max-duplicate popup with soul and reward; changed luck
                // opens NekoLuckSPopup with the before and after character data.
                if (before.luck == after.luck)
                {
                    NekoDavuriMaxPopupParam param2 = PopupManager.Instance.GetParam<NekoDavuriMaxPopupParam>();
                    param2.NyankoData = currecntSummonData.MainCharacter;
                    param2.Soul = currecntSummonData.Soul;
                    if (1 <= currecntSummonData.OverlapDatas.Count)
                    {
                        param2.RewardData = currecntSummonData.OverlapDatas[0];
                    }
                    else
                    {
                        Debug.Log("ダブリ時のアイテム入手データ取得失敗");
                        // With no overlap data, a Reward with reward_type -1 is passed so the
                        // popup still receives a value.
                        Network.Api.DataModel.Reward resultItem = new Network.Api.DataModel.Reward();
                        resultItem.reward_type = -1;
                        param2.RewardData = resultItem;
                    }
                    PopupManager.Instance.Show<NekoDavuriMaxPopup>(param2,true);
                }
                else
                {
                    NekoTokugiSPopupParam param3 = PopupManager.Instance.GetParam<NekoTokugiSPopupParam>();
                    param3.BeforeData = before;
                    param3.AfterData = after;
                    if (1 <= currecntSummonData.OverlapDatas.Count)
                    {
                        param3.RewardData = currecntSummonData.OverlapDatas[0];
                    }
                    else
                    {
                        Debug.Log("ダブリ時のアイテム入手データ取得失敗");
                        Network.Api.DataModel.Reward resultItem = new Network.Api.DataModel.Reward();
                        resultItem.reward_type = -1;
                        param3.RewardData = resultItem;
                    }
                    PopupManager.Instance.Show<NekoLuckSPopup>(param3,true);
                }
            };
            PopupManager.Instance.Show<Common1ButtonPopup>(param,false);
        }
    }
    /// <summary>
    /// Builds a Present from the current result, using the cheat item's ID and quantity for
    /// category 6 or item 3 with the money amount for category 1. The category itself is stored as
    /// the present type and used to look up the item description, then the present popup opens in
    /// its summon layout.
    /// </summary>
    private void popupSummonItem()
    {
        int id;
        int cnt;
        if (currentSummonCategory == 6)
        {
            id = currecntSummonData.CheatItem.cheat_item_id;
            cnt = currecntSummonData.CheatItem.quantity;
        }
        else
        {
            id = 3;
            cnt = currecntSummonData.Money;
        }
        Data.ItemDataBase dbData = Data.MasterData.Instance.GetItemData(id,currentSummonCategory);
        Network.Api.DataModel.Present item = new Network.Api.DataModel.Present(){
            present_sequence_id = 0,
            type = currentSummonCategory,
            value_1 = id,
            value_2 = 0,
            value_3 = 0,
            value_4 = 0,
            quantity = cnt,
            title = string.Empty,
            description = dbData.description,
            accepted = 0
        };
        PresentPopupParam param = PopupManager.Instance.GetParam<PresentPopupParam>();
        param.PresentData = item;
        param.WindowType = PresentPopup.eWindowType.Summon;
        param.CallbackOK = ()=>{
            PopupManager.Instance.Hide();
        };
        PopupManager.Instance.Show<PresentPopup>(param,false);
    }

    /// <summary>
    /// スキップボタンタッチ.
    /// </summary>
    public void OnTouchSummon11Skip()
    {
        this.isSummonSkip = true;
    }
}
