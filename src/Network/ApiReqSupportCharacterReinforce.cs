/*
 * Sends a reinforce request for one support character, which can fail, and mirrors the result
 * locally. The character with ToriId is removed, the returned character is appended, the success
 * flag is recorded and the selected index is recomputed. The emulation reads both
 * support_character and success from a bundled JSON resource.
 */
using System.Collections.Generic;
using Ik;
using Network.Api;
using Network.Api.DataModel;
using Network.Api.Response;
using Data;

namespace Network
{
	/// <summary>
	/// [API] 結界鳥の強化（失敗あり）
	/// </summary>
	public class ApiReqSupportCharacterReinforce : ApiReqBase
	{
		//-----------------------------------------------------------

		public int ToriId { get; set; }

		/// <summary>
		/// Stays false until a reply is handled, so read it only after DoSuccess has run.
		/// </summary>
		public bool IsRefinforceSuccess { get; private set; }
		
		//-----------------------------------------------------------

		public ApiReqSupportCharacterReinforce() : base()
		{
			IsRefinforceSuccess = false;
		}

		//-----------------------------------------------------------

		protected override void DoRequest()
		{
			SingletonMonoBehaviour<ApiRequestManager>.Instance.RequestSupportCharacter(
					SupportCharacterProtocol.reinforce,
					BaseResultCall,
					ToriId
			);
		}

		protected override void DoSuccess()
		{
			var responseData = ResultData.response_parameter as SupportCharacterReinforceResponse;
			//強化に使ったもの削除
			SupportCharacter targetTori = null;
			// Only the first entry with a matching id is taken.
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
				SingletonBase<Data.UserData>.Instance.ToriList.Remove(targetTori);
			}

			//成功していたら追加
			if(responseData.support_character!=null)
			{
				// The returned character goes to the end of the list, which shifts indexes, so the
				// selection has to be reflected again afterwards.
				SingletonBase<Data.UserData>.Instance.ToriList.Add(responseData.support_character);
			}

			//強化の成功結果
			IsRefinforceSuccess = responseData.success;
			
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
			if ( textAsset == null )
			{ UnityEngine.Debug.LogError( "not file TestData/api/support_characterreinforce" ); }

			// マスターを用意
			LitJson.JsonReader reader = new LitJson.JsonReader( textAsset.text ) ;

			SupportCharacterReinforceResponse eventResponse = new SupportCharacterReinforceResponse();
			eventResponse.result_code = ApiResultCode.Ok ;
			// The response is attached before parsing, so DoSuccess receives it even when one of
			// the properties is missing.
			ResultData.response_parameter = eventResponse;

			while ( reader.Read() )
			{
				if ( reader.Token != LitJson.JsonToken.PropertyName) continue;
				// A value is mapped only when its property name matches: support_character becomes
				// one object and success becomes a bool.
				if ( "support_character" == (string)reader.Value )
				{
					eventResponse.support_character = LitJson.JsonMapper.ToObject<SupportCharacter>( reader );
				}
				if ( "success" == (string)reader.Value )
				{
					eventResponse.success = LitJson.JsonMapper.ToObject<bool>( reader );
				}
			}
			DoSuccess() ;
		}
	}
}
