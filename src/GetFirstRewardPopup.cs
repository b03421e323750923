/*
 * Shows a first-reward popup. The param carries a stage reward record, a castle name and an OK
 * callback. Setup turns these into the title, the castle label, a message built from the item name
 * and quantity, and an item icon. An OK tap only forwards to the stored callback and does not
 * close the popup here.
 */
using UnityEngine;

public class GetFirstRewardPopupParam : PopupParamBase
{
	public int StageGrade;
	public string CastleName = string.Empty;
	public Data.StageRewardData itemData { get; set; }
	public System.Action CallbackOKButton { get; set; }

	public void MakeParam(Data.StageRewardData item, string castleName, int stageGrade)
	{
		this.itemData = item;
		this.CastleName = castleName;
		this.StageGrade = stageGrade;
		// MakeParam clears the callback, so a caller must assign CallbackOKButton after calling
		// it.
		this.CallbackOKButton = null;
	}
}

public class GetFirstRewardPopup : PopupBase
{
	[SerializeField]
	UILabel title;
	[SerializeField]
	UILabel rank;
	[SerializeField]
	UILabel message;
	[SerializeField]
	Icon.Icon icon;
	System.Action onTapOkButton;

	protected override void OnStart()
	{
		this.soundId = 205;
		this.Initialize();
	}

	public override void Setup(PopupParamBase param)
	{
		GetFirstRewardPopupParam param1 = param as GetFirstRewardPopupParam;
		this.title.text = SingletonBase<Data.MasterData>.Instance.GetMessagText(137);

		rank.text = param1.CastleName;

		var itemName = SingletonBase<Data.MasterData>.Instance.GetItemData(param1.itemData.reward_value_1, 1).name;
		var itemValue = param1.itemData.reward_value_2;

		message.text = string.Format(SingletonBase<Data.MasterData>.Instance.GetMessagText(138), itemName, itemValue);

		this.icon.Initialize(Icon.Category.Item, param1.itemData.reward_value_1, Icon.Size.L, 15, 0);
		this.onTapOkButton = param1.CallbackOKButton;
	}

	public void OnTapOkButton()
	{
		if (this.onTapOkButton != null)
		{
			this.onTapOkButton();
		}
	}
}
