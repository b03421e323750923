/*
 * Requests the boss event list, lets the response prepare itself with setParam, then stores its
 * event_quest on the game's GameMainLoad data. Setup is public, so an existing response can be
 * applied directly.
 */
namespace Network
{
	public class NetworkApiReqQuestEventBoss : ApiReqBase
	{
		public NetworkApiReqQuestEventBoss()
		{
		}

		protected override void DoRequest()
		{
			Network.Api.ApiRequestManager.Instance.RequestQuest(Network.Api.QuestProtocol.bossevent_list, BaseResultCall, null);
		}

		/// <summary>
		/// サーバに要求した『ボスイベント一覧』の成功レスポンス受信時コールバック
		/// </summary>
		protected override void DoSuccess()
		{
			Network.Api.Response.QuestBosseventListResponse reponse = ResultData.response_parameter as Network.Api.Response.QuestBosseventListResponse;
			Setup(reponse);
		}

		/// <summary>
		/// 『ボスイベント一覧』のレスポンスからイベントクエスト情報をセットアップ
		/// </summary>
		public void Setup(Network.Api.Response.QuestBosseventListResponse response)
		{
			// setParam runs before event_quest is read, so whatever it prepares is in place before
			// the list is stored.
			response.setParam();

			GameMainLoadData gameMainLoad = Controller.getInstance().GameData.GameMainLoad;

			// The stored list is replaced, and earlier entries are dropped.
			gameMainLoad.EventBossQuestList = response.event_quest;
		}

		protected override void DoFailed()
		{
		}
	}
}
