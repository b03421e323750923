/*
 * Fetches login bonus data and exposes the bonus and the stamp list as two properties. DoSuccess
 * resets both properties and then fills them only when the response has the expected type. The
 * emulation path maps the login_bonus object and the login_stamp array from the bundled test JSON
 * into an Ok response, then calls DoSuccess.
 */
using UnityEngine;
using System.Collections.Generic;
using LitJson;
using Network.Api;
using Network.Api.DataModel;

namespace Network
{
	/// <summary>
	/// ログインボーナス一覧を取得する
	/// </summary>
	public class ApiReqLoginBonusList : ApiReqBase
	{
		public ApiReqLoginBonusList(){}

		/// <summary>
		/// ログインボーナス
		/// </summary>
		public LoginBonus LoginBonus { get; private set; } 
		/// <summary>
		/// ログインスタンプリスト
		/// </summary>
		public List <LoginStamp> LoginStampList { get; private set; } 

		protected override void DoRequest ()
		{
			ApiRequestManager.Instance.RequestLoginBonus(LoginBonusProtocol.list, BaseResultCall);
		}

		protected override void DoSuccess ()
		{
			var res = ResultData.response_parameter as Api.Response.LoginBonusListResponse;
			
			// Both are reset together, so callers never see a new bonus paired with an old stamp
			// list.
			LoginBonus = null;
			LoginStampList = null;
			
			if(res !=null)
			{
				LoginBonus = res.login_bonus;
				LoginStampList = res.login_stamp;
			}
		}

		protected override void DoFailed () {}

		/// <summary>
		/// エミュレーションテスト用のメソッド
		/// </summary>
		protected override void DoSuccessEmulation ()
		{
			var request = Resources.Load("TestData/api/login_bonus/list") as TextAsset;
			if (request == null) {
				Debug.LogError("not file TestData/api/login_bonus/list");
			}
			var reader = new JsonReader(request.text);
			var data = new Api.Response.LoginBonusListResponse();
			data.result_code = ApiResultCode.Ok;
			ResultData.response_parameter = data;

			while(reader.Read()){
				if(reader.Token != JsonToken.PropertyName){
					continue;
				}
				// Each matching key's value is mapped straight from the reader, so the order of
				// the two keys in the test file does not matter.
				if("login_bonus" == (string)reader.Value){
					data.login_bonus = JsonMapper.ToObject< LoginBonus >(reader);
				}
				else if("login_stamp" == (string)reader.Value){
					data.login_stamp = JsonMapper.ToObject<List <LoginStamp> >(reader);
				}

			}

			DoSuccess();
		}
	}
}
