/*
 * Response body that carries the notice list as a list of Informations entries.
 */
using System.Collections.Generic;

using LitJson;
using Network.Api.DataModel;

namespace Network.Api.Response
{
	/// <summary>
	/// お知らせリストを返します。
	/// </summary>
	public class InfoListResponse : ApiResponseBase
	{
		/// <summary>
		/// Creates an instance whose list stays null until it is assigned.
		/// </summary>
		public InfoListResponse() {}

		/// <summary>
		/// お知らせ情報
		/// </summary>
		public List<Informations> information { get; set; }
	}
}
