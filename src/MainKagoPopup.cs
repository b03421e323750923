/*
 * A confirmation popup whose title and message come from master-data messages 4 and 5 and whose
 * cost label is fixed at 10. Setup copies the OK and Cancel callbacks from the param. Either may
 * be null, as after Clear, and the matching button then does nothing.
 */
using UnityEngine;
using Belvonix;
using Belvonix.Localize;
using Network;
using Network.Api;
using Network.Api.DataModel;
using Network.Api.Param;

public class MainKagoPopupParam : PopupParamBase
{
	public System.Action OkBtnCallback { get; set; }
	public System.Action CancelBtnCallback { get; set; }
	
	public override void Clear ()
	{
		base.Clear ();
		
		OkBtnCallback = null;
		CancelBtnCallback = null;
	}
}

public class MainKagoPopup : PopupBase
{
	[SerializeField]
	private UILabel m_uiCost;
	[SerializeField]
	private UILabel m_uiTitle;
	[SerializeField]
	private UILabel m_uiMessage;
	
	private System.Action m_okBtnCallback;
	private System.Action m_cancelBtnCallback;
	
	public MainKagoPopup ()
	{
	}

	public override void Setup ( PopupParamBase param )
	{
		var mainKagoPopupParam = param as MainKagoPopupParam;
		
		if ( m_uiCost != null )
		{
			// The cost label is optional in the prefab, and its text is always "10".
			m_uiCost.text = 10.ToString ();
		}
		
		m_uiTitle.text = SingletonBase<Data.MasterData>.Instance.GetMessagText ( 4 );
		m_uiMessage.text = SingletonBase<Data.MasterData>.Instance.GetMessagText ( 5 );
		
		m_okBtnCallback = mainKagoPopupParam.OkBtnCallback;
		m_cancelBtnCallback = mainKagoPopupParam.CancelBtnCallback;
	}

	public void OnTouchOK ()
	{
		if ( m_okBtnCallback != null )
		{
			m_okBtnCallback ();
		}
	}
	
	public void OnTouchCancel ()
	{
		if ( m_cancelBtnCallback != null )
		{
			m_cancelBtnCallback ();
		}
	}
}
