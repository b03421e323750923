/*
 * Holds the battle's enemy records as received, together with reward and kickoff-position records.
 * Each enemy resolves its boss master records by enemy_id and level through MasterData on every
 * property access.
 */
using Data;

namespace Network.Api.DataModel
{
    [System.SerializableAttribute()]
    public class Enemy
    {
        public int grade_id;
		
        /// <summary>
        /// 配置通番.
        /// </summary>
        public int stage_enemy_sequence_id;
		
        /// <summary>
        /// 表示通番.
        /// </summary>
        public int enemy_sequence_no;
		
        /// <summary>
        /// トーテムID.
        /// </summary>
        public int enemy_id;
		
        /// <summary>
        /// レベル.
        /// </summary>
        public int level;

        /// <summary>
        /// 撃破報酬.
        /// </summary>
        public EnemyReward[] reward;

        public int[] reward_summons_recipe;

        /// <summary>
        /// 表示順.
        /// </summary>
        public int order;

        /// <summary>
        /// Round-trips enemy_id as a decimal string; int.Parse throws on text that is not an
        /// integer.
        /// </summary>
        public string ID {
            get{
                return enemy_id.ToString();
            }
            set{
                enemy_id = int.Parse(value);
            }
        }

        /// <summary>
        /// The grade is taken from the level master record, not from grade_id.
        /// </summary>
        public Grade Grade {
            get {
                return (Grade)LevelData.grade;
            }
        }
		
        public string ResourceName{
            get {
                // For an integer series id the D2 specifier pads to two digits, so 7 gives Boss07.
                return string.Format("Boss{0:D2}",BaseData.series_id);
            }
        }
        
        public string ImageDirectoryName
        {
            get {
                // Appends _icon to the fourth entry of the icon bundle name table.
                string directory = Icon.IconDefine.BUNDLE_NAME_FORMAT[3];
                directory += "_icon";
                return directory;
            }
        }

        public int SpecialEffectTopId
        {
            get 
            {
                // Linear in enemy_id: enemy 3 gives 100 + 30 = 130.
                return 100+10*enemy_id;
            }
        }

        public BossData BaseData
        {
            get { return MasterData.Instance.GetBossData(enemy_id); }
        }

        public BossLevelData LevelData
        {
            get { return MasterData.Instance.GetBossLevelData(enemy_id,level); }
        }

        public BossGradeData GradeData
        {
            // Looks up LevelData first, so both the level record and the grade record must exist.
            get { return MasterData.Instance.GetBossGradeData(enemy_id,LevelData.grade); }
        }

        public BossRewardData RewardData
        {
            // Reads through LevelData, so a missing level record fails here as well.
            get { return LevelData.RewardData; }
        }
    }

    [System.SerializableAttribute()]
    public class EnemyReward
    {
        /// <summary>
        /// 報酬タイプ.
        /// </summary>
        public int reward_type;

        /// <summary>
        /// 報酬ID.
        /// </summary>
        public int reward_id;

        /// <summary>
        /// 報酬数.
        /// </summary>
        public int reward_quantity;
    }

    /// <summary>
    /// クエスト開始設定データ.
    /// </summary>
    [System.SerializableAttribute()]
    public class KickoffSetting
    {
        /// <summary>
        /// 表示通番.
        /// </summary>
        public int sequence_id;
    }
}
