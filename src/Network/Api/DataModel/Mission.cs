using System;
using Data;

namespace Network.Api.DataModel
{
    /// <summary>
    /// Player's progress on one mission. Definitions come from master data keyed by mission_id.
    /// </summary>
    [Serializable()]
    public class Mission
    {
        public MissionData BaseData
        {
            // Uses the indexer directly, so an unknown mission_id is not guarded against.
            get { return MasterData.Instance.MissionDatas[mission_id]; }
        }

        public MissionLevelsData LvData
        {
            get { return MasterData.Instance.GetMissionLevelsData(mission_id, level); }
        }

        public Mission.Status MissionStatus
        {
            // Casts status directly. Values other than 0 and 1 give enum values with no name.
            get { return (Mission.Status)status; }
        }

        /// <summary>
        /// ミッションID.
        /// </summary>
        public int mission_id;

        /// <summary>
        /// レベル.
        /// </summary>
        public int level;

        /// <summary>
        /// ステータス.
        /// 0：指令受諾 (未ステータス、未達成)
        /// 1：達成受諾 (ステータス、達成)
        /// </summary>
        public int status;

        /// <summary>
        /// 達成値.
        /// </summary>
        public int achieved;

        /// <summary>
        /// 達成値1.
        /// </summary>
        public int achievement_value_1;

        /// <summary>
        /// 達成値2.
        /// </summary>
        public int achievement_value_2;

        /// <summary>
        /// 新規取得フラグ.
        /// </summary>
        public int is_new;

        /// <summary>
        /// ミッションのステータス.
        /// </summary>
        public enum Status : int
        {
            /// <summary>
            /// 未受注.
            /// </summary>
            ReceiveOrder = 0,

            /// <summary>
            /// 達成.
            /// </summary>
            Achievement = 1,
            
            /// <summary>
            /// ステータス数.
            /// </summary>
            Num,
        };

        /// <summary>
        /// Mission rewards. A reward's reward_type is an item category id (ItemCategoriesID);
        /// Category names those ids for the icon size. Names with no category in this game
        /// (Skill, SkillPiece, Food, Coupon, Gold) take ids outside the category range, so no
        /// reward matches them.
        /// </summary>
        public static class Reward
        {
            public enum Category : int
            {
                Exp = ItemCategoriesID.ID_POINT_ITEM,               // 1 経験値、コインなど
                Nyanko = ItemCategoriesID.ID_CHARACTER,             // 2 キャラクター
                Item = ItemCategoriesID.ID_CHEAT_ITEM,              // 6 アイテム
                Stone = ItemCategoriesID.ID_SUMMON_MATERIAL,        // 7 召喚素材
                Scroll = ItemCategoriesID.ID_SUMMONS_RECIPE,        // 9 特殊合成 (巻物)
                Skill = 1001,
                SkillPiece = 1002,
                Food = 1003,
                Coupon = 1004,
                Gold = 1005,
            }
        }
    }
}
