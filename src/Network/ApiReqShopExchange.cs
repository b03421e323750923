/*
 * Exchanges one purchase item by id and applies the returned user and server time through
 * SetupUserInfoObject. Emulation maps "purchase_item" and "user" from a bundled asset. It never
 * reads server_time, so that value keeps its default on the emulated path.
 */
using Network.Api.DataModel;
using UnityEngine;

namespace Network
{
	public class ApiReqShopExchange : ApiReqBase
	{
		public ApiReqShopExchange()
		{
		}
		// Apiで保持する値 =========>
		public int PurchaseItemId { get; set; }
		// <================= Apiで保持する値

		protected override void DoRequest()
		{
			// Only the item id carries data; the trailing null matches the argument that
			// ApiReqShopList also leaves null.
			Network.Api.ApiRequestManager.Instance.RequestShop(Network.Api.ShopProtocol.exchange, BaseResultCall
				, this.PurchaseItemId,null			 
			);
		}

		protected override void DoSuccess()
		{
			var reponse = ResultData.response_parameter as Network.Api.Response.ShopExchangeResponse;
			if (reponse != null)
			{
				// This overload takes the user and the server time separately, unlike the quest
				// handlers that pass the whole response.
				SetupUserInfoObject(reponse.user, reponse.server_time);
			}
		}

		protected override void DoFailed()
		{
		}

		protected override void DoSuccessEmulation()
		{
			var txtAsset = Resources.Load("TestData/shop/exchange") as TextAsset;
			if (txtAsset == null)
			{
				Debug.LogError("not file TestData/api/shop/exchange");
			}
			var jsonReader = new LitJson.JsonReader(txtAsset.text);
			var response = new Network.Api.Response.ShopExchangeResponse();
			response.result_code = Network.Api.ApiResultCode.Ok;
			this.ResultData.response_parameter = response;

			while (jsonReader.Read())
			{
				//PropertyNameでない場合はスルー
				if (jsonReader.Token != LitJson.JsonToken.PropertyName) continue;
				// Both name checks run on each property token. A mapped value is consumed from the
				// reader, so the loop moves on to the next property afterwards.
				if (((string)jsonReader.Value) == "purchase_item") response.purchase_item = LitJson.JsonMapper.ToObject<Network.Api.DataModel.PurchaseItem>(jsonReader);
				if (((string)jsonReader.Value) == "user") response.user = LitJson.JsonMapper.ToObject<Network.Api.DataModel.User>(jsonReader);

			}

			this.DoSuccess();
		}
	}
}
