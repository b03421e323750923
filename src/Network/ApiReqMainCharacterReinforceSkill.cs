/*
 * Raises the skill level of main character NyankoID and updates local state from the response.
 * DoSuccess keeps a clone of the current NyankoList entry as BeforeData and swaps that entry for
 * the returned character, which is also cloned into AfterData. It then deducts the level cost from
 * SkillSoul and re-derives the selected index. The emulation path takes the owned character by ID,
 * adds one to its skill_level and feeds it through DoSuccess.
 */
using UnityEngine;
using System.Collections.Generic;
using LitJson;
using Network.Api;
using Network.Api.DataModel;

namespace Network
{
	/// <summary>
	/// 本能寺キャラの能力を強化する
	/// </summary>
	public class ApiReqMainCharacterReinforceSkill : ApiReqBase
	{
		public ApiReqMainCharacterReinforceSkill()
		{
			NyankoID = 0;
			BeforeData = null;
			AfterData = null;
		}

		public int NyankoID { get; set; }
		public MainCharacter BeforeData { get; private set; }
		public MainCharacter AfterData { get; private set; }

		protected override void DoRequest ()
		{
			ApiRequestManager.Instance.RequestMainCharacter(MainCharacterProtocol.reinforce_skill, BaseResultCall, NyankoID, 0, 0);
		}

        /// <summary>
        /// 本能寺キャラの能力強化の後処理
        /// </summary>
		protected override void DoSuccess ()
		{
			var res = ResultData.response_parameter as Api.Response.MainCharacterReinforceResponse;
			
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
				// Cloned before removal, so BeforeData keeps the old values after the list entry
				// is replaced.
				BeforeData = preData.Clone();
				// Removing and then adding moves the character to the end of NyankoList, which is
				// why the selected index is re-derived at the end.
				SingletonBase<Data.UserData>.Instance.NyankoList.Remove(preData);
			}
			
			if(res.main_character != null)
			{
				SingletonBase<Data.UserData>.Instance.NyankoList.Add(res.main_character);
				AfterData = res.main_character.Clone();
			}
			
			if (res.main_character != null)
			{
				// The cost is looked up for the returned, already raised level. For example, going
				// from level 2 to 3 deducts GetNyankoSkillLvCost(id, 3).
				var ncost = DataUtil.GetNyankoSkillLvCost(res.main_character.main_character_id,res.main_character.skill_level);

				SingletonBase<Data.UserData>.Instance.SkillSoul -= ncost;
			}
            SingletonBase<Data.UserData>.Instance.ReflectSelectedNyankoIndexFromList();
		}

		protected override void DoFailed () {}
		
		protected override void DoSuccessEmulation ()
		{
			var request = Resources.Load("TestData/api/main_characterreinforce_skill") as TextAsset;
			if (request == null) {
				Debug.LogError("not file TestData/api/main_characterreinforce_skill");
			}
			var reader = new JsonReader(request.text);
			
			while(reader.Read()){
				if(reader.Token != JsonToken.PropertyName){
					continue;
				}
				if("main_character" == (string)reader.Value){
					var data = new Network.Api.Response.MainCharacterReinforceResponse();
					data.result_code = ApiResultCode.Ok;
					ResultData.response_parameter = data;
					
					data.main_character = DataUtil.GetOwnMainCharaByID( NyankoID );
					data.main_character.skill_level++;
				}
			}
			
			DoSuccess();
		}

	}
}
