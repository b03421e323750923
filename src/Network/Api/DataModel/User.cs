using System.Collections.Generic;

namespace Network.Api.DataModel
{
    /// <summary>
    /// ユーザー基本.
    /// </summary>
    [System.SerializableAttribute()]
    public class UserBase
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
        /// レベル.
        /// </summary>
        public int level;
    }

    /// <summary>
    /// 称号更新とランク情報を持つもの.
    /// </summary>
    [System.SerializableAttribute()]
    public class RankingResult
    {
        /// <summary>
        /// 直近の称号ID.
        /// </summary>
        public int previous_user_grade_id;

        /// <summary>
        /// 直近の占領数.
        /// </summary>
        public int previous_conquest_count;

        /// <summary>
        /// 称号ID.
        /// </summary>
        public int user_grade_id;

        /// <summary>
        /// 最高ランク.
        /// </summary>
        public HighestRanking highest_ranking;
    }

    /// <summary>
    /// Best ranking result for one territory, carried inside RankingResult.
    /// </summary>
    [System.SerializableAttribute()]
    public class HighestRanking
    {
        /// <summary>
        /// 地点ID.
        /// </summary>
        public int territory_id;

        /// <summary>
        /// 順位.
        /// </summary>
        public int ranking;

        /// <summary>
        /// スコア.
        /// </summary>
        public int score;
    }

    /// <summary>
    /// Full player record. The display_id, name and level fields come from UserBase.
    /// </summary>
    [System.SerializableAttribute()]
    public class User : UserBase
    {
        /// <summary>
        /// EXP.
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
        /// 希少招き猫カンパMaterialId.
        /// </summary>
        public int help_bonus_summons_material_id;

        /// <summary>
        /// 新規プレイ日数フラグ.
        /// </summary>
        public int is_novice;
        
        /// <summary>
        /// 保有アイテムリスト.
        /// </summary>
        public List<Item> item;

        /// <summary>
        /// 初回配布可能フラグ.
        /// </summary>
        public int first_time_flag;
    }

    /// <summary>
    /// One leaderboard entry. Despite their names, equipment_id_1 to equipment_id_3 hold the levels
    /// of the first, second and third equipment.
    /// </summary>
    [System.SerializableAttribute()]
    public class Ranker : UserBase
    {
        /// <summary>
        /// ハイスコア.
        /// </summary>
        public int high_score;
	
        /// <summary>
        /// ランキング順位.
        /// </summary>
        public int rank;

        /// <summary>
        /// 占領数.
        /// </summary>
        public int conquest_count;
	
        /// <summary>
        /// メインキャラクターID.
        /// </summary>
        public int main_character_id;

        /// <summary>
        /// メインキャラクターレベル.
        /// </summary>
        public int main_character_level;
	
        /// <summary>
        /// サポートキャラクターID.
        /// </summary>
        public int support_character_id;
	
        /// <summary>
        /// 先頭装備ID.
        /// </summary>
        public int first_equipment_id;
	
        /// <summary>
        /// 先頭装備LV.
        /// </summary>
        public int equipment_id_1;
	
        /// <summary>
        /// 2個目装備ID.
        /// </summary>
        public int second_equipment_id;
	
        /// <summary>
        /// 2個目装備LV.
        /// </summary>
        public int equipment_id_2;
	
        /// <summary>
        /// 3個目装備ID.
        /// </summary>
        public int third_equipment_id;
	
        /// <summary>
        /// 3個目装備LV.
        /// </summary>
        public int equipment_id_3;
	
        /// <summary>
        /// ステータス.
        /// </summary>
        public int status;
    }

    /// <summary>
    /// Same shape as User. It is kept as its own type for the quest-end response.
    /// </summary>
    [System.SerializableAttribute()]
    public class QuestEndUser : User
    {
    }
}
