/*
 * Asks the invitation channel to issue an invite URL. The response is only type-checked and
 * nothing from it is kept, and no emulation override is defined.
 */
using UnityEngine;
using Network.Api;
using Network.Api.DataModel;

namespace Network
{
	/// <summary>
	/// 招待用URLを発行する
	/// </summary>
	public class ApiReqInvitationGetUrl : ApiReqBase
	{
		public ApiReqInvitationGetUrl(){}

		protected override void DoRequest ()
		{
			ApiRequestManager.Instance.RequestInvitation(InvitationProtocol.get_url, BaseResultCall, 0);
		}

		protected override void DoSuccess ()
		{
			var res = ResultData.response_parameter as Api.Response.InvitationGetUrlResponse;
			if(res !=null)
			{
				;
			}
		}

		protected override void DoFailed () {}
	}
}
