/*
 * Sends one home_reload request carrying period, area, castle, ranking sort and input flag. On
 * success it splits the combined reply into territory, ranking, friend request, present and boss
 * event lists. Each part is wrapped in its own response type and passed to Setup on a newly made
 * request object of the matching kind, so one reply updates the data those requests handle.
 * Failure and emulation do nothing.
 */
using Network.Api;
using Network.Api.DataModel;
using Network.Api.Response;
using UnityEngine;
using System.Collections.Generic;
using Data;

namespace Network
{
	/// <summary>
	/// [API] ホーム更新情報
	/// </summary>
	public class ApiReqHomeReload : ApiReqBase
	{

		/// <summary>
		/// コンストラクタ
		/// </summary>
		public ApiReqHomeReload() : base() {
			// Defaults are the current period, area 0, ranking sort 1 and input flag 0. CastleId
			// is not set here and stays 0 until a caller assigns it.
			Period = TerritoryPeriod.Current;
			AreaID = 0;
			SortId = 1;
			InputFlag = 0;
		}

		/// <summary>
		/// 陣地の期間
		/// </summary>
		public TerritoryPeriod Period { get; set; }

		/// <summary>
		/// エリアID
		/// </summary>
		public int AreaID { get; set; }
	
		/// <summary>
		/// 城ID：指定しない場合は０
		/// </summary>
		public int CastleId { get; set; }
	
		/// <summary>
		/// ランキング取得種類
		/// </summary>
		public int SortId { get; set; }

		/// <summary>
		/// ランキング取得フラグ
		/// </summary>
		public int InputFlag { get; set; }

		/// <summary>
		/// 実行メイン
		/// </summary>
		protected override void DoRequest()
		{
			SingletonMonoBehaviour<ApiRequestManager>.Instance.RequestUtility(
			    UtilityProtocol.home_reload,
			    BaseResultCall,
			    Period,
			    AreaID,
			    CastleId,
				SortId,
				InputFlag
			);
		}

		/// <summary>
		/// 結果
		/// </summary>
		protected override void DoSuccess()
		{
			var responseData = ResultData.response_parameter as UtilityHomeReloadResponse;

			// A reply of any other type stops here, before any list is applied.
			if ( responseData == null )
			{
				return;
			}
		
			TerritoryListResponse territory = new TerritoryListResponse();
			territory.territory = responseData.territory_list.territory;
			// A new ApiReqTerritoryList starts with the current period, so its Setup clears and
			// refills the user's territory store.
			ApiReqTerritoryList apiReqTerritoryList = new ApiReqTerritoryList();
			apiReqTerritoryList.Setup( territory );
			
			RankingListResponse rank = new RankingListResponse();
			// The ranking, friend request, present and event quest arrays are copied into new
			// lists, while the territory array is passed on as is.
			rank.ranking = new List<Ranking>( responseData.ranking_list.ranking );
			rank.ranking_id = responseData.ranking_list.ranking_id;
			ApiReqRankingList apiReqRankingList = new ApiReqRankingList();
			apiReqRankingList.Setup( rank );
			
			FriendRequestListResponse friend = new FriendRequestListResponse();
			friend.user = new List<Network.Api.DataModel.FriendRequest>( responseData.friend_request_list.user );
			ApiReqFriendRequestList apiReqFriendRequest = new ApiReqFriendRequestList();
			apiReqFriendRequest.Setup( friend );

			ShopPresentListResponse shop = new ShopPresentListResponse();
			shop.present = new List<Present>( responseData.present_list.present );
			ApiReqPresentList apiReqShop = new ApiReqPresentList();
			apiReqShop.Setup(shop);

			QuestBosseventListResponse quest = new QuestBosseventListResponse();
			quest.event_quest = new List<EventQuestData> ( responseData.quest_bossevent_list.event_quest );
			NetworkApiReqQuestEventBoss  boss = new NetworkApiReqQuestEventBoss();
			boss.Setup( quest );
		}

		protected override void DoFailed()
		{
			// 失敗し何もしない
		}


		/// <summary>
		/// レスポンスの擬似返信
		/// </summary>
		protected override void DoSuccessEmulation()
		{
		}
	}
}
