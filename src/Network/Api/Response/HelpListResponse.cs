/*
 * Response body that carries the help list as a list of Helps entries.
 */
using System.Collections.Generic;

using LitJson;
using Network.Api.DataModel;

namespace Network.Api.Response
{
	/// <summary>
	/// ヘルプリストを返します。
	/// </summary>
	public class HelpListResponse : ApiResponseBase
	{
		/// <summary>
		/// Creates an instance whose list stays null until it is assigned.
		/// </summary>
		public HelpListResponse() {}

		/// <summary>
		/// ヘルプ情報
		/// </summary>
		public List<Helps> help { get; set; }
	}
}
