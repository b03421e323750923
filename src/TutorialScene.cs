/*
 * Runs the tutorial scene as a state machine. Update dispatches on state_, and each state handler
 * walks its own sub-steps through step_: it usually shows a popup or window, waits for a callback
 * to advance the step, then waits until nothing is showing. NextState takes the next state from
 * stateQueue_ and falls back to End when the queue is empty, while ChangeState jumps directly and
 * resets step_ to 0. Network callbacks either advance the step or store the failed result in
 * apiResult and redirect to NetworkError or End. End locks the controller and requests a change to
 * nextSceneType_.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class TutorialScene : SceneBase
{
    /// <summary>
    /// States waiting to run, in order; each NextState call removes one.
    /// </summary>
    private Queue<TutorialScene.State> stateQueue_ = new Queue<TutorialScene.State>();
    
    private TutorialScene.State state_;
    /// <summary>
    /// Sub-step within the current state, read as CommonStep or InputNameStep depending on the
    /// state; reset to 0 on every state change.
    /// </summary>
    private int step_;
    
    // 次のシーン
    private Controller.GAME_FLG nextSceneType_;
    // サマリー
    private SummaryPopup.Type summaryType;
    // 虎姫案内ウインドウ
    private ToriTeachWindowController toriTeachController_;
   
    // 通信の結果
    Network.Api.ApiRequestResult apiResult;

    enum State
    {
        Start,
        Movie,          // ムービー
        Castle,         // 砦選択
        Summary,        // サマリー
        InputName,      // 主の名前入力
        Reward,         // ごほうび
        FadeIn,         // フェードイン
        ProgressSave,   // チュートリアルフラグ保存
        NetworkError,   // ネットワークエラー
        End,            // 終了
    }

    const int TUTORIAL_MOVE_STAGE_ID = 200; // チュートリアルムービーのステージID
    const int TUTORIAL_CASTLE_STAGE_ID = 201; // チュートリアル砦のステージID

    /// <summary>
    /// Start shows something and advances to Wait, a callback moves Wait to End, and End waits for
    /// the screen to clear before moving to the next state; the values 0, 1 and 2 line up with
    /// step_.
    /// </summary>
    enum CommonStep
    {
        Start, // 開始
        Wait,  // 待機
        End,   // 終了
    }

    /// <summary>
    /// The same pattern with two waits: the teaching window's button moves TeachWait to Input, and
    /// a successful name entry moves InputWait to End.
    /// </summary>
    enum InputNameStep
    {
        Start,      // 開始
        TeachWait,  // 教示待機
        Input,      // 入力
        InputWait,  // 入力待機
        End,        // 終了
    }

    protected override void Awake()
    {
        base.Awake();
    }

    protected override void Start()
    {
        // チュートリアルの色々のセットアップ
        Transform cameraTransform = GameObject.Find("UI Root/Camera").transform;   

        // Cached once; every state that shows the teaching window uses this controller.
        toriTeachController_ = cameraTransform.FindChild("ToriTeachWindow").GetComponent<ToriTeachWindowController>();

        base.Start();

        controller.game_flg = Controller.GAME_FLG.TUTORIAL;
    }

    protected override void Update()
    {
        base.Update();

        // Every State value has a case here, so a new state needs a matching handler.
        switch (state_)
        {
            case State.Start:
                UpdateStart();
                break;
            case TutorialScene.State.Movie:
                updateMovie();
                break;
            case State.Castle:
                updateCastle();
                break;
            case State.Summary:
                UpdateSummary();
                break;
            case State.InputName:
                UpdateInputName();
                break;
            case State.Reward:
                UpdateReward();
                break;
            case State.FadeIn:
                UpdateFadein();
                break;
            case State.ProgressSave:
                UpdateProgressSave();
                break;
            case State.NetworkError:
                UpdateNetworkError();
                break;
            case State.End:
                UpdateEnd();
                break;
        }
    }

    /// <summary>
    /// スタート
    /// </summary>
    void UpdateStart()
    {
        // Start and Movie advance at once, so the scene goes straight to whatever the queue holds,
        // or to End.
        NextState();
    }

    /// <summary>
    /// ストーリーバトルムービー
    /// </summary>
    void updateMovie()
    {
        NextState();
    }

    /// <summary>
    /// 更新：サマリー
    /// </summary>
    void UpdateSummary()
    {
        switch ((CommonStep)step_)
        {
            case CommonStep.Start:
                {
                    // The popup's OK button goes to onClickSummaryButton, which hides the popup
                    // and moves Wait to End.
                    SummaryPopupParam param = PopupManager.Instance.GetParam<SummaryPopupParam>();
                    param.Type = this.summaryType;
                    param.CallbackOKButton = this.onClickSummaryButton;

                    PopupManager.Instance.Show<SummaryPopup>(param);

                    NextStep();
                }
                break;
            case CommonStep.Wait:
                break;
            case CommonStep.End:
                // ポップアップ中は待つ。
                if (PopupManager.Instance.IsShowing())
                {
                    break;
                }

                NextState();
                break;
        }
    }

    /// <summary>
    /// サマリーボタンを押した
    /// </summary>
    void onClickSummaryButton()
    {
        // Shared by the summary and reward popups; it only increments step_, so it must be called
        // while the state is in its Wait step.
        PopupManager.Instance.Hide();
        NextStep();
    }   

    /// <summary>
    /// 砦選択
    /// </summary>
    void updateCastle()
    {
        switch ((CommonStep)step_)
        {
            case CommonStep.Start:
                {
                    ToriTeachWindowParam param = new ToriTeachWindowParam();
                    param.MessageID = 161;
                    param.Icon = ToriTeachWindowParam.IconType.A;
                    param.CallbackButton = delegate ()
                    {
                        // Only the first press during Wait (step 1) advances to End and starts
                        // hiding the window; End then waits until the window is fully hidden.
                        if (step_ == (int)CommonStep.Start + 1)
                        {
                            NextStep();
                            toriTeachController_.HideStart();
                        }
                    };

                    toriTeachController_.Setup(param);
                    toriTeachController_.ShowStart();

                    NextStep();
                }
                break;
            case CommonStep.Wait:
                break;
            case CommonStep.End:
                if (PopupManager.Instance.IsShowing() ||
                    toriTeachController_.IsShowing())
                {
                    break;
                }

                NextState();
                break;
        }
    }

    /// <summary>
    /// 主の名前入力
    /// </summary>
    void UpdateInputName()
    {
        switch ((InputNameStep)step_)
        {
            case InputNameStep.Start:
                {
                    ToriTeachWindowParam param = new ToriTeachWindowParam();
                    param.MessageID = 164;
                    param.Icon = ToriTeachWindowParam.IconType.B;
                    param.CallbackButton = delegate ()
                    {
                        // The button counts only during TeachWait; the window stays up during
                        // input and is hidden later through onHideInputName.
                        if (step_ == (int)InputNameStep.TeachWait)
                        {
                            NextStep();
                        }
                    };

                    toriTeachController_.Setup(param);
                    toriTeachController_.ShowStart();

                    NextStep();
                }
                break;
            case InputNameStep.TeachWait:
                break;
            case InputNameStep.Input:
                // The name-entry controller reports the server result to onEndInputName and asks
                // for the teaching window to be hidden through onHideInputName.
                SingletonMonoBehaviour<InputNameController>.Instance.Activate(this.onEndInputName, this.onHideInputName);

                NextStep();
                break;
            case InputNameStep.InputWait:
                break;
            case InputNameStep.End:
                if (PopupManager.Instance.IsShowing() ||
                    toriTeachController_.IsShowing())
                {
                    break;
                }

                NextState();
                break;
        }
    }

    /// <summary>
    /// 入力終了
    /// </summary>
    /// <param name="result"></param>
    void onEndInputName(Network.Api.ApiRequestResult result)
    {
        // On success InputWait moves to End; on failure the result is kept and the scene jumps to
        // End, which changes scene without showing an error popup.
        if (result.IsSucceed())
        {
            NextStep();
        }
        else
        {
            apiResult = result;
            ChangeState(State.End);
        }
    }

    /// <summary>
    /// 入力終了
    /// </summary>
    private void onHideInputName()
    {
        toriTeachController_.HideStart();
    }

    /// <summary>
    /// ごほうび
    /// </summary>
    void UpdateReward()
    {
        switch ((CommonStep)step_)
        {
            case CommonStep.Start:
                {
                    RewardPopupParam param = PopupManager.Instance.GetParam<RewardPopupParam>();
                    // Shows the reward popup with zero jewels and zero money, reusing the summary
                    // OK handler to move Wait to End.
                    param.JewelNum = 0;
                    param.MoneyNum = 0;
                    param.CallbackOKButton = this.onClickSummaryButton;

                    PopupManager.Instance.Show<RewardPopup>(param);

                    NextStep();
                }
                break;
            case CommonStep.Wait:
                break;
            case CommonStep.End:
                // ポップアップ中は待つ。
                if (PopupManager.Instance.IsShowing())
                {
                    break;
                }

                NextState();
                break;
        }
    }

    /// <summary>
    /// フェードイン
    /// </summary>
    void UpdateFadein()
    {
        switch ((CommonStep)step_)
        {
            case CommonStep.Start:
                Fader.instance.FadeIn(SCENE_CHANGE_DEFAULT_TIME);

                NextStep();
                break;

            // Wait checks the fader every frame instead of using a callback; End then changes
            // state on the next frame.
            case CommonStep.Wait:
                // フェード中は待つ。
                if (Fader.instance.IsFading())
                {
                    break;
                }

                NextStep();
                break;

            case CommonStep.End:
                NextState();
                break;
        }
    }

    /// <summary>
    /// 進捗状況保存
    /// </summary>
    void UpdateProgressSave()
    {
        switch ((CommonStep)step_)
        {
            case CommonStep.Start:
                {
                    Network.Api.ApiRequestManager apiRequestManager = SingletonMonoBehaviour<Network.Api.ApiRequestManager>.Instance;
                    // Sends the user's current tutorial_progress to the server; onEndConnection
                    // moves Wait to End on success, or switches to NetworkError with the failed
                    // result.
                    apiRequestManager.RequestUser(
                        Network.Api.UserProtocol.set_tutorial_progress,
                        new Network.Api.ApiRequestManager.OnResultCallback(onEndConnection),
                        null,
                        null,
                        SingletonBase<Data.UserData>.Instance.UserParam.tutorial_progress
                    );

                    NextStep();
                }

                break;
            case CommonStep.Wait:
                break;
            case CommonStep.End:
                NextState();
                break;
        }
    }

    /// <summary>
    /// ネットワークエラー
    /// </summary>
    void UpdateNetworkError()
    {
        switch ((CommonStep)step_)
        {
            // Builds a system error popup from the stored apiResult; its button hides the popup
            // and moves Wait to End, and End waits for the popup to close before moving on.
            case CommonStep.Start:
                // ネットワークエラー表示
                PopupManager.Instance.SystemErrShow(SingletonBase<Data.MasterData>.Instance.GetMessagText(150), SingletonBase<Data.MasterData>.Instance.GetErrorMessage(apiResult), delegate ()
                {
                    PopupManager.Instance.Hide();
                    NextStep();
                });

                NextStep();
                break;
            case CommonStep.Wait:
                break;
            case CommonStep.End:
                // ポップアップ中は待つ。
                if (PopupManager.Instance.IsShowing())
                {
                    break;
                }

                NextState();
                break;
        }
    }

    /// <summary>
    /// 終了
    /// </summary>
    void UpdateEnd()
    {
        switch ((CommonStep)step_)
        {
            case CommonStep.Start:
                controller.is_lock = true;
                this.requestChangeScene(nextSceneType_, 0.0f);

                // Skips Wait and goes straight to End, so the scene change is requested only once;
                // End does nothing afterwards.
                ChangeStep((int)CommonStep.End);
                break;

            case CommonStep.End:
                break;
        }
    }

    /// <summary>
    /// 通信が終わった
    /// </summary>
    /// <param name="result"></param>
    void onEndConnection(Network.Api.ApiRequestResult result)
    {
        if (result.IsSucceed())
        {
            NextStep();
        }
        else
        {
            apiResult = result;
            ChangeState(State.NetworkError);
        }
    }

    #region 状態管理
    /// <summary>
    /// 状態を変更する。
    /// </summary>
    void ChangeState(State nextState)
    {
        state_   = nextState;
        // Each new state begins at its Start step, because every step enum starts at 0.
        step_    = 0;
    }

    /// <summary>
    /// キューから状態を取り出して、次へ進める
    /// </summary>
    void NextState()
    {
        // An empty queue means End, which leaves the scene.
        State nextState = State.End;

        if (stateQueue_.Count > 0)
        {
            nextState = stateQueue_.Dequeue();
        }

        ChangeState(nextState);
    }

    void ChangeStep(int nextStep)
    {
        step_ = nextStep;
    }

    /// <summary>
    /// Called by both update steps and callbacks; the step enums depend on their steps being
    /// consecutive integers.
    /// </summary>
    void NextStep()
    {
        ++step_;
    }
    #endregion
}
