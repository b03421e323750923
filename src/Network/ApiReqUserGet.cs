/*
 * Fetches the user's information, passes the reply to SetupUserInfoObject and stores its ranking
 * result in the user data. The emulation parses the user object from a bundled JSON resource.
 */
using Network.Api;
using Network.Api.DataModel;
using Network.Api.Response;
using Data;

namespace Network
{
	/// <summary>
	/// [API] ユーザー情報取得
	/// </summary>
	public class ApiReqUserGet : ApiReqBase
	{
		//-----------------------------------------------------------

		public ApiReqUserGet() : base() {}

		//-----------------------------------------------------------

		protected override void DoRequest()
		{
			SingletonMonoBehaviour<ApiRequestManager>.Instance.RequestUser(
			    UserProtocol.get,
			     BaseResultCall,
			     null,	// user_name
			     null,	// parent_code
			     0		// option
			);
		}

		protected override void DoSuccess()
		{
			UserGetResponse  getResponse = this.ResultData.response_parameter as UserGetResponse ;

			SetupUserInfoObject(getResponse);
			
			// This runs after SetupUserInfoObject and reads ranking_result from the same response
			// object.
			SingletonBase<Data.UserData>.Instance.RankingResultData = getResponse.ranking_result;
		}

		protected override void DoFailed()
		{
		}

		protected override void DoSuccessEmulation()
		{
			UnityEngine.TextAsset textAsset = UnityEngine.Resources.Load( "TestData/api/userget" ) as UnityEngine.TextAsset;
			
			// マスターを用意
			LitJson.JsonReader reader = new LitJson.JsonReader( textAsset.text ) ;
			while ( reader.Read() )
			{
				if ( reader.Token != LitJson.JsonToken.PropertyName) continue;
				if ( "user" == (string)reader.Value )
				{
					// The response is created only when a user property is found. The emulation
					// fills only user, so ranking_result is stored as the response type leaves it.
					UserGetResponse  usergetResponse = new UserGetResponse();
					usergetResponse.result_code = ApiResultCode.Ok ;
					ResultData.response_parameter = usergetResponse;
					usergetResponse.user = LitJson.JsonMapper.ToObject<User>( reader );
				}
			}
			DoSuccess() ;
		}
	}
}
