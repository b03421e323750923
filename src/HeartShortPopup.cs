/*
 * Handles the popup shown when hearts run short. Setup stores the close and point-update callbacks
 * and fills the cost, title and message texts. A recovery tap either steers the player toward the
 * jewel shop or spends jewels through a stamina-recovery request. The displayed cost and the jewel
 * check both use 10, and the message is formatted with 30. The point-update callback is shared: it
 * runs after a successful recovery and is also handed to the shop as its end action.
 */
using System;
using Network;
using UnityEngine;

public class HeartShortPopupParam : PopupParamBase
{
    #region Properties
    /// <summary>
    /// 回復ボタン押下時の処理
    /// </summary>
    public Action CallbackRecoverBtn { get; set; }

    /// <summary>
    /// 閉じるボタン押下時の処理
    /// </summary>
    public Action CallbackCloseBtn { get; set; }
    /// <summary>
	/// ショップポップアップでポイントの更新可否
	/// </summary>
	public Action CallbackPointUpdate { get; set; }
    #endregion

    #region Public methods
    public override void Clear()
    {
        base.Clear();

        this.CallbackRecoverBtn = null;
        this.CallbackCloseBtn = null;
        this.CallbackPointUpdate = null;
    }
    #endregion
}

public class HeartShortPopup : PopupBase
{
    #region Inspector members
    [SerializeField]
    UILabel m_uiCost;
    [SerializeField]
    UILabel m_uiRestTime;
    [SerializeField]
    UILabel m_uiTitleText;
    [SerializeField]
    UILabel m_uiMessageText;
    #endregion

    #region Private members
    Action m_callbackCloseBtn;
	Action m_callbackPointUpdate;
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
        var popupParam = param as HeartShortPopupParam;

        this.m_callbackCloseBtn = popupParam.CallbackCloseBtn;
        this.m_callbackPointUpdate = popupParam.CallbackPointUpdate;

        this.m_uiCost.text = 10.ToString();

        this.m_uiTitleText.text = SingletonBase<Data.MasterData>.Instance.GetMessagText(67);

        this.m_uiMessageText.text = string.Format(SingletonBase<Data.MasterData>.Instance.GetMessagText(281), 30);
    }
    #endregion

    #region MonoBehaviour
    public void Update()
    {

    }
    #endregion

    #region Action methods
    private void UpdateHeart(int value, TimeSpan time)
    {
        // Formats a remaining time as minutes and zero-padded seconds, so 4 minutes 5 seconds
        // reads 4:05.
        this.m_uiRestTime.text = string.Format("{0}:{1:D2}", time.Minutes, time.Seconds);
    }
    #endregion

    #region UI events
    public void OnTouchRecover()
    {
        // Fewer than 10 jewels opens a confirmation popup instead of sending any request; exactly
        // 10 is enough to proceed.
        if (10 > SingletonBase<Data.UserData>.Instance.Jewel)
        {
            Common2ButtonPopupParam popupParam1 = PopupManager.Instance.GetParam<Common2ButtonPopupParam>();
            popupParam1.Title = SingletonBase<Data.MasterData>.Instance.GetMessagText(298);
            popupParam1.Text = SingletonBase<Data.MasterData>.Instance.GetMessagText(147);
            popupParam1.RightImg = Common2ButtonPopupParam.eButtonImg.Shope;
            popupParam1.LeftImg = Common2ButtonPopupParam.eButtonImg.Cancel;
            // The left cancel button only hides the confirmation popup.
            popupParam1.CallbackLeftBtn = () =>
            {
                PopupManager.Instance.Hide();
            };
            // The right button opens the jewel shop and passes the point-update callback so that
            // it runs when the shop ends.
            popupParam1.CallbackRightBtn = () =>
            {
                //ショップの購入へ
                ShopMainPopupParam param1 = PopupManager.Instance.GetParam<ShopMainPopupParam>();
                param1.ShopId = ShopMainPopup.eShopId.Jewel;
                param1.OnEndAction = this.m_callbackPointUpdate;
                PopupManager.Instance.Show<ShopMainPopup>(param1, true);

            };

            PopupManager.Instance.Show<Common2ButtonPopup>(popupParam1, false);
        }
        else
        {
            // A communication popup is shown while the recovery request is queued with
            // ApiFlowManager.
            CommunicationPopupParam param1 = PopupManager.Instance.GetParam<CommunicationPopupParam>();
            PopupManager.Instance.Show<CommunicationPopup>(param1, true);

            var apiRequestAdd = SingletonMonoBehaviour<ApiFlowManager>.Instance.CreateApi<ApiReqQuestRecoverstaminaUpdate>();
            // On success the caller's points are refreshed first. Then the recovery popup is shown
            // and item 9001 is reported as an Exchange purchase. The callback returns 0 to the API
            // flow.
            apiRequestAdd.OnSuccessCallbak = delegate(ApiReqBase obj)
            {
                if (this.m_callbackPointUpdate != null)
                {
                    this.m_callbackPointUpdate();
                }
                
                HeartRecoverPopupParam popParam = PopupManager.Instance.GetParam<HeartRecoverPopupParam>();
                PopupManager.Instance.Show<HeartRecoverPopup>(popParam, true);

                var item = new Network.Api.DataModel.PurchaseItem()
                {
                    purchase_item_id = 9001
                };
                SingletonMonoBehaviour<TapjoyController>.Instance.Purcase(TapjoyController.PurcaseType.Exchange, item);
                return 0;
            };
            SingletonMonoBehaviour<ApiFlowManager>.Instance.PushApi(apiRequestAdd, true);
        }
    }

    public void OnTouchClose()
    {
        // As in the recovery popup, hiding comes before the close callback.
        PopupManager.Instance.Hide();

        if (this.m_callbackCloseBtn != null)
        {
            this.m_callbackCloseBtn();
        }
    }
    #endregion
}
