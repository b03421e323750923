/*
 * Main shop popup. Setup wires the body view's tab, trade and detail callbacks to this popup,
 * locks every button and opens the tab for the requested shop id. It then starts a coroutine that
 * fetches the shop list, gives it to the view and unlocks the buttons. Trades branch on payment
 * type: Money items wait on the controller's PurchaseManager, while other items are checked
 * against the user's jewels and confirmed in a single or set popup before the controller's
 * exchange coroutine runs. Every trade path reuses the list-refresh coroutine.
 */
using UnityEngine;
using System.Collections;
using Network.Api.DataModel;
using System.Collections.Generic;

public class ShopMainPopupParam : PopupParamBase
{
	/// <summary>
	/// Sets the tab that opens first; in Setup, values outside the four known ones fall back to
	/// Money.
	/// </summary>
	public ShopMainPopup.eShopId ShopId;
	public System.Action OnEndAction;

	public override void Clear()
	{
		base.Clear();
	}
}

/**
 *	説明：ショップ内表示ポップアップビュー.
 */
public class ShopMainPopup : PopupBase
{
	[SerializeField]
	private GameObject objRootNode;
	[SerializeField]
	private ShopBodyView objViewMain;

	/** ショップ種別 */
	public enum eShopId{ Money, Heart, Jewel, LimitedTime }
	private eShopId shopId;

	public System.Action OnEndAction;

	//-----------------------------------------------
	// 初期化

	protected override void OnStart()
	{
		Initialize();
	}

	protected override void OnAwake()
	{
		base.OnAwake();

		//ルート更新
		IsPut = true;
	}

	protected override void OnFinishedTranslateAppear()
	{
		base.OnFinishedTranslateAppear();

		// チュートリアル開始.
		var tutorial = TutorialManager.getInstance();
		// TutorialManager may return null, in which case no tutorial is shown.
		if (tutorial != null) {
			tutorial.ShowTutorialPopUp(NKBDefine.TutorialPageNo.SHOP);
		}
	}

	//-----------------------------------------------
	// 初期設定

	public override void Setup(PopupParamBase param)
	{
		ShopMainPopupParam popupParam = param as ShopMainPopupParam;
		if (popupParam != null) {
			shopId  = popupParam.ShopId;
			OnEndAction = popupParam.OnEndAction;
			// The caller's end action, if any, is combined with hiding every popup, so OnBack
			// closes the whole stack after running it; without a matching param, OnEndAction is
			// left as it was.
			OnEndAction += () => {
				PopupManager.Instance.HideAll();
			};
		}
		// The body view reports tab changes, trade taps and detail taps back through these
		// handlers.
		objViewMain.CallDisplayChange  = OnChangeDisplay;
		objViewMain.CallTradeAction    = OnTradeButtonAction;
		objViewMain.CallDetailAction   = OnDetailButtonAction;

		objRootNode.transform.localPosition = Vector3.zero;

		//ショップを制御中はボタンを押せないようにする
		SetActiveButton( false );

		switch (shopId) {
			case  eShopId.Money:
				objViewMain.OnInitView (ShopBodyView.eDisply.Money);
				break;
			case  eShopId.Heart:
				objViewMain.OnInitView (ShopBodyView.eDisply.Heart);
				break;
			case  eShopId.Jewel:
				objViewMain.OnInitView (ShopBodyView.eDisply.Jewel);
				break;
			case  eShopId.LimitedTime:
                objViewMain.OnInitView(ShopBodyView.eDisply.LimitedTime);
				break;
			default:
				objViewMain.OnInitView(ShopBodyView.eDisply.Money);
				break;
		}

		// Fetches the shop list, passes it to the view and refreshes the display, and only then
		// re-enables the buttons disabled above.
		StartCoroutine( OnGetMoneyItemListCoroutine() );
	}

	public void OnBack()
	{
		if( OnEndAction != null ){
			OnEndAction();
		}

		// The Tapjoy placement is shown on every back press, after the end action.
		SingletonMonoBehaviour<TapjoyController>.Instance.ShowPlacement(TapjoyController.PlacementType.ShopBack);
	}

	//----------------------------------------------
	// コールバック

	/// <summary>
	/// カテゴリー変更コールバック
	/// </summary>
	private void OnChangeDisplay()
	{
		// Maps the view's tab to shopId; an unmatched state keeps the old id, but the display is
		// still refreshed.
		switch (objViewMain.DisplayState) {
			case ShopBodyView.eDisply.Money:
				this.shopId = eShopId.Money;
				break;
			case ShopBodyView.eDisply.Heart:
				this.shopId = eShopId.Heart;
				break;
			case ShopBodyView.eDisply.Jewel:
				this.shopId = eShopId.Jewel;
				break;
			case ShopBodyView.eDisply.LimitedTime:
				this.shopId = eShopId.LimitedTime;
				break;
		}
		objViewMain.OnSeupDisplayEvent();
	}

