using System;

/// <summary>
/// SummaryPopup: which summary to show and what the OK button does.
/// </summary>
public class SummaryPopupParam : PopupParamBase
{
	public SummaryPopup.Type Type { get; set; }
	public Action CallbackOKButton { get; set; }

	public override void Clear()
	{
		base.Clear();
		Type = SummaryPopup.Type.Summon;
		CallbackOKButton = null;
	}
}
