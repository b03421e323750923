/*
 * Set detail popup opened by ShopMainPopup.OnDetailButtonAction: shared base setup, then the title
 * from master-data message text 41; the message label is left unset.
 */
using UnityEngine;

public class ShopSetItemPopup : ShopItemBasePupup
{
	// 更新
	public override void Setup(PopupParamBase param)
	{
		CommonSetup(param);

		ShopItemBasePupupParam popupParam = param as ShopItemBasePupupParam;
		if( popupParam != null ){
		}

		TitleText = SingletonBase<Data.MasterData>.Instance.GetMessagText( 41 );
	}
}