	/// <summary>
	/// 詳細更新コールバック
	/// </summary>
	/// <param name="data"></param>
	public void OnDetailButtonAction(PurchaseItem data)
	{
		// A null item, missing master data or a single-entry contents list does nothing; only sets
		// open a detail popup.
		if (data == null) return;

		Data.PurchaseItemData purchaseItemData = SingletonBase<Data.MasterData>.Instance.GetPurchaseItemData( data.purchase_item_id );
		List<Data.PurchaseItemContentsData> contentsDatas = SingletonBase<Data.MasterData>.Instance.GetPurchaseItemContentsDatas( data.purchase_item_id );
		if( purchaseItemData == null || contentsDatas == null ){
			return;
		}

		ShopItemBasePupupParam param = PopupManager.Instance.GetParam<ShopItemBasePupupParam>();
		param.ShopItem = data;

		if( contentsDatas.Count > 1 ){
			PopupManager.Instance.ShowPut<ShopSetItemPopup>( param );
			// OK on the detail popup routes to OnTradeButtonAction, and IsWindowChange makes
			// ShopItemBasePupup.OnOk hide the top popup before calling it.
			param.IsWindowChange = true;
			param.OkAction = OnTradeButtonAction;
		}
	}

	/// <summary>
	/// 購入依頼更新コールバック
	/// </summary>
	/// <param name="data"></param>
	public void OnTradeButtonAction(PurchaseItem data)
	{
		if (data == null) return;

		Data.PurchaseItemData purchaseItemData = SingletonBase<Data.MasterData>.Instance.GetPurchaseItemData( data.purchase_item_id );
		List<Data.PurchaseItemContentsData> contentsDatas = SingletonBase<Data.MasterData>.Instance.GetPurchaseItemContentsDatas( data.purchase_item_id );
		if( purchaseItemData == null || contentsDatas == null ){
			return;
		}

		// マネーはソシャゲのみの仕様
		if (purchaseItemData.PaymentType == Data.PurchaseItemData.PaymentTypes.Money) {
			Controller controller = GetControllerComponent();

			//ショップを制御中はボタンを押せないようにする
			SetActiveButton( false );

			// Money items are bought through the PurchaseManager. The list-refresh coroutine is
			// created here but is run by OnWaitPurchassProcess only after a successful purchase.
			System.Collections.IEnumerator enumerator = OnGetMoneyItemListCoroutine();
			StartCoroutine( OnWaitPurchassProcess( purchaseItemData.purchase_item_id, enumerator ) );

		} else {

			// ジュエルが足りてたら.
			// 消費ジュエル数をチェック
			if (data.price <= SingletonBase<Data.UserData>.Instance.Jewel) {

				// The price check allows spending down to zero: a price of 100 with 100 jewels
				// still opens the confirmation.
				ShopItemBasePupupParam param = PopupManager.Instance.GetParam<ShopItemBasePupupParam>();
				param.ShopItem = data;

				// Items with more than one contents entry use the set confirmation popup and
				// others the single-item one; both confirm into OnStartTradeActiont.
				if( contentsDatas.Count > 1 ){
					//セットの場合
					PopupManager.Instance.ShowPut<ShopSetItemBuyPopup>( param );
					param.OkAction = OnStartTradeActiont;
				}else{
					//単品の場合
					PopupManager.Instance.ShowPut<ShopItemBuyPupup>( param );
					param.OkAction = OnStartTradeActiont;
				}
			}
			// なかったらモーダル.
			else {
				// When jewels are short, a two-button popup appears: the left button just closes
				// it, and the right button switches the body view to the Jewel tab and refreshes
				// it before closing.
				Common2ButtonPopupParam param = PopupManager.Instance.GetParam<Common2ButtonPopupParam>();
				param.RightImg = Common2ButtonPopupParam.eButtonImg.Shope;
				param.LeftImg = Common2ButtonPopupParam.eButtonImg.Cancel;
				param.Title = SingletonBase<Data.MasterData>.Instance.GetMessagText(298);
				param.Text = SingletonBase<Data.MasterData>.Instance.GetMessagText(147);
				param.CallbackLeftBtn = () => {
					PopupManager.Instance.Hide();
				};
				param.CallbackRightBtn = () => {
					// ジュエルカテゴリ、ジュエルタブに遷移
					shopId = eShopId.Jewel;
					objViewMain.DisplayState = ShopBodyView.eDisply.Jewel;

					objViewMain.OnSeupDisplayEvent();
					PopupManager.Instance.Hide();
				};
				PopupManager.Instance.ShowPut<Common2ButtonPopup>( param );
			}
		}
	}

