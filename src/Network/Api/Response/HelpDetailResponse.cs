using LitJson;
using Network.Api.DataModel;

namespace Network.Api.Response
{
	/// <summary>
	/// ヘルプリスト詳細を返します。
	/// </summary>
	public class HelpDetailResponse : ApiResponseBase
	{
		/// <summary>
		/// The mapper needs this constructor; help_detail reuses the notice detail shape.
		/// </summary>
		public HelpDetailResponse() {}

		/// <summary>
		/// ヘルプ詳細
		/// </summary>
		public InfoDetail help_detail { get; set; }
	}
}
