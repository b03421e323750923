using System.Collections.Generic;
using LitJson;
using Network.Api.DataModel;

namespace Network.Api.Response
{
	/// <summary>
	/// キャンペーン招待を返します。
	/// </summary>
	public class CampaignInvitationResponse : ApiResponseBase
	{
		/// <summary>
		/// Parameterless so the mapper can create it before setting invitation.
		/// </summary>
		public CampaignInvitationResponse() {}

		/// <summary>
		/// キャンペーン招待
		/// </summary>
		public CampaignInvitation invitation { get; set; }
	}

	/// <summary>
	/// キャンペーン招待情報
	/// </summary>
	public class CampaignInvitation
	{
		/// <summary>
		/// The mapper needs this constructor; counted_friend and first_time_flag read as zero when
		/// absent.
		/// </summary>
		public CampaignInvitation() {}

		/// <summary>
		/// 招待状況に応じて受け取った報酬情報
		/// </summary>
		public List<CampaignReward> reward { get; set; }

		/// <summary>
		/// 対象期間内に紹介された人数
		/// </summary>
		public int counted_friend { get; set; }

		/// <summary>
		/// 報酬パターン(初回/二回目)判定フラグ
		/// </summary>
		public int first_time_flag { get; set; }
	}
}
