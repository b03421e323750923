namespace Network.Api.DataModel
{
	/// <summary>
	/// Server error codes that callers register their own handling for
	/// (ApiReqBase.SetFailedCallbak takes the code as an int).
	/// </summary>
	public class Error
	{
		public static class eErrorType
		{
			/// <summary>
			/// The ranking event's term is over: result code 1101 of the ranking area (1100s). RankingListView
			/// handles it in OnCallbackRankingDataEnd101Err and shows message 21101, which is 20000 plus the
			/// code as for the other codes with their own message (113 -> 20113, 1301 -> 21301).
			/// </summary>
			public const int EVENT_TERM_OUT = (int)ApiResultCode.RankingGroup;	// 1101
		}
	}
}
