/*
 * Holds the close-button callback for the backup popup; Clear resets it together with the base
 * fields.
 */
using UnityEngine;
using System;

public class BackUpPopupParam : PopupParamBase
{
    public Action CallbackCloseBtn { get; set; } //リザルトポップアップを閉じる

    public override void Clear()
    {
        base.Clear();
        CallbackCloseBtn = null;
    }
}
