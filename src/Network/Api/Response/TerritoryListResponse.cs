/*
 * Response carrying the territory array in addition to the common response fields.
 */
using Network.Api.DataModel;

namespace Network.Api.Response
{
	/// <summary>
	/// 地点情報.
	/// </summary>
	public class TerritoryListResponse : ApiResponseBase
	{
        public TerritoryListResponse() { }
		
		/// <summary>
        /// 地点情報.
        /// </summary>
		public Network.Api.DataModel.Territory[] territory { get; set; }
	}
}
