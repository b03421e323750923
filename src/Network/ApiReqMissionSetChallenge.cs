/*
 * Sends a set-challenge request for one mission id. The success handler reads no response fields,
 * so completing the call is its only effect here. Emulation loads a JSON asset but maps none of
 * its properties, which gives an Ok response with default values.
 */
using UnityEngine;

namespace Network
{
	public class ApiReqMissionSetChallenge : ApiReqBase
	{
		public int MissionId;

		public ApiReqMissionSetChallenge() : base()
		{
			// 0 is the id sent if the caller never sets MissionId.
			this.MissionId = 0;
		}

		protected override void DoRequest()
		{
			// MissionId is read when the request runs, so it must be set before the request
			// starts.
			Network.Api.ApiRequestManager.Instance.RequestMission(Network.Api.MissionProtocol.set_challenge, BaseResultCall, this.MissionId);
		}

		protected override void DoSuccess()
		{
			var result = ResultData.response_parameter as Network.Api.Response.MissionSetChallengeResponse;
			if (result != null)
			{
			}
		}

		protected override void DoFailed()
		{
		}

		protected override void DoSuccessEmulation()
		{
			var txtAsset = Resources.Load("TestData/api/mission/set_challenge") as TextAsset;
			if (txtAsset == null)
			{
				Debug.LogError("not file TestData/api/mission/set_challenge");
			}
			var jsonReader = new LitJson.JsonReader(txtAsset.text);
			var response = new Network.Api.Response.MissionSetChallengeResponse();
			response.result_code = Network.Api.ApiResultCode.Ok;
			this.ResultData.response_parameter = response;

			// The loop only walks the tokens; no property is copied into the response.
			while (jsonReader.Read())
			{
				//PropertyNameでない場合はスルー
				if (jsonReader.Token != LitJson.JsonToken.PropertyName) continue;
			}

			this.DoSuccess();
		}
	}
}
