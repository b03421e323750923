/*
 * Connects the equipment popup to the EquipmentList on the same object. It hands the list the
 * popup's touch and update handlers, then asks the list to refresh. Start runs this once.
 */
using UnityEngine;

public class SoubiChangePopupParameter : UIParameterComponentBase
{
	//装備ポップアップオブジェクト.
	[SerializeField]public SoubiChangePopup objPopup;
	
	//ID.
	public enum eParamId{
		None	=	0,
		EquipmentList,
	}		
	
	[SerializeField] private eParamId paramId;
    
    //--------------------------------.
    
    /// <summary>
	/// Raises the immediate update event.
	/// </summary>
	public override void MSGCMD_ImmediateUpdate()
	{
		if( objPopup == null ){
			return;
		}
		
		switch( paramId ){
			
		case eParamId.EquipmentList:{
			EquipmentList	pr = base.GetComponent<EquipmentList>();
			if( pr != null ){
				// Both callbacks are assigned before the list's own update runs, so they are
				// already in place while it refreshes.
				pr.CallbackTouchIcon = objPopup.OnTouchSoubiItem;
				pr.CallbackUpdated = objPopup.OnListUpdate;
				pr.MSGCMD_ImmediateUpdate();
			}
		}break;
		}
	}

	/// <summary>
	/// Start this instance.
	/// </summary>
	public void Start()
	{
		// イベント送出.
		MSGCMD_ImmediateUpdate();
	}
}
