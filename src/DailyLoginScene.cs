/*
 * Runs the daily login flow as a state machine driven from Update: it requests the user's daily
 * login data, then shows in order the login stamp popups, the login bonus popup and the conquest
 * bonus popup, each only when its data is present, and finally requests a change to nextScene.
 * Each state runs through the CommonStep values Start, Wait and End held in step. Start shows a
 * popup and moves to Wait, the popup's close callback or the API callback advances to End, and End
 * moves to the next state. The first popup shown also starts the fade-in, which later decides the
 * transition time.
 */
using UnityEngine;
using System.Collections.Generic;
using Network;
using Network.Api.DataModel;


public class DailyLoginScene : SceneBase
	
{

    /// <summary>
    /// Destination after the flow; Start replaces it with LOGIN when the previous scene was the
    /// tutorial.
    /// </summary>
    private Controller.GAME_FLG nextScene = Controller.GAME_FLG.GAMEMAIN_LOAD;            // 全てのログインが終了した場合の遷移先のシーン

    // ステート定義
    private enum State
    {
        Start,              // データ取得前
        Connection,         // API接続中

        LoginStamp,         // 初回ログインスタンプ表示
        LoginBonus,         // ログインボーナス表示
        Mission,            // ミッション表示
        NenguReward,        // 年具献上成功報酬表示

        End,                // 初回ログイン受け取り表示終了
    }
    private State state;
    /// <summary>
    /// Holds a CommonStep value as an int; changeState resets it to 0, which is CommonStep.Start.
    /// </summary>
    private int step;
    private LoginBonus loginBonus;
    private List<LoginStamp> loginStampList;
    private List<Mission> missionList;
    private ConquestBonus conquestBonus;
    private List<ConquestBonus> areaConquestBonusList;

    private enum CommonStep
    {
        Start,
        Wait,
        End,
    }

    /// <summary>
    /// Index of the login stamp to show next, counted up in the End step of LoginStamp.
    /// </summary>
    private int loginStampCnt;          // ログインボーナスを受け取った回数

    /// <summary>
    /// Set by checkFadeIn when the first popup is shown; onChangeScene reads it to pick the
    /// transition time.
    /// </summary>
    private bool isFadeIn;              // フェードインをしているかどうか

    //===========================================================================
    // コンストラクタ
    //===========================================================================
    public DailyLoginScene()
        : base()
    {
    }

    //===========================================================================
    // 継承による拡張関数
    //===========================================================================

    /// <summary>
    /// Awake.
    /// </summary>
    protected override void Awake()
    {
        // 親関数呼出
        base.Awake();
    }

    protected override void Start()
    {
        base.Start();
        controller.game_flg = Controller.GAME_FLG.DAILY_LOGIN;

        // ログインスタンプ表示をした数
        loginStampCnt = 0;

        // Peek reads the most recent previous scene. Calling onChangeScene here sets
        // controller.is_lock, so Update returns before the state machine runs.
        if (beforeSceneName.Count > 0 && beforeSceneName.Peek() == Controller.GetSceneName(Controller.GAME_FLG.TUTORIAL))
        {
            // チュートリアルより遷移してきた場合ならば即LOGIN画面へ
            nextScene = Controller.GAME_FLG.LOGIN;
            onChangeScene();
        }
    }

    /// <summary>
    /// 更新.
    /// </summary>
    protected override void Update()
    {
        // 親関数呼出
        base.Update();

        // ロック処理
        if (controller.is_lock)
            return;

        // nextState adds one to the enum value, so the flow follows the declaration order of
        // State.
        switch (state)
        {
            case State.Start:
                controller.SaveDataManager.GuidTweetHistoryDelete();
                nextState();
                break;
            case State.Connection:                   // API接続
                updateConnection();
                break;
            case State.LoginStamp:
                updateLoginStamp();
                break;
            case State.LoginBonus:
                updateLoginBonus();
                break;
            case State.Mission:
                updateMission();
                break;
            case State.NenguReward:
                updateNenguReward();
                break;
            case State.End:
                updateEnd();
                break;
        }
    }

