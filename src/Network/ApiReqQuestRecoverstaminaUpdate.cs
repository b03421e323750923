/*
 * Requests a stamina recovery and applies the returned user object through SetupUserInfoObject.
 * Emulation reads the "user" object from a bundled asset into a UserGetResponse, so both paths
 * reach the same handler.
 */
using UnityEngine;

namespace Network
{
	public class ApiReqQuestRecoverstaminaUpdate : ApiReqBase
	{
		public ApiReqQuestRecoverstaminaUpdate() : base()
		{
		}

		protected override void DoRequest()
		{
			Network.Api.ApiRequestManager.Instance.RequestQuest(Network.Api.QuestProtocol.recoverstamina, BaseResultCall, null);
		}

		protected override void DoSuccess()
		{
			// The reply is expected as a UserGetResponse; the cast gives null for any other type.
			SetupUserInfoObject(ResultData.response_parameter as Network.Api.Response.UserGetResponse);
		}

		protected override void DoFailed()
		{
		}

		protected override void DoSuccessEmulation()
		{
			var txtAsset = Resources.Load("TestData/api/questrecoverstaminaupdate") as TextAsset;
			var jsonReader = new LitJson.JsonReader(txtAsset.text);

			while (jsonReader.Read())
			{
				//PropertyNameでない場合はスルー
				if (jsonReader.Token != LitJson.JsonToken.PropertyName) continue;
				if (((string)jsonReader.Value) == "user")
				{
					Network.Api.Response.UserGetResponse response = new Network.Api.Response.UserGetResponse();
					response.result_code = Network.Api.ApiResultCode.Ok;
					this.ResultData.response_parameter = response;
					// The response is stored in ResultData before its user is mapped. The mapped
					// user is still visible there because both refer to the same object.
					response.user = LitJson.JsonMapper.ToObject<Network.Api.DataModel.User>(jsonReader);
				}
			}
			this.DoSuccess();
		}
	}
}
