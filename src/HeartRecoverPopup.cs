/*
 * Shows a popup with a fixed title and message after a heart recovery, with an optional OK
 * callback carried by the param. Clear on the param drops that callback along with the base state.
 */
using System;
using UnityEngine;

public class HeartRecoverPopupParam : PopupParamBase
{
    #region Properties
    /// <summary>
    /// OKボタン押下時の処理
    /// </summary>
    public Action CallbackOKBtn { get; set; }
    #endregion

    #region Public methods
    public override void Clear()
    {
        base.Clear();

        this.CallbackOKBtn = null;
    }
    #endregion
}

public class HeartRecoverPopup : PopupBase
{
    #region Inspector members
    [SerializeField]
    UILabel m_uiTitleText;
    [SerializeField]
    UILabel m_uiMessageText;
    #endregion

    #region Private members
    Action m_callbackOKBtn;
    #endregion

    #region State
    #endregion

    #region Public properties
    #endregion

    #region Public methods
    #endregion

    #region MonoBehaviour
    protected override void OnStart()
    {
        base.Initialize();
    }
    #endregion

    #region Base methods
    public override void Setup(PopupParamBase param)
    {
        var popupParam = param as HeartRecoverPopupParam;

        this.m_callbackOKBtn = popupParam.CallbackOKBtn;

        this.m_uiTitleText.text = SingletonBase<Data.MasterData>.Instance.GetMessagText(69);
        this.m_uiMessageText.text = SingletonBase<Data.MasterData>.Instance.GetMessagText(70);
    }
    #endregion

    #region UI events
    public void OnTouchOk()
    {
        // Hide is called before the callback, so anything the callback shows is requested after
        // this popup's hide.
        PopupManager.Instance.Hide();

        if (this.m_callbackOKBtn != null)
        {
            this.m_callbackOKBtn();
        }
    }
    #endregion
}
