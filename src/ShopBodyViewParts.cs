/*
 * Reacts to the MSG_SetupInfo message that ShopBodyView broadcasts. A TabIcon part sets its
 * UISprite from the view's DisplayState and its own tabNo. Banner and the other ids change
 * nothing. The sprite chosen for each tab names the state that tab switches to in ShopBodyView.
 */
using UnityEngine;

public class ShopBodyViewParts : MonoBehaviour
{
	private enum ePatsId
	{
		None = 0,
		BG = 1,
		MainIcon = 2,
		MainIconBg = 3,
		Banner = 4,
		TabIcon = 5
	}

	[SerializeField]
	private ShopBodyView objShopView;

	[SerializeField]
	private ePatsId paramId;

	[SerializeField]
	private int tabNo;

	public void MSG_SetupInfo()
	{
		// A part with no view assigned ignores the broadcast.
		if (objShopView == null)
		{
			return;
		}
		UISprite component = GetComponent<UISprite>();
		switch (paramId)
		{
		case ePatsId.Banner:
			break;
		case ePatsId.TabIcon:
			// Needs a UISprite on the same object; without one, nothing changes.
			if ((bool)component)
			{
				// Stays "none" when tabNo is outside 1 to 3.
				string spriteName = "none";
				switch (objShopView.DisplayState)
				{
				case ShopBodyView.eDisply.Money:
					switch (tabNo)
					{
					case 1:
						spriteName = "s_icon_heart";
						break;
					case 2:
						spriteName = "s_icon_maga";
						break;
					case 3:
						spriteName = "s_icon_gentei";
						break;
					}
					break;
				case ShopBodyView.eDisply.Heart:
					switch (tabNo)
					{
					case 1:
						spriteName = "s_icon_zeni";
						break;
					case 2:
						spriteName = "s_icon_maga";
						break;
					case 3:
						spriteName = "s_icon_gentei";
						break;
					}
					break;
				case ShopBodyView.eDisply.Jewel:
					switch (tabNo)
					{
					case 1:
						spriteName = "s_icon_heart";
						break;
					case 2:
						spriteName = "s_icon_zeni";
						break;
					case 3:
						spriteName = "s_icon_gentei";
						break;
					}
					break;
				case ShopBodyView.eDisply.LimitedTime:
					switch (tabNo)
					{
					case 1:
						spriteName = "s_icon_heart";
						break;
					case 2:
						spriteName = "s_icon_zeni";
						break;
					case 3:
						spriteName = "s_icon_maga";
						break;
					}
					break;
				}
				component.spriteName = spriteName;
			}
			break;
		}
	}
}
