/*
 * Two-button popup that forwards OK and cancel taps to optional callbacks on its param. Clear
 * nulls both callbacks so a reused param keeps no old handlers.
 */
using UnityEngine;
using System;

public class SummonOneMorePopupParam : PopupParamBase
{
	public Action CallbackOkButton { get; set; }
	public Action CallbackCancelButton { get; set; }
	
	public override void Clear()
	{
		base.Clear ();
		
		CallbackOkButton = null;
		CallbackCancelButton = null;
	}
}

public class SummonOneMorePopup : PopupBase
{
	private SummonOneMorePopupParam Param;
	
	public override void Setup(PopupParamBase param)
	{
		this.Param = param as SummonOneMorePopupParam;
	}
	
	public void OnTouchOkButton()
	{
		if(Param.CallbackOkButton != null)
			Param.CallbackOkButton();
	}
	
	public void OnTouchCancelButton()
	{
		if(Param.CallbackCancelButton != null)
			Param.CallbackCancelButton();
	}
}
