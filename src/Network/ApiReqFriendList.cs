/*
 * Requests the friend list ordered by SortId and stores the result both in the user data singleton
 * and in FriendList. DoSuccess clears the stored friend data before checking the response type, so
 * a response of another type leaves both empty rather than stale. The emulation path reads the
 * bundled test JSON and maps the array under the friend key into the response before calling
 * DoSuccess.
 */
using UnityEngine;
using System.Collections.Generic;
using LitJson;
using Network.Api;
using Network.Api.DataModel;

namespace Network
{
    /// <summary>
    /// フレンド一覧を取得する
    /// </summary>
	public class ApiReqFriendList : ApiReqBase
	{
		public ApiReqFriendList()
		{
			SortId 		= 1;
			FriendList 	= null;
		}
        /// <summary>
        /// ソートID
        /// </summary>
        public int SortId { get; set; }
        /// <summary>
        /// フレンドリスト
        /// </summary>
		public List<Friend> FriendList { get; private set; }

		protected override void DoRequest ()
		{
			ApiRequestManager.Instance.RequestFriend(FriendProtocol.list, BaseResultCall, SortId, null);
		}

		protected override void DoSuccess ()
		{
			var res = ResultData.response_parameter as Api.Response.FriendLlistResponse;
			SingletonBase<Data.UserData>.Instance.Friend.Clear();
			
			FriendList = null;
			
			if(res !=null)
			{
				SingletonBase<Data.UserData>.Instance.Friend.dataList = res.friend;
				FriendList	= res.friend;
			}
		}

		protected override void DoFailed () {}
		
		protected override void DoSuccessEmulation ()
		{
			var request = Resources.Load("TestData/api/friend/list") as TextAsset;
			if (request == null) {
				Debug.LogError("not file TestData/api/friend/list");
			}
			var reader = new JsonReader(request.text);
			var data = new Api.Response.FriendLlistResponse();
			data.result_code = ApiResultCode.Ok;
			ResultData.response_parameter = data;
			
			while(reader.Read()){
				if(reader.Token != JsonToken.PropertyName){
					continue;
				}
				if("friend" == (string)reader.Value){
					// JsonMapper reads the value that follows the property name from the same
					// reader, consuming the whole array before the loop resumes.
					data.friend = JsonMapper.ToObject<List<Friend>>(reader);
				}
			}
			
			DoSuccess();
		}
	}
}
