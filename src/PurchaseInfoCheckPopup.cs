/*
 * Popup that displays a purchase count and a distribute count. OnStart looks up the two labels, so
 * Setup, which writes the counts from PurchaseInfoCheckPopupParam, relies on OnStart having run
 * first. OnTouchOk hides the popup.
 */
using UnityEngine;
using Network;
using Network.Api.DataModel;
using Network.Api.Response;

public class PurchaseInfoCheckPopupParam : PopupParamBase
{
	public int PurchaseCount { get; set; }
	public int DistributeCount { get; set; }

	public override void Clear()
	{
		base.Clear();
	}

}

public class PurchaseInfoCheckPopup : PopupBase
{
	UILabel purchaseCountText;
	UILabel distributeCountText;
	
	protected override void OnStart()
	{
		Initialize();

		this.purchaseCountText = base.transform.FindChild("text_purchace_cnt").GetComponent<UILabel>();
		this.distributeCountText = base.transform.FindChild("text_distribute_cnt").GetComponent<UILabel>();
	}

	public override void Setup(PopupParamBase param)
	{
		// param must be a PurchaseInfoCheckPopupParam; otherwise popupParam is null and the next
		// line throws.
		PurchaseInfoCheckPopupParam popupParam = param as PurchaseInfoCheckPopupParam;
		this.purchaseCountText.text = popupParam.PurchaseCount.ToString();
		this.distributeCountText.text = popupParam.DistributeCount.ToString();
	}

	public void OnTouchOk()
	{
		PopupManager.Instance.Hide();
	}
}
