/*
 * Carries four optional button callbacks to an age confirmation popup. Setup stores the param, and
 * each touch handler calls its matching callback only when one is assigned.
 */
using System;

public class AgeConfirmationPopupParam : PopupParamBase
{
	public Action CallbackUnderThirteen { get; set; }

	public Action CallbackUnderTwenty { get; set; }

	public Action CallbackOverTwenty { get; set; }

	public Action CallbackCancelButton { get; set; }

	public override void Clear()
	{
		base.Clear();
		CallbackUnderThirteen = null;
		CallbackUnderTwenty = null;
		CallbackOverTwenty = null;
	}
}
public class AgeConfirmationPopup : PopupBase
{
	private AgeConfirmationPopupParam Param;

	/// <summary>
	/// Setup must run with an AgeConfirmationPopupParam before any touch handler. The 'as' cast
	/// leaves Param null for any other param type, and the handlers dereference Param without
	/// checking it.
	/// </summary>
	public override void Setup(PopupParamBase param)
	{
		Param = param as AgeConfirmationPopupParam;
	}

	public void OnTouchUnderUnderThirteenBtn()
	{
		if (Param.CallbackUnderThirteen != null)
		{
			Param.CallbackUnderThirteen();
		}
	}

	public void OnTouchUnderUnderTwentyBtn()
	{
		if (Param.CallbackUnderTwenty != null)
		{
			Param.CallbackUnderTwenty();
		}
	}

	public void OnTouchUnderOverTwentyBtn()
	{
		if (Param.CallbackOverTwenty != null)
		{
			Param.CallbackOverTwenty();
		}
	}

	public void OnTouchCancelBtn()
	{
		if (Param.CallbackCancelButton != null)
		{
			Param.CallbackCancelButton();
		}
	}
}
