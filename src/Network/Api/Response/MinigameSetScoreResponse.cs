using LitJson;
using Network.Api.DataModel;

namespace Network.Api.Response
{
	/// <summary>
	/// ミニゲームのスコアを送信します。
	/// </summary>
	public class MinigameSetScoreResponse : ApiResponseBase
	{
		/// <summary>
		/// Parameterless for the mapper; reward_quantity is zero if the reply omits it.
		/// </summary>
		public MinigameSetScoreResponse() {}
		
		/// <summary>
		/// 付与したにゃんチケ数
		/// </summary>
		public int reward_quantity {get; set;}
	}
}
