using LitJson;
using Network.Api.DataModel;

namespace Network.Api.Response
{
	/// <summary>
	/// にゃんチケ交換／受け取りを返します。
	/// </summary>
	public class ShopExchangeResponse : ApiResponseBase
	{
		/// <summary>
		/// Parameterless so the mapper can create it; purchase_item and user stay null when the
		/// reply leaves them out.
		/// </summary>
		public ShopExchangeResponse() {}

		/// <summary>
		/// にゃんチケ交換情報
		/// </summary>
		public PurchaseItem purchase_item { get; set; }

		/// <summary>
		/// ユーザー情報
		/// </summary>
		public User user { get; set; }
	}
}
