using System;

/// <summary>
/// RewardPopup: the jewels and money given, and what the OK button does.
/// </summary>
public class RewardPopupParam : PopupParamBase
{
	public int JewelNum { get; set; }
	public int MoneyNum { get; set; }
	public Action CallbackOKButton { get; set; }

	public override void Clear()
	{
		base.Clear();
		JewelNum = 0;
		MoneyNum = 0;
		CallbackOKButton = null;
	}
}
