/*
 * Sends a block register call for UserId with BlockFlag through ApiRequestManager, and
 * BaseResultCall stores the reply in ResultData. The emulation path instead builds an Ok reply
 * from a test file before running DoSuccess.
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
	public class ApiReqBlockRegister : ApiReqBase
	{
		public string UserId{ get; set; }
		public int BlockFlag { get; set; }
		#region implemented abstract members of ApiReqBase

		public ApiReqBlockRegister ()
		{
			// These are the values sent if the caller sets nothing: an empty user ID and a flag of
			// 0.
			this.UserId = string.Empty;
			this.BlockFlag = 0;
		}
		protected override void DoRequest ()
		{
			SingletonMonoBehaviour<ApiRequestManager>.Instance.RequestBlock (BlockProtocol.register, this.BaseResultCall, this.UserId, this.BlockFlag );
		}

		protected override void DoSuccess ()
		{
			var res = this.ResultData.response_parameter as BlockRegisterResponse;
			if (res != null) {

			}
		}
		protected override void DoFailed ()
		{
		}

		protected override void DoSuccessEmulation ()
		{
			var tex = Resources.Load ("TestData/api/block/register") as TextAsset;
			if (tex == null) {
				Debug.LogError ("not file TestData/api/block/register");
			}
			var rec = new JsonReader (tex.text);

			var res = new BlockRegisterResponse ();
			res.result_code = ApiResultCode.Ok;
			ResultData.response_parameter = res;

			// The emulated reply carries only the Ok result code; this loop reads the tokens
			// without copying any of them into it.
			while (rec.Read()) {
				if (rec.Token != JsonToken.PropertyName) {
					continue;
				}
			}

			DoSuccess ();
		}
		#endregion
	}
}
