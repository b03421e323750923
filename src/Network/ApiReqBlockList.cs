/*
 * Fetches the user's block list: DoRequest sends the list call through ApiRequestManager with no
 * user ID and a flag of 0, and BaseResultCall stores the reply in ResultData.
 */
using UnityEngine;
using System.Collections.Generic;
using Network;
using Network.Api;
using Network.Api.DataModel;
using Network.Api.Response;
using LitJson;
using Data;

namespace Network
{
	public class ApiReqBlockList : ApiReqBase
	{
		#region implemented abstract members of ApiReqBase

		public ApiReqBlockList ()
		{
		}
		protected override void DoRequest ()
		{
			SingletonMonoBehaviour<ApiRequestManager>.Instance.RequestBlock (BlockProtocol.list, this.BaseResultCall, null, 0);
		}

		protected override void DoSuccess ()
		{
			var res = this.ResultData.response_parameter as BlockListResponse;
			if (res != null) {

			}
		}
		protected override void DoFailed ()
		{
		}

		protected override void DoSuccessEmulation ()
		{
			var tex = Resources.Load ("TestData/api/block/list") as TextAsset;
			if (tex == null) {
				Debug.LogError ("not file TestData/api/block/list");
			}
			var rec = new JsonReader (tex.text);

			var res = new BlockListResponse ();
			res.result_code = ApiResultCode.Ok;
			// The response is attached before parsing; later field writes land on the same object,
			// so DoSuccess sees them.
			ResultData.response_parameter = res;

			while (rec.Read()) {
				if (rec.Token != JsonToken.PropertyName) {
					continue;
				}

				if ("block_user" == (string)rec.Value) {
					// The value after the block_user key is mapped to a list of Friend; other keys
					// are skipped.
					res.block_user = JsonMapper.ToObject<List<Friend>> (rec);
					continue;
				}
			}

			DoSuccess ();
		}
		#endregion
	}
}
