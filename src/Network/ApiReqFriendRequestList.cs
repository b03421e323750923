/*
 * Fetches the list of friend requests, passing SortId and InputFlag as the two numeric arguments,
 * and stores the users from the response in the user data singleton. This request defines no
 * emulation override.
 */
using UnityEngine;
using Network.Api;
using Network.Api.DataModel;

namespace Network
{
    /// <summary>
    /// フレンド申請一覧を取得する
    /// </summary>
	public class ApiReqFriendRequestList : ApiReqBase
	{
		public ApiReqFriendRequestList()
		{
			SortId		= 1;
			InputFlag 	= 0;
		}

		public int SortId { get; set; }
        public int InputFlag { get; set; }
		protected override void DoRequest ()
		{
			ApiRequestManager.Instance.RequestFriendRequest(FriendRequestProtocol.list, BaseResultCall, SortId, InputFlag, null);
		}

        /// <summary>
        /// 取得成功時の処理
        /// </summary>
		protected override void DoSuccess ()
		{
			var res = ResultData.response_parameter as Api.Response.FriendRequestListResponse;
			Setup(res);
		}

				/// <summary>
				/// Being public, this can also apply a response obtained outside this request. A
				/// null argument, including a response of another type cast to null, leaves the
				/// stored list unchanged.
				/// </summary>
				public void Setup(Api.Response.FriendRequestListResponse obj)
				{
					if(obj !=null)
					{
						SingletonBase<Data.UserData>.Instance.FriendRequstList = obj.user;
					}
				}

        /// <summary>
        /// 取得失敗時の処理
        /// </summary>
        protected override void DoFailed() { }
	}
}
