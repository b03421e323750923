using LitJson;
using Network.Api.DataModel;

namespace Network.Api.Response
{
	/// <summary>
	/// 課金情報を返します。
	/// </summary>
	public class ShopPurchaseResponse : ApiResponseBase
	{
		/// <summary>
		/// Needed by the mapper to create the object; any field absent from the reply stays at its
		/// default.
		/// </summary>
		public ShopPurchaseResponse() {}

		/// <summary>
		/// 課金情報
		/// </summary>
		public PurchaseItem purchase_item { get; set; }

		/// <summary>
		/// ユーザー情報
		/// </summary>
		public User user { get; set; }
	}
}
