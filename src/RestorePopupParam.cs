/*
 * Holds the OK and close callbacks for the restore popup; Clear resets the base fields and the
 * close callback.
 */
using UnityEngine;
using System;

public class RestorePopupParam : PopupParamBase
{
    public Action CallbackOkBtn { get; set; } //リザルトポップアップを閉じる
    public Action CallbackCloseBtn { get; set; } //リザルトポップアップを閉じる

    public override void Clear()
    {
        base.Clear();
        CallbackCloseBtn = null;
    }
}
