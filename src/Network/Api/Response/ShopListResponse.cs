/*
 * Response body that carries the shop items as a list of PurchaseItem entries.
 */
using System.Collections.Generic;

using LitJson;
using Network.Api.DataModel;

namespace Network.Api.Response
{
	/// <summary>
	/// ショップ限定情報を返します。
	/// </summary>
	public class ShopListResponse : ApiResponseBase
	{
		/// <summary>
		/// Creates an instance whose list stays null until it is assigned.
		/// </summary>
		public ShopListResponse() {}

		/// <summary>
		/// ショップ情報
		/// </summary>
		public List<PurchaseItem> purchase_item { get; set; }
	}
}
