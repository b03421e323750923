/*
 * Unlocks box BoxId and rebuilds UserData.AccessoryBox from the full box list in the reply,
 * keeping only boxes whose sequence ID matches an equipment entry in UserData.AccessoryList.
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
	public class ApiReqEquipmentUnlockBox : ApiReqBase
	{
		public int BoxId{ get; set;}
		
		#region implemented abstract members of ApiReqBase
		
		public ApiReqEquipmentUnlockBox ()
		{
			BoxId = 0;
		}
		protected override void DoRequest ()
		{
			// No sequence ID is sent, only the box ID as the second argument.
			SingletonMonoBehaviour<ApiRequestManager>.Instance.RequestEquipment (EquipmentProtocol.unlock_box, this.BaseResultCall, 0, BoxId);
		}
		
		protected override void DoSuccess ()
		{
			var res = this.ResultData.response_parameter as EquipmentUnlockBoxResponse;
			var buff = UserData.Instance.AccessoryBox;
			if (res != null) 
			{
				// Cleared only after the reply type is confirmed, so a reply of another type
				// leaves the current boxes as they are.
				buff.Clear ();
				foreach( EquipmentBox wk in res.equipment_box )
				{
					var equip_buff = new AccessoryBoxBuff();
					equip_buff.ID = wk.equipment_box_id;
					equip_buff.SequenceId = wk.equipment_sequence_id;
					// Unlike the list call, sequence ID 0 gets no special case: such a box is kept
					// only if some equipment has sequence ID 0, and otherwise it is dropped with
					// the error below.
					bool bIsSucces = false;
					foreach(Network.Api.DataModel.Equipment data in UserData.Instance.AccessoryList)
					{
						if(data.SequenceId == equip_buff.SequenceId)
						{
							bIsSucces = true;
							buff.Add(equip_buff);
							break;
						}
					}
					if(bIsSucces == false)
					{
						Debug.LogError("EquipmentBox Error :NOT Find SequenceId From EquipmentList:"+equip_buff.SequenceId);
					}
				}
			}
		}
		protected override void DoFailed ()
		{
		}
		
		protected override void DoSuccessEmulation ()
		{
			var tex = Resources.Load ("TestData/api/equipment/unlock_box") as TextAsset;
			if (tex == null) {
				Debug.LogError ("not file TestData/api/equipment/unlock_box");
			}
			var rec = new JsonReader (tex.text);
			
			var res = new EquipmentUnlockBoxResponse ();
			res.result_code = ApiResultCode.Ok;
			ResultData.response_parameter = res;
			
			while (rec.Read()) {
				if (rec.Token != JsonToken.PropertyName) {
					continue;
				}
				
				// The reply's equipment_box value is mapped as a list into the attached response
				// before DoSuccess runs.
				if ("equipment_box" == (string)rec.Value) {
					res.equipment_box = JsonMapper.ToObject<List<EquipmentBox>> (rec);
					continue;
				}
			}
			
			DoSuccess ();
		}
		#endregion
	}
}
