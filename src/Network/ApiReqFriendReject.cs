/*
 * Sends a rejection of a pending friend request through the friend-request channel, passing
 * FriendId with both numeric arguments at 0. On success the reject response is only type-checked
 * and no local state changes. The emulation path sets an Ok response, walks the bundled test JSON
 * and then runs DoSuccess.
 */
using UnityEngine;
using LitJson;
using Network.Api;
using Network.Api.DataModel;

namespace Network
{
    /// <summary>
    /// フレンド申請を拒否する
    /// </summary>
	public class ApiReqFriendReject : ApiReqBase
	{
		public ApiReqFriendReject()
		{
			// Empty by default; the caller must set the target id before the request runs.
			FriendId = string.Empty;
		}

		public string FriendId { get; set; }

		protected override void DoRequest ()
		{
			ApiRequestManager.Instance.RequestFriendRequest(FriendRequestProtocol.reject, BaseResultCall, 0, 0, FriendId);
		}

		protected override void DoSuccess ()
		{
			var res = ResultData.response_parameter as Api.Response.FriendRequestRejectResponse;
			if(res !=null)
			{
				;
			}
		}

		protected override void DoFailed () {}
		
		protected override void DoSuccessEmulation ()
		{
			var request = Resources.Load("TestData/api/friend/reject") as TextAsset;
			if (request == null) {
				Debug.LogError("not file TestData/api/friend/reject");
			}
			var reader = new JsonReader(request.text);
			var data = new Api.Response.FriendRequestRejectResponse();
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
