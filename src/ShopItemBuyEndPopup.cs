/*
 * Shop item popup that runs the shared base setup, then takes its title and message from
 * master-data message texts 38 and 39.
 */
using UnityEngine;

public class ShopItemBuyEndPopup : ShopItemBasePupup
{
	// 更新
	public override void Setup(PopupParamBase param)
	{
		CommonSetup(param);

		ShopItemBasePupupParam popupParam = param as ShopItemBasePupupParam;
		if( popupParam != null ){
		}

		TitleText = SingletonBase<Data.MasterData>.Instance.GetMessagText( 38 );
		MessageText = SingletonBase<Data.MasterData>.Instance.GetMessagText( 39 );
	}
}
