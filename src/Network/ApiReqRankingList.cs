/*
 * Fetches ranking rows for an area, keeps them in RankingData and records the ranking id in shared
 * user data. Setup writes both values and resets them on a null response. When AreaID is 0, area 1
 * is requested instead, and failures with codes 700, 1100 or 1101 are routed to CallFailedCode.
 */
using System.Collections.Generic;

namespace Network
{
	public class ApiReqRankingList : ApiReqBase
	{
		public int AreaID { get; set; }

		public List<Network.Api.DataModel.Ranking> RankingData { get; private set; }

		public ApiReqRankingList() : base()
		{
			this.AreaID = 0;
		}

		/// <summary>
		/// Registered for the listed failure codes. It stores ranking id 1 and fires the success
		/// callback, so the caller's success handler runs while RankingData stays unset. The return
		/// value goes back to the base class.
		/// </summary>
		private int CallFailedCode(ApiReqBase obj)
		{
			Data.UserData.Instance.RankingId = 1;
			if (OnSuccessCallbak != null)
			{
				OnSuccessCallbak(obj);
			}
			return 2;
		}

		protected override void DoRequest()
		{
			// Only a nonzero AreaID is sent as given.
			if (this.AreaID != 0)
			{
				Network.Api.ApiRequestManager.Instance.RequestRanking(Network.Api.RankingProtocol.list, BaseResultCall, this.AreaID);
			}
			else
			{
				SetFailedCallbak(700, CallFailedCode);
				SetFailedCallbak(1100, CallFailedCode);
				SetFailedCallbak(1101, CallFailedCode);
				// 地区ID未指定時は地域ID１で要求し、エラー時は地域IDを１として成功扱いにする。
				Network.Api.ApiRequestManager.Instance.RequestRanking(Network.Api.RankingProtocol.list, BaseResultCall, 1);
			}
		}

		protected override void DoSuccess()
		{
			var reponse = ResultData.response_parameter as Network.Api.Response.RankingListResponse;
			Setup(reponse);
		}

		public void Setup(Network.Api.Response.RankingListResponse obj)
		{
			if (obj != null)
			{
				RankingData = obj.ranking;
				Data.UserData.Instance.RankingId = obj.ranking_id;
			}
			else
			{
				// A null response clears both values and leaves RankingId at 0, unlike the 1 that
				// CallFailedCode writes.
				RankingData = null;
				Data.UserData.Instance.RankingId = 0;
			}
		}

		protected override void DoFailed()
		{
		}
	}
}
