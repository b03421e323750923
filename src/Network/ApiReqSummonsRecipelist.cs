/*
 * Fetches the user's summons recipes and rebuilds the SummonRecipe store, storing one Recipe per
 * entry keyed by its recipe id. The emulation path parses a bundled JSON resource and feeds it to
 * the same success handling.
 */
using Network.Api;
using Network.Api.DataModel;
using Network.Api.Response;
using Buff;

namespace Network
{
	/// <summary>
	/// [API] 結界石レシピ情報取得
	/// </summary>
	public class ApiReqSummonsRecipelist : ApiReqBase
	{
		//-----------------------------------------------------------

		public ApiReqSummonsRecipelist() : base() {}

		//-----------------------------------------------------------

		protected override void DoRequest()
		{
			SingletonMonoBehaviour<ApiRequestManager>.Instance.RequestSummonsRecipe(
					SummonsRecipeProtocol.list,
					BaseResultCall
			);
		}

		protected override void DoSuccess()
		{
			var responseData = ResultData.response_parameter as SummonsRecipeListResponse;
			var buff = SingletonBase<Data.UserData>.Instance.SummonRecipe;
			// The store is cleared first, so a reply of another type leaves it empty.
			buff.Clear();
			if(responseData!=null)
			{
				foreach (var info in responseData.summons_recipe)
				{
					// Each server entry is copied field by field into a store Recipe: the recipe
					// id as ID, quantity as Num and effective_limit as Date.
					var n = new SummonRecipeBuff.Recipe();
					n.ID   = info.summons_recipe_id;
					n.Num  = info.quantity;
					n.Date = info.effective_limit;
					buff.SetData(n.ID,n);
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
			UnityEngine.TextAsset textAsset = UnityEngine.Resources.Load( "TestData/api/summons_recipelist" ) as UnityEngine.TextAsset;
			if ( textAsset == null ) { UnityEngine.Debug.LogError( "not file TestData/api/summons_recipelist" ); }

			// マスターを用意
			LitJson.JsonReader reader = new LitJson.JsonReader( textAsset.text ) ;

			SummonsRecipeListResponse listResponse = new SummonsRecipeListResponse() ;
			listResponse.result_code = ApiResultCode.Ok ;
			// The response is attached before parsing, so DoSuccess receives it whether or not
			// summons_recipe appears in the file.
			ResultData.response_parameter = listResponse;
			while ( reader.Read() )
			{
				if ( reader.Token != LitJson.JsonToken.PropertyName) continue;
				if ( "summons_recipe" == (string)reader.Value )
				{
					listResponse.summons_recipe = LitJson.JsonMapper.ToObject<SummonsRecipe[]>( reader );
				}
			}
			DoSuccess();
		}
	}
}
