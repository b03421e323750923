/*
 * Fetches every owned main character and replaces the singleton's NyankoList with the result. The
 * singleton then re-derives the selected index from the new list. Each entry is checked
 * afterwards, and any entry without BaseData is logged with its ID. The emulation path creates the
 * Ok response only when the test JSON contains a main_character key, maps that array into it and
 * then calls DoSuccess.
 */
using UnityEngine;
using System.Collections.Generic;
using LitJson;
using Network.Api;
using Network.Api.DataModel;

namespace Network
{
	/// <summary>
	/// 本能寺キャラ一覧を取得する
	/// </summary>
	public class ApiReqMainCharacterList : ApiReqBase
	{
		public ApiReqMainCharacterList(){}

		protected override void DoRequest ()
		{
			ApiRequestManager.Instance.RequestMainCharacter(MainCharacterProtocol.list, BaseResultCall, 0, 0, 0);
		}

        // 本能寺キャラ取得 後処理
		protected override void DoSuccess ()
		{
			var res = ResultData.response_parameter as Api.Response.MainCharacterListResponse;
			SingletonBase<Data.UserData>.Instance.NyankoList = res.main_character;
            // Called after the assignment so it works on the new list.
            SingletonBase<Data.UserData>.Instance.ReflectSelectedNyankoIndexFromList();
			for( int i = 0; i < res.main_character.Count; i++ )
			{
				// Missing BaseData is only logged; the entry stays in NyankoList.
				if( res.main_character[i].BaseData == null )
				{
					Debug.LogError("NotBaseData ID:"+res.main_character[i].ID);
				}
			}
		}

		protected override void DoFailed () {}
		
		protected override void DoSuccessEmulation ()
		{
			var request = Resources.Load("TestData/api/main_characterlist") as TextAsset;
			if (request == null) {
				Debug.LogError("not file TestData/api/main_characterlist");
			}
			var reader = new JsonReader(request.text);

			while(reader.Read()){
				if(reader.Token != JsonToken.PropertyName){
					continue;
				}
				if("main_character" == (string)reader.Value){
                    // The response is created inside this branch, so ResultData is only replaced
                    // when the key is present.
                    var data            = new Network.Api.Response.MainCharacterListResponse();
                    data.result_code    = ApiResultCode.Ok;
                    ResultData.response_parameter = data;

					data.main_character   = JsonMapper.ToObject<List<MainCharacter>>(reader);
				}
			}
			
			DoSuccess();
		}
	}
}
