/*
 * Runs a name-registration flow as a per-frame state machine driven by Update. Activate is
 * accepted only while idle and moves to the Entry phase, which shows the name popup. The chosen
 * name is sent with the set_name request, and a success also updates the Lobi user name. The
 * Result phase then shows the registered name, and the End phase returns to Idle before handing
 * the last API result to the caller's end callback. Popup buttons and network callbacks only
 * change the shared phase and step fields, which the next Update acts on.
 */
using Network;
using Network.Api;
using Network.Api.Response;

using UnityEngine;
using Kayac.Lobi.SDK;
using Data;

using System.Collections;
using LitJson;
using Stores;

public class InputNameController : SingletonMonoBehaviour<InputNameController>
{
    /// <summary>
    /// Phase order matters: NextPhase adds one to the current value, so Entry is followed by
    /// Connection, Result and End in this order.
    /// </summary>
    private enum Phase
    {
        Idle,      // 起動可能状態.
        Entry,     // 名前入力.
        Connection, // 通信中.
        Result,    // 結果出力.
        End,       // 終了.
    }

    /// <summary>
    /// Each phase reads the shared step integer as its own step enum, and nextStep adds one, so
    /// member order here is the order steps are visited; updateResult reuses this enum as well.
    /// </summary>
    private enum EntryStep
    {
        Start,
        Wait,
        End,
    }

    /// <summary>
    /// ConnectionEnd and the error steps are also reached through changeStep, not only nextStep; a
    /// success, for example, jumps from ConnectionEnd back to Wait while the Lobi update runs.
    /// </summary>
    private enum ConnectionStep
    {
        Start,
        Wait,
        ConnectionEnd,
        End,
        ErrorStart,
        ErrorWait,
        ErrorEnd,
    }

    private enum ResultStep
    {
        Start,
        Wait,
        End,
    }

    /// <summary>
    /// Starts as a no-op so updateEnd can call it even when Activate was given no callback.
    /// </summary>
    private System.Action<ApiRequestResult> endCallback = (a) => { };

    /// <summary>
    /// Also a no-op by default, because the popup handlers call it without a null check.
    /// </summary>
    private System.Action hideCallback = () => { };

    private Phase phase = Phase.Idle; // 現在の処理フェーズ.
    /// <summary>
    /// changePhase resets this to 0 on every phase change.
    /// </summary>
    private int step = 0;             // 現在フェーズのステップ.

    /// <summary>
    /// Holds the name shown in and returned from the entry popup; the Connection phase sends it to
    /// the server.
    /// </summary>
    string entryName = ""; // 使用する名前.

    /// <summary>
    /// Last set_name result; the error and result steps read it, and updateEnd passes it to the end
    /// callback.
    /// </summary>
    private ApiRequestResult apiResult = null;

    /// <summary>
    /// 初期化しているか.
    /// </summary>
    public bool IsIdle
    {
        get
        {
            return (phase == Phase.Idle);
        }
    }

    /// <summary>
    /// True only when Activate received a hide callback; it opens the entry popup in tutorial mode.
    /// </summary>
    private bool colledInTutorial { get; set; }

    /// <summary>
    /// Name held when Activate ran; cancelling, or declining a retry, re-sends this name instead of
    /// the edited one.
    /// </summary>
    private string currentName { get; set; }

    void Update()
    {
        switch (phase)
        {
            case Phase.Idle:
                break;

            // 名前入力.
            case Phase.Entry:
                updateEntry();
                break;

            // 通信中.
            case Phase.Connection:
                updateConnection();
                break;

            // 結果出力.
            case Phase.Result:
                updateResult();
                break;

            // 終了.
            case Phase.End:
                updateEnd();
                break;
        }
    }

    /// <summary>
    /// 名前設定処理を起動します.
    /// </summary>
    public void Activate(System.Action<ApiRequestResult> endCallback, System.Action hideCallback = null)
    {
        // 起動不可なら、戻る.
        if (!IsIdle)
        {
            return;
        }

        // 名前を格納.
        if (SingletonBase<UserData>.Instance.UserParam == null)
        {
            // With no user parameters loaded, the popup starts with an empty name.
            this.entryName = "";
        }
        else
        {
            this.entryName = SingletonBase<UserData>.Instance.UserParam.name;
        }
        currentName = entryName;

        // フェーズ変更.
        changePhase(Phase.Entry);

        // The flag is set after the phase change but before the next Update, so the entry popup
        // still sees it.
        if (hideCallback != null)
        {
            colledInTutorial = true;
        }
        else
        {
            colledInTutorial = false;
        }

        // A null callback leaves the one from an earlier activation, or the no-op default, in
        // place.
        if (endCallback != null)
        {
            this.endCallback = endCallback;
        }

        if (hideCallback != null)
        {
            this.hideCallback = hideCallback;
        }
    }

