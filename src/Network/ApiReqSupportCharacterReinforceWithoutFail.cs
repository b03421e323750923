/*
 * Sends the variant of the reinforce request that cannot fail for the character ToriId. It updates
 * ToriList the same way as the failable variant: it removes the used entry, appends the returned
 * one and reflects the selection again. No success flag is kept. Its emulation loads the same
 * resource file as the failable request and reads only support_character.
 */
using System.Collections.Generic;
using Ik;
using Network.Api;
using Network.Api.DataModel;
using Network.Api.Response;

namespace Network
{
	/// <summary>
	/// [API] 結界鳥の強化（失敗なし）
	/// </summary>
	public class ApiReqSupportCharacterReinforceWithoutFail : ApiReqBase
	{
		//-----------------------------------------------------------

		public int ToriId { get; set; }

		//-----------------------------------------------------------

		public ApiReqSupportCharacterReinforceWithoutFail() : base() {}

		//-----------------------------------------------------------

		protected override void DoRequest()
		{
			SingletonMonoBehaviour<ApiRequestManager>.Instance.RequestSupportCharacter(
					SupportCharacterProtocol.reinforce_without_fail,
					BaseResultCall,
					ToriId
			);
		}

		protected override void DoSuccess()
		{
			var responseData = ResultData.response_parameter as SupportCharacterReinforceWithoutFailResponse;
			//強化に使ったもの削除
			SupportCharacter targetTori = null;
			foreach(var tori in SingletonBase<Data.UserData>.Instance.ToriList)
			{
				if(tori.support_character_id == ToriId)
				{
					targetTori = tori;
					break;
				}
			}

			//強化に使ったものは削除
			if(targetTori!=null)
			{
				// Removal happens even when the reply carries no character, in which case the list
				// ends up one entry shorter.
				SingletonBase<Data.UserData>.Instance.ToriList.Remove(targetTori);
			}

			//成功していたら追加
			if(responseData.support_character!=null)
			{
				// The new entry is appended at the end; the selection is reflected again below
				// because the list order has changed.
				SingletonBase<Data.UserData>.Instance.ToriList.Add(responseData.support_character);
			}

			//設置している鳥を探して再設定
			SingletonBase<Data.UserData>.Instance.ReflectSelectedToriIndexFromList();
		}

		protected override void DoFailed()
		{
			// 失敗し何もしない
		}

		protected override void DoSuccessEmulation()
		{
			UnityEngine.TextAsset textAsset = UnityEngine.Resources.Load( "TestData/api/support_characterreinforce" ) as UnityEngine.TextAsset;
			if ( textAsset == null ) { UnityEngine.Debug.LogError( "not file TestData/api/support_characterreinforce" ); }

			// マスターを用意
			LitJson.JsonReader reader = new LitJson.JsonReader( textAsset.text ) ;

			SupportCharacterReinforceWithoutFailResponse eventResponse = new SupportCharacterReinforceWithoutFailResponse();
			eventResponse.result_code = ApiResultCode.Ok ;
			// The response is attached before parsing, so DoSuccess receives it even when
			// support_character is absent.
			ResultData.response_parameter = eventResponse;
			while ( reader.Read() )
			{
				if ( reader.Token != LitJson.JsonToken.PropertyName) continue;
				if ( "support_character" == (string)reader.Value )
				{
					eventResponse.support_character = LitJson.JsonMapper.ToObject<SupportCharacter>( reader );
				}
			}
			DoSuccess() ;
		}
	}
}
