using System.Collections.Generic;
using Network.Api.DataModel;

namespace Network.Api.Response
{
	/// <summary>
	/// フレンド一覧取得レスポンス.
	/// </summary>
	public class FriendLlistResponse : ApiResponseBase
	{
        /// <summary>
        /// The friend list.
        /// </summary>
        public FriendLlistResponse() { }

		/// <summary>
        /// フレンド情報一覧.
        /// </summary>
		public List<Network.Api.DataModel.Friend> friend { get; set; }
	}

	/// <summary>
	/// フレンド検索レスポンス.
	/// </summary>
	public class FriendSearchResponse : ApiResponseBase
	{
        /// <summary>
        /// Searched user's profile together with the loadout.
        /// </summary>
        public FriendSearchResponse() { }

		/// <summary>
        /// フレンド情報.
        /// </summary>
		public Network.Api.DataModel.FriendGetInfoUser user { get; set; }
	}
	
	/// <summary>
	/// フレンド解除レスポンス.
	/// </summary>
	public class FriendRemoveResponse : ApiResponseBase
	{
        /// <summary>
        /// Header only, with no extra payload.
        /// </summary>
        public FriendRemoveResponse() { }
	}

	/// <summary>
	/// フレンド情報取得レスポンス.
	/// </summary>
	public class FriendGetInfoResponse : ApiResponseBase
	{
        /// <summary>
        /// Friend's profile together with the loadout.
        /// </summary>
        public FriendGetInfoResponse() { }

		/// <summary>
        /// フレンド情報.
        /// </summary>
		public Network.Api.DataModel.FriendGetInfoUser user { get; set; }
	}

	/// <summary>
	/// フレンド申請一覧取得レスポンス.
	/// </summary>
	public class FriendRequestListResponse : ApiResponseBase
	{
        /// <summary>
        /// Pending friend requests.
        /// </summary>
        public FriendRequestListResponse() { }

		/// <summary>
        /// フレンド申請情報一覧.
        /// </summary>
		public List<Network.Api.DataModel.FriendRequest> user { get; set; }
	}

	/// <summary>
	/// フレンド申請レスポンス.
	/// </summary>
	public class FriendRequestRequestResponse : ApiResponseBase
	{
        /// <summary>
        /// Friend request, approve, reject and block responses carry only the common header.
        /// </summary>
        public FriendRequestRequestResponse() { }
	}

	/// <summary>
	/// フレンド申請承認レスポンス.
	/// </summary>
	public class FriendRequestApproveResponse : ApiResponseBase
	{
        public FriendRequestApproveResponse() { }
	}

	/// <summary>
	/// フレンド申請却下レスポンス.
	/// </summary>
	public class FriendRequestRejectResponse : ApiResponseBase
	{
        public FriendRequestRejectResponse() { }
	}

	/// <summary>
	/// ブロックレスポンス.
	/// </summary>
	public class BlockRegisterResponse : ApiResponseBase
	{
        public BlockRegisterResponse() { }
	}
	
	/// <summary>
	/// ブロックユーザー一覧取得レスポンス.
	/// </summary>
	public class BlockListResponse : ApiResponseBase
	{
        /// <summary>
        /// Blocked users.
        /// </summary>
        public BlockListResponse() { }

		/// <summary>
        /// ブロック情報一覧.
        /// </summary>
		public List<Network.Api.DataModel.Friend> block_user { get; set; }
	}
}
