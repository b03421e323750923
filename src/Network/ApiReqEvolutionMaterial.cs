/*
 * Loads the user's evolution material counts into UserData.EvolutionMaterial: DoRequest asks
 * ApiRequestManager for the list, and DoSuccess rebuilds the buffer from the reply, whether it
 * came from the server or from the emulation's test file.
 */
using System;
using UnityEngine;
using Network;
using Network.Api;
using Network.Api.DataModel;
using Network.Api.Response;
using LitJson;
using Data;

namespace Network
{
	public class ApiReqEvolutionMaterial : ApiReqBase
	{
		#region implemented abstract members of ApiReqBase
		public ApiReqEvolutionMaterial ()
		{
		}
		protected override void DoRequest ()
		{
			SingletonMonoBehaviour<ApiRequestManager>.Instance.RequestEvolutionMaterial (EvolutionMaterialProtocol.list,this.BaseResultCall);
		}
		
		protected override void DoSuccess ()
		{
			var res = this.ResultData.response_parameter as EvolutionListResponse;
			var buff = UserData.Instance.EvolutionMaterial;
			// Cleared before the type check, so a reply that is not an EvolutionListResponse
			// leaves the buffer empty.
			buff.Clear ();
			if (res != null) 
			{
				foreach( Network.Api.DataModel.EvolutionMaterial wk in res.evolution_material )
				{
					switch(wk.evolution_material_id)
					{
					case (int)Buff.EvolutionMaterialBuff.eID.Attack:
					case (int)Buff.EvolutionMaterialBuff.eID.Defense:
					case (int)Buff.EvolutionMaterialBuff.eID.Skillup:
					case (int)Buff.EvolutionMaterialBuff.eID.Range:
					case (int)Buff.EvolutionMaterialBuff.eID.Sortie:
					case (int)Buff.EvolutionMaterialBuff.eID.Exp:
					case (int)Buff.EvolutionMaterialBuff.eID.Body:
					case (int)Buff.EvolutionMaterialBuff.eID.Grit:
					case (int)Buff.EvolutionMaterialBuff.eID.Appeal:
					case (int)Buff.EvolutionMaterialBuff.eID.Mastery:
					case (int)Buff.EvolutionMaterialBuff.eID.Friendship:
						// Each of the eleven listed IDs is stored as ID to quantity; a repeated ID
						// is passed to SetNum again with its later quantity.
						buff.SetNum(wk.evolution_material_id,wk.quantity);
						break;
					default:
						// Unlisted IDs are skipped and logged as errors, so their quantities are
						// not stored.
						Debug.LogError(string.Format("Unknown EvolutionMaterial ID :{0}",wk.evolution_material_id));
						break;
					}
				}
			}
		}
		protected override void DoFailed ()
		{
		}
		
		protected override void DoSuccessEmulation ()
		{
			var tex = Resources.Load ("TestData/api/evolution_material/list") as TextAsset;
			if (tex == null) {
				Debug.LogError ("not file TestData/api/evolution_material/list");
			}
			var rec = new JsonReader (tex.text);
			
			var res = new EvolutionListResponse ();
			res.result_code = ApiResultCode.Ok;
			// Attached before parsing so the array mapped below can be reached through ResultData
			// in DoSuccess.
			ResultData.response_parameter = res;
			
			while (rec.Read()) {
				if (rec.Token != JsonToken.PropertyName) {
					continue;
				}
				
				if ("evolution_material" == (string)rec.Value) {
					res.evolution_material = JsonMapper.ToObject<EvolutionMaterial[]> (rec);
					continue;
				}
			}
			DoSuccess ();
		}
		#endregion
	}

}
