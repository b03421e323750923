/*
 * Carries a character, a soul count, a reward and a close callback to a popup. Clear resets the
 * character, soul and callback but leaves RewardData.
 */
using System;
using Belvonix;
using Belvonix.Localize;
using Network;
using Network.Api;
using Network.Api.DataModel;
using Network.Api.Param;

public class NekoDavuriMaxPopupParam : PopupParamBase
{
	public MainCharacter NyankoData{ get; set; }
	public int Soul{ get; set; }

	public Reward RewardData{ get; set; }
	
	public Action CallbackClose{ get; set; }

	public override void Clear ()
	{
		base.Clear ();

		NyankoData = null;
		Soul = 0;
		
		CallbackClose = null;
	}
}
