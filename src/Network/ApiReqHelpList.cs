/*
 * Fetches the help entries through the help channel and exposes them as HelpList. DoSuccess stores
 * the response's help list only when the response has the expected type. The emulation path maps
 * the array under the help key of the bundled test JSON into an Ok response before calling
 * DoSuccess.
 */
using UnityEngine;
using System.Collections.Generic;
using LitJson;
using Network.Api;
using Network.Api.DataModel;

namespace Network
{
	/// <summary>
	/// ヘルプ一覧を取得する
	/// </summary>
	public class ApiReqHelpList : ApiReqBase
	{
		public ApiReqHelpList()
		{
			HelpList = null;
		}
        /// <summary>
        /// ヘルプリスト
        /// </summary>
        public List<Helps> HelpList { get; private set; } 

		protected override void DoRequest ()
		{
			ApiRequestManager.Instance.RequestHelp(HelpProtocol.list, BaseResultCall, 0);
		}

		protected override void DoSuccess ()
		{
			var res = ResultData.response_parameter as Api.Response.HelpListResponse;
			
			// Reset before the type check, so a response of another type yields null rather than
			// the previous list.
			HelpList = null;
			
			if(res !=null)
			{
				HelpList	= res.help;
			}
		}

		protected override void DoFailed () {}
		
		protected override void DoSuccessEmulation ()
		{
			var request = Resources.Load("TestData/api/help/list") as TextAsset;
			if (request == null) {
				Debug.LogError("not file TestData/api/help/list");
			}
			var reader = new JsonReader(request.text);
			var data = new Api.Response.HelpListResponse();
			data.result_code = ApiResultCode.Ok;
			ResultData.response_parameter = data;
			
			while(reader.Read()){
				if(reader.Token != JsonToken.PropertyName){
					continue;
				}
				if("help" == (string)reader.Value){
					// The reader is positioned just after the help property name, so the mapper
					// consumes the whole array value.
					data.help = JsonMapper.ToObject<List<Helps>>(reader);
				}
			}
			
			DoSuccess();
		}
	}
}
