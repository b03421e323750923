/*
 * Runs a reinforcement that cannot fail on the equipment with SequenceId. It then swaps the
 * reply's updated equipment into UserData.AccessoryList, charges its cost in jewels, and exposes
 * the equipment through ResultEquipment.
 */
using UnityEngine;
using Network;
using Network.Api;
using Network.Api.DataModel;
using Network.Api.Response;
using LitJson;
using Data;
using System.Collections.Generic;
using Buff;

namespace Network
{
	public class ApiReqEquipmentReinforceWithoutFail : ApiReqBase
	{
		public int SequenceId{ get; set;}

		public bool IsReinforceSsuccess{ get; private set;}
		public Network.Api.DataModel.Equipment ResultEquipment{ get; private set;}

		#region implemented abstract members of ApiReqBase
		
		public ApiReqEquipmentReinforceWithoutFail ()
		{
			SequenceId = 0;
			ResultEquipment = null;
		}
		protected override void DoRequest ()
		{
			SingletonMonoBehaviour<ApiRequestManager>.Instance.RequestEquipment (EquipmentProtocol.reinforce_without_fail, this.BaseResultCall, SequenceId, 0);
		}
		
		protected override void DoSuccess ()
		{
			var res = this.ResultData.response_parameter as EquipmentReinforceResponse;
			var buff = UserData.Instance.AccessoryList;
			
			if (res != null) 
			{
				Network.Api.DataModel.Equipment delEquip = null;
				// The old entry is found by the reply's sequence_id and removed, and the reply's
				// copy is appended below, so the updated item moves to the end of the list.
				foreach(Network.Api.DataModel.Equipment data in buff)
				{
					if(data.sequence_id == res.equipment.sequence_id)
					{
						delEquip = data;
						break;
					}
				}
				if(delEquip != null)
				{
					buff.Remove(delEquip);
				}

				if(res.equipment !=null && res.equipment.SkillLvData != null)
				{
					// The cost comes from free jewels first, and any shortfall is taken from
					// purchased jewels. Example: FreeJewel 30, cost 50 and PurchaseJewel 100 give
					// FreeJewel -20 and PurchaseJewel 80.
					UserData.Instance.FreeJewel -= res.equipment.SkillLvData.reinforcement_cost_without_fail;
					if(UserData.Instance.FreeJewel < 0)
					{
						UserData.Instance.PurchaseJewel += UserData.Instance.FreeJewel;
					}
				}
				buff.Add(res.equipment);
				ResultEquipment = res.equipment;
			}
		}
		protected override void DoFailed ()
		{
		}
		
		protected override void DoSuccessEmulation ()
		{
			var tex = Resources.Load ("TestData/api/equipment/reinforce_without_fail") as TextAsset;
			if (tex == null) {
				Debug.LogError ("not file TestData/api/equipment/reinforce_without_fail");
			}
			var rec = new JsonReader (tex.text);
			
			var res = new EquipmentReinforceResponse ();
			res.result_code = ApiResultCode.Ok;
			ResultData.response_parameter = res;
			
			while (rec.Read()) {
				if (rec.Token != JsonToken.PropertyName) {
					continue;
				}
				
				if ("equipment" == (string)rec.Value) {
					// A single Equipment object is mapped here, not a list, to fill the reply's
					// one equipment field.
					res.equipment = JsonMapper.ToObject<Equipment> (rec);
					continue;
				}
			}
			
			DoSuccess ();
		}
		#endregion
	}
}
