using LitJson;
using Network.Api.DataModel;

namespace Network.Api.Response
{
	/// <summary>
	/// ダウンロードファイル一覧を返します。
	/// </summary>
	public class DownloadResponse : ApiResponseBase
	{
		/// <summary>
		/// The mapper fills base_url and files; each file path is later joined to base_url with a
		/// slash.
		/// </summary>
		public DownloadResponse() {}

		/// <summary>
		/// ダウンロード用URL
		/// </summary>
		public string              base_url { get; set; }

		/// <summary>
		/// ダウンロードファイル
		/// </summary>
		public DownloadFile[]      files    { get; set; }
	}
}
