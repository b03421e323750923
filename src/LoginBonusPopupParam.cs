/*
 * Present popup parameters that also carry a LoginBonus, which is cleared with the rest.
 */
using UnityEngine;
using Network;
using Network.Api.DataModel;
using Network.Api.Response;
using Data;

public class LoginBonusPopupParam : PresentPopupParam
{	
	public LoginBonus LoginBonus { get; set; }
	
	public override void Clear()
	{
		base.Clear();
		this.LoginBonus = null;
	}
}
