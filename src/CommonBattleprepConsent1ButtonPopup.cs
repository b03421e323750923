/*
 * Summon-choice popup: Setup copies the title and description from its param into two labels found
 * by hierarchy path. The buttons call callSummonStart with 0 and a count of 1 or 11, or hide the
 * top popup. Every tap is ignored while the Controller lock flag is set.
 */
using UnityEngine;
using Network.Api.Protocol;
using Network.Api.DataModel;

public class SummonNormalSelectPopupParam : PopupParamBase {
	public string msgTitle = string.Empty;
	public string msgDescription = string.Empty;
	public System.Action<int, int> callSummonStart;
}

public class SummonNormalSelectPopup : PopupBase
{
	public SummonNormalSelectPopupParam myParam;
	
	public override void Setup(PopupParamBase param) {
		// Param must be a SummonNormalSelectPopupParam with callSummonStart set, because the tap
		// handlers invoke it without a null check.
		myParam = param as SummonNormalSelectPopupParam;
		
		GameObject titleLabel 	= transform.FindChild ( "window_root/windowbase/windowtitlebg/font_text" ).gameObject;
		GameObject msgLabel 	= transform.FindChild ( "window_root/windowbase/text_msg" ).gameObject;
		
		titleLabel.GetComponent<UILabel>().text	= myParam.msgTitle;
		msgLabel.GetComponent<UILabel>().text 	= myParam.msgDescription;
	}
	
	public void OnOnceTap(){
		// タップロックは除く
		if(Controller.getInstance().is_lock)
			return;	
		
		myParam.callSummonStart(0, 1);
	}
	
	public void OnMultiTap(){
		// タップロックは除く
		if(Controller.getInstance().is_lock)
			return;	
		myParam.callSummonStart(0, 11);
	}
	
	public void OnCancelTap(){
		// タップロックは除く
		if(Controller.getInstance().is_lock)
			return;	
		
		PopupManager.Instance.Hide();
	}
}
