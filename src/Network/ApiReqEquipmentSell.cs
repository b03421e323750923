/*
 * Sells the equipment with SequenceId. DoSuccess credits its price to FreeMoney and removes the
 * box entry holding it from AccessoryBox. When the reply is an EquipmentListResponse, it also
 * replaces AccessoryList with the reply's equipment list.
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
	public class ApiReqEquipmentSell : ApiReqBase
	{
		public int SequenceId{ get; set;}

		#region implemented abstract members of ApiReqBase
		
		public ApiReqEquipmentSell ()
		{
			SequenceId = 0;
		}
		protected override void DoRequest ()
		{
			SingletonMonoBehaviour<ApiRequestManager>.Instance.RequestEquipment (EquipmentProtocol.sell, this.BaseResultCall, SequenceId, 0);
		}
		
		protected override void DoSuccess ()
		{
			var res = this.ResultData.response_parameter as EquipmentListResponse;
			var buff = UserData.Instance.AccessoryBox;
			// The price lookup runs before AccessoryList is replaced from the reply. If nothing is
			// found, an error is logged and no money is added, but the box entry is still removed.
			var userdata = UserData.Instance.GetEquipmentData (SequenceId);
			if(userdata == null)
			{
				Debug.LogError("Equipment Error :NOT Find SequenceId From EquipmentList:"+SequenceId);
			}
			else
			{
				UserData.Instance.FreeMoney += userdata.BaseData.price;
			}
			AccessoryBoxBuff delData= null;
			// Only the first box entry holding this sequence ID is removed.
			foreach(AccessoryBoxBuff data in buff)
			{
				if(data.SequenceId == SequenceId)
				{
					delData = data;
					break;
				}
			}
			if(delData != null)
			{
				buff.Remove(delData);
			}
			if(res !=null)
			{
				UserData.Instance.AccessoryList = res.equipment;
			}
		}
		protected override void DoFailed ()
		{
		}
		
		protected override void DoSuccessEmulation ()
		{
			var tex = Resources.Load ("TestData/api/equipment/sell") as TextAsset;
			if (tex == null) {
				Debug.LogError ("not file TestData/api/equipment/sell");
			}
			var rec = new JsonReader (tex.text);
			
			var res = new EquipmentSellResponse ();
			res.result_code = ApiResultCode.Ok;
			ResultData.response_parameter = res;
			
			// Builds the emulated reply from the test file and then runs DoSuccess, as a server
			// reply would.
			while (rec.Read()) 
			{
				if (rec.Token != JsonToken.PropertyName) 
				{
					continue;
				}
				
				if ("equipment_box" == (string)rec.Value) {
					res.equipment = JsonMapper.ToObject<List<Equipment>> (rec);
					continue;
				}
			}
			
			DoSuccess ();
		}
		#endregion
	}
}
