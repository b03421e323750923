/*
 * Sends the user login request after clearing IsReLogin. No result handling is overridden here, so
 * success and failure use the behavior inherited from ApiReqBase.
 */
using Network.Api;
using Network.Api.DataModel;
using Network.Api.Response;
using Data;

namespace Network
{
	/// <summary>
	/// [API] ユーザーログイン
	/// </summary>
	public class ApiReqUserLogin : ApiReqBase
	{
		//-----------------------------------------------------------

		public ApiReqUserLogin() : base() {}

		//-----------------------------------------------------------

		protected override void DoRequest()
		{
			IsReLogin = false ;
			
			SingletonMonoBehaviour<ApiRequestManager>.Instance.RequestUser(
				UserProtocol.login,
				 BaseResultCall,
				 null,	// user_name
				 null,	// parent_code
				 0		// option
			);
		}
	}
}
