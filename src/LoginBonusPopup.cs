/*
 * Turns a login bonus into a present popup. Setup writes the stamp's master-data description into
 * a label, copies the first reward into a new Present on the param, and builds that present's
 * description text by reward type. Only then does it call the base PresentPopup setup, so the base
 * sees the window type and Present already filled in.
 */
using UnityEngine;
using Belvonix;
using Belvonix.Localize;
using Network;
using Network.Api;
using Network.Api.DataModel;
using Network.Api.Param;


public class LoginBonusPopup : PresentPopup
{
	private LoginBonus m_LoginBonus = null;
	
	public LoginBonusPopup()
	{
	}
	

	public override void Setup ( PopupParamBase param )
	{
		LoginBonusPopupParam loginBonusParam = param as LoginBonusPopupParam;
		loginBonusParam.WindowType = eWindowType.LoginBonus;
			
		m_LoginBonus = loginBonusParam.LoginBonus;

		var text = SingletonBase<Data.MasterData>.Instance.LoginStampsDatas [ m_LoginBonus.login_stamp_id ].description;
		transform.Find ( "text_bonus_description" ).GetComponent<UILabel> ().text = text;

		// Only the first reward is shown, so the reward array must hold at least one entry.
		var reward = m_LoginBonus.reward [ 0 ];

		loginBonusParam.PresentData = new Present ();
		loginBonusParam.PresentData.type = reward.reward_type;
		loginBonusParam.PresentData.quantity = reward.quantity;
		loginBonusParam.PresentData.value_1 = reward.reward_value_1;
		loginBonusParam.PresentData.value_2 = reward.reward_value_2;
		loginBonusParam.PresentData.value_3 = reward.reward_value_3;
		loginBonusParam.PresentData.value_4 = reward.reward_value_4;

		text = string.Empty;

		// Types 1, 5, 6, 8, 9 and 999 take the item's description, and 7 takes the summons
		// material's. Types 2 to 4 get a level line, and any other type leaves the text empty.
		switch ( reward.reward_type )
		{
			case 1:
			case 5:
			case 6:
			case 8:
			case 9:
			case 999:
				{
					var itemData = DataUtil.GetItemDataByID ( reward.reward_value_1 );
					if ( itemData != null )
					{
						text = itemData.description;
					}
				}
				break;
			case 7:
				text = SingletonBase<Data.MasterData>.Instance.SummonsMaterialDatas [reward.reward_value_1].description;
				break;
			case 2:
			case 3:
			case 4:
				// Example: reward_value_2 of 3 gives "LV:3". Only type 4 can add a skill line, and
				// only when the equipment is found.
				text = string.Format ( "LV:{0}", reward.reward_value_2 );

				var skillText = string.Empty;
				switch ( reward.reward_type )
				{
					case 2:
						break;

					case 3:
						break;

					case 4:
						var accessoryData = DataUtil.GetEquipmentBaseDataByID ( reward.reward_value_1 );
						if ( accessoryData != null )
						{
							skillText = DataUtil.GetSkillDescription ( accessoryData.skill_id, reward.reward_value_2 );
						}
						break;
				}
				// Example: the skill line goes after a newline, giving "LV:3\n" followed by the
				// skill text.
				if ( skillText != string.Empty )
				{
					text = text + "\n" + skillText;
				}
				break;
		}

		loginBonusParam.PresentData.description = text;

		base.Setup ( param );
	}
}
