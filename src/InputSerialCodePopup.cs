/*
 * Shows a popup with a text field and hands whatever is typed to a callback supplied by the caller
 * when OK is pressed. The caller fills InputSerialCodePopupParam, Setup copies its callback and
 * sets the title and message from master data, and OnStart finds the input field that
 * OnClickOkButton later reads.
 */
using UnityEngine;
using System;

public class InputSerialCodePopupParam : PopupParamBase
{
    // ----------------------------------------
    // コンストラクタ
    public InputSerialCodePopupParam()
    {
    }
    public override void Clear()
    {
        base.Clear();
    }

    public Action<string> CallbackButton {get;set;}
}

public class InputSerialCodePopup : PopupBase
{
    private UIInput codeInput;

    /// <summary>
    /// Starts as a do-nothing lambda, so pressing OK is harmless when Setup receives no callback.
    /// </summary>
    private Action<string> onClickOKButton = (s) => { };

    protected override void OnStart()
    {
        this.codeInput = transform.FindChild("InputCodePanel").GetComponent<UIInput>();
        base.OnStart();
    }

    /**
        セットアップ
    */
    public override void Setup(PopupParamBase param)
    {
        InputSerialCodePopupParam param_my = param as InputSerialCodePopupParam;

        // A null callback leaves the current one in place instead of overwriting it.
        if(param_my.CallbackButton != null)
        {
            this.onClickOKButton = param_my.CallbackButton;
        }

        UILabel message = transform.FindChild("window_root/font_message").GetComponent<UILabel>();
        message.text = SingletonBase<Data.MasterData>.Instance.GetMessagText(115);

        message = transform.FindChild("window_root/windowtitlebg/font_text").GetComponent<UILabel>();
        message.text = SingletonBase<Data.MasterData>.Instance.GetMessagText(113);
    }

    public void OnTouchClose()
    {
        PopupManager.Instance.Hide();
    }

    public void OnChangeInput()
    {
    }

    public void OnClickOkButton()
    {
		// The popup does not hide itself here; closing is left to the callback or to OnTouchClose.
		this.onClickOKButton(this.codeInput.value);
    }
}
