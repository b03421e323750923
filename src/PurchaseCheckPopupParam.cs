using UnityEngine;
using System;

public class PurchaseCheckPopupParam : PopupParamBase
{
    /// <summary>
    /// 所持石個数
    /// </summary>
    public int JewelNum { get; set;}
    
    /// <summary>
    /// OKボタン押下時のコールバック
    /// </summary>
    public Action CallbackOKButton { get; set; }
    
    /// <summary>
    /// キャンセルボタン押下時のコールバック
    /// </summary>
    public Action CallbackCanacelButton { get; set; }
    
    /// <summary>
    /// パラメータセット
    /// </summary>
    /// <param name="jewelNum"></param>
    public void MakeParam(int jewelNum)
    {
        // Both callbacks are reset here, so set them after MakeParam or they are lost.
        this.JewelNum = jewelNum;
        this.CallbackOKButton = null;
        this.CallbackCanacelButton = null;
    }
}
