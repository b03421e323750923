/// <summary>
///	メインシーン出撃準備画面.
/// </summary>
using UnityEngine;
using System.Collections.Generic;
using Network;
using Network.Api;
using Network.Api.DataModel;

/// <summary>
/// ゲーム起動演出.
/// </summary>	
public class GameMainLoadScene : SceneBase
{
    /// <summary>
    /// Sub-steps inside one LoadStatus. nextStep() adds 1 to step, so the declaration order
    /// matters: Start sends the work, Wait polls it, and End hands control back or on. Error parks
    /// the step where the status makes no progress.
    /// </summary>
    private enum DownloadStep
    {
        Start,
        Wait,
        End,
        Error,
    }

    /// <summary>
    /// Declaration order is the running order, because nextStatus() adds 1 to status. Update has no
    /// case for ResumeDataCheckDialog: ResumeDataCheck sets End directly, so that value is skipped.
    /// </summary>
    private enum LoadStatus
    {
        NetworkConnectionUserData,         // ログイン処理
        UpdateCheckDownloadFile,      // パック更新処理(バージョンチェック実施)
        ResumeDataCheck,              // 引き継ぎ可能なデータがあるかどうかを確認する
        ResumeDataCheckDialog,        // データがあるかないかにより表示内容を変更する
        End,
    }

    /// <summary>
    /// Kept as ints so they can be advanced with ++. Step values follow DownloadStep.
    /// </summary>
    private int status;
    private int step;

    /// <summary>
    /// Set in Start with FindObjectOfType. Read only by updateVersionCheck and its error callback.
    /// </summary>
    private DownloadController downloadController;

    // 遷移先のシーン名を指定
    private string nextScene = "GameMain";

    /// <summary>
    /// Read after InitApiRequestList, before any request is pushed. apiRequestList shrinks as
    /// requests are sent, so this keeps the starting total.
    /// </summary>
    private int MaxApiCount;  // 全リクエスト数を格納

    /// <summary>
    /// Used as a FIFO queue. UpdateStartNetworkApi pushes the head, removes it, and waits for its
    /// success callback before taking the next one.
    /// </summary>
    private List<ApiReqBase> apiRequestList = new List<ApiReqBase>();

    /// <summary>
    /// シーン遷移
    /// </summary>
    public void onChangeScene()
    {
        // シーン遷移
        controller.is_lock = true;
        // Update calls this every frame while status is End, so requestChangeScene can be called
        // more than once. controller.is_lock is set first so input stays blocked during the
        // transition.
        requestChangeScene(nextScene, SCENE_CHANGE_DEFAULT_TIME);
    }

    public void InitApiRequestList()
    {
    }

    // Use this for initialization
    protected override void Start()
    {
        base.Start();


        controller.game_flg = Controller.GAME_FLG.GAMEMAIN_LOAD;

        //フェーダーの表示順を変更
        Fader.instance.SetFaderLayer("Popup");

        // つづきからクリア
        SingletonMonoBehaviour<MenuSceneInfo>.Instance.ClearAllSaveScene();

        downloadController = FindObjectOfType<DownloadController>();

        // API
        InitApiRequestList();

        //全リクエスト数を保存
        MaxApiCount = apiRequestList.Count;

        // The loop always starts at the API phase, with step at Start. Both values must be set
        // here because the API phase reads step on the first Update.
        status = (int)LoadStatus.NetworkConnectionUserData;

        step = (int)DownloadStep.Start;

        //placementを設定しておく
        TapjoyController.Instance.SetPlacement();

        //解像度を戻す
        Screen.SetResolution(SceneBase.defaultResolution.width, SceneBase.defaultResolution.height, true);
    }

    // Update is called once per frame
    protected override void Update()
    {
        base.Update();

        // Runs one phase per frame. Each case either polls its own step machine or moves status
        // forward.
        switch ((LoadStatus)status)
        {
            case LoadStatus.NetworkConnectionUserData: UpdateStartNetworkApi(); break;
            // This phase only calls nextStatus(), so it passes on in one frame without calling
            // updateVersionCheck.
            case LoadStatus.UpdateCheckDownloadFile: nextStatus(); break;
            case LoadStatus.ResumeDataCheck:
                // Clears the restart flag and jumps straight to End. The next frame calls
                // onChangeScene.
                controller.GameData.RunGameLoad.IsRestart = false;
                status = (int)LoadStatus.End;
                break;
            case LoadStatus.End: onChangeScene(); break;
        }
    }

