/*
 * A basic message popup: Setup copies the message from a SamplePopupParam into the label, and the
 * OK handler asks PopupManager to hide the popup.
 */
using UnityEngine;

//------------------------------------------------------------------------------------------------
// 確認ダイアログ
//------------------------------------------------------------------------------------------------
public class SamplePopup : PopupBase
{
	public UILabel m_uiMessage = null;
	
	//============================================================================================
	// OVERRIDE
	//============================================================================================
	#region OVERRIDE

	public override void Setup( PopupParamBase param )
	{
		SamplePopupParam popupParam = param as SamplePopupParam;

		// The label is optional; when none is assigned in the inspector, Setup leaves the text as
		// it is.
		if (m_uiMessage != null) {
			m_uiMessage.text = popupParam.message;
		}
	}

	#endregion // OVERRIDE

	//============================================================================================
	// EVENT
	//============================================================================================
	#region EVENT

	public void OnTouchOK()
	{
		PopupManager.Instance.Hide();
	}
	#endregion // EVENT	
}