    //============================================
    // 名前入力フェーズ.
    private void updateEntry()
    {
        switch ((EntryStep)step)
        {
            case EntryStep.Start:
                {
                    // The popup's confirm button stores the name and advances to End. Its cancel
                    // button skips the rest of the flow through onClickCancelButton.
                    InputNamePopupParam param = PopupManager.Instance.GetParam<InputNamePopupParam>();
                    param.CurrentName = entryName;
                    param.ExecMode = InputNamePopupParam.Mode.Entry;
                    param.CallbackButton = onClickButton4Popup;
                    param.CallbackCancelButton = onClickCancelButton;
                    if (colledInTutorial)
                    {
                        param.IsTutorial = true;
                    }
                    else
                    {
                        param.IsTutorial = false;
                    }
                    PopupManager.Instance.Show<InputNamePopup>(param, false);

                    // Wait does nothing; only onClickButton4Popup moves the step on to End.
                    nextStep();
                }
                break;

            case EntryStep.Wait:
                {
                }
                break;

            case EntryStep.End:
                {
                    // Waits until the hidden popup is gone before moving to the Connection phase.
                    if (PopupManager.Instance.IsShowing())
                    {
                        break;
                    }

                    NextPhase();
                }
                break;
        }
    }

    //--------
    private void onClickButton4Popup(string name)
    {
        // Used by both the entry and result popups; in either phase it moves Wait to End.
        entryName = name;
        PopupManager.Instance.Hide();
        nextStep();
    }
    //--------
    private void onClickButton4ResultPopup(string name)
    {
        onClickButton4Popup(name);
        hideCallback();
    }
    //--------
    private void onClickButton4ErrorPopup()
    {
        // Moves ErrorWait to ErrorEnd. There, an illegal-name result reopens the entry popup, and
        // any other result ends the flow.
        PopupManager.Instance.Hide();
        hideCallback();
        // A failed name call other than an illegal name sends the player back to the error default scene.
        if (apiResult.result_code != ApiResultCode.UserNameIliegal)
        {
            Controller.getInstance().GetCurrentScene().requestReturnErrorDefaultScene();
        }
        nextStep();
    }
    //--------
    private void onClickCancelButton()
    {
        // Cancelling still sends set_name, with the name held at activation. onReConnectionResult
        // then jumps straight to the End phase, skipping the Connection and Result phases.
        PopupManager.Instance.Hide();
        hideCallback();
        ApiRequestManager.Instance.RequestUser(UserProtocol.set_name, onReConnectionResult, currentName, null, 0);
    }
    //--------
    //============================================

    //============================================
    // 通信中フェーズ.
    private void updateConnection()
    {
        switch ((ConnectionStep)step)
        {
            // Sends the entered name once, then stays in Wait until onConnectionResult stores the
            // result and steps to ConnectionEnd.
            case ConnectionStep.Start:
                // 接続命令発行.
                ApiRequestManager.Instance.RequestUser(UserProtocol.set_name, onConnectionResult, this.entryName, null, 0);

                nextStep();

                break;
            case ConnectionStep.Wait:
                break;
            case ConnectionStep.ConnectionEnd:
                {
                    // On success the step goes back to Wait while the coroutine updates the Lobi
                    // name; End is later set by UpdateUserNameCallback or by the coroutine's
                    // timeout.
                    if (apiResult.IsSucceed())
                    {
                        changeStep((int)ConnectionStep.Wait);
                        StartCoroutine(StartUserNameSetCroutine());
                    }
                    else
                    {
                        changeStep((int)ConnectionStep.ErrorStart);
                    }
                }
                break;
            case ConnectionStep.End:
                NextPhase();
                break;

            case ConnectionStep.ErrorStart:
                PopupManager.Instance.SystemErrShow(MasterData.GetInstance().GetMessagText(150), MasterData.GetInstance().GetErrorMessage(apiResult), onClickButton4ErrorPopup);
                nextStep();
                break;
            case ConnectionStep.ErrorWait:
                break;
            case ConnectionStep.ErrorEnd:
                {
                    if (PopupManager.Instance.IsShowing())
                    {
                        break;
                    }

                    if (apiResult.result_code == ApiResultCode.UserNameIliegal)
                    {
                        changePhase(Phase.Entry);
                    }
                    else
                    {
                        changePhase(Phase.End);
                    }
                }
                break;
        }
    }

