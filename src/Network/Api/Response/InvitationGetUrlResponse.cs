using LitJson;
using Network.Api.DataModel;

namespace Network.Api.Response
{
	/// <summary>
	/// 招待へ誘うURLを返します。
	/// </summary>
	public class InvitationGetUrlResponse : ApiResponseBase
	{
		/// <summary>
		/// Parameterless so the mapper can build it; invitation_url stays null if the reply lacks
		/// it.
		/// </summary>
		public InvitationGetUrlResponse() {}

		/// <summary>
		/// 招待を誘うURL情報
		/// </summary>
		public string invitation_url { get; set; }
	}
}
