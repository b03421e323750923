/*
 * Loads the user's cheat item counts into UserData.CheatItem: DoRequest asks ApiRequestManager for
 * the list, and DoSuccess rebuilds the buffer from the reply, whether it came from the server or
 * from the emulation's test file.
 */
using UnityEngine;
using Network;
using Network.Api;
using Network.Api.DataModel;
using Network.Api.Response;
using LitJson;
using Data;

namespace Network
{
	public class ApiReqCheatItemList : ApiReqBase
	{
		#region implemented abstract members of ApiReqBase
		public ApiReqCheatItemList ()
		{
		}
		protected override void DoRequest ()
		{
			SingletonMonoBehaviour<ApiRequestManager>.Instance.RequestCheatItem (CheatItemProtocol.list,this.BaseResultCall);
		}
		
		protected override void DoSuccess ()
		{
			var res = this.ResultData.response_parameter as CheatItemListResponse;
			var buff = UserData.Instance.CheatItem;
			// The buffer is cleared before the type check, so a reply that is not a
			// CheatItemListResponse leaves it empty.
			buff.Clear ();
			if (res != null) 
			{
				foreach( Network.Api.DataModel.CheatItem wk in res.cheat_item )
				{
					switch(wk.cheat_item_id)
					{
					case (int)Buff.CheatItemBuff.eID.ResetAge:		//年齢リセット
					case (int)Buff.CheatItemBuff.eID.FriendSwitchAge:
					case (int)Buff.CheatItemBuff.eID.CountAge:
					case (int)Buff.CheatItemBuff.eID.CrushRarity:
					case (int)Buff.CheatItemBuff.eID.AvoidanceAge:
					case (int)Buff.CheatItemBuff.eID.LuckyAge:
					case (int)Buff.CheatItemBuff.eID.Lucky:
						// Only the listed IDs are stored, as ID to quantity. For example, a reply
						// with ResetAge at quantity 3 plus an unlisted ID keeps ResetAge at 3 and
						// only logs a warning for the other.
						buff.SetNum(wk.cheat_item_id,wk.quantity);
						break;
					default:
						Debug.LogWarning(string.Format("Unknown Cheat Item ID :{0}",wk.cheat_item_id));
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
			var tex = Resources.Load ("TestData/api/cheat_itemlist") as TextAsset;
			var rec = new JsonReader (tex.text);



			while (rec.Read()) {
				if (rec.Token != JsonToken.PropertyName) {
					continue;
				}
				
				// The response is created only when a cheat_item key is found; without one,
				// response_parameter is never set and DoSuccess only clears the buffer.
				if ("cheat_item" == (string)rec.Value) {
					var res = new CheatItemListResponse ();
					res.result_code = ApiResultCode.Ok;
					res.cheat_item = JsonMapper.ToObject<CheatItem[]>(rec);
					ResultData.response_parameter = res;
					continue;
				}
			}
			DoSuccess ();
		}
		#endregion
	}
}
