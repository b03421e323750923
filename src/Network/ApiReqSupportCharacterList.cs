/*
 * Fetches the full support character list, replaces the user's ToriList with it and then
 * recomputes which entry is selected. The emulation builds the response from a bundled JSON
 * resource.
 */
using System.Collections.Generic;

using Network.Api;
using Network.Api.DataModel;
using Network.Api.Response;

namespace Network
{
	/// <summary>
	/// [API] お供キャラクター一覧取得 
	/// </summary>
	public class ApiReqSupportCharacterList : ApiReqBase
	{
		//-----------------------------------------------------------

		public ApiReqSupportCharacterList() : base() {}

		//-----------------------------------------------------------

		protected override void DoRequest()
		{
			// The trailing 0 takes the slot where the other support character requests pass a
			// character id.
			SingletonMonoBehaviour<ApiRequestManager>.Instance.RequestSupportCharacter(
					SupportCharacterProtocol.list,
					BaseResultCall,0
			);
		}

		protected override void DoSuccess()
		{
			// The new list is assigned whole, and the selected index is then recomputed from it;
			// the two steps must stay in this order.
			var responseData = ResultData.response_parameter as SupportCharacterListResponse;

			//鳥リストを再設定
			SingletonBase<Data.UserData>.Instance.ToriList = responseData.support_character;
			
			//設置している鳥を探して再設定
			SingletonBase<Data.UserData>.Instance.ReflectSelectedToriIndexFromList();
		}

		protected override void DoFailed()
		{
			// 失敗し何もしない
		}

		protected override void DoSuccessEmulation()
		{
			UnityEngine.TextAsset textAsset = UnityEngine.Resources.Load( "TestData/api/support_characterlist" ) as UnityEngine.TextAsset;
			if ( textAsset == null )
			{ UnityEngine.Debug.LogError( "not file TestData/api/support_characterlist" ); }

			// マスターを用意
			LitJson.JsonReader reader = new LitJson.JsonReader( textAsset.text ) ;

			while ( reader.Read() )
			{
				if ( reader.Token != LitJson.JsonToken.PropertyName) continue;

				if ( "support_character" == (string)reader.Value )
				{
					// The response is created only when support_character is found, so a file
					// without that property leaves ResultData.response_parameter unchanged.
					SupportCharacterListResponse listResponse = new SupportCharacterListResponse() ;
					listResponse.result_code = ApiResultCode.Ok ;
					ResultData.response_parameter = listResponse;

					listResponse.support_character = LitJson.JsonMapper.ToObject<List<SupportCharacter>>( reader );
				}
			}
			DoSuccess() ;
		}
	}
}