    /// <summary>
    /// Passes this object's name and the callback method name as strings to the Lobi bridge, then
    /// polls sign-in once per frame. If sign-in has not happened within 10 seconds of summed frame
    /// time, it forces the End step. If the user is already signed in, the coroutine ends at once
    /// and the step stays at Wait until the callback arrives.
    /// </summary>
    private System.Collections.IEnumerator StartUserNameSetCroutine()
    {
        LobiCoreAPIBridge.UpdateUserName(name, "UpdateUserNameCallback", SingletonBase<UserData>.Instance.Name);
        float timer = 0f;
        while (!LobiCoreBridge.IsSignedIn())
        {
            yield return null;
            timer += Time.deltaTime;
            if (timer >= 10f)
            {
                changeStep((int)ConnectionStep.End);
                yield break;
            }
        }
    }

    private void UpdateUserNameCallback(string message)
    {
        Debug.Log("UpdateUserNameCallback : " + message);
        // status_code is read as a string and parsed: 0 advances to End, which leads to the Result
        // phase. A non-numeric value makes int.Parse throw.
        JsonData response = JsonMapper.ToObject(message);
        string status = (string)response["status_code"];
        if (int.Parse(status) == 0) {
            Debug.Log("status_code : " + status);
            changeStep((int)ConnectionStep.End);
        } else
        {
            Debug.Log("status_code : " + status);
            Common2ButtonPopupParam param3 = PopupManager.Instance.GetParam<Common2ButtonPopupParam>();
            param3.Title = "エラー";
            param3.Text = ((string)response["error"]) + "\nもう一度入力しますか?";
            param3.LeftImg = Common2ButtonPopupParam.eButtonImg.Iie;
            // Declining a retry re-sends the name held at activation, and onReConnectionResult
            // ends the flow.
            param3.CallbackLeftBtn = () =>
            {
                PopupManager.Instance.Hide();
                ApiRequestManager.Instance.RequestUser(UserProtocol.set_name, onReConnectionResult, this.currentName, null, 0);
            };
            param3.RightImg = Common2ButtonPopupParam.eButtonImg.Hai;
            // Accepting returns to the Entry phase at step 0, which reopens the name popup.
            param3.CallbackRightBtn = () => {
                PopupManager.Instance.Hide();
                changePhase(Phase.Entry);
            };
            PopupManager.Instance.Show<Common2ButtonPopup>(param3, false);
        }
    }

    private void onReConnectionResult(ApiRequestResult result)
    {
        // Ends the flow from any phase; the stored result is what the end callback receives.
        this.apiResult = result;
        
        changePhase(Phase.End);
    }
    //--------
    private void onConnectionResult(ApiRequestResult result)
    {
        // Moves Wait to ConnectionEnd, which inspects this result.
        this.apiResult = result;

        nextStep();
    }
    //--------
    //============================================

    //============================================
    // 結果出力フェーズ.
    private void updateResult()
    {
        switch ((EntryStep)step)
        {
            case EntryStep.Start:
                {
                    // Only register status 0 or 1 fills the popup with the registered name in view
                    // mode and wires its button to onClickButton4ResultPopup.
                    UserSetNameResponse status = apiResult.response_parameter as UserSetNameResponse;

                    InputNamePopupParam param = PopupManager.Instance.GetParam<InputNamePopupParam>();
                    if (status.register_status == 0 || status.register_status == 1)
                    {
                        param.CurrentName = status.registered_name;
                        param.ExecMode = InputNamePopupParam.Mode.View;
                        param.CallbackButton = onClickButton4ResultPopup;
                    }
                    PopupManager.Instance.Show<InputNamePopup>(param, false);

                    nextStep();
                }
                break;

            case EntryStep.Wait:
                {
                }
                break;

            case EntryStep.End:
                {
                    if (PopupManager.Instance.IsShowing())
                    {
                        break;
                    }

                    NextPhase();
                }
                break;
        }
    }
    //============================================

    //============================================
    // 終了フェーズ.
    private void updateEnd()
    {
        // Switching to Idle before calling back lets the callback start a new activation, since
        // Activate returns unless IsIdle is true.
        changePhase(Phase.Idle);

        if (endCallback != null)
        {
            endCallback(apiResult);
        }
    }
    //============================================

    //--------------------------------------------
    /// <summary>
    /// フェーズ変更.
    /// </summary>
    private void changePhase(Phase phase)
    {
        // Resetting step makes every new phase begin at its Start step.
        this.phase = phase;
        this.step = 0;
    }
    /// <summary>
    /// 次のフェーズ.
    /// </summary>
    private void NextPhase()
    {
        this.changePhase((Phase)((int)phase + 1));
    }
    /// <summary>
    /// ステップ変更.
    /// </summary>
    private void changeStep(int step)
    {
        this.step = step;
    }
    /// <summary>
    /// 次のステップ.
    /// </summary>
    private void nextStep()
    {
        this.step++;
    }
    //--------------------------------------------
}
