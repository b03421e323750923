/*
 * Sends a quest skip for one territory and applies the returned user data through
 * SetupUserInfoObject. The territory id travels in the StageId slot of a fresh GameData. Emulation
 * maps the "user" object from a bundled asset.
 */
using UnityEngine;

namespace Network
{
	public class ApiReqQuestSkip : ApiReqBase
	{
		public int TerritoryId { get; set; }

		public ApiReqQuestSkip() : base()
		{
			// 0 is sent if the caller does not set TerritoryId first.
			this.TerritoryId = 0;
		}

		protected override void DoRequest()
		{
			GameData gameData = new GameData();
			// TerritoryId is sent as StageId. StageGrade is left at whatever value a new GameData
			// starts with.
			gameData.RunGameLoad.StageId = this.TerritoryId;
			Network.Api.ApiRequestManager.Instance.RequestQuest(Network.Api.QuestProtocol.skip, BaseResultCall, gameData);
		}

		protected override void DoSuccess()
		{
			SetupUserInfoObject(ResultData.response_parameter as Network.Api.Response.UserGetResponse);
		}

		protected override void DoFailed()
		{
		}

		protected override void DoSuccessEmulation()
		{
			var txtAsset = Resources.Load("TestData/api/questskip") as TextAsset;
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
					// Mapping consumes the "user" value from the reader, so the loop continues
					// with the next property.
					response.user = LitJson.JsonMapper.ToObject<Network.Api.DataModel.User>(jsonReader);
				}
			}
			this.DoSuccess();
		}
	}
}
