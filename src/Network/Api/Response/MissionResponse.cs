/*
 * Response types for the mission list, which carries missions on top of the common fields, and for
 * the challenge call, which adds nothing.
 */
using System.Collections.Generic;
using Network.Api.DataModel;

namespace Network.Api.Response
{
	/// <summary>
	/// ミッションリスト取得.
	/// </summary>
	public class MissionListResponse : ApiResponseBase
	{
        public MissionListResponse() { }

		/// <summary>
        /// ミッション情報.
        /// </summary>
		public List<Network.Api.DataModel.Mission> mission { get; set; }
	}

	/// <summary>
	/// ミッションクリアー判定.
	/// </summary>
	public class MissionSetChallengeResponse : ApiResponseBase
	{
        public MissionSetChallengeResponse() { }
	}
}
