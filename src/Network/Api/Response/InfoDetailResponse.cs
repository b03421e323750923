using LitJson;
using Network.Api.DataModel;

namespace Network.Api.Response
{
	/// <summary>
	/// お知らせリスト詳細を返します。
	/// </summary>
	public class InfoDetailResponse : ApiResponseBase
	{
		/// <summary>
		/// Parameterless for the mapper, which then fills information_detail from the reply.
		/// </summary>
		public InfoDetailResponse() {}

		/// <summary>
		/// お知らせ詳細
		/// </summary>
		public InfoDetail information_detail { get; set; }
	}

	/// <summary>
	/// お知らせリスト詳細結果情報
	/// </summary>
	public class InfoDetail
	{
		/// <summary>
		/// Also used for help details, so its fields must cover both reply shapes; the mapper needs
		/// it parameterless.
		/// </summary>
		public InfoDetail() {}

		/// <summary>
		/// ID
		/// </summary>
		public int id { get; set; }

		/// <summary>
		/// タイトル
		/// </summary>
		public string title { get; set; }

		/// <summary>
		/// 本文
		/// </summary>
		public string body { get; set; }
	}
}
