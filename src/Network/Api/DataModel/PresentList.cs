using System;
namespace Network.Api.DataModel
{
	/// <summary>
	/// One gift-box entry. The meaning of value_1 to value_4 depends on type.
	/// </summary>
	[Serializable()]
	public class Present
	{
        /// <summary>
        /// プレゼントBOX一意ID.
        /// </summary>
		public int present_sequence_id;

		/// <summary>
		/// プレゼント種別.
		/// GiftType.GiftTypeModel(公開決定プレゼント種別EXCEL).
		/// </summary>
		public int type;

		/// <summary>
		/// 個数.
		/// </summary>
		public int quantity;

        /// <summary>
        /// 報酬値1 IDorTERRITORY ID.
        /// </summary>
		public int value_1;
		
        /// <summary>
        /// 報酬値2 が入る予定のもの.
        /// </summary>
		public int value_2;
		
        /// <summary>
        /// 報酬値3 が入る予定のもの.
        /// </summary>
		public int value_3;

        /// <summary>
        /// 報酬値4 が入る予定のもの.
        /// </summary>
		public int value_4;

        /// <summary>
        /// ユーザー作成前からのアイテムプレゼント獲得時の付与数.
        /// </summary>
        public int add_min;

		/// <summary>
		/// プレゼントタイトル.
		/// </summary>
		public string title;
		
        /// <summary>
        /// プレゼント説明文.
        /// </summary>
		string _description;

		/// <summary>
		/// HTML line breaks are turned into platform newlines on assignment. The value must not be
		/// null, because Replace is called on it.
		/// </summary>
		public string description{
			get { return _description;}
			set { _description = value.Replace("<br>",System.Environment.NewLine); }
		}
		
        /// <summary>
        /// 受取フラグ< 0:未受取, 1:受取済み>.
        /// </summary>
		public int accepted;
	}
    
   /// <summary>
   /// Generic reward. reward_type selects how the reward_value fields are read.
   /// </summary>
   [Serializable()]
    public class Reward
    {		
        /// <summary>
        /// 報酬種類.
        /// 0:猫缶.
        /// 1:魔力の壺.
        /// 2:称号ポイント.gold
        /// 3:キャラクター.
        /// 4:装備品.
        /// 5:秘伝.
        /// 6:召喚にゃんこメダル.
        /// 7:プレミアムにゃんこメダル.
        /// 8:巻物ボックス開封数.
        /// 9 SP.
        /// </summary>
        public int reward_type; 

        /// <summary>
        /// 報酬個数.
        /// </summary>
        public int quantity;

        /// <summary>
        /// 報酬値1 IDorTERRITORY ID.
        /// </summary>
        public int reward_value_1;
		
        /// <summary>
        /// 報酬値2 レベル.
        /// </summary>
        public int reward_value_2;
		
        /// <summary>
        /// 報酬値3 強化値.
        /// </summary>
        public int reward_value_3;
		
        /// <summary>
        /// 報酬値4.
        /// </summary>
        public int reward_value_4;

        /// <summary>
        /// The reward is an item: a real reward type (item category id; -1 means no reward) that is
        /// not a character, pet or accessory, the kinds the reward popups show with their own
        /// icons (NekoTokugiSPopup: 2, 3, 4).
        /// </summary>
        public bool IsItem
        {
            get
            {
                switch (reward_type)
                {
                    case ItemCategoriesID.ID_CHARACTER:
                    case ItemCategoriesID.ID_PET:
                    case ItemCategoriesID.ID_ACCESSORY:
                        return false;
                }
                return reward_type > 0;
            }
        }
    }

    /// <summary>
    /// Invitation campaign reward, valid between effective_period_from and effective_period_to.
    /// </summary>
    [Serializable()]
    public class CampaignReward : Reward
    {
        /// <summary>
        /// キャンペーンリワードID.
        /// </summary>
        public int id;

        /// <summary>
        /// 配布条件.
        /// </summary>
        public int reward_sequence_no;

        /// <summary>
        /// 必要ユーザー数.
        /// </summary>
        public int invitation_quantity;

        /// <summary>
        /// 有効期間・自分&相手.
        /// </summary>
        public int effective_period_from;

        /// <summary>
        /// 有効期間・自分&相手.
        /// </summary>
        public int effective_period_to;

        /// <summary>
        /// 機材画像ID.
        /// </summary>
        public string image_id;

        /// <summary>
        /// 報酬受取判定 報酬条件の対象値数.
        /// </summary>
        public int invitation_type;
    }
}
