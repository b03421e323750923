/*
 * Shows a completion popup whose two buttons forward to callbacks carried in the param, alongside
 * territory data. Setup copies the param's fields into the popup's own Param object, which OnStart
 * creates, so OnStart must run before Setup. A later Clear on the caller's param leaves the
 * popup's copy untouched.
 */
using System;
using UnityEngine;

public class JoushuKanryoPopupParam : PopupParamBase
{
    #region Properties
    public Network.Api.DataModel.Territory TerritoryData { get; set; }

    /// <summary>
    /// OKボタン押下時の処理
    /// </summary>
    public Action CallbackClose { get; set; }

    public Action CallbackSetJoushu { get; set; }
    #endregion

    #region Public methods
    public override void Clear()
    {
        base.Clear();

        this.TerritoryData = null;

        this.CallbackClose = null;

        this.CallbackSetJoushu = null;
    }
    #endregion
}

public class JoushuKanryoPopup : PopupBase
{
    #region Inspector members
    [SerializeField]
    UILabel m_uiTitle;
    [SerializeField]
    UILabel m_uiMessage;
    #endregion

    #region Private members
    #endregion

    #region State
    #endregion

    #region Public properties
    /// <summary>
    /// Exposes the stored territory data and callbacks to other code; only this class can replace
    /// the object.
    /// </summary>
    public JoushuKanryoPopupParam Param { get; private set; }
    #endregion

    #region Public methods
    #endregion

    #region MonoBehaviour
    protected override void OnStart()
    {
        base.Initialize();

        this.Param = new JoushuKanryoPopupParam();
    }
    #endregion

    #region Base methods
    public override void Setup(PopupParamBase param)
    {
        var popupParam = param as JoushuKanryoPopupParam;

        // Only references are copied, so the same TerritoryData object and delegates are shared
        // with the caller.
        this.Param.TerritoryData = popupParam.TerritoryData;
        this.Param.CallbackClose = popupParam.CallbackClose;
        this.Param.CallbackSetJoushu = popupParam.CallbackSetJoushu;

        // The labels are null-checked, so a prefab without a title or message label still sets up.
        if (this.m_uiTitle != null)
        {
            this.m_uiTitle.text = SingletonBase<Data.MasterData>.Instance.GetMessagText(77);
        }
        if (this.m_uiMessage != null)
        {
            this.m_uiMessage.text = SingletonBase<Data.MasterData>.Instance.GetMessagText(80);
        }
    }
    #endregion

    #region UI events
    public void OnTouchOKBtn()
    {
        if (this.Param.CallbackClose != null)
        {
            this.Param.CallbackClose();
        }
    }

    public void OnTouchSetJoushuBtn()
    {
        if (this.Param.CallbackSetJoushu != null)
        {
            this.Param.CallbackSetJoushu();
        }
    }
    #endregion
}
