/*
 * Carries before and after character data, a reward and a close callback for a popup. Clear resets
 * only CallbackClose; BeforeData, AfterData and RewardData keep their values.
 */
using UnityEngine;

/*
 * 特技強化演出用ポップアップ
 */
public class NekoTokugiSPopupParam : PopupParamBase
{
	public Network.Api.DataModel.MainCharacter BeforeData{ get; set; }
	public Network.Api.DataModel.MainCharacter AfterData{ get; set; }
	public Network.Api.DataModel.Reward RewardData{ get; set; }

	public System.Action CallbackClose{ get; set; }

	public override void Clear()
	{
		base.Clear();
		CallbackClose = null;
	}
}
