/*
 * Places main character NyankoId into territory TerritoryId, or with NyankoId 0 empties that
 * territory, and mirrors the change in local Territory data and character positions. DoSuccess
 * first finds the source slot. With both ids set, it is the territory already holding NyankoId.
 * With only TerritoryId set, it is that territory, and its occupant's id is remembered. If the
 * target holds a different character, that character is cloned into the source slot or, with no
 * source slot, gets position 0. The moved character then goes into the target with position 3, or
 * the cleared occupant gets position 0.
 */
using UnityEngine;
using LitJson;
using Network.Api;
using Network.Api.DataModel;

namespace Network
{
	/// <summary>
	/// 領地に本能寺キャラを配置する
	/// </summary>
	public class ApiReqMainCharacterSetTerritory : ApiReqBase
	{
		public ApiReqMainCharacterSetTerritory()
		{
		}

		public int NyankoId { get; set; }
		public int TerritoryId { get; set; }

		protected override void DoRequest ()
		{
			ApiRequestManager.Instance.RequestMainCharacter(MainCharacterProtocol.set_territory, BaseResultCall, NyankoId, 0, TerritoryId);
		}

        /// <summary>
        /// 領地に本能寺キャラを配置する後処理
        /// </summary>
		protected override void DoSuccess ()
		{
			var res = ResultData.response_parameter as Api.Response.MainCharacterReinforceResponse;
			
			// 移そうとしている本能寺キャラのデータ
			MainCharacter setNyanko = res.main_character;

			// 元あった領地 > 本能寺キャラ情報
			Territory preTerritory = null;

			// 移動先の領地 > 本能寺キャラ情報
			Territory setTerritory = null;

			// 移動先本能寺キャラID
			int setNyankoID = 0;

			// Territories without a character are skipped, so an empty territory is never chosen
			// as the source slot.
			foreach( var territory in SingletonBase<Data.UserData>.Instance.Territory.DataList )
			{
				if( territory.main_character == null )
				{
					continue;
				}
				else if( NyankoId != 0 && TerritoryId != 0 )
				{
					if( territory.main_character.main_character_id == NyankoId )
					{
						preTerritory    = territory;
						break;
					}
				}
				else if( NyankoId == 0 && TerritoryId != 0 && territory.territory_id == TerritoryId )
				{
					preTerritory    = territory;
					// 領地にいたキャラクターのId
					if (preTerritory.main_character != null) {
						setNyankoID = preTerritory.main_character.main_character_id;
					}
					break;
				}
			}

			// 移動先の領地を取得する
			if( NyankoId != 0 && TerritoryId != 0 )
			{
				// The target is only looked up when placing a character; when clearing,
				// setTerritory stays null and the swap branch below is skipped.
				setTerritory    = SingletonBase<Data.UserData>.Instance.Territory.GetData( TerritoryId );
			}

			// preのキャラクターに領地から元いたキャラクターを戻す
			if( ( setTerritory != null ) &&
			    ( setTerritory.main_character != null ) && 
			    ( setTerritory.main_character.main_character_id != NyankoId ) )
			{
				// 元の位置に設定されていた本能寺キャラを復元する
				if( preTerritory != null )
				{
					// Example: A sits in territory 1 and B in territory 2. Moving A to 2 puts a
					// clone of B into 1 here, and A is placed into 2 below.
					preTerritory.main_character = setTerritory.main_character.Clone();
				}
				else
				{
					MainCharacter setOutNyankoData = SingletonBase<Data.UserData>.Instance.GetMainCharacter(setTerritory.main_character.main_character_id);
					setOutNyankoData.position = 0;
				}
			}
			// 元の位置にキャラクターのデータを削除
			else if( preTerritory != null )
			{
				// Reached when the target was empty or already held NyankoId, or when clearing;
				// the source slot is emptied here.
				preTerritory.main_character = null;
			}

			if( NyankoId != 0 )
			{
				setTerritory.main_character = setNyanko.Clone();
				MainCharacter setData = SingletonBase<Data.UserData>.Instance.GetMainCharacter(setTerritory.main_character.main_character_id);
				// The position is written to the NyankoList entry looked up by id, not to the
				// clone now stored in the territory.
				setData.position = 3; 
			}
			else if( preTerritory != null )
			{
				// 領地から出ていったキャラクター
				MainCharacter setOutNyankoData = SingletonBase<Data.UserData>.Instance.GetMainCharacter( setNyankoID );
				setOutNyankoData.position = 0; 
				preTerritory.main_character = null;
			}
		}

		protected override void DoFailed () {}
		
		protected override void DoSuccessEmulation ()
		{
			string path = "TestData/api/main_character/set_territory";
			var request = Resources.Load(path) as TextAsset;
			if (request == null) {
				Debug.LogError("not file " + path);
			}
			var reader = new JsonReader(request.text);
			var data = new Network.Api.Response.MainCharacterReinforceResponse();
			data.result_code = ApiResultCode.Ok;

			while(reader.Read()){
				if(reader.Token != JsonToken.PropertyName){
					continue;
				}
				if( "main_character" == (string)reader.Value )
				{
					ResultData.response_parameter = data;

					data.main_character = JsonMapper.ToObject<MainCharacter>(reader);
					
					// The mapped value is replaced by the user data entry looked up by the id
					// padded to six digits, for example 42 becomes "000042".
					data.main_character = SingletonBase<Data.UserData>.Instance.GetMainCharacter(NyankoId.ToString("D6"));
					if(TerritoryId == 0)
					{
						data.main_character.position = 0;
					}
					else
					{
						data.main_character.position = 3;
					}
				}
			}
			
			DoSuccess();
		}
	}
}
