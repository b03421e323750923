using System.Collections.Generic;

using LitJson;
using Network.Api.DataModel;

namespace Network.Api.Response
{
	/// <summary>
	/// プレゼント受取可能リストを返します。
	/// </summary>
	public class ShopPresentListResponse : ApiResponseBase
	{
		/// <summary>
		/// The mapper creates the object through this constructor; present stays null if the reply
		/// has no such key.
		/// </summary>
		public ShopPresentListResponse() {}

		/// <summary>
		/// プレゼント受取可能リスト情報
		/// </summary>
		public List<Present> present { get; set; }
	}

	/// <summary>
	/// プレゼント受取りレスポンスを返します。
	/// </summary>
	public class ShopPresentTakeResponse : ApiResponseBase
	{
		/// <summary>
		/// Parameterless for the mapper; the two array fields stay null rather than empty when the
		/// reply omits them.
		/// </summary>
		public ShopPresentTakeResponse() {}

		/// <summary>
		/// プレゼント受取リスト情報
		/// </summary>
		public List<Present> present { get; set; }
		/// <summary>
		/// 統合猫情報
		/// </summary>
		public MainCharacter[] merge_main_character { get; set; }
		/// <summary>
		/// 上限オーバーしたアイテム情報
		/// </summary>
		public Reward[] overlap_reward { get; set; }
	}
}
