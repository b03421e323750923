/*
 * Refreshes UserData.AccessoryCollectionList from the equipment collection call: the list is
 * cleared, then each entry in the reply whose ID the master data knows as an accessory is added
 * with its creation date.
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
	public class ApiReqEquipmentGetCollection : ApiReqBase
	{
		#region implemented abstract members of ApiReqBase
		public ApiReqEquipmentGetCollection ()
		{
		}
		protected override void DoRequest ()
		{
			SingletonMonoBehaviour<ApiRequestManager>.Instance.RequestEquipment (EquipmentProtocol.get_collection, this.BaseResultCall, 0, 0);
		}
		
		protected override void DoSuccess ()
		{
			var res = this.ResultData.response_parameter as EquipmentGetCollectionResponse;
			var buff = UserData.Instance.AccessoryCollectionList;
			buff.Clear ();
			if (res != null) 
			{
				foreach( EquipmentCollection wk in res.equipment_collection )
				{
					var equip_buff = new AccessoryCollectionBuff();
					// IDs are zero-padded to at least five digits before the master data check: 42
					// becomes "00042", while 123456 stays "123456".
					equip_buff.ID = wk.equipment_id.ToString("D5");
					equip_buff.Date = wk.created_at;
					if(MasterData.Instance.IsAccessoryID(equip_buff.ID))
					{
						buff.Add(equip_buff);
					}
					else
					{
						// Entries with an ID the master data does not know are dropped, so the
						// rebuilt list can be shorter than the reply.
						Debug.LogError("Unknown Accessory Id:"+equip_buff.ID);
					}
				}
			}
		}
		protected override void DoFailed ()
		{
		}
		
		protected override void DoSuccessEmulation ()
		{
			var tex = Resources.Load ("TestData/api/equipmentget_collection") as TextAsset;
			if (tex == null) {
				Debug.LogError ("not file TestData/api/equipmentget_collection");
			}
			var rec = new JsonReader (tex.text);
			
			var res = new EquipmentGetCollectionResponse ();
			res.result_code = ApiResultCode.Ok;
			ResultData.response_parameter = res;
			
			while (rec.Read()) {
				if (rec.Token != JsonToken.PropertyName) {
					continue;
				}
				
				if ("equipment_collection" == (string)rec.Value) {
					// The emulation maps the value under equipment_collection into the response
					// already attached to ResultData.
					res.equipment_collection = JsonMapper.ToObject<EquipmentCollection[]> (rec);
					continue;
				}
			}
			
			DoSuccess ();
		}
		#endregion
	}
}
