/*
 * Removes an existing friend by FriendId through the friend channel. The remove response is only
 * type-checked on success, so no local friend data is changed here. The emulation path sets an Ok
 * response, reads the bundled test file and then runs DoSuccess.
 */
using UnityEngine;
using LitJson;
using Network.Api;
using Network.Api.DataModel;

namespace Network
{
    /// <summary>
    /// フレンドを解除する
    /// </summary>
	public class ApiReqFriendRemove : ApiReqBase
	{
		public ApiReqFriendRemove()
		{
			FriendId = string.Empty;
		}
		
		public string FriendId { get; set; }

		protected override void DoRequest ()
		{
			// The numeric slot is 0 because removal targets a single FriendId rather than a sorted
			// list.
			ApiRequestManager.Instance.RequestFriend(FriendProtocol.remove, BaseResultCall, 0, FriendId);
		}

		protected override void DoSuccess ()
		{
			var res = ResultData.response_parameter as Api.Response.FriendRemoveResponse;
			if(res !=null)
			{
				;
			}
		}

		protected override void DoFailed () {}
		
		protected override void DoSuccessEmulation ()
		{
			var request = Resources.Load("TestData/api/friend/remove") as TextAsset;
			if (request == null) {
				Debug.LogError("not file TestData/api/friend/remove");
			}
			var reader = new JsonReader(request.text);
			var data = new Api.Response.FriendRemoveResponse();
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
