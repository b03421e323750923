using LitJson;
using Network.Api.DataModel;

namespace Network.Api.Response
{
	/// <summary>
	/// シリアルコード入力結果リストを返します。
	/// </summary>
	public class SerialInputListResponse : ApiResponseBase
	{
		/// <summary>
		/// Needed by the mapper; campaign_id reads as zero when the reply does not carry it.
		/// </summary>
		public SerialInputListResponse() {}

		/// <summary>
		/// キャンペーンID
		/// </summary>
		public int campaign_id { get; set; }
	}
}
