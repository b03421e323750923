using System.Collections.Generic;

using LitJson;
using Network.Api.DataModel;

namespace Network.Api.Response
{
	/// <summary>
	/// ログインボーナスリスト情報を返します。
	/// </summary>
	public class LoginBonusListResponse : ApiResponseBase
	{
		/// <summary>
		/// The mapper creates the object here and then sets login_bonus and login_stamp from
		/// matching keys.
		/// </summary>
		public LoginBonusListResponse() {}

		/// <summary>
		/// ログインボーナス情報
		/// </summary>
		public LoginBonus login_bonus { get; set; }

		/// <summary>
		/// ログインスタンプリスト情報
		/// </summary>
		public List<LoginStamp> login_stamp { get; set; }
	}
}