    /// <summary>
    /// API接続.
    /// </summary>
    private void updateConnection()
    {
        switch ((CommonStep)step)
        {
            // The request is pushed and step moves to Wait, which does nothing; the success and
            // failure callbacks both call nextStep to reach End.
            case CommonStep.Start:
                // ゲーム内情報取得
                OnStartGetUserDailyLogin();
                nextStep();
                break;
            case CommonStep.Wait:
                break;
            case CommonStep.End:
                nextState();
                break;
        }
    }

    /// <summary>
    /// ログインスタンプ表示.
    /// </summary>
    private void updateLoginStamp()
    {
        switch ((CommonStep)step)
        {
            case CommonStep.Start:
                if (loginStampList != null)
                {
                    // An empty list goes to End, where the count becomes 1 and, since 0 <= 1, the
                    // flow moves on.
                    if (loginStampList.Count <= 0)
                    {
                        changeStep((int)CommonStep.End);
                        break;
                    }

                    FirstLoginBonusPopupParam param = PopupManager.Instance.GetParam<FirstLoginBonusPopupParam>();
                    // loginStampCnt selects which stamp this pass shows; each pass shows one popup
                    // and waits for it to close.
                    param.LoginStamp = loginStampList[loginStampCnt];
                    param.CallbackBtn = OnTouchFirstLoginBonusPopupClose;
                    PopupManager.Instance.Show<FirstLoginBonusPopup>(param);
                    checkFadeIn();
                    nextStep();
                }
                else
                {
                    changeStep((int)CommonStep.End);
                }
                break;
            case CommonStep.Wait:
                break;
            case CommonStep.End:
                // With three stamps, the passes show indexes 0, 1 and 2; after the third close the
                // count is 3, 3 <= 3 holds and the state advances.
                loginStampCnt++;
                if (loginStampList == null || loginStampList.Count <= loginStampCnt)
                {// 受け取るべきボーナスをすべて受け取りきったなら終了
                    nextState();
                }
                else
                {// まだボーナスを受け取れるならくりかえし
                    changeStep((int)CommonStep.Start);
                }
                break;
        }
    }

    /// <summary>
    /// ログインボーナス.
    /// </summary>
    private void updateLoginBonus()
    {
        switch ((CommonStep)step)
        {
            case CommonStep.Start:
                // A null bonus, as after a failed request, skips straight to End without showing a
                // popup.
                if (loginBonus != null)
                {
                    // 次へのボタンが押された時に呼ばれるコールバックを登録
                    LoginBonusPopupParam param = PopupManager.Instance.GetParam<LoginBonusPopupParam>();
                    param.LoginBonus = loginBonus;
                    // All three popups share this close handler, which hides the popup and moves
                    // step from Wait to End.
                    param.CallbackOK = OnTouchFirstLoginBonusPopupClose;

                    // ダイアログを開く
                    PopupManager.Instance.Show<LoginBonusPopup>(param);
                    checkFadeIn();
                    nextStep();
                }
                else
                {
                    // サーバーエラーなどでログインボーナスがもらえない場合に次へ
                    changeStep((int)CommonStep.End);
                }
                break;
            case CommonStep.Wait:
                break;
            case CommonStep.End:
                nextState();
                break;
        }
    }

    /// <summary>
    /// ミッション
    /// </summary>
    private void updateMission()
    {
        // ミッションは表示せず次へ
        nextState();
    }

    /// <summary>
    /// 年具成功報酬.
    /// </summary>
    private void updateNenguReward()
    {
        switch ((CommonStep)step)
        {
            case CommonStep.Start:
                // Only conquestBonus decides whether the popup appears; areaConquestBonusList is
                // passed along as it is, even if null.
                if (conquestBonus != null)
                {
                    // 次へのボタンが押された時に呼ばれるコールバックを登録
                    NenguPopupParam param = PopupManager.Instance.GetParam<NenguPopupParam>();
                    param.ConquestBonus = conquestBonus;
                    param.AreaConquestBonusList = areaConquestBonusList;
                    param.CallbackOKBtn = OnTouchFirstLoginBonusPopupClose;

                    // ダイアログを開く
                    PopupManager.Instance.Show<NenguPopup>(param);
                    checkFadeIn();
                    nextStep();

                }
                else
                {
                    changeStep((int)CommonStep.End);
                }
                break;
            case CommonStep.Wait:
                break;
            case CommonStep.End:
                nextState();
                break;
        }
    }

