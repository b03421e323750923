using System.Collections.Generic;

namespace Network.Api.Response
{
	/// <summary>
	/// ランキング取得.
	/// </summary>
	public class RankingListResponse : ApiResponseBase
	{
        /// <summary>
        /// Leaderboards for one ranking_id. ranking_id is a public field, not a property.
        /// </summary>
        public RankingListResponse() { }

		/// <summary>
        /// ランキング領域ID.
        /// </summary>
		public int ranking_id;

		/// <summary>
        /// ランキング一覧.
        /// </summary>
		public List<Network.Api.DataModel.Ranking> ranking { get; set; }
	}
}