    /// <summary>
    /// API呼出処理
    /// </summary>
    public void UpdateStartNetworkApi()
    {
        // While the tutorial is unfinished and a TutorialManager reports a progress-save
        // connection, the whole API phase pauses for this frame. step does not change.
        if (SingletonBase<Data.UserData>.Instance.IsTutorialEnd == false)
        {
            TutorialManager tm = TutorialManager.getInstance();
            if (tm != null && tm.IsProgressSaveConnect) return;
        }

        switch ((DownloadStep)step)
        {
            // Example with two queued requests: Start pushes #1 and moves to Wait. The callback
            // sets End, and End resets to Start. Start pushes #2, and the cycle repeats. Once the
            // list is empty, Start calls nextStatus(). With no requests, the phase ends on the
            // first frame that reaches it.
            case DownloadStep.Start:
                if (apiRequestList.Count > 0)
                {
                    ApiReqBase apiReq = apiRequestList[0];
                    apiReq.OnSuccessCallbak = OnCheatItemListtSuccessResult;
                    SingletonMonoBehaviour<ApiFlowManager>.Instance.PushApi(apiReq, true);
                    apiRequestList.Remove(apiReq);

                    nextStep();
                }
                else
                {
                    nextStatus();
                }
                break;
            // Nothing happens here. Only OnCheatItemListtSuccessResult moves step on, so a request
            // that never succeeds holds the phase in Wait.
            case DownloadStep.Wait:
                break;
            case DownloadStep.End:
                step = (int)DownloadStep.Start;
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Assigned as OnSuccessCallbak to every pushed request. Setting End lets the next Update go
    /// back to Start for the following request. It always returns 0.
    /// </summary>
    public int OnCheatItemListtSuccessResult(ApiReqBase obj)
    {
        step = (int)DownloadStep.End;
        return 0;
    }

    /// <summary>
    /// 更新アセットバンドルの有無確認
    /// </summary>

    private void updateVersionCheck()
    {
        switch ((DownloadStep)step)
        {
            // Asks the DownloadController only to check the OtherFilesVersion set. Failures come
            // back through onDownloadError.
            case DownloadStep.Start:
                downloadController.IsFileCheckOnly = true;
                downloadController.Activate(onDownloadError, new DownloadFileset[] { DownloadFileset.OtherFilesVersion });
                nextStep();
                break;
            case DownloadStep.Wait:
                if (downloadController.IsIdle)
                {
                    // Once the controller is idle with no files pending, nextStep turns Wait into
                    // End. The next call then runs nextStatus().
                    if (downloadController.downloadFileCount > 0)
                    {
                        PopupManager.Instance.SystemErrShow(this, SingletonBase<Data.MasterData>.Instance.GetMessagText(154), SingletonBase<Data.MasterData>.Instance.GetMessagText(155));
                        step = (int)DownloadStep.Error;
                    }

                    nextStep();
                }
                break;
            case DownloadStep.End:
                nextStatus();
                break;
            case DownloadStep.Error: break;
        }
    }

    /// <summary>
    /// Error callback given to Activate. It shows message 154 with the text built from the request
    /// result, then parks the step at Error.
    /// </summary>
    private void onDownloadError(Network.Api.ApiRequestResult result)
    {
        PopupManager.Instance.SystemErrShow(this, SingletonBase<Data.MasterData>.Instance.GetMessagText(154), SingletonBase<Data.MasterData>.Instance.GetErrorMessage(result));
        // At Error the version check does nothing further.
        step = (int)DownloadStep.Error;
    }

    /// <summary>
    /// step goes back to Start, so every status begins its sub-steps fresh.
    /// </summary>
    private void nextStatus()
    {
        status++;
        step = (int)DownloadStep.Start;
    }

    private void nextStep()
    {
        step++;
    }
}
