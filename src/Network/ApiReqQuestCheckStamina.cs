/*
 * Asks the server whether a stage and grade can be played with the current stamina, and exposes
 * the answer as IsEnable. The two ids travel to the request manager inside a fresh GameData,
 * through its RunGameLoad.
 */
using UnityEngine;

namespace Network {
	public class ApiReqQuestCheckStamina : ApiReqBase
	{
		public int StageId { get; set; }
		public int GradeId { get; set; }
		public bool IsEnable { get; set; }

		public ApiReqQuestCheckStamina()
		{
			this.StageId = 0;
			this.GradeId = 0;
		}

		protected override void DoRequest()
		{
			// A new GameData is built for each call, so the request carries only these two values.
			GameData gameData = new GameData();
			gameData.RunGameLoad.StageId = this.StageId;
			gameData.RunGameLoad.StageGrade = this.GradeId;
			Network.Api.ApiRequestManager.Instance.RequestQuest(Network.Api.QuestProtocol.check_stamina, BaseResultCall, gameData);
		}

		protected override void DoSuccess()
		{
			var res = ResultData.response_parameter as Network.Api.Response.QuestCheckStaminaResponse;
			// IsEnable is written only here, so it reads false until a successful reply arrives.
			this.IsEnable = res.result;
		}

		protected override void DoFailed()
		{
		}

		protected override void DoSuccessEmulation()
		{
			var txtAsset = Resources.Load("TestData/api/questcheck_stamina") as TextAsset;
			var jsonReader = new LitJson.JsonReader(txtAsset.text);

			while (jsonReader.Read())
			{
				//PropertyNameでない場合はスルー
				if (jsonReader.Token != LitJson.JsonToken.PropertyName) continue;
				// When a "result" property is seen, the whole asset text is mapped to the response
				// type. The asset must therefore be shaped like the full response object.
				if (((string)jsonReader.Value) == "result")
				{
					var result = new Network.Api.Response.QuestCheckStaminaResponse();
					result.result_code = Network.Api.ApiResultCode.Ok;
					this.ResultData.response_parameter = LitJson.JsonMapper.ToObject<Network.Api.Response.QuestCheckStaminaResponse>(txtAsset.text);
				}
			}

			this.DoSuccess();
		}
	}
}