	/// <summary>
	/// 購入依頼更新コールバック
	/// </summary>
	/// <param name="data"></param>
	public void OnTradeButtonActionForSet(PurchaseItem data)
	{
		// Opens the set confirmation with ShowReplace rather than ShowPut, and skips the
		// master-data and jewel checks that OnTradeButtonAction makes.
		ShopItemBasePupupParam param = PopupManager.Instance.GetParam<ShopItemBasePupupParam>();
		param.ShopItem = data;
		PopupManager.Instance.ShowReplace<ShopSetItemBuyPopup>( param );

		//OKの処理を登録させる
		param.OkAction = OnStartTradeActiont;
	}

	/// <summary>
	/// 購入依頼更新を実行する
	/// </summary>
	/// <param name="data"></param>
	public void OnStartTradeActiont(PurchaseItem data)
	{
		// Closes the confirmation popup, locks the shop buttons, and hands the item and a fresh
		// list-refresh coroutine to the controller's exchange coroutine, which runs on this popup.
		PopupManager.Instance.Hide();

		//ショップを制御中はボタンを押せないようにする
		SetActiveButton( false );

		Controller controller = Controller.getInstance();

		System.Collections.IEnumerator enumerator = OnGetMoneyItemListCoroutine();
		StartCoroutine( controller.OnWaitExchangeProcess( data, enumerator, true ) );
	}



	/// <summary>
	/// ボタンの使用制限処理
	/// </summary>
	/// <param name="is_enable"></param>
	public void SetActiveButton(bool is_enable)
	{
		// Covers UIButton and UIButtonScale on this object and on every child found by
		// GetComponentsInChildren.
		UIButton[] buttons = transform.GetComponentsInChildren<UIButton>();
		foreach (UIButton button in buttons) {
			button.enabled = is_enable;
		}

		UIButtonScale[] buttonScales = transform.GetComponentsInChildren<UIButtonScale>();
		foreach (UIButtonScale button in buttonScales) {
			button.enabled = is_enable;
		}
	}

	/// <summary>
	/// Nコインのアイテム取得コルーチン
	/// </summary>
	/// <returns></returns>
	private IEnumerator OnGetMoneyItemListCoroutine()
	{
		//========================================
		bool is_request = true;

		// Both callbacks clear is_request, so the loop below also ends on failure, and
		// request.ShopItemList is still passed to the view.
		Network.ApiReqShopList request = Network.ApiFlowManager.Instance.CreateApi<Network.ApiReqShopList>();
		request.OnSuccessCallbak = (Network.ApiReqBase obj) => {
			is_request = false;
			return 0;
		};
		request.OnFailedCallbak = (Network.ApiReqBase obj) => {
			is_request = false;
			return 1;
		};
		Network.ApiFlowManager.Instance.PushApi( request );
		while( is_request ){
			yield return null;
		}


		objViewMain.SetShopItemList ( request.ShopItemList );

		yield return null;
		yield return null;

		objViewMain.OnSeupDisplayEvent();
		SetActiveButton( true );

		yield break;
	}

	/// <summary>
	/// 購入処理の待機コルーチン
	/// </summary>
	/// <returns></returns>
	private IEnumerator OnWaitPurchassProcess(int itemId, System.Collections.IEnumerator onCallBackCoroutine = null)
	{
		Controller controller = GetControllerComponent();
		// Without a controller the purchase is abandoned and the buttons are unlocked at once.
		if( controller == null ){
			SetActiveButton( true );
			yield break;
		}

		//購入処理開始
		controller.PurchaseManager.Activate( itemId );

		while( !controller.PurchaseManager.IsEnd )
		{
			yield return null;
		}

		//開始可能かどうか取得.
		bool bResult = controller.PurchaseManager.Result;

		//もし購入が成功していたら.
		if (bResult) {
			if( onCallBackCoroutine != null ){
				// Waiting on the refresh coroutine means the list is reloaded before the buttons
				// are re-enabled here.
				yield return StartCoroutine( onCallBackCoroutine );
			}

			SetActiveButton( true );

		} else if (controller.PurchaseManager.ResultState != PurchaseController.PurchaseResult.Cancel) {
			//エラーの場合は画面を更新する.
			Common1ButtonPopupParam param = PopupManager.Instance.GetParam<Common1ButtonPopupParam>();
			param.Title = SingletonBase<Data.MasterData>.Instance.GetMessagText(150);
			param.Text = SingletonBase<Data.MasterData>.Instance.GetMessagText(258);
			param.CallbackBtn = () => {
				controller.GetCurrentScene().requestReturnErrorDefaultScene();
				PopupManager.Instance.HideAll();
			};
			PopupManager.Instance.ShowPut<Common1ButtonPopup>( param );

		//キャンセルの場合はボタンを押せるようにする
		} else {
			SetActiveButton( true );
		}
	}

	/// <summary>
	/// コントローラーの取得
	/// </summary>
	private Controller GetControllerComponent()
	{
		return Controller.getInstance();
	}
}
