/*
 * Asks the server to place the character ToriId, replaces ToriList with the returned list and
 * stores the index of the first entry marked Shutujin as the selected index. The emulation does no
 * parsing: it copies the local list, moves position 1 to ToriId and passes the result to
 * DoSuccess.
 */
using System.Collections.Generic;

using Network.Api;
using Network.Api.DataModel;
using Network.Api.Response;
using Data;

namespace Network
{
	/// <summary>
	/// [API] お供のセットアップポジション 
	/// </summary>
	public class ApiReqSupportCharacterSetPosition : ApiReqBase
	{
		//-----------------------------------------------------------

		public int ToriId { get; set; }

		//-----------------------------------------------------------
		
		public ApiReqSupportCharacterSetPosition() : base()
		{}

		//-----------------------------------------------------------

		protected override void DoRequest()
		{
			SingletonMonoBehaviour<ApiRequestManager>.Instance.RequestSupportCharacter(
					SupportCharacterProtocol.set_position,
					BaseResultCall,
					ToriId
			);
		}

		protected override void DoSuccess()
		{
			var responseData = ResultData.response_parameter as SupportCharacterListResponse;
			
			//鳥リストを再設定
			SingletonBase<Data.UserData>.Instance.ToriList = responseData.support_character;
			
			//新しく設置されている鳥を探してインデックスを再設定
			for(int i = 0; i < responseData.support_character.Count; ++i)
			{
				var tori = responseData.support_character[i];
				// Only the first Shutujin entry is used; if none is found, SelectedToriIndex keeps
				// its previous value.
				if(tori.SetUp == SetUpType.Shutujin)
				{
					// お供の設置情報を保存します
					SingletonBase<Data.UserData>.Instance.SelectedToriIndex = i;
					break;
				}
			}
		}

		protected override void DoFailed()
		{
			// 失敗し何もしない
		}

		protected override void DoSuccessEmulation()
		{
			UnityEngine.TextAsset textAsset = UnityEngine.Resources.Load( "TestData/api/support_characterset_position" ) as UnityEngine.TextAsset;
			if ( textAsset == null )
			{ UnityEngine.Debug.LogError( "not file TestData/api/support_characterset_position" ); }

			SupportCharacterListResponse listResponse = new SupportCharacterListResponse() ;
			listResponse.result_code = ApiResultCode.Ok ;
			ResultData.response_parameter = listResponse;

			listResponse.support_character = new List<SupportCharacter>();

			// Example: A at position 1 and B at position 0, with ToriId set to B, become A at 0
			// and B at 1; all other entries keep their position.
			foreach ( SupportCharacter tori in SingletonBase<Data.UserData>.Instance.ToriList )
			{
				//パースではない
				SupportCharacter newTori = new SupportCharacter();
				// A new object is filled for each entry, so the position changes below are made on
				// it rather than on the entry in the current list.
				DataUtil.CopyTo( newTori, tori );

				// 設定しようとしている鳥
				if ( newTori.support_character_id == ToriId )
				{
					newTori.position = 1;
				}
				// もともと設置されていた鳥
				else if ( newTori.position == 1 )
				{
					newTori.position = 0;
				}

				listResponse.support_character.Add( newTori );
			}
			DoSuccess() ;
		}
	}
}
