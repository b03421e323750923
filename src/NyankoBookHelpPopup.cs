using UnityEngine;
using System;


/// <summary>
/// ヘルプのパラメータ
/// </summary>
public class NyankoBookHelpPopupParam : PopupParamBase
{

    /// <summary> 閉じるボタンのコールバック </summary>
    public Action CallbackCloseButton { get; set; }


    /// <summary>
    /// クリア
    /// </summary>
    public override void Clear()
    {
        // Clears the callback so a reused parameter does not call the last caller's handler.
        base.Clear();
        CallbackCloseButton = null;
    }

}

/// <summary>
/// ヘルプのポップアップ
/// </summary>
public class NyankoBookHelpPopup : PopupBase
{

    /// <summary>
    /// パラメーター
    /// </summary>
    private NyankoBookHelpPopupParam Param;

    /// <summary>
    /// Initial setup
    /// </summary>
    /// <param name="param">パラメーター</param>
    public override void Setup(PopupParamBase param)
    {
        Param = param as NyankoBookHelpPopupParam;
    }

    /// <summary>
    /// 閉じるボタンのOn Tap event
    /// </summary>
    public void OnTouchCloseBtn()
    {
        // Param stays null if Setup got another parameter type, and this line then fails.
        if (Param.CallbackCloseButton != null)
        {
            Param.CallbackCloseButton();
        }
    }
}
