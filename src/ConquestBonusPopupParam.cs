using System;

/// <summary>
/// Holds only the close callback, cleared back to null by Clear.
/// </summary>
public class ConquestBonusPopupParam : PopupParamBase
{
	public ConquestBonusPopupParam()
	{
	}

	public Action CallbackClose
	{
		get;
		set;
	}

	public override void Clear()
	{
		base.Clear();
		this.CallbackClose = null;
	}
}
