using LitJson;
using Network.Api.DataModel;

namespace Network.Api.Response
{
    /// <summary>
    /// ホーム画面リロードでの定期処理リクエスト
    /// </summary>
    public class UtilityHomeReloadResponse : ApiResponseBase
    {
        /// <summary>
        /// Parameterless so the mapper can fill each list; any list the reply omits stays null.
        /// </summary>
        public UtilityHomeReloadResponse() { }

        /// <summary>
        /// 縄張リスト
        /// </summary>
        public TerritoryList territory_list { get; set; }
        /// <summary>
        /// ミッション情報
        /// </summary>
        public MissionList mission_list { get; set; }
        /// <summary>
        /// イベントランキング情報
        /// </summary>
        public RankingList ranking_list { get; set; }
		/// <summary>
		/// フレンド申請情報
		/// </summary>
		public FriendRequestList friend_request_list { get; set; }
		/// <summary>
		/// プレゼント情報
		/// </summary>
		public PresentList present_list { get; set; }
		/// <summary>
		/// クエスト・フレンド変更イベント情報
		/// </summary>
		public QuestBosseventList quest_bossevent_list { get; set; }
    }
}
