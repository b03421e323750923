/*
 * Puts the equipment with SequenceId into box BoxId and mirrors the result into
 * UserData.AccessoryBox. An existing entry for the reply's box ID gets the new sequence ID;
 * otherwise a new entry is added if that sequence ID is in AccessoryList.
 */
using UnityEngine;
using Network;
using Network.Api;
using Network.Api.DataModel;
using Network.Api.Response;
using LitJson;
using Data;
using Buff;

namespace Network
{
	public class ApiReqEquipmentSetBox : ApiReqBase
	{
		public int BoxId{ get; set;}
		public int SequenceId{ get; set;}

		#region implemented abstract members of ApiReqBase

		public ApiReqEquipmentSetBox ()
		{
			BoxId = 0;
			SequenceId = 0;
		}
		protected override void DoRequest ()
		{
			// The sequence ID comes first and the box ID second in the RequestEquipment arguments.
			SingletonMonoBehaviour<ApiRequestManager>.Instance.RequestEquipment (EquipmentProtocol.set_box, this.BaseResultCall, SequenceId, BoxId);
		}

		protected override void DoSuccess ()
		{
			var res = this.ResultData.response_parameter as EquipmentSetBoxResponse;
			var buff = UserData.Instance.AccessoryBox;
			if (res != null) 
			{
				AccessoryBoxBuff work_buff = null;
				foreach(AccessoryBoxBuff wk in buff)
				{
					// The first entry with a matching box ID is updated in place, without checking
					// AccessoryList.
					if(wk.ID == res.equipment_box.equipment_box_id)
					{
						wk.SequenceId = res.equipment_box.equipment_sequence_id;
						work_buff = wk;
						break;
					}
				}
				if(work_buff == null)
				{
					var equip_buff = new AccessoryBoxBuff();
					equip_buff.ID = res.equipment_box.equipment_box_id;
					equip_buff.SequenceId = res.equipment_box.equipment_sequence_id;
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
					// When no equipment in AccessoryList has the reply's sequence ID, no entry is
					// added and only this error is logged.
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
			var tex = Resources.Load ("TestData/api/equipmentset_box") as TextAsset;
			if (tex == null) {
				Debug.LogError ("not file TestData/api/equipmentset_box");
			}

			var res = new EquipmentSetBoxResponse ();
			res.result_code = ApiResultCode.Ok;
			ResultData.response_parameter = res;

			// The emulated reply needs no parsed data: it echoes BoxId and SequenceId, so
			// DoSuccess applies exactly what was requested.
			res.equipment_box = new EquipmentBox();
			res.equipment_box.equipment_box_id = this.BoxId;
			res.equipment_box.equipment_sequence_id = this.SequenceId;

			DoSuccess ();
		}
		#endregion
	}
}
