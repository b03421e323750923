/*
 * Rebuilds the user's equipment data from the list call. DoSuccess replaces UserData.AccessoryList
 * with the reply's equipment, then refills AccessoryBox from the reply's boxes, keeping only boxes
 * whose equipment sequence ID is found in that new list.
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
	public class ApiReqEquipmentList : ApiReqBase
	{
		#region implemented abstract members of ApiReqBase
		public ApiReqEquipmentList ()
		{
		}
		protected override void DoRequest ()
		{
			SingletonMonoBehaviour<ApiRequestManager>.Instance.RequestEquipment (EquipmentProtocol.list, this.BaseResultCall, 0, 0);
		}
		
		protected override void DoSuccess ()
		{
			var res = this.ResultData.response_parameter as EquipmentListResponse;
			var buff = UserData.Instance.AccessoryBox;
			// Cleared before the type check, so a reply of another type leaves AccessoryBox empty
			// and AccessoryList unchanged.
			buff.Clear ();
			if (res != null) 
			{
				// This must be assigned before the loop, which looks up each box's sequence ID in
				// this list.
				UserData.Instance.AccessoryList = res.equipment; 
				foreach( EquipmentBox wk in res.equipment_box )
				{
					var equip_buff = new AccessoryBoxBuff();
					equip_buff.ID = wk.equipment_box_id;
					equip_buff.SequenceId = wk.equipment_sequence_id;
					// A box with sequence ID 0 is not added to AccessoryBox at all.
					if(equip_buff.SequenceId != 0)
					{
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
							// Example: a box holding sequence 7, with no equipment of sequence 7
							// in the reply, is left out and only this error is logged.
							Debug.LogError("EquipmentBox Error :NOT Find SequenceId From EquipmentList:"+equip_buff.SequenceId);
						}
					}
				}
			}
		}
		protected override void DoFailed ()
		{
		}
		
		protected override void DoSuccessEmulation ()
		{
			var tex = Resources.Load ("TestData/api/equipmentlist") as TextAsset;
			if (tex == null) {
				Debug.LogError ("not file TestData/api/equipmentlist");
			}
			var rec = new JsonReader (tex.text);
			
			var res = new EquipmentListResponse ();
			res.result_code = ApiResultCode.Ok;
			ResultData.response_parameter = res;
			
			while (rec.Read()) {
				if (rec.Token != JsonToken.PropertyName) {
					continue;
				}
				
				// Both keys may appear in either order; each maps its value into the attached
				// response.
				if ("equipment" == (string)rec.Value) {
					res.equipment = JsonMapper.ToObject<List<Equipment>> (rec);
					continue;
				}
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
