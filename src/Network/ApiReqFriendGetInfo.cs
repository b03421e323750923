/*
 * Fetches another player's profile by FriendId through the friend channel and exposes it as
 * FriendUserInfo. DoSuccess copies the user object only when the response is of the get-info type;
 * otherwise FriendUserInfo keeps its previous value. The emulation path loads no test file. It
 * fills a response with fixed values, echoing FriendId as both display id and name, and then calls
 * DoSuccess.
 */
using UnityEngine;
using Network.Api;
using Network.Api.DataModel;

namespace Network
{
    /// <summary>
    /// フレンドの情報を取得する
    /// </summary>
	public class ApiReqFriendGetInfo : ApiReqBase
	{
		public ApiReqFriendGetInfo()
		{
			FriendId = string.Empty;
		}
		
		public string FriendId { get; set; }

        /// <summary>
        /// フレンドのユーザー情報
        /// </summary>
		public FriendGetInfoUser FriendUserInfo { get; private set; }

		protected override void DoRequest ()
		{
			// The numeric argument is 0 here; it is the same slot that the friend list request
			// fills with SortId.
			ApiRequestManager.Instance.RequestFriend(FriendProtocol.get_info, BaseResultCall, 0, FriendId);
		}

		protected override void DoSuccess ()
		{
			var res = ResultData.response_parameter as Api.Response.FriendGetInfoResponse;
			if(res !=null)
			{
				FriendUserInfo = res.user;
			}
		}

		protected override void DoFailed () {}
		
		protected override void DoSuccessEmulation ()
		{
			var data = new Api.Response.FriendGetInfoResponse();
			data.result_code = ApiResultCode.Ok;
			ResultData.response_parameter = data;
			
			data.user = new FriendGetInfoUser();
			
			data.user.current_stage_distance 				= 0;
			data.user.current_stage_id 						= 1;
			// Because FriendId is reused for display_id and name, the emulated profile shows
			// whatever id was requested.
			data.user.display_id 							= FriendId;
			data.user.name 									= FriendId;  
			data.user.exp 									= 100;
			data.user.grade_id 								= 1;
			data.user.group_id 								= 1;
			data.user.help_bonus_summons_material_id 		= 1;
			data.user.level 								= 1;
			data.user.tutorial_progress 					= 10;
			data.user.main_character 						= new MainCharacter();
			data.user.main_character.skill_level 			= 1;
			data.user.main_character.position 				= 1;
			data.user.main_character.main_character_id 		= 10010;
			data.user.main_character.level 					= 1;
			data.user.main_character.exp 					= 100;
			data.user.main_character.created_at 			= 100;
			data.user.support_character 					= new SupportCharacter();
			data.user.support_character.support_character_id= 1;
			data.user.support_character.level 				= 1;
			data.user.support_character.exp 				= 100;
			data.user.support_character.created_at 			= 100;
			
			DoSuccess();
		}
	}
}
