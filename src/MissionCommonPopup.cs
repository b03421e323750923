/*
 * Shows the details of a single mission. OnStart looks up its child widgets by fixed names and
 * sets the type to Daily. It disables the toggle button unless there is a current event mission
 * and the server time falls inside that mission's effective period. Setup reads a
 * MissionCommonPopupParam: it stores the type and the callbacks and, depending on whether a toggle
 * callback exists, shows either the toggle button with the right OK button or only the centered OK
 * button. It then sets the texts from the mission status and fills the MissionRowItem. The button
 * handlers only invoke the stored callbacks.
 */
using UnityEngine;
using System;
using Data;
using Network.Api.DataModel;
using Network;
using Belvonix;
using Server;


public class MissionCommonPopup : PopupBase
{
    //====================================================================
    // サブクラス宣言
    //====================================================================
    public enum Type
    {
        Daily = 0,
        Event = 1,
        Num
    }

    //====================================================================
    // メンバー変数
    //====================================================================
    protected Action onTapOkButton;           // OKボタンタッチ時のコールバック。
    protected Action onTapToggleButton;       // 切り替え押下時点のコールバック
    protected UILabel title;                   // ポップアップ名
    private UILabel dailyText;                // ミッションタイプ　デイリー
    private UILabel clearText;                // ミッションタイプ　チャレンジ
    private UISprite chracter;
    protected MissionRowItem missionRow = null;
    protected Type type;

    //====================================================================
    // Properties
    //====================================================================
    protected UIButton ToggleButton { get; set; }
    private UIButton OkButtonRight { get; set; }
    private UIButton OkButtonCenter { get; set; }

    //====================================================================
    // メソッド定義
    //====================================================================

    protected override void OnStart()
    {
        Initialize();

        // 部品の取得
        title = transform.FindChild("text_title").GetComponent<UILabel>();
        dailyText = transform.FindChild("text_daily").GetComponent<UILabel>();
        clearText = transform.FindChild("text_clear").GetComponent<UILabel>();
        chracter = transform.FindChild("mission_mikado").GetComponent<UISprite>();
        missionRow = transform.FindChild("MissionRowItem").GetComponent<MissionRowItem>();

        ToggleButton = transform.FindChild("btn_toggle").GetComponent<UIButton>();
        OkButtonCenter = transform.FindChild("btn_ok_center").GetComponent<UIButton>();
        OkButtonRight = transform.FindChild("btn_ok").GetComponent<UIButton>();

        //初期設定
        type = Type.Daily;

        // Starts enabled; either check below can turn the toggle button off.
        bool isIconOn = true;
        var eventMission = Data.UserData.Instance.GetCurrentEventMission();
        if (eventMission == null)
        {
            isIconOn = false;
        }
        else
        {
            // Both bounds are inclusive: with from = 1000 and to = 2000, a time of 1500 or 2000
            // keeps the toggle on, while 2001 turns it off.
            int from = eventMission.BaseData.EffectivePeriodFrom;
            int to = eventMission.BaseData.EffectivePeriodTo;
            int now = (int)Controller.getInstance().CurrentUnixTime;

            if (now < from)
            {
                isIconOn = false;
            }
            else if (now > to)
            {
                isIconOn = false;
            }
        }

        if (isIconOn == false)
        {
            // Disabling here is not undone when Setup later activates the button, because
            // SetActive does not change isEnabled.
            ToggleButton.isEnabled = false;
        }
    }

    public override void Setup(PopupParamBase param)
    {
        MissionCommonPopupParam missionParam = param as MissionCommonPopupParam;
        this.type = missionParam.PopupType;

        this.onTapOkButton = missionParam.CallbackOKButton;
        this.onTapToggleButton = missionParam.CallbackToggleButton;

        // The problem is only logged; Setup continues.
        if (missionParam.MissionData == null)
        {
            Debug.LogError("MissionCommonPopupParam.MissionData is Null");
        }

        if (onTapToggleButton == null) // Resipeの場合null
        {
            ToggleButton.gameObject.SetActive(false);
            OkButtonRight.gameObject.SetActive(false);
            // Exactly one of the two OK buttons is shown.
            OkButtonCenter.gameObject.SetActive(true);
        }
        else
        {
            ToggleButton.gameObject.SetActive(true);
            OkButtonRight.gameObject.SetActive(true);
            OkButtonCenter.gameObject.SetActive(false);
        }

        // The status text is set first, so the mission-type step that follows can overwrite the
        // title.
        setTypeText((Mission.Status)missionParam.MissionData.status);
        setMissionTypeText(missionParam.MissionData);

        missionRow.SetData(missionParam.MissionData);
    }

    public void OnTapOkButton()
    {
        if (onTapOkButton != null)
        {
            onTapOkButton();
        }
    }

    public void OnTapToggleButton()
    {
        if (onTapToggleButton != null)
        {
            onTapToggleButton();
        }
    }


    /// <summary>
    /// ミッションステータスによるテキスト設定
    /// </summary>
    /// <param name="status">Status.</param>
    private void setTypeText(Mission.Status status)
    {
        // Statuses other than ReceiveOrder and Achievement leave the title and both labels
        // unchanged.
        switch (status)
        {
            case Mission.Status.ReceiveOrder:
                title.text = MasterData.Instance.GetMessagText(233);
                dailyText.gameObject.SetActive(true);
                dailyText.text = MasterData.Instance.GetMessagText(234);
                clearText.gameObject.SetActive(false);
                clearText.text = "";
                break;
            case Mission.Status.Achievement:
                title.text = MasterData.Instance.GetMessagText(235);
                dailyText.gameObject.SetActive(false);
                dailyText.text = "";
                clearText.gameObject.SetActive(true);
                clearText.text = MasterData.Instance.GetMessagText(236);
                break;
        }
    }

    /// <summary>
    /// ミッションタイプによるテキスト設定
    /// </summary>
    private void setMissionTypeText(Mission data)
    {
        // Every type except EventOld replaces the status title with the mission's name.
        if (data.BaseData.type != Data.MissionData.Type.EventOld)
        {
            title.text = data.BaseData.name;
        }
    }
}
