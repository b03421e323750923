/*
 * Defines a confirmation popup for buying a summon item, together with its parameter object. The
 * caller fills in the title, the item name and OnOkTap. Setup writes the title and master message
 * 54, formatted with the item name, into the popup's labels.
 */
using System;
using Data;

public class SummonItemBuyPopupParam : PopupParamBase {
	public System.Action OnOkTap = () => {};
	public override void Clear() {
		// 消す
		base.Clear();
	}
	public string msgTitle = string.Empty;
	public string msgItemName = string.Empty;
}
public class SummonItemBuyPopup : PopupBase {
	public SummonItemBuyPopupParam myParam;
	
	public override void Setup(PopupParamBase param) {
		this.myParam = param as SummonItemBuyPopupParam;

		string msgText = SingletonBase<MasterData>.Instance.GetMessagText(54);
		this.transform.FindChild("windowbase/windowtitlebg/font_text").GetComponent<UILabel>().text = this.myParam.msgTitle;
		this.transform.FindChild("text_msg").GetComponent<UILabel>().text = string.Format(msgText, this.myParam.msgItemName);
	}

	public void OnOkTap() {
		// Taps are ignored while the controller is locked. OK closes every popup before running
		// the caller's callback.
		if (Controller.getInstance().is_lock) { return; }
		PopupManager.Instance.HideAll();
		this.myParam.OnOkTap();
	}

	public void OnCancelTap() {
		if (Controller.getInstance().is_lock) { return; }
		PopupManager.Instance.Hide();
	}
}
