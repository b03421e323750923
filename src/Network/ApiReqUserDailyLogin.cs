/*
 * Requests the daily login data and exposes the login bonus, login stamps, missions, castle
 * conquest bonus and area conquest bonuses as properties for the caller to read after success. The
 * request carries no user name or parent code, and its option is 0.
 */
using System.Collections.Generic;

using Network.Api;
using Network.Api.DataModel;
using Network.Api.Response;
using Data;
using Ik;


namespace Network
{
	/// <summary>
	/// [API] ユーザー毎日ログイン情報取得
	/// </summary>
	public class ApiReqUserDailyLogin : ApiReqBase
	{
		//-----------------------------------------------------------

		public ApiReqUserDailyLogin() : base() {
			LoginBonus = null;
			LoginStampList = null;
			MissionList = null;
			CastleConquestBonus = null;
			AreaConquestBonusList = null;
		}


		/// <summary>
		/// ログインボーナスの情報
		/// </summary>
		public Network.Api.DataModel.LoginBonus LoginBonus { get; private set; }

		/// <summary>
		/// ログインスタンプの情報
		/// </summary>
		public List<Network.Api.DataModel.LoginStamp> LoginStampList { get; private set; }

		/// <summary>
		/// ミッションの情報
		/// </summary>
		public List<Network.Api.DataModel.Mission> MissionList { get; private set; }
		
		/// <summary>
		/// 討伐ボーナスの情報
		/// </summary>
		public Network.Api.DataModel.ConquestBonus CastleConquestBonus { get; set; }

		/// <summary>
		/// エリア達成報酬の情報
		/// </summary>
		public List<Network.Api.DataModel.ConquestBonus> AreaConquestBonusList { get; set; }

		//-----------------------------------------------------------
		protected override void DoRequest()
		{
			SingletonMonoBehaviour<ApiRequestManager>.Instance.RequestUser(
				UserProtocol.daily_login,
				 BaseResultCall,
				 null,	// user_name
				 null,	// parent_code
				 0		// option
			);
		}

		protected override void DoSuccess()
		{
			UserDailyLoginResponse getResponse = this.ResultData.response_parameter as UserDailyLoginResponse ;
			
			// All five properties are reset before copying, so a reply of another type leaves
			// every one of them null instead of holding values from an earlier call.
			LoginBonus = null ;
			LoginStampList = null ;
			MissionList = null ;
			CastleConquestBonus = null;
			AreaConquestBonusList = null ;
			
			if ( getResponse != null )
			{
				LoginBonus = getResponse.login_bonus ;
				LoginStampList = getResponse.login_stamp ;
				MissionList = getResponse.mission ;
				CastleConquestBonus = getResponse.castle_conquest_bonus ;
				AreaConquestBonusList = getResponse.area_conquest_bonus;
			}
		}

		/// <summary>
		/// Failure leaves the properties as the last success or the constructor set them.
		/// </summary>
		protected override void DoFailed()
		{
		}
	}
}
