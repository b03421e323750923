using System.Collections.Generic;
using Network.Api.DataModel;

namespace Network.Api.Response
{
	/// <summary>
	/// クエスト開始レスポンス.
	/// </summary>
	public class QuestStartResponse : ApiResponseBase
	{
        /// <summary>
        /// Everything needed to run a quest: loadout, skills, enemies and rankers.
        /// </summary>
        public QuestStartResponse() { }

		/// <summary>
        /// ユーザー情報.
        /// </summary>
        public User user { get; set; }

		/// <summary>
        /// 最大３個のアイテム.
        /// </summary>
		public Network.Api.DataModel.CheatItem[] cheat_item { get; set; }		
		/// <summary>
		/// Starting main character and the one swapped in later during the quest.
		/// </summary>
		public MainCharacter kickoff_main_character { get; set; }
		public MainCharacter baton_main_character { get; set; }
		public SupportCharacter kickoff_support_character { get; set; }
		public Equipment[] equipment { get; set; }
        public Network.Api.DataModel.Skill[] skill { get; set; }

		/// <summary>
        /// 敵.
        /// </summary>
		public Network.Api.DataModel.Enemy[] enemy { get; set; }

		/// <summary>
        /// ランキング一覧.
        /// </summary>
		public Network.Api.DataModel.Ranker[] ranker { get; set; }

		/// <summary>
        /// クエスト開始位置情報.
        /// </summary>
		public Network.Api.DataModel.KickoffSetting kickoff_setting { get; set; }
	}

	/// <summary>
	/// クエスト終了レスポンス.
	/// </summary>
	public class QuestEndResponse : ApiResponseBase
	{
        /// <summary>
        /// Quest result with gains, rewards, the updated territory and missions.
        /// </summary>
        public QuestEndResponse() { }

		/// <summary>
        /// ユーザー情報.
        /// </summary>
		public Network.Api.DataModel.QuestEndUser user { get; set; }

		/// <summary>
        /// メインキャラクター情報.
        /// </summary>
		public QuestEndMainCharacter kickoff_main_character { get; set; }

		/// <summary>
        /// メインキャラクター情報.
        /// </summary>
		public QuestEndMainCharacter baton_main_character { get; set; }

		/// <summary>
        /// 報酬.
        /// </summary>
		public SummonsMaterial[] summons_material { get; set; }

		/// <summary>
        /// 報酬.
        /// </summary>
		public EvolutionMaterial[] evolution_material { get; set; }

		/// <summary>
        /// 報酬.
        /// </summary>
		public SummonsRecipe[] summons_recipe { get; set; }

		/// <summary>
		/// Rewards from the stage itself, separate from the material arrays above.
		/// </summary>
		public Reward[] stage_reward { get; set; }

		/// <summary>
        /// 領域.
        /// </summary>
		public Network.Api.DataModel.Territory territory { get; set; }

		/// <summary>
        /// ミッション.
        /// </summary>
		public Network.Api.DataModel.Mission[] mission { get; set; }

		/// <summary>
        /// スコア.
        /// </summary>
		public int score { get; set; }

		/// <summary>
        /// 到達距離.
        /// </summary>
		public int moved_distance { get; set; }

		/// <summary>
        /// 残占領率.
        /// </summary>
		public int conquerable_score { get; set; }

		/// <summary>
        /// ヘルプ.
        /// </summary>
		public Network.Api.DataModel.QuestEndHelper help_user { get; set; }
        
        /// <summary>
        /// 獲得経験値.
        /// </summary>
		public Network.Api.DataModel.GainValue kickoff_exp { get; set; }

        /// <summary>
        /// 獲得猫缶.
        /// </summary>
        public Network.Api.DataModel.GainValue kickoff_money { get; set; }

        /// <summary>
        /// Rewards granted from luck.
        /// </summary>
        public Network.Api.DataModel.Reward[] luck_reward { get; set; }
    }

	/// <summary>
	/// スタミナ確認.
	/// </summary>
	public class QuestCheckStaminaResponse : ApiResponseBase
	{
		/// <summary>
		/// A public field rather than a property like the other responses.
		/// </summary>
		public bool result;
	}
	/// <summary>
	/// お助けフレンド一覧
	/// </summary>
	public class QuestListHelperResponse : ApiResponseBase
	{
		/// <summary>
        /// フレンド情報.
        /// </summary>
		public List<HelperFriend> friend { get; set; }

	}
    
    /// <summary>
    /// クエストボス覇級一覧取得
    /// </summary>
    public class QuestBosseventListResponse : ApiResponseBase
    {
        /// <summary>
        /// Parameterless constructor for deserialization.
        /// </summary>
        public QuestBosseventListResponse() { }

        /// <summary>
        /// クエスト覇級情報.
        /// </summary>
        /// <value>The event_quest.</value>
        public List<EventQuestData> event_quest { get; set; }

        /// <summary>
        /// Used only to build event_quest when the server omits it.
        /// </summary>
        public List<int> stage_id { get; set; }

        public void setParam()
        {
            // Keeps server-sent entries as they are. This only runs when event_quest is missing.
            if(event_quest != null)
            {
                return;
            }
            event_quest = new List<EventQuestData>();
            // stage_id must be non-null here. Every generated entry starts as not cleared (0).
            foreach(int id in stage_id)
            {
                event_quest.Add(new EventQuestData { stage_id = id, clear_status = 0 });
            }
        }
    }

    /// <summary>
    /// Stage id with its clear status, where 0 means not cleared.
    /// </summary>
    public class EventQuestData
    {
        public int stage_id;

        //達成
        public int clear_status;
    }
}
