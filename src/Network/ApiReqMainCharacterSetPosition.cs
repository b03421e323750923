/*
 * Sends a position change for two main characters: KickoffNyankoId and BatonNyankoID go to the
 * server as the first two numeric arguments. The full character list in the response replaces
 * NyankoList. DoSuccess then sets SelectedNyankoIndex to the first character whose SetUp is
 * Shutujin, and if there is none the previous index stays. The emulation builds the list from
 * copies of the current NyankoList, moving position 1 onto the KickoffNyankoId entry and clearing
 * it from every other entry.
 */
using UnityEngine;
using System.Collections.Generic;
using Network.Api;
using Network.Api.DataModel;

namespace Network
{
	/// <summary>
	/// 本能寺キャラのポジションを変更する
	/// </summary>
	public class ApiReqMainCharacterSetPosition : ApiReqBase
	{
		public ApiReqMainCharacterSetPosition(){}
		/// <summary>
		/// 出陣にOffにしたキャラのID
		/// </summary>
		public int KickoffNyankoId { get; set; }
		/// <summary>
		/// 出陣にOnにしたキャラのID
		/// </summary>
		public int BatonNyankoID { get; set; }

		protected override void DoRequest ()
		{
			ApiRequestManager.Instance.RequestMainCharacter(MainCharacterProtocol.set_position, BaseResultCall, KickoffNyankoId, BatonNyankoID, 0);
		}

		protected override void DoSuccess ()
		{
			var res = ResultData.response_parameter as Api.Response.MainCharacterListResponse;
			SingletonBase<Data.UserData>.Instance.NyankoList = res.main_character;

			for(int i = 0;i < res.main_character.Count;i++){
				if (res.main_character[i].SetUp == Data.SetUpType.Shutujin) {
					// The index refers to the new list order, so it must be set after NyankoList
					// is replaced.
					SingletonBase<Data.UserData>.Instance.SelectedNyankoIndex = i;
					break;
				}
			}

		}

		protected override void DoFailed () {}
		
		protected override void DoSuccessEmulation ()
		{
			var request = Resources.Load("TestData/api/main_characterset_position") as TextAsset;
			if (request == null) {
				Debug.LogError("not file TestData/api/main_characterset_position");
			}
			var data = new Network.Api.Response.MainCharacterListResponse();
			data.result_code = ApiResultCode.Ok;
			ResultData.response_parameter = data;
			
			data.main_character = new List<Network.Api.DataModel.MainCharacter>();
			
			foreach(var nyanko in SingletonBase<Data.UserData>.Instance.NyankoList)
			{
				var newNyankoData = new Network.Api.DataModel.MainCharacter();
				// Each entry is copied into a new object, so editing positions here does not
				// change the current NyankoList before DoSuccess replaces it.
				DataUtil.CopyTo(newNyankoData,nyanko);
				if(newNyankoData.main_character_id == KickoffNyankoId)
				{
					newNyankoData.position = 1;
				}
				else
				{
					if(newNyankoData.position == 1)
					{
						newNyankoData.position = 0;
					}
				}
				
				data.main_character.Add(newNyankoData);
			}
			
			DoSuccess();
		}
	}
}
