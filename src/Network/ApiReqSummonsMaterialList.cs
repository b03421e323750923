/*
 * Fetches the user's summons material counts and rebuilds the SummonMaterial store from them. The
 * emulation path instead reads a bundled JSON resource and then runs the same success handling.
 */
using Network.Api;
using Network.Api.DataModel;
using Network.Api.Response;

namespace Network
{
	/// <summary>
	/// [API] 結界石素材情報取得
	/// </summary>
	public class ApiReqSummonsMaterialList : ApiReqBase
	{
		//-----------------------------------------------------------

		public ApiReqSummonsMaterialList() : base() {}

		//-----------------------------------------------------------

		protected override void DoRequest()
		{
			SingletonMonoBehaviour<ApiRequestManager>.Instance.RequestSummonsMaterial(
					SummonsMaterialProtocol.list,
					BaseResultCall
			);
		}

		protected override void DoSuccess()
		{
			var responseData = ResultData.response_parameter as SummonsMaterialListResponse;
			var buff = SingletonBase<Data.UserData>.Instance.SummonMaterial;
			// The store is cleared before the null check, so a reply of another type leaves it
			// empty rather than holding old counts.
			buff.Clear();
			if(responseData!=null)
			{
				foreach (var info in responseData.summons_material)
				{
					// Only ids 12 to 17 are stored. Any other id is logged as an error and
					// skipped, so a new material id needs its own case here.
					switch(info.summons_material_id)
					{
					case 12:
					case 13:
					case 14:
					case 15:
					case 16:
					case 17:
						buff.SetNum(info.summons_material_id,info.quantity);
						break;
					default:
						UnityEngine.Debug.LogError(string.Format("Unknown SummonMaterial ID :{0}",info.summons_material_id));
						break;
					}
				}
			}
		}

		protected override void DoFailed()
		{
			// 失敗し何もしない
		}
		// emulation of web api response
		protected override void DoSuccessEmulation()
		{
			UnityEngine.TextAsset textAsset = UnityEngine.Resources.Load( "TestData/api/summons_materiallist" ) as UnityEngine.TextAsset;
			if ( textAsset == null ) { UnityEngine.Debug.LogError( "not file TestData/api/summons_materiallist" ); }

			// マスターを用意
			LitJson.JsonReader reader = new LitJson.JsonReader( textAsset.text ) ;

			SummonsMaterialListResponse listResponse = new SummonsMaterialListResponse() ;
			listResponse.result_code = ApiResultCode.Ok ;
			// The response is attached before parsing, so DoSuccess receives this object even when
			// the file lacks the summons_material property.
			ResultData.response_parameter = listResponse;
			while ( reader.Read() )
			{
				// Only property names are examined; when summons_material is found, the reader is
				// handed to the mapper to read the array that follows.
				if ( reader.Token != LitJson.JsonToken.PropertyName) continue;
				if ( "summons_material" == (string)reader.Value )
				{
					listResponse.summons_material = LitJson.JsonMapper.ToObject<SummonsMaterial[]>( reader );
				}
			}
			DoSuccess();
		}
	}
}
