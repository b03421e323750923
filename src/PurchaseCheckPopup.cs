/*
 * Confirmation popup for a purchase: Setup copies the jewel count, a master message and two
 * callbacks out of a PurchaseCheckPopupParam, and the OK and cancel button handlers invoke those
 * callbacks if set.
 */
using UnityEngine;
using System;
using Network.Api.DataModel;

public class PurchaseCheckPopup : PopupBase 
{
    [SerializeField]
    private UILabel message;
    
    [SerializeField]
    private UILabel jewelNum;
    
    private Action onTapOkButton;
    
    private Action onTapCancelButton;

    /// <summary>
    /// 開始
    /// </summary>
    protected override void OnStart()
    {
        Initialize();
    }

    /// <summary>
	/// パラメータをセットアップ.
	/// </summary>
	/// <param name="param">パラメータ.</param>
	public override void Setup(PopupParamBase param)
	{
        var custom = param as PurchaseCheckPopupParam;
        jewelNum.text = custom.JewelNum.ToString();
        // The message's format placeholder is filled with the constant 10, not with a value from
        // the param.
        message.text = string.Format(SingletonBase<Data.MasterData>.Instance.GetMessagText(146), 10);
        onTapOkButton = custom.CallbackOKButton;
        onTapCancelButton = custom.CallbackCanacelButton;
	}
    
    public void OnTapOkButton()
    {
        if (onTapOkButton != null)
            onTapOkButton();
    }
    
    public void OnTapCancelButton()
    {
        if (onTapCancelButton != null)
            onTapCancelButton();
    }
}
