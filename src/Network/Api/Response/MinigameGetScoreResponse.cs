using LitJson;
using Network.Api.DataModel;

namespace Network.Api.Response
{
	/// <summary>
	/// ミニゲームの自己ベストスコアを取得します。
	/// </summary>
	public class MinigameGetScoreResponse : ApiResponseBase
	{
		/// <summary>
		/// The mapper creates the object here; score reads as zero when the reply has none.
		/// </summary>
		public MinigameGetScoreResponse() {}

		/// <summary>
		/// 自己ベストスコア
		/// </summary>
		public int score {get; set;}
	}
}
