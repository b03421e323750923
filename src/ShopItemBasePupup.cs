/*
 * Base class for shop item popups that confirm or show one purchase item. A subclass's Setup calls
 * CommonSetup, which copies the item, the OK and cancel callbacks and the window-change flag from
 * a ShopItemBasePupupParam, then fills an ShopItemInfoPartsRoot on the same object; the subclass
 * then sets title and message. OnOk and OnCancel first hide the top popup when the flag is set,
 * then pass the stored item to the matching callback.
 */
using UnityEngine;
using Network.Api.DataModel;

public class ShopItemBasePupupParam : PopupParamBase
{
	public PurchaseItem ShopItem;
	public System.Action<PurchaseItem> OkAction;
	public System.Action<PurchaseItem> CancelAction;
	public bool IsWindowChange;

	public override void Clear()
	{
		base.Clear();
	}
}

public class ShopItemBasePupup : PopupBase
{
	[SerializeField]
	protected UILabel objTitle;
	[SerializeField]
	protected UILabel objMessage;

	protected PurchaseItem shopItemData = null;
	protected System.Action<PurchaseItem> okAction;
	protected System.Action<PurchaseItem> cancelAction;

	private bool isWindowChange = false;

	/// <summary>
	/// These setters are write-only, and a missing label is skipped, so a subclass may leave its
	/// title or message label unassigned.
	/// </summary>
	protected string TitleText{ set{ if( objTitle != null ){ objTitle.text = value; } } }
	protected string MessageText { set { if( objMessage != null ){ objMessage.text = value; } } }

	// Use this for initialization
	protected override void OnStart()
	{
		Initialize();
	}

	protected void CommonSetup(PopupParamBase param)
	{
		ShopItemBasePupupParam popupParam = param as ShopItemBasePupupParam;
		// A null or differently typed param leaves any fields from an earlier setup in place.
		if( popupParam != null ){
			shopItemData = popupParam.ShopItem;
			okAction = popupParam.OkAction;
			cancelAction = popupParam.CancelAction;
			isWindowChange = popupParam.IsWindowChange;
		}

		ShopItemInfoPartsRoot partsRoot = this.GetComponent<ShopItemInfoPartsRoot>();
		if( partsRoot != null ){
			partsRoot.Setup( shopItemData );
			partsRoot.ApplyParts();
		}
	}

	//----------------------------------------------------------------
	/// <summary>
	/// OKボタン
	/// </summary>
	public void OnOk()
	{
		if( isWindowChange ){
			PopupManager.Instance.Hide();
		}

		if( okAction != null ){
			okAction(shopItemData);
		}
	}
	/// <summary>
	/// キャンセルボタン
	/// </summary>
	public void OnCancel()
	{
		if( isWindowChange ){
			PopupManager.Instance.Hide();
		}

		if( cancelAction != null ){
			cancelAction(shopItemData);
		}
	}

	/// <summary>
	/// クローズボタン
	/// </summary>
	public void OnClose()
	{
		PopupManager.Instance.Hide();
	}
}
