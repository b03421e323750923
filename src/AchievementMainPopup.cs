/*
 * Hosts the achievement screen, which has a record page and an achievement page, each shown
 * through AchievementBodyView. Setup copies the start page, end action and forced-sortie callback
 * from its parameter object and passes the callbacks and mask to the view before initializing it.
 * OnChangeDisplay keeps pageId in line with the view's state. OnBack reports the total levels
 * gained to Tapjoy, then runs the end action.
 */
using Network;
using System;
using UnityEngine;
using Data;

/// <summary>
/// Parameters for AchievementMainPopup. pageId defaults to Record.
/// </summary>
public class AchievementMainPopupParam : PopupParamBase
{
    /// <summary>
    /// 遅延表示させるページID
    /// </summary>
    public AchievementMainPopup.ePageId pageId = AchievementMainPopup.ePageId.Record;

    /// <summary>
    /// 終わった時に実行
    /// </summary>
    public Action OnEndAction;

    /// <summary>
    /// 強制出撃させるときに外から登録する
    /// </summary>
    public Action<Network.Api.DataModel.MainCharacter> CallbackForcedShutsujin;

    /// <summary>
    /// クリア
    /// </summary>
    public override void Clear()
    {
        // After the base reset, only OnEndAction is cleared here.
        base.Clear();

        OnEndAction = null;
    }
}

public class AchievementMainPopup : PopupBase {

    public enum ePageId {
        Record,
        Achievement
    }

    [SerializeField]
    private AchievementBodyView objViewMain;

    [SerializeField]
    private GameObject objMask;

    // ページID
    private ePageId pageId = ePageId.Record;

    // 終わった時に実行
    private Action OnEndAction;

    private System.Action<Network.Api.DataModel.MainCharacter> ForcedShutsujin;

    #region override

    protected override void OnStart()
    {
        Initialize();
        objMask.SetActive(false);
    }

    protected override void OnAwake()
    {
        base.OnAwake();
    }

    public override void Setup(PopupParamBase param)
    {
        // パラメータから設定
        AchievementMainPopupParam implParam = param as AchievementMainPopupParam;
        if (implParam != null)
        {
            pageId = implParam.pageId;
            OnEndAction = implParam.OnEndAction;
            ForcedShutsujin = implParam.CallbackForcedShutsujin;
        }

        // Callbacks and the mask are handed to the view before OnInitView, so they are in place
        // during initialization.
        objViewMain.CallDisplayChange = OnChangeDisplay;
        objViewMain.CallbackForcedShutsujin = ForcedShutsujin;
        objViewMain.mssk = objMask;

        // 初期化
        switch (pageId) {
        case ePageId.Achievement:
            objViewMain.OnInitView(AchievementBodyView.eDisply.Achievement);
            break;
        case ePageId.Record:
            objViewMain.OnInitView(AchievementBodyView.eDisply.Record);
            break;
        // Any value outside the enum falls back to the achievement page.
        default:
            objViewMain.OnInitView(AchievementBodyView.eDisply.Achievement);
            break;
        }
    }

    /// <summary>
    /// 出現したのを検知するために利用する
    /// チュートリアルを実行する
    /// </summary>
    protected override void OnFinishedTranslateAppear()
    {
        base.OnFinishedTranslateAppear();

        // Starts the achievement tutorial only once the appear transition has finished.
        var tutMng = TutorialManager.getInstance();
        if (tutMng != null) {
            tutMng.ShowTutorialPopUp(NKBDefine.TutorialPageNo.ACHIEVEMENT, null, true);
        }
    }

    #endregion

    #region Public method

    /// <summary>
    /// 戻る
    /// </summary>
    public void OnBack()
    {
        TapjoyController tapjoy = SingletonMonoBehaviour<TapjoyController>.Instance;

        int totalStage = 0;

        // Adds up the levels gained above 1 for each mission, e.g. levels 3, 1 and 2 give 2 + 0 +
        // 1 = 3.
        foreach (Data.Achievement.AchievementData data in SingletonBase<UserData>.Instance.AchievementData.AchievementDataList)
        {
            totalStage += data.Level - 1;
        }
        tapjoy.Cohort(TapjoyController.CohortType.Cohort_2, totalStage.ToString());

        // 後始末
        if (OnEndAction != null) 
        {
            OnEndAction();
        }
    }

    /// <summary>
    /// 表示変更
    /// </summary>
    private void OnChangeDisplay() 
    {
        // Copies the view's current display into pageId, then asks the view to set up that
        // display.
        switch (objViewMain.DisplayState)
        {
        case AchievementBodyView.eDisply.Achievement:
            pageId = ePageId.Achievement;
            break;
        case AchievementBodyView.eDisply.Record:
            pageId = ePageId.Record;
            break;
        }
        objViewMain.OnSeupDisplayEvent();        
    }
    #endregion
}
