/*
 * Single-item confirmation popup that ShopMainPopup opens when enough jewels are held: shared base
 * setup, then title and message from master-data message texts 36 and 37.
 */
using UnityEngine;

public class ShopItemBuyPupup : ShopItemBasePupup
{
	// 更新
	public override void Setup(PopupParamBase param)
	{
		CommonSetup(param);

		ShopItemBasePupupParam popupParam = param as ShopItemBasePupupParam;
		if( popupParam != null ){
		}

		TitleText = SingletonBase<Data.MasterData>.Instance.GetMessagText( 36 );
		MessageText = SingletonBase<Data.MasterData>.Instance.GetMessagText( 37 );
	}
}
