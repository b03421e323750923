/*
 * Holds the item id and payment value for a shop purchase. Its request step issues no call, and
 * DoSuccess reads nothing from the response. Emulation builds an Ok ShopPurchaseResponse from the
 * asset's "purchase_item" and "user" properties, then calls DoSuccess.
 */
using UnityEngine;

namespace Network
{
	public class ApiReqShopPurchase : ApiReqBase
	{
		public ApiReqShopPurchase()
		{
		}
		// Apiで保持する値 =========>
		public int PurchaseItemId { get; set; }
		/// <summary>
		/// This value is kept on the object; nothing in this class sends it.
		/// </summary>
		public int PaymentDd { get; set; }
		// <================= Apiで保持する値

		protected override void DoRequest()
		{
		}

		protected override void DoSuccess()
		{
			var reponse = ResultData.response_parameter as Network.Api.Response.ShopPurchaseResponse;
			if(reponse != null)
			{
			}
		}

		protected override void DoFailed()
		{
		}

		protected override void DoSuccessEmulation()
		{
			var txtAsset = Resources.Load("TestData/shop/purchase") as TextAsset;
			if (txtAsset == null)
			{
				Debug.LogError("not file TestData/api/shop/purchase");
			}
			var jsonReader = new LitJson.JsonReader(txtAsset.text);
			var response = new Network.Api.Response.ShopPurchaseResponse();
			response.result_code = Network.Api.ApiResultCode.Ok;
			// The response is stored before mapping, so the properties filled below are visible
			// through ResultData.
			this.ResultData.response_parameter = response;

			while (jsonReader.Read())
			{
				//PropertyNameでない場合はスルー
				if (jsonReader.Token != LitJson.JsonToken.PropertyName) continue;
				if (((string)jsonReader.Value) == "purchase_item") response.purchase_item = LitJson.JsonMapper.ToObject<Network.Api.DataModel.PurchaseItem>(jsonReader);
				if (((string)jsonReader.Value) == "user") response.user = LitJson.JsonMapper.ToObject<Network.Api.DataModel.User>(jsonReader);

			}

			this.DoSuccess();
		}
	}
}
