/*
 * Requests the present list and stores it on the shared user data. Setup is public, so a caller
 * that already holds a response can apply it without sending a request.
 */
using Network.Api.DataModel;

namespace Network
{
	public class ApiReqPresentList : ApiReqBase
	{
		public ApiReqPresentList()
		{
		}

		protected override void DoRequest()
		{
			// The three zeros fill the sequence-range slots that ApiReqPresentTake supplies; a
			// list call sends none.
			Network.Api.ApiRequestManager.Instance.RequestPresent(Network.Api.PresentProtocol.list, BaseResultCall
				, 0
				, 0
				, 0
				);
		}

		protected override void DoSuccess()
		{
			var reponse = ResultData.response_parameter as Network.Api.Response.ShopPresentListResponse;
			Setup(reponse);
		}

		public void Setup(Network.Api.Response.ShopPresentListResponse obj)
		{
			if (obj != null)
			{
				// A null response leaves the stored list unchanged.
				Data.UserData.Instance.Present.dataList = obj.present;
			}
		}

		protected override void DoFailed()
		{
		}
	}
}