    private void onTouchOkMissionPopup()
    {
        PopupManager.Instance.Hide();
        nextStep();
    }

    /// <summary>
    /// 終了.
    /// </summary>
    private void updateEnd()
    {
        switch ((CommonStep)step)
        {
            case CommonStep.Start:
                onChangeScene();
                // State.End cast to int matches no CommonStep case, so this branch does not
                // request the scene change again.
                changeStep((int)State.End);
                break;
            case CommonStep.End:
                break;
        }
    }

    /// <summary>
    /// Only the first popup shown fades in: it locks the controller and sets phase to FadeInWait,
    /// and isFadeIn keeps later popups from repeating this.
    /// </summary>
    private void checkFadeIn()
    {
        if(!isFadeIn)
        {
            Fader.instance.FadeIn(fadeInTime);
            isFadeIn	= true;
            controller.is_lock		= true;
            phase	= Phase.FadeInWait;

        }
    }

    //===========================================================================
    // 内部メソッド
    //===========================================================================
    private void changeState(State nextState)
    {
        state = nextState;
        // Every state begins its own CommonStep cycle at Start.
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
    // 遷移
    public void onChangeScene()
    {
        // Locks the controller so Update stops running states. With a fade-in shown, the change
        // uses SCENE_CHANGE_DEFAULT_TIME; otherwise, as when coming from the tutorial or when no
        // popup was shown, it uses 0.
        controller.is_lock = true;
        if (isFadeIn)
        {
            requestChangeScene(nextScene, SCENE_CHANGE_DEFAULT_TIME);
        }
        else
        {
            requestChangeScene(nextScene, 0.0f);
        }
    }


    /// <summary>
    /// デイリーログイン情報取得.
    /// </summary>
    private void OnStartGetUserDailyLogin()
    {
        // The callbacks run later and each advances step, moving updateConnection from Wait to
        // End.
        Network.ApiReqUserDailyLogin apiReq = Network.ApiFlowManager.Instance.CreateApi<Network.ApiReqUserDailyLogin>();
        apiReq.OnSuccessCallbak = OnGetUserDailyLoginSuccessResult;
        apiReq.OnFailedCallbak = OnGetUserDailyLoginFailuerResult;
        Network.ApiFlowManager.Instance.PushApi(apiReq, true);
    }

    /// <summary>
    /// ログインボーナスポップアップを閉じる
    /// </summary>
    private void OnTouchFirstLoginBonusPopupClose()
    {
        PopupManager.Instance.Hide();
        nextStep();
    }


    /// <summary>
    /// デイリーログイン情報取得成功.
    /// </summary>
    /// <param name="apiReq">Req.</param>
    private int OnGetUserDailyLoginSuccessResult(Network.ApiReqBase apiReq)
    {
        // Fields are copied only when the cast succeeds; otherwise they stay null and each popup
        // state skips to End.
        ApiReqUserDailyLogin res = apiReq as ApiReqUserDailyLogin;

        if (res != null)
        {
            this.loginBonus = res.LoginBonus;
            this.loginStampList = res.LoginStampList;
            this.missionList = res.MissionList;
            this.conquestBonus = res.CastleConquestBonus;
            this.areaConquestBonusList = res.AreaConquestBonusList;
        }

        nextStep();
        return 0;
    }

    /// <summary>
    /// デイリーログイン情報取得失敗
    /// </summary>
    /// <param name="apiReq"></param>
    private int OnGetUserDailyLoginFailuerResult(Network.ApiReqBase apiReq)
    {
        ApiReqUserDailyLogin res = apiReq as ApiReqUserDailyLogin;

        if (res != null)
        {
        }

        // A failure still advances step, so the flow continues with no data and reaches the scene
        // change without showing any popup.
        nextStep();
        return 0;
    }
}
