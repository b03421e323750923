using System.Collections.Generic;

namespace Network.Api.DataModel
{
    /// <summary>
    /// Fields shared by friend, helper and request records.
    /// </summary>
    [System.SerializableAttribute()]
    public class FriendBase
    {
        /// <summary>
        /// ユーザーID.
        /// </summary>
        public string display_id;
		
        /// <summary>
        /// ユーザー名.
        /// </summary>
        public string name;
		
        /// <summary>
        /// ユーザーレベル.
        /// </summary>
        public int level;
		
        /// <summary>
        /// 最終ログイン.
        /// </summary>
        public int last_logined;
		
        /// <summary>
        /// メインキャラクター.
        /// </summary>
        public MainCharacter main_character;
		
        /// <summary>
        /// お助けボーナス素材ID.
        /// </summary>
        public int help_bonus_material_id;
    }

    /// <summary>
    /// Helper candidate, with how often the helper has conquered the current territory.
    /// </summary>
    [System.SerializableAttribute()]
    public class HelperBase : FriendBase
    {
        /// <summary>
        /// 当該城占領回数.
        /// </summary>
        public int territory_in_conquest_count;
    }

    /// <summary>
    /// Helper as reported after a quest, with the bonus material count earned.
    /// </summary>
    [System.SerializableAttribute()]
    public class QuestEndHelper : HelperBase
    {
        /// <summary>
        /// お助けボーナス獲得数.
        /// </summary>
        public int help_bonus_material_count;
    }

    /// <summary>
    /// Helper selectable before a quest, with full loadout and rental time.
    /// </summary>
    [System.SerializableAttribute()]
    public class HelperFriend : HelperBase
    {
        /// <summary>
        /// ステータス.
        /// </summary>
        public int status;
		
        /// <summary>
        /// サポートキャラクター（戦略の力）.
        /// </summary>
        public SupportCharacter support_character;

        /// <summary>
        /// 招き猫カンパ素材.
        /// </summary>
        public List<SummonsMaterial> summons_material;

        /// <summary>
        /// 希少招き猫カンパMaterialId.
        /// </summary>
        public int help_bonus_summons_material_id;
		
        /// <summary>
        /// 現在のステージID.
        /// </summary>
        public int current_stage_id;

        /// <summary>
        /// 到達距離.
        /// </summary>
        public int current_stage_distance;

        /// <summary>
        /// 助っ人利用可能残り時間.
        /// </summary>
        public int rental_available_time;
		
        /// <summary>
        /// 装備（最大3個）.
        /// </summary>
        public Equipment[] equipment;

        /// <summary>
        /// Only 0 and 3 are named. Other status values cast to unnamed enum values.
        /// </summary>
        public enum eStatus : int
        {
            None, // 0
            Friend = 3,
        }
    }

    /// <summary>
    /// Friend list entry with the player progress fields of User.
    /// </summary>
    [System.SerializableAttribute()]
    public class Friend : FriendBase
    {
        /// <summary>
        /// 経験値.
        /// </summary>
        public int exp;
		
        /// <summary>
        /// 称号ID.
        /// </summary>
        public int grade_id;
		
        /// <summary>
        /// 編成ID.
        /// </summary>
        public int group_id;
		
        /// <summary>
        /// 現在のステージID.
        /// </summary>
        public int current_stage_id;
		
        /// <summary>
        /// 到達距離.
        /// </summary>
        public int current_stage_distance;
		
        /// <summary>
        /// チュートリアルの進捗状況.
        /// </summary>
        public int tutorial_progress;
		
        /// <summary>
        /// 新規プレイ日数フラグ.
        /// </summary>
        public int is_novice;

        /// <summary>
        /// 初回配布可能フラグ.
        /// </summary>
        public int first_time_flag;
    }

    /// <summary>
    /// Pending friend request with its request time and signup-input flag.
    /// </summary>
    [System.SerializableAttribute()]
    public class FriendRequest : Friend
    {
        /// <summary>
        /// リクエスト申請時刻.
        /// </summary>
        public int requested;

        /// <summary>
        /// ユーザー作成時フレンドID入力フラグ.
        /// </summary>
        public int input_flag;
    }

    /// <summary>
    /// User record extended with the loadout shown on a profile.
    /// </summary>
    [System.SerializableAttribute()]
    public class FriendGetInfoUser : User
    {
        /// <summary>
        /// メインキャラクター.
        /// </summary>
        public MainCharacter main_character;
		
        /// <summary>
        /// サポートキャラクター（戦略の力）.
        /// </summary>
        public SupportCharacter support_character;
		
        /// <summary>
        /// 装備（最大3個）.
        /// </summary>
        public Equipment[] equipment;
    }
}
