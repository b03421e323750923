/*
 * Unlocks the level cap of main character NyankoID and replaces that character's NyankoList entry
 * with the one the server returns. DoSuccess removes the first entry whose main_character_id
 * equals NyankoID and appends the returned character if there is one. It then re-derives the
 * selected index because the entry has moved to the end of the list. The emulation maps the
 * main_character object from the bundled test JSON into an Ok response and runs the same step.
 */
using UnityEngine;
using System.Collections.Generic;
using LitJson;
using Network.Api;
using Network.Api.DataModel;

namespace Network
{
	/// <summary>
	/// 本能寺キャラのレベルMAXを解放する
	/// </summary>
	public class ApiReqMainCharacterUnlockLevelCapacity : ApiReqBase
	{
		public ApiReqMainCharacterUnlockLevelCapacity()
		{
			NyankoID = 0;
		}

		public int NyankoID { get; set; }

		protected override void DoRequest ()
		{
			ApiRequestManager.Instance.RequestMainCharacter(MainCharacterProtocol.unlock_level_capacity, BaseResultCall, NyankoID, 0, 0);
		}

		protected override void DoSuccess ()
		{
			var res = ResultData.response_parameter as Api.Response.MainCharacterEvolutionResponse;
			
			MainCharacter preData = null;
			foreach(var item in SingletonBase<Data.UserData>.Instance.NyankoList)
			{
				if(item.main_character_id == NyankoID)
				{
					preData = item;
					break;
				}
			}
			
			if(preData !=null)
			{
				// If NyankoID is not in the list nothing is removed, yet a returned character is
				// still appended, so the list can grow by one.
				SingletonBase<Data.UserData>.Instance.NyankoList.Remove(preData);
			}
			
			if(res.main_character != null)
			{
				SingletonBase<Data.UserData>.Instance.NyankoList.Add(res.main_character);
			}
            SingletonBase<Data.UserData>.Instance.ReflectSelectedNyankoIndexFromList();
		}

		protected override void DoFailed () {}
		
		protected override void DoSuccessEmulation ()
		{
			var request = Resources.Load("TestData/api/main_characterunlock_level_capacity") as TextAsset;
			if (request == null) {
				Debug.LogError("not file TestData/api/main_characterunlock_level_capacity");
			}
			var reader = new JsonReader(request.text);
			
			while(reader.Read()){
				if(reader.Token != JsonToken.PropertyName){
					continue;
				}
				if("main_character" == (string)reader.Value){
					var data = new Network.Api.Response.MainCharacterEvolutionResponse();
					data.result_code = ApiResultCode.Ok;
					ResultData.response_parameter = data;
					
					data.main_character = JsonMapper.ToObject<MainCharacter>(reader);
				}
			}
			
			DoSuccess();
		}
	}
}
