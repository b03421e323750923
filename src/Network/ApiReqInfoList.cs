/*
 * Fetches the notice list through the info channel and exposes it as InfoList. DoSuccess keeps the
 * response's information list only when the response has the expected type. The emulation path
 * maps the array under the information key of the bundled test JSON into an Ok response before
 * calling DoSuccess.
 */
using UnityEngine;
using System.Collections.Generic;
using LitJson;
using Network.Api;
using Network.Api.DataModel;

namespace Network
{
	/// <summary>
	/// お知らせ一覧を取得する
	/// </summary>
	public class ApiReqInfoList : ApiReqBase
	{
		public ApiReqInfoList()
		{
			InfoList = null;
		}
        /// <summary>
        /// お知らせリスト
        /// </summary>
        public List<Informations> InfoList { get; private set; }

		protected override void DoRequest ()
		{
			ApiRequestManager.Instance.RequestInfo(InfoProtocol.list, BaseResultCall, 0);
		}

		protected override void DoSuccess ()
		{
			var res = ResultData.response_parameter as Api.Response.InfoListResponse;
			
			// Cleared first, so a response of another type leaves InfoList null instead of holding
			// an earlier result.
			InfoList = null;
			
			if(res !=null)
			{
				InfoList	= res.information;
			}
		}

		protected override void DoFailed () {}
		
		protected override void DoSuccessEmulation ()
		{
			var request = Resources.Load("TestData/api/info/list") as TextAsset;
			if (request == null) {
				Debug.LogError("not file TestData/api/info/list");
			}
			var reader = new JsonReader(request.text);
			var data = new Api.Response.InfoListResponse();
			data.result_code = ApiResultCode.Ok;
			ResultData.response_parameter = data;
			
			while(reader.Read()){
				if(reader.Token != JsonToken.PropertyName){
					continue;
				}
				if("information" == (string)reader.Value){
					// Only the information key is mapped; all other tokens are skipped by the
					// loop.
					data.information = JsonMapper.ToObject<List<Informations>>(reader);
				}
			}
			
			DoSuccess();
		}
	}
}
