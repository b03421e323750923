using LitJson;
using Network.Api.DataModel;

namespace Network.Api.Response
{
	/// <summary>
	/// プレゼント贈渡しを返します。
	/// </summary>
	public class ShopPresentGiveResponse : ApiResponseBase
	{
		/// <summary>
		/// Kept parameterless so the JSON mapper can build the object before setting present.
		/// </summary>
		public ShopPresentGiveResponse() {}

		/// <summary>
		/// プレゼント贈情報
		/// </summary>
		public Present present { get; set; }
	}
}
