/*
 * Fetches the user's mission list and stores it on the shared user data. In emulation, the same
 * response is built from a bundled JSON asset instead of a server reply. DoRequest hands
 * BaseResultCall to the request manager, and DoSuccess reads the typed response back out of
 * ResultData.
 */
using UnityEngine;

namespace Network
{
	public class ApiReqMissionList : ApiReqBase
	{
		public ApiReqMissionList() : base()
		{
		}

		protected override void DoRequest()
		{
			// The trailing 0 fills the id slot that ApiReqMissionSetChallenge uses for MissionId;
			// a list request sends no mission id.
			Network.Api.ApiRequestManager.Instance.RequestMission(Network.Api.MissionProtocol.list, BaseResultCall, 0);
		}

		protected override void DoSuccess()
		{
			var result = ResultData.response_parameter as Network.Api.Response.MissionListResponse;
			if (result != null)
			{
				// The whole stored list is replaced rather than merged, so missions missing from
				// the response are no longer in UserData.
				Data.UserData.Instance.Mission = result.mission;
			}
		}

		protected override void DoFailed()
		{
		}

		protected override void DoSuccessEmulation()
		{
			var txtAsset = Resources.Load("TestData/api/mission/list") as TextAsset;
			if (txtAsset == null)
			{
				Debug.LogError("not file TestData/api/mission/list");
			}
			var jsonReader = new LitJson.JsonReader(txtAsset.text);
			var response = new Network.Api.Response.MissionListResponse();
			response.result_code = Network.Api.ApiResultCode.Ok;
			this.ResultData.response_parameter = response;

			while (jsonReader.Read())
			{
				//PropertyNameでない場合はスルー
				if (jsonReader.Token != LitJson.JsonToken.PropertyName) continue;
				// Only a property named "mission" is mapped. ToObject consumes that value from the
				// reader, so the loop carries on after the array.
				if (((string)jsonReader.Value) == "mission") response.mission = LitJson.JsonMapper.ToObject<System.Collections.Generic.List<Network.Api.DataModel.Mission>>(jsonReader);
			}

			// DoSuccess is called directly so that emulated data reaches UserData by the same path
			// as a server reply.
			this.DoSuccess();
		}
	}
}
