/*
 * Loads the list of helper friends and stores it on the shared user data. DoRequest passes null
 * because no game data is sent. Emulation builds the response from the "friend" array in a bundled
 * asset and then runs the same success path.
 */
using UnityEngine;

namespace Network
{
	public class ApiReqQuestListHelper : ApiReqBase
	{
		public ApiReqQuestListHelper() : base()
		{
		}

		protected override void DoRequest()
		{
			Network.Api.ApiRequestManager.Instance.RequestQuest(Network.Api.QuestProtocol.list_helper, BaseResultCall, null);
		}

		protected override void DoSuccess()
		{
			var reponse = ResultData.response_parameter as Network.Api.Response.QuestListHelperResponse;
			if (reponse != null)
			{
				// The stored helper list is replaced wholesale; a null response leaves it as it
				// was.
				Data.UserData.Instance.Helper.dataList = reponse.friend;
			}
		}

		protected override void DoFailed()
		{
		}

		protected override void DoSuccessEmulation()
		{
			var txtAsset = Resources.Load("TestData/api/questlist_helper") as TextAsset;
			var jsonReader = new LitJson.JsonReader(txtAsset.text);

			while (jsonReader.Read())
			{
				//PropertyNameでない場合はスルー
				if (jsonReader.Token != LitJson.JsonToken.PropertyName) continue;
				// The response object is created only if the asset contains "friend". Otherwise
				// ResultData keeps whatever it held, and the cast in DoSuccess decides what
				// happens.
				if (((string)jsonReader.Value) == "friend")
				{
					Network.Api.Response.QuestListHelperResponse result = new Network.Api.Response.QuestListHelperResponse();
					result.result_code = Network.Api.ApiResultCode.Ok;
					result.friend = LitJson.JsonMapper.ToObject<System.Collections.Generic.List<Network.Api.DataModel.HelperFriend>>(jsonReader);
					this.ResultData.response_parameter = result;
				}
			}

			this.DoSuccess();
		}
	}
}
