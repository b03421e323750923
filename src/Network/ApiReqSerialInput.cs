/*
 * Submits a serial code. The success handler reads nothing from the response, so completing the
 * call is its only effect here. Emulation loads a bundled asset and maps only its "campaign_id"
 * into an Ok response.
 */
using UnityEngine;

namespace Network
{
	public class ApiReqSerialInput : ApiReqBase
	{
		public ApiReqSerialInput()
		{
		}
		// Apiで保持する値 =========>
		public string SerialCode { get; set; }
		// <================= Apiで保持する値

		protected override void DoRequest()
		{
			// SerialCode is passed as is and stays null if the caller never sets it.
			Network.Api.ApiRequestManager.Instance.RequestSerial(Network.Api.SerialProtocol.input
				, BaseResultCall, SerialCode);
		}

		protected override void DoSuccess()
		{
			var reponse = ResultData.response_parameter as Network.Api.Response.SerialInputListResponse;
			if(reponse != null)
			{
			}
		}

		protected override void DoFailed()
		{
		}

		protected override void DoSuccessEmulation()
		{
			var txtAsset = Resources.Load("TestData/api/serial/input") as TextAsset;
			if (txtAsset == null)
			{
				Debug.LogError("not file TestData/api/serial/input");
			}
			var jsonReader = new LitJson.JsonReader(txtAsset.text);
			var response = new Network.Api.Response.SerialInputListResponse();
			response.result_code = Network.Api.ApiResultCode.Ok;
			this.ResultData.response_parameter = response;

			while (jsonReader.Read())
			{
				//PropertyNameでない場合はスルー
				if (jsonReader.Token != LitJson.JsonToken.PropertyName)
					continue;
				// campaign_id is the only property copied; every other property in the asset is
				// skipped.
				if (((string)jsonReader.Value) == "campaign_id")
					response.campaign_id = LitJson.JsonMapper.ToObject<int>(jsonReader);
			}

			this.DoSuccess();
		}
	}
}
