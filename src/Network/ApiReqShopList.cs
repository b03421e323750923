/*
 * Loads the shop's purchasable items into ShopItemList for the caller to read after the request.
 * Nothing is written to shared user data, so the list lives only on this request object. Emulation
 * maps "purchase_item" from a bundled asset and reuses the success handler.
 */
using System.Collections.Generic;
using Network.Api.DataModel;
using UnityEngine;

namespace Network
{
    public class ApiReqShopList : ApiReqBase
    {
        public ApiReqShopList()
        {
            // The list is null until a successful response arrives. Readers must handle null
            // before the request completes or after a failure.
            ShopItemList = null;
        }

        public List<PurchaseItem> ShopItemList { get; private set; }

        protected override void DoRequest()
        {
            // 0 and null fill the item-id slot and the extra argument that ApiReqShopExchange
            // uses; a list request sends neither.
            Network.Api.ApiRequestManager.Instance.RequestShop(Network.Api.ShopProtocol.list, BaseResultCall
                                                              ,0, null
                                                              );
        }

        protected override void DoSuccess()
        {
            var reponse = ResultData.response_parameter as Network.Api.Response.ShopListResponse;
			if (reponse != null)
			{
				// A null response keeps the earlier value, which is null on a fresh instance.
				ShopItemList = reponse.purchase_item;
			}
        }

        protected override void DoFailed()
        {
        }

        protected override void DoSuccessEmulation()
        {
            string path = "TestData/api/shop/list";
            TextAsset txtAsset = Resources.Load(path) as TextAsset;
            if (txtAsset == null)
            {
                Debug.LogError("not file " + path);
            }
            LitJson.JsonReader jsonReader = new LitJson.JsonReader(txtAsset.text);
            Network.Api.Response.ShopListResponse response = new Network.Api.Response.ShopListResponse();
            response.result_code = Network.Api.ApiResultCode.Ok;
            this.ResultData.response_parameter = response;

            while (jsonReader.Read())
            {
                //PropertyNameでない場合はスルー
                if (jsonReader.Token != LitJson.JsonToken.PropertyName) continue;
                // Only purchase_item is mapped. If the asset lacks it, ShopItemList is still null
                // after DoSuccess.
                if (((string)jsonReader.Value) == "purchase_item") response.purchase_item = LitJson.JsonMapper.ToObject<List<PurchaseItem>>(jsonReader);
            }

            this.DoSuccess();
        }
    }
}
