/*
 * Sends an approval for a pending friend request through the request manager's friend-request
 * channel, passing FriendId with both numeric arguments at 0. On success the response is only cast
 * to the approve response type, and nothing from it is stored locally. The emulation path sets an
 * Ok response before walking the bundled test JSON and then runs the same DoSuccess step.
 */
using UnityEngine;
using LitJson;
using Network.Api;
using Network.Api.DataModel;

namespace Network
{
    /// <summary>
    /// フレンド申請を許可する
    /// </summary>
	public class ApiReqFriendApprove : ApiReqBase
	{
		public ApiReqFriendApprove()
		{
			// Defaults to empty so DoRequest always has a non-null id to pass; the caller sets the
			// real id beforehand.
			FriendId = string.Empty;
		}

		public string FriendId { get; set; }

		protected override void DoRequest ()
		{
			ApiRequestManager.Instance.RequestFriendRequest(FriendRequestProtocol.approve, BaseResultCall, 0, 0, FriendId);
		}

		protected override void DoSuccess ()
		{
			var res = ResultData.response_parameter as Api.Response.FriendRequestApproveResponse;
			if(res !=null)
			{
				;
			}
		}

		protected override void DoFailed () {}
		
		protected override void DoSuccessEmulation ()
		{
			var request = Resources.Load("TestData/api/friend/approve") as TextAsset;
			if (request == null) {
				Debug.LogError("not file TestData/api/friend/approve");
			}
			var reader = new JsonReader(request.text);
			var data = new Api.Response.FriendRequestApproveResponse();
			data.result_code = ApiResultCode.Ok;
			ResultData.response_parameter = data;
			
			while(reader.Read()){
				if(reader.Token != JsonToken.PropertyName){
                }
            }
			
			DoSuccess();
		}
	}
}
