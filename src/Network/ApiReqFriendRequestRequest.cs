/*
 * Sends a new friend request to the player given by FriendId through the friend-request channel,
 * with both numeric arguments at 0. On success the response is only type-checked and nothing is
 * stored. The emulation path loads its test file from the friend_request folder, sets an Ok
 * response and then runs DoSuccess.
 */
using UnityEngine;
using LitJson;
using Network.Api;
using Network.Api.DataModel;

namespace Network
{
	/// <summary>
	/// フレンド申請を送る
	/// </summary>
	public class ApiReqFriendRequestRequest : ApiReqBase
	{
		public ApiReqFriendRequestRequest()
		{
			// Empty by default; DoRequest sends whatever id the caller has set.
			FriendId = string.Empty;
		}

		public string FriendId { get; set; }

		protected override void DoRequest ()
		{
			ApiRequestManager.Instance.RequestFriendRequest(FriendRequestProtocol.request, BaseResultCall, 0, 0, FriendId);
		}

		protected override void DoSuccess ()
		{
			var res = ResultData.response_parameter as Api.Response.FriendRequestRequestResponse;
			if(res !=null)
			{
				;
			}
		}

		protected override void DoFailed () {}
		
		protected override void DoSuccessEmulation ()
		{
			var request = Resources.Load("TestData/api/friend_request/request") as TextAsset;
			if (request == null) {
				Debug.LogError("not file TestData/api/friend_request/request");
			}
			var reader = new JsonReader(request.text);
			var data = new Api.Response.FriendRequestRequestResponse();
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
