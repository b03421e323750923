/*
 * Holds the game's master tables in memory as one shared instance and answers lookups from them.
 * LoadPrimary fills the message, tip and local push tables; LoadSecondary starts a coroutine on a
 * caller-supplied MonoBehaviour that parses many CSV text assets from Resources, waits until every
 * parser reports ready, and then builds the merged item table and the grouped stage reward, reward
 * rate, enemy and ranking reward tables. Most getters read a CSVPerser's ParsedDatas dictionary
 * and return null or an empty list on a miss, while a few index directly and throw instead.
 * Several getters also filter rows by an effective period against Controller's current Unix time.
 * Tables from the secondary load may be empty or partly filled until IsReadySecondary turns true.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace Data
{
    /// <summary>
    /// Shared through SingletonBase; GetStageIDFromTerritoryID and GetStageStaminaCost reach tables
    /// through MasterData.Instance, so they read the singleton's tables rather than those of
    /// whichever object the call is made on.
    /// </summary>
    public class MasterData : SingletonBase<MasterData>
    {
        ///////////////////////////////////////////////////////
        //  client -> server はエラー前提で10001か10002
        private const int HTTP_ERROR_BASE = 10000;
        //  200以上しか取れないので20000
        private const int RESULT_ERROR_BASE = 20000;
        // 欠乏回復ジュエル
        public const int REVOVER_STAMINA_JEWEL = 10;
        // 地方移動ジュエル
        public const int TERRITORY_MOVE_JEWEL = 10;

        public string DataVersion = string.Empty;

        #region データ定義
        /// <summary>
        /// Each CSVPerser keeps one parsed table in ParsedDatas, keyed by the primary key columns
        /// passed in secondaryCoroutine; the int-keyed tables here use a single numeric column, and
        /// the string-keyed ones use a text id or several columns combined.
        /// </summary>
        private CSVPerser<int, UserLevelData> userLvDatas = new CSVPerser<int, UserLevelData>();

        ///////////////////////////////////////////////////////
        private CSVPerser<int, UserLevelupRewardData> userLvupRewardDatas = new CSVPerser<int, UserLevelupRewardData>();
        /// <summary>
        /// Keyed by the id column as text; the int overload of GetNyankoDamaBaseData pads to six
        /// digits, so int lookups only hit when the ids are stored in that form.
        /// </summary>
        private CSVPerser<string, NyankoDamaBaseData> nyankoDamaBaseDatas = new CSVPerser<string, NyankoDamaBaseData>();
        private CSVPerser<string, NyankoDamaLvData> nyankoDamaLvDatas = new CSVPerser<string, NyankoDamaLvData>();
        private CSVPerser<string, NyankoDamaSkillLvData> nyankoDamaSkillLvDatas = new CSVPerser<string, NyankoDamaSkillLvData>();
        private CSVPerser<string, NyankoDamaSpeedData> nyankoDamaSpeedDatas = new CSVPerser<string, NyankoDamaSpeedData>();
        /// <summary>
        /// Maps attack_before to a row carrying attack_after; read by GetNyankoDamaAfterAttack with
        /// a direct index.
        /// </summary>
        private CSVPerser<int, MainCharacterAtkConvert> nyankoDamaAttackDatas = new CSVPerser<int, MainCharacterAtkConvert>();
        /// <summary>
        /// Keyed by rarity and, unlike most tables, loaded from the area folder rather than the
        /// master folder.
        /// </summary>
        private CSVPerser<int, MoveAreaStartpointData> moveAreaStartpointDatas = new CSVPerser<int, MoveAreaStartpointData>();
        private CSVPerser<string, NyankoDamaOverlapRewardData> nyankoDamaOverlapRewardDatas = new CSVPerser<string, NyankoDamaOverlapRewardData>();

        ///////////////////////////////////////////////////////
        private CSVPerser<string, ToriGunshiBaseData> toriGunshiBaseDatas = new CSVPerser<string, ToriGunshiBaseData>();
        private CSVPerser<string, ToriGunshiSkillLvData> toriGunshiSkillLvDatas = new CSVPerser<string, ToriGunshiSkillLvData>();
        private CSVPerser<string, ToriGunshiOverlapRewardData> toriGunshiOverlapRewardDatas = new CSVPerser<string, ToriGunshiOverlapRewardData>();

        ///////////////////////////////////////////////////////
        private CSVPerser<string, AccessoryBaseData> accessoryBaseDatas = new CSVPerser<string, AccessoryBaseData>();
        private CSVPerser<string, AccessorySkillLvData> accessorySkillLvDatas = new CSVPerser<string, AccessorySkillLvData>();
        /// <summary>
        /// Created in the constructor and filled in place by secondaryCoroutine through its
        /// SkillDatas and SkillLvDatas parsers, so the SkillTable property is non-null from the
        /// start but empty until the secondary load runs.
        /// </summary>
        private SkillTable skillTable;

        ///////////////////////////////////////////////////////
        private CSVPerser<string, BestPartnerBonusData> bestPartnerBonusDatas = new CSVPerser<string, BestPartnerBonusData>();

        ///////////////////////////////////////////////////////
        //ステージ系
        private CSVPerser<string, StageTypeListData> stageTypeListDatas = new CSVPerser<string, StageTypeListData>();
        private CSVPerser<int, StageData> stagesDatas = new CSVPerser<int, StageData>();
        /// <summary>
        /// Keyed by stage_id and grade_id; besides its own getter, GetStageStaminaCost reads it to
        /// override a stage's stamina cost.
        /// </summary>
        private CSVPerser<string, StageEventControlsData> stageEventControlsDatas = new CSVPerser<string, StageEventControlsData>();

        //エリア
        private CSVPerser<int, AreaData> areaDatas = new CSVPerser<int, AreaData>();

        /////////////---撃破報酬系作り直し
        private Dictionary<int, StageRewardQuantityData> stageRewardQuantityDatas = new Dictionary<int, StageRewardQuantityData>();
        /// <summary>
        /// Filled by convert4StageRewardRateData once every parser is done; each list holds all
        /// rate rows that share one id, in parse order.
        /// </summary>
        private Dictionary<int, List<StageRewardRateData>> stageRewardRateDatas = new Dictionary<int, List<StageRewardRateData>>();
        /// <summary>
        /// Filled by convert4StageEnemyData under a key built from stage_id and grade_id, so one
        /// stage and grade pair maps to all of its enemy rows.
        /// </summary>
        private Dictionary<string, List<StageEnemyData>> stageEnemyDatas = new Dictionary<string, List<StageEnemyData>>();

        /// <summary>
        /// Keyed by stage_id and grade_id; GetStageStaminaCost looks it up with the int overload of
        /// MakePrimaryKey.
        /// </summary>
        private CSVPerser<string, StageStaminaCostData> stageStaminaCostDatas = new CSVPerser<string, StageStaminaCostData>();

        ///////////////////////////////////////////////////////
        private CSVPerser<int, TerritoriesData> territoriesDatas = new CSVPerser<int, TerritoriesData>();
        /// <summary>
        /// Filled by convert4StageRewardData, which clears it first, and read through
        /// GetStageRewardDatas with the same stage and grade key.
        /// </summary>
        public Dictionary<string, List<StageRewardData>> stageRewardDatas = new Dictionary<string, List<StageRewardData>>();

        ///////////////////////////////////////////////////////
        //ボス関連
        private CSVPerser<int, BossData> bossDatas = new CSVPerser<int, BossData>();
        private CSVPerser<string, BossLevelData> bossLevelDatas = new CSVPerser<string, BossLevelData>();
        private CSVPerser<int, BossRewardData> bossRewardDatas = new CSVPerser<int, BossRewardData>();
        private CSVPerser<string, BossGradeData> bossGradeDatas = new CSVPerser<string, BossGradeData>();

        private CSVPerser<int, BossPatternData> bossPatternDatas = new CSVPerser<int, BossPatternData>();

        /// <summary>
        /// Keyed by area_lv, enemy_id and enemy_lv together, so one area level can own many rows;
        /// GetBossChoiseDatas gathers them by scanning.
        /// </summary>
        private CSVPerser<string, EnemyChoise> bossChoiseDatas = new CSVPerser<string, EnemyChoise>();

        ///////////////////////////////////////////////////////
        //合成素材
        private CSVPerser<int, ItemCategoriesData> itemCategoriesDatas = new CSVPerser<int, ItemCategoriesData>();
        /// <summary>
        /// Merged table of ItemsData, CheatItemData and EvolutionMaterialData rows, rebuilt at the
        /// end of secondaryCoroutine; the keys come from each parser, so the three sources must not
        /// share a key or Dictionary.Add throws during the merge.
        /// </summary>
        private Dictionary<string, ItemDataBase> itemDatas = new Dictionary<string, ItemDataBase>();

        ///////////////////////////////////////////////////////
        //ランキング
        private CSVPerser<int, RankingDatesData> rankingDatesDatas = new CSVPerser<int, RankingDatesData>();
        // rewardId : grade : lowestRanking : data
        private Dictionary<string, Dictionary<int, List<RankingRewardData>>> rankingRewardDatas = new Dictionary<string, Dictionary<int, List<RankingRewardData>>>();

        ///////////////////////////////////////////////////////
        //text_msgは複数のsqliteにまたがっているため個別につながない
        private Dictionary<string, TextMessageData> uiMessageDatas = new Dictionary<string, TextMessageData>();

        ///////////////////////////////////////////////////////
        private Dictionary<string, CastleSkillData> castleSkillData = new Dictionary<string, CastleSkillData>();
        /// <summary>
        /// Nothing in the load coroutines fills this or castleSkillData; both are reached only
        /// through the public setters and getters.
        /// </summary>
        private Dictionary<string, CastleSkillTextData> castleSkillTextDatas = new Dictionary<string, CastleSkillTextData>();

        ///////////////////////////////////////////////////////
        private CSVPerser<int, SummonsMaterialData> summonsMaterialDatas = new CSVPerser<int, SummonsMaterialData>();
        /// <summary>
        /// Keyed by id; GetSummonsRecipeData reads it through SummonsRecipeDatas with TryGetValue.
        /// </summary>
        private CSVPerser<int, SummonsRecipeData> summonsRecipeDatas = new CSVPerser<int, SummonsRecipeData>();
        private CSVPerser<string, SummonsConditionData> summonsConditionDatas = new CSVPerser<string, SummonsConditionData>();
        /// <summary>
        /// Keyed by summons_id and summons_object_id; GetEncounterRate scans every row rather than
        /// using the key.
        /// </summary>
        private CSVPerser<string, Summons1stLotsData> summons1stLotDatas = new CSVPerser<string, Summons1stLotsData>();
        private CSVPerser<string, SummonsObjectsData> summonsObjectDatas = new CSVPerser<string, SummonsObjectsData>();
        /// <summary>
        /// Keyed by leftovers_quantity as text; GetSummonsSoulCost walks the rows and keeps the
        /// last threshold that fits.
        /// </summary>
        private CSVPerser<string, SummonsSoulCostData> summonsSoulCostDatas = new CSVPerser<string, SummonsSoulCostData>();

        ///////////////////////////////////////////////////////
        private CSVPerser<string, PurchaseItemData> purchaseItemDatas = new CSVPerser<string, PurchaseItemData>();
        /// <summary>
        /// Keyed by purchase_item_id, object_type and object_id, so one purchase item can own
        /// several content rows.
        /// </summary>
        private CSVPerser<string, PurchaseItemContentsData> purchaseItemContentsDatas = new CSVPerser<string, PurchaseItemContentsData>();
        private CSVPerser<string, NcoinRateData> ncoinRateDatas = new CSVPerser<string, NcoinRateData>();

        ///////////////////////////////////////////////////////
        //クエスト
        private CSVPerser<int, MissionData> missionDatas = new CSVPerser<int, MissionData>();
        /// <summary>
        /// Keyed by mission_id and level; GetMissionLevelsData rebuilds that key from the two
        /// values as text.
        /// </summary>
        private CSVPerser<string, MissionLevelsData> missionLevelsDatas = new CSVPerser<string, MissionLevelsData>();
        private CSVPerser<int, MissionRewardsData> missionRewardsDatas = new CSVPerser<int, MissionRewardsData>();

        ///////////////////////////////////////////////////////
        //ログインスタンプ
        private CSVPerser<int, LoginStampsData> loginStampsDatas = new CSVPerser<int, LoginStampsData>();
        /// <summary>
        /// Keyed by reward_sequence_no, not by stamp id and day, which is why
        /// GetLoginStampRewadsData scans the rows.
        /// </summary>
        private CSVPerser<int, LoginStampRewardsData> loginStampRewardsData = new CSVPerser<int, LoginStampRewardsData>();

        ///////////////////////////////////////////////////////
        //バナー
        private CSVPerser<int, BannerData> bannerDatas = new CSVPerser<int, BannerData>();

        ///////////////////////////////////////////////////////
        //スキル
        private CSVPerser<int, SkillControlData> skillControlDatas = new CSVPerser<int, SkillControlData>();

        ///////////////////////////////////////////////////////
        //招待キャンペーン
        private CSVPerser<string, InvitationRewardData> invitationRewardDatas = new CSVPerser<string, InvitationRewardData>();

        ///////////////////////////////////////////////////////
        //Twitterガイドつぶやきキャンペーン
        private CSVPerser<int, GuidTweetData> guidTweetDatas = new CSVPerser<int, GuidTweetData>();
        private CSVPerser<string, GuidTweetTextData> guidTweetTextDatas = new CSVPerser<string, GuidTweetTextData>();

        ///////////////////////////////////////////////////////
        //配置リストマスタ
        private CSVPerser<int, PlacementListData> placementListDatas = new CSVPerser<int, PlacementListData>();

        ///////////////////////////////////////////////////////
        //期間限定スキルマスタ
        private CSVPerser<int, LimitedSkillData> limitedSkill = new CSVPerser<int, LimitedSkillData>();

        ///////////////////////////////////////////////////////
        //キャッスル制圧ご褒美マスタ
        private CSVPerser<int, CastleConquestDailyBonusData> castleConquestDailyBonusDatas = new CSVPerser<int, CastleConquestDailyBonusData>();
        private CSVPerser<int, AreaConquestDailyBonusData> areaConquestDailyBonusDatas = new CSVPerser<int, AreaConquestDailyBonusData>();
        /// <summary>
        /// Keyed by bonus_id, reward_type and reward_value_1, so one bonus can list several
        /// rewards; GetConquestDailyBonusRewardsDatas gathers them by bonus_id.
        /// </summary>
        private CSVPerser<string, ConquestDailyBonusRewardsData> conquestDailyBonusRewardsDatas = new CSVPerser<string, ConquestDailyBonusRewardsData>();
        #endregion

        //// accessors
        #region accessors
        public Dictionary<int, UserLevelData> UserLvDatas
        {
            get { return userLvDatas.ParsedDatas; }
        }
        public Dictionary<int, UserLevelupRewardData> UserLvupRewardDatas
        {
            get { return userLvupRewardDatas.ParsedDatas; }
        }

        public Dictionary<string, NyankoDamaBaseData> NyankoDamaBaseDatas
        {
            get { return nyankoDamaBaseDatas.ParsedDatas; }
        }
        public NyankoDamaBaseData GetNyankoDamaBaseData(int id)
        {
            // Pads to six digits before the string lookup, so id 123 looks up key "000123"; a
            // missing id gives null like the string overload.
            return GetNyankoDamaBaseData(id.ToString("D6"));
        }
        public NyankoDamaBaseData GetNyankoDamaBaseData(string id)
        {
            NyankoDamaBaseData data;
            if (nyankoDamaBaseDatas.ParsedDatas.TryGetValue(id, out data))
            {
                return data;
            }
            return null;
        }
        public Dictionary<string, NyankoDamaLvData> NyankoDamaLvDatas
        {
            get { return nyankoDamaLvDatas.ParsedDatas; }
        }
        public NyankoDamaLvData GetNyankoDamaLvData(string id, int level)
        {
            NyankoDamaLvData data;
            // The key is made from the character id and the level's decimal text, in the same
            // order as the main_character_levels key columns main_character_id and level; any
            // other order or form would miss.
            if (NyankoDamaLvDatas.TryGetValue(SystemUtils.MakePrimaryKey<string>(id, level.ToString()), out data))
            {
                return data;
            }
            return null;
        }
        public Dictionary<string, NyankoDamaSkillLvData> NyankoDamaSkillLvDatas
        {
            get { return nyankoDamaSkillLvDatas.ParsedDatas; }
        }
        public NyankoDamaSkillLvData GetNyankoDamaSkillLvData(string id, int level)
        {
            NyankoDamaSkillLvData data;
            // Same key scheme as GetNyankoDamaLvData, matched against main_character_skill_levels,
            // which is keyed by main_character_id and level.
            if (NyankoDamaSkillLvDatas.TryGetValue(SystemUtils.MakePrimaryKey<string>(id, level.ToString()), out data))
            {
                return data;
            }
            return null;
        }
        public Dictionary<string, NyankoDamaSpeedData> NyankoDamaSpeedDatas
        {
            get { return nyankoDamaSpeedDatas.ParsedDatas; }
        }
        public NyankoDamaSpeedData GetNyankoDamaSpeedData(int id, int grade)
        {
            NyankoDamaSpeedData data;
            // Uses the int overload of MakePrimaryKey to match the id and grade key columns of
            // main_character_speeds; an absent pair gives null.
            if (NyankoDamaSpeedDatas.TryGetValue(SystemUtils.MakePrimaryKey(id, grade), out data))
            {
                return data;
            }
            return null;
        }
        public int GetNyankoDamaAfterAttack(int before_attack)
        {
            // Indexes directly, so an attack value with no attack_before row throws
            // KeyNotFoundException instead of returning a default.
            return nyankoDamaAttackDatas.ParsedDatas[before_attack].attack_after;
        }

        public MoveAreaStartpointData MoveAreaStartpoint(int rality)
        {
            // Also a direct index into the rarity-keyed table, so an unknown rarity throws rather
            // than returning null.
            return moveAreaStartpointDatas.ParsedDatas[rality];
        }

        public Dictionary<string, NyankoDamaOverlapRewardData> NyankoDamaOverlapRewardDatas
        {
            get { return nyankoDamaOverlapRewardDatas.ParsedDatas; }
        }

        /// <summary>
        /// Scans every overlap reward row and keeps those whose main_character_id equals id, so the
        /// cost grows with table size; an id with no rows gives an empty list, never null.
        /// </summary>
        public List<NyankoDamaOverlapRewardData> GetNyankoDamaOverlapRwardDatas(int id)
        {
            List<NyankoDamaOverlapRewardData> result = new List<NyankoDamaOverlapRewardData>();
            foreach (KeyValuePair<string, NyankoDamaOverlapRewardData> pair in NyankoDamaOverlapRewardDatas)
            {
                if (pair.Value.main_character_id == id)
                {
                    result.Add(pair.Value);
                }
            }
            return result;
        }

        public bool IsNyankoDamaID(string id)
        {
            // Checks only the base table's keys, so a caller passing an id as text must use the
            // same form as the id column.
            return NyankoDamaBaseDatas.ContainsKey(id);
        }

        public Dictionary<string, ToriGunshiBaseData> ToriGunshiBaseDatas
        {
            get { return toriGunshiBaseDatas.ParsedDatas; }
        }
        public ToriGunshiBaseData GetToriGunshiBaseData(int id)
        {
            // Pads to five digits, one fewer than the main character lookup, so 45 becomes
            // "00045".
            return GetToriGunshiBaseData(id.ToString("D5"));
        }
        public ToriGunshiBaseData GetToriGunshiBaseData(string id)
        {
            ToriGunshiBaseData data;
            if (toriGunshiBaseDatas.ParsedDatas.TryGetValue(id, out data))
            {
                return data;
            }
            return null;
        }
        public Dictionary<string, ToriGunshiSkillLvData> ToriGunshiSkillLvDatas
        {
            get { return toriGunshiSkillLvDatas.ParsedDatas; }
        }
        public ToriGunshiSkillLvData GetToriGunshiSkillLvData(int id, int level)
        {
            ToriGunshiSkillLvData data;
            // Builds the key by hand as a five-digit id, an underscore and the level, so id 45 at
            // level 3 gives "00045_3"; this must equal the key the parser formed from
            // support_character_id and level, or every lookup returns null.
            string key = id.ToString("D5") + "_" + level;
            if (ToriGunshiSkillLvDatas.TryGetValue(key, out data))
            {
                return data;
            }
            return null;
        }

        public bool IsToriGunshiID(string id)
        {
            return ToriGunshiBaseDatas.ContainsKey(id);
        }

        public Dictionary<string, ToriGunshiOverlapRewardData> ToriGunshiOverlapRewardDatas
        {
            get { return toriGunshiOverlapRewardDatas.ParsedDatas; }
        }

        /// <summary>
        /// Same linear filter as the main character version, matching on support_character_id; no
        /// match gives an empty list.
        /// </summary>
        public List<ToriGunshiOverlapRewardData> GetToriGunshiOverlapRwardDatas(int id)
        {
            List<ToriGunshiOverlapRewardData> result = new List<ToriGunshiOverlapRewardData>();
            foreach (KeyValuePair<string, ToriGunshiOverlapRewardData> pair in ToriGunshiOverlapRewardDatas)
            {
                if (pair.Value.support_character_id == id)
                {
                    result.Add(pair.Value);
                }
            }
            return result;
        }

        public Dictionary<string, AccessoryBaseData> AccessoryBaseDatas
        {
            get { return accessoryBaseDatas.ParsedDatas; }
        }

        public AccessoryBaseData GetAccessoryBaseData(string id)
        {
            AccessoryBaseData data;
            if (accessoryBaseDatas.ParsedDatas.TryGetValue(id, out data))
            {
                return data;
            }
            return null;
        }

        public Dictionary<string, AccessorySkillLvData> AccessorySkillLvDatas
        {
            get { return accessorySkillLvDatas.ParsedDatas; }
        }

        public AccessorySkillLvData GetAccessorySkillLvData(string id, int level)
        {
            AccessorySkillLvData data;
            // Key order is equipment id then level text, matching the equipment_levels key columns
            // equipment_id and level.
            if (AccessorySkillLvDatas.TryGetValue(SystemUtils.MakePrimaryKey<string>(id, level.ToString()), out data))
            {
                return data;
            }
            return null;
        }

        public bool IsAccessoryID(string id)
        {
            return AccessoryBaseDatas.ContainsKey(id);
        }


        public SkillTable SkillTable
        {
            get { return skillTable; }
        }

        public Dictionary<string, BestPartnerBonusData> BestPartnerBonusDatas
        {
            get { return bestPartnerBonusDatas.ParsedDatas; }
        }
        public List<BestPartnerBonusData> GetBestPartnerBonusData(int nyankoSeriesId, int toriId)
        {
            List<BestPartnerBonusData> result = new List<BestPartnerBonusData>();
            string key = string.Format("{0:D5}_{1:D5}", nyankoSeriesId, toriId);
            // Matches on the row fields, not on the dictionary key, so every bonus row for the
            // series and support pair is returned in enumeration order.
            foreach (KeyValuePair<string, BestPartnerBonusData> pair in bestPartnerBonusDatas.ParsedDatas)
            {
                if (pair.Value.main_character_series_id == nyankoSeriesId && pair.Value.support_character_id == toriId)
                {
                    result.Add(pair.Value);
                }
            }

            return result;
        }

        public Dictionary<string, StageTypeListData> StageTypeListDatas
        {
            get { return stageTypeListDatas.ParsedDatas; }
        }

        public Dictionary<int, StageData> StagesDatas
        {
            get { return stagesDatas.ParsedDatas; }
        }
        public StageData GetStageData(int id)
        {
            StageData data;
            if (StagesDatas.TryGetValue(id, out data))
            {
                return data;
            }
            return null;
        }

        // mapIDからステージ取得
        public int GetStageIDFromMapID(int mapID)
        {
            // Returns the id of the first stage whose map_id matches in enumeration order, or 0
            // when none does; if two stages share a map, the result depends on that order.
            foreach (StageData elem in StagesDatas.Values)
            {
                if (elem.map_id == mapID)
                {
                    return elem.id;
                }
            }

            return 0;
        }

        // 国IDからステージ取得
        public int GetStageIDFromTerritoryID(int territoryId)
        {
            // Indexes TerritoriesDatas directly, so an unknown territory id throws
            // KeyNotFoundException instead of yielding 0.
            return GetStageIDFromMapID(MasterData.Instance.TerritoriesDatas[territoryId].map_id);
        }

        public StageEventControlsData GetStageEventControlsData(int stage_id, int grade_id)
        {
            // Key is the stage and grade joined by an underscore, so stage 12 at grade 3 gives
            // "12_3"; it has to match the key formed from stage_id and grade_id when
            // stage_event_controls was parsed.
            string id = stage_id + "_" + grade_id;
            StageEventControlsData data;
            if (stageEventControlsDatas.ParsedDatas.TryGetValue(id, out data))
            {
                return data;
            }
            return null;
        }

        public List<StageRewardData> GetStageRewardDatas(int stageId, int gradeId)
        {
            List<StageRewardData> data;
            // Reads the lists built by convert4StageRewardData, so before the secondary load
            // finishes this returns null for every stage.
            if (stageRewardDatas.TryGetValue(SystemUtils.MakePrimaryKey<int>(stageId, gradeId), out data))
            {
                return data;
            }
            return null;
        }

        /// <summary>
        /// Reads stageRewardQuantityDatas, which none of the load steps fill, so this returns
        /// whatever callers have placed there.
        /// </summary>
        public StageRewardQuantityData GetStageRewardQuantityDatas(int sequenceId)
        {
            StageRewardQuantityData data;
            if (stageRewardQuantityDatas.TryGetValue(sequenceId, out data))
            {
                return data;
            }
            return null;
        }

        public List<StageRewardRateData> GetStageRewardRateDatas(int rateSequenceId)
        {
            List<StageRewardRateData> data;
            // The id here is the rate row's own id, the same value convert4StageRewardRateData
            // grouped on.
            if (stageRewardRateDatas.TryGetValue(rateSequenceId, out data))
            {
                return data;
            }
            return null;
        }

        public List<StageEnemyData> GetStageEnemyDatass(int stageId, int gradeId)
        {
            List<StageEnemyData> data;
            // Grouped enemy rows for the stage and grade, or null when the pair has none or
            // grouping has not run yet.
            if (stageEnemyDatas.TryGetValue(SystemUtils.MakePrimaryKey<int>(stageId, gradeId), out data))
            {
                return data;
            }
            return null;
        }

        public StageStaminaCostData GetStageStaminaCost(int stageId, int gradeId)
        {
            StageStaminaCostData val = null;
            // TryGetValue leaves val null on a miss, and a null result is returned as is with no
            // event adjustment.
            stageStaminaCostDatas.ParsedDatas.TryGetValue(SystemUtils.MakePrimaryKey<int>(stageId, gradeId), out val);

            StageEventControlsData ctlData = MasterData.Instance.GetStageEventControlsData(stageId, gradeId);
            if (ctlData != null && val != null)
            {
                // When both rows exist, stamina_cost on the returned object is replaced by the
                // event's cost_adjust; without an event row the table's own cost stays.
                val.stamina_cost = ctlData.cost_adjust;
            }
            return val;
        }

        public Dictionary<int, TerritoriesData> TerritoriesDatas
        {
            get { return territoriesDatas.ParsedDatas; }
        }
        public TerritoriesData GetTerritoriesData(int id)
        {
            TerritoriesData data;
            if (TerritoriesDatas.TryGetValue(id, out data))
            {
                return data;
            }
            return null;
        }

        //--ボス関連----------------------------
        public Dictionary<int, BossData> BossDatas
        {
            get { return bossDatas.ParsedDatas; }
        }
        public BossData GetBossData(int id)
        {
            BossData data;
            if (bossDatas.ParsedDatas.TryGetValue(id, out data))
            {
                return data;
            }
            return null;
        }

        public BossLevelData GetBossLevelData(int id, int level)
        {
            BossLevelData data;
            // Key from the int overload of MakePrimaryKey, matching the enemy_levels key columns
            // enemy_id and level.
            if (bossLevelDatas.ParsedDatas.TryGetValue(SystemUtils.MakePrimaryKey<int>(id, level), out data))
            {
                return data;
            }
            return null;
        }

        public BossRewardData GetBossRewardData(int rewardId)
        {
            BossRewardData data;
            if (bossRewardDatas.ParsedDatas.TryGetValue(rewardId, out data))
            {
                return data;
            }
            return null;
        }

        public BossGradeData GetBossGradeData(int id, int grade)
        {
            BossGradeData data;
            // Key from enemy id and grade, matching the enemy_grades key columns enemy_id and
            // grade.
            if (bossGradeDatas.ParsedDatas.TryGetValue(SystemUtils.MakePrimaryKey<int>(id, grade), out data))
            {
                return data;
            }
            return null;
        }

        /// <summary>
        /// This one-argument overload reads the pattern table keyed by pattern_id and returns
        /// BossPatternData, not a grade row.
        /// </summary>
        public BossPatternData GetBossGradeData(int id)
        {
            BossPatternData data;
            if (bossPatternDatas.ParsedDatas.TryGetValue(id, out data))
            {
                return data;
            }
            return null;
        }

        /// <summary>
        /// Gathers every enemy_choise row with the given area_lv; no match gives an empty list.
        /// </summary>
        public List<EnemyChoise> GetBossChoiseDatas(int area_lv)
        {
            List<EnemyChoise> result = new List<EnemyChoise>();
            foreach (KeyValuePair<string, EnemyChoise> pair in bossChoiseDatas.ParsedDatas)
            {
                if (pair.Value.area_lv == area_lv)
                {
                    result.Add(pair.Value);
                }
            }

            return result;
        }

        public Dictionary<int, ItemCategoriesData> ItemCategoriesDatas
        {
            get { return itemCategoriesDatas.ParsedDatas; }
        }
        public ItemDataBase GetItemData(int itemId, int categoryId)
        {
            ItemDataBase data;
            // Key order is item id then category id, matching the id and category_id key columns
            // used for the items table that fills itemDatas.
            if (itemDatas.TryGetValue(SystemUtils.MakePrimaryKey<int>(itemId, categoryId), out data))
            {
                return data;
            }
            return null;
        }

        public Dictionary<int, ItemDataBase> GetItemDatasFromCategory(int categoryId)
        {
            Dictionary<int, ItemDataBase> result = new Dictionary<int, ItemDataBase>();
            foreach (KeyValuePair<string, ItemDataBase> pair in itemDatas)
            {
                if (pair.Value.category_id == categoryId)
                {
                    // Re-keys by the item's own id, so two rows with the same id in one category
                    // would make Add throw.
                    result.Add(pair.Value.id, pair.Value);
                }
            }

            return result;
        }

        public Dictionary<int, RankingDatesData> RankingDatesDatas
        {
            get { return rankingDatesDatas.ParsedDatas; }
        }

        public RankingDatesData GetRankingDatesData(int id)
        {
            RankingDatesData data;
            if (RankingDatesDatas.TryGetValue(id, out data))
            {
                return data;
            }
            return null;
        }

        public Dictionary<int, Dictionary<int, List<RankingRewardData>>> GetRewardData(int rewardId)
        {
            Dictionary<int, Dictionary<int, List<RankingRewardData>>> result = new Dictionary<int, Dictionary<int, List<RankingRewardData>>>();
            // Always asks for grades 1 through 5, and a grade with no rows puts a null value in
            // the result rather than leaving that key out.
            for (int i = 1; i <= 5; i++)
            {
                result.Add(i, GetRewardData(rewardId, i));
            }
            return result;
        }

        public Dictionary<int, List<RankingRewardData>> GetRewardData(int rewardId, int gradeId)
        {
            Dictionary<int, List<RankingRewardData>> data;
            // The inner dictionary maps lowest_ranking to the rows that share it, as built by
            // convert4RankingRewardData.
            if (rankingRewardDatas.TryGetValue(SystemUtils.MakePrimaryKey<int>(rewardId, gradeId), out data))
            {
                return data;
            }
            return null;
        }

        public Dictionary<string, TextMessageData> TextMessageDatas
        {
            get { return uiMessageDatas; }
        }
        public string GetMessagText(string id)
        {
            TextMessageData data;
            if (TextMessageDatas.TryGetValue(id, out data))
            {
                return data.msg;
            }
            // A missing id gives an empty string, so a missing message shows as blank instead of
            // failing.
            return string.Empty;
        }
        public string GetMessagText(int id)
        {
            TextMessageData data;
            // The int overload looks up the id's decimal text, so 30004 reads key "30004".
            if (TextMessageDatas.TryGetValue(id.ToString(), out data))
            {
                return data.msg;
            }
            return string.Empty;
        }

        public string GetErrorMessage(Network.Api.ApiRequestResult apiResult)
        {
            // HttpStatus - 10000
            // ResultCode - 20000
            // そうした方がコードとして合わせやすくなるため
            string key = string.Empty;
            if (apiResult.IsDispose)
            {
                // A disposed request takes the fixed key 151 ahead of any status or result check.
                key = 151.ToString();
            }
            else if (apiResult.status_code != Network.HttpStatusCode.Ok)
            {
                // An enum plus an int stays the enum type, and ToString prints the number when no
                // member has that value, so status 404 would give key "10404".
                key = ((Network.HttpStatusCode)apiResult.status_code + HTTP_ERROR_BASE).ToString();
            }
            else if ((int)apiResult.result_code != 0)
            {
                // Only reached with an Ok status; a nonzero result code of 3 would give key
                // "20003" in the same way.
                key = ((Network.Api.ApiResultCode)apiResult.result_code + RESULT_ERROR_BASE).ToString();
            }
            string errString = string.Empty;
            if (apiResult.error_message != null)
            {
                // The server text may carry <br> tags; they are turned into platform line breaks
                // before the text goes into the template.
                errString = apiResult.error_message.Replace("<br>", System.Environment.NewLine);
            }
            else
            {
                errString = string.Empty;
            }

            TextMessageData data;
            if (TextMessageDatas.TryGetValue(key, out data))
            {
                // The stored message is a format template whose {0} receives the server text.
                string display_error = string.Format(data.msg, errString);
                return display_error;
            }

            Debug.LogError("GetErrorMessage.KeyNotFound = " + key);
            // On a miss the key is logged and message 30004 is used as the template with the key
            // as {0}, followed by the server text on a new line.
            return string.Format(GetMessagText(30004) + System.Environment.NewLine + errString, key);
        }

        public Dictionary<string, TipsData> TipsDatas
        {
            get;
            // Set only inside the class; the constructor gives an empty dictionary so LoadPrimary
            // can fill it in place.
            private set;
        }

        public Dictionary<string, LocalPushData> LocalPushDatas
        {
            get;
            private set;
        }

        public LocalPushData GetLocalPushDatas(LocalPushData.ShowType type)
        {
            List<LocalPushData> datas = new List<LocalPushData>();
            int t = (int)type;
            foreach (KeyValuePair<string, LocalPushData> pair in LocalPushDatas)
            {
                // Only rows whose os field is 2 are candidates, whatever the type.
                if (pair.Value.type == t
                    && pair.Value.os == 2)
                {
                    datas.Add(pair.Value);
                }
            }

            // No matching row gives null, so callers must handle a missing push text.
            if (datas.Count == 0)
            {
                return null;
            }

            // Unity's int Random.Range excludes its upper bound, so the index runs from 0 to Count
            // - 1 and each matching row is equally likely.
            int rand = Random.Range(0, datas.Count);

            return datas[rand];
        }

        public Dictionary<string, MiniGameRewardData> MiniGameRewardDatas
        {
            get;
            private set;
        }

        // 研究所
        /// <summary>
        /// 国情報
        ///内部ID		key01	-
        ///		例：country:human
        ///パラメーター名	key02	－
        ///		職業
        ///防御力補正		ni_count1
        ///体力補正		ni_job_def_bonus1
        ///最大欠乏値補正	ni_job_max_st_bonus1
        ///経験値補正		ni_job_exp_bonus1
        ///コスト補正		ni_job_cost_recoverry1
        ///友情度補正		ni_job_friend
        ///おそうじヒット	ni_job_reja_bonus1
        ///ドック強化ポイント補正	ni_job_image_bonus1
        ///ドック権利者キャラ印象補正	speak_favorite
        ///研究所研究キャラクター印象補正	laboratory_character_bonus
        ///要求ポイント補正	point_down
        ///付与研究ポイント最低値	mustup
        ///経験値ボーナスリセット時間	time_exp_rvise
        ///おみくじ時間	juel_time_bonus
        ///地方商人時間	merchant_time_bonus
        ///地方商人価格補正	merchant_jewel_bonus
        /// </summary>
        public Dictionary<string, CastleSkillData> CastleSkillDatas
        {
            get { return castleSkillData; }
            // The setter replaces the whole dictionary, so code holding the old one keeps reading
            // the old data.
            set { castleSkillData = value; }
        }

        /// <summary>
        /// 国情報一覧
        /// </summary>
        public Dictionary<string, CastleSkillTextData> CastleSkillTextDatas
        {
            get { return castleSkillTextDatas; }
            set { castleSkillTextDatas = value; }
        }

        /// <summary>
        /// 召喚素材テーブル
        /// </summary>
        public Dictionary<int, SummonsMaterialData> SummonsMaterialDatas
        {
            get { return summonsMaterialDatas.ParsedDatas; }
        }

        /// <summary>
        /// 召喚レシピテーブル
        /// </summary>
        public SummonsRecipeData GetSummonsRecipeData(int id)
        {
            SummonsRecipeData data;
            if (SummonsRecipeDatas.TryGetValue(id, out data))
            {
                return data;
            }
            return null;
        }
        public Dictionary<int, SummonsRecipeData> SummonsRecipeDatas
        {
            get { return summonsRecipeDatas.ParsedDatas; }
        }

        /// <summary>
        /// 召喚条件テーブル
        /// </summary>
        public Dictionary<string, SummonsConditionData> SummonsConditionDatas
        {
            get { return summonsConditionDatas.ParsedDatas; }
        }
        public SummonsConditionData GetSummonsConditionData(int recipe_id, int material_id)
        {
            SummonsConditionData data;
            // Key from the recipe id and the material id, matching the summons_conditions key
            // columns summons_recipe_id and summons_material_id.
            if (SummonsConditionDatas.TryGetValue(SystemUtils.MakePrimaryKey(recipe_id, material_id), out data))
            {
                return data;
            }
            return null;
        }

        /// <summary>
        /// エンカウント率取得
        /// </summary>
        /// <returns>エンカウント率</returns>
        public int GetEncounterRate(int id, int summons_object_id)
        {
            int rate = 0;
            using (Dictionary<string, Summons1stLotsData>.Enumerator itr = Summons1stLotDatas.GetEnumerator())
            {
                while (itr.MoveNext())
                {
                    KeyValuePair<string, Summons1stLotsData> pair = itr.Current;
                    if (pair.Value.summons_id == id && pair.Value.summons_object_id == summons_object_id)
                    {
                        // Adds rather than returning on the first match, so rows for the same
                        // summons and object add up; rates 30 and 20 give 50, and no match gives
                        // 0.
                        rate += pair.Value.encounter_rate;
                    }
                }
            }
            return rate;
        }

        /// <summary>
        /// 召喚一次抽選テーブル
        /// </summary>
        public Dictionary<string, Summons1stLotsData> Summons1stLotDatas
        {
            get { return summons1stLotDatas.ParsedDatas; }
        }

        /// <summary>
        /// 召喚オブジェクトテーブル
        /// </summary>
        public Dictionary<string, SummonsObjectsData> SummonsObjectDatas
        {
            get { return summonsObjectDatas.ParsedDatas; }
        }

        /// <summary>
        /// 召喚魂使用量テーブル
        /// </summary>
        public Dictionary<string, SummonsSoulCostData> SummonsSoulCostDatas
        {
            get { return summonsSoulCostDatas.ParsedDatas; }
        }

        /// <summary>
        /// 魂の使用量を取得する
        /// </summary>
        /// <param name="leftovers_quantity">残り（魂欠片）</param>
        /// <returns>使用量</returns>
        public int GetSummonsSoulCost(int leftovers_quantity)
        {
            int cost = 0;
            using (Dictionary<string, SummonsSoulCostData>.Enumerator itr = SummonsSoulCostDatas.GetEnumerator())
            {
                while (itr.MoveNext())
                {
                    KeyValuePair<string, SummonsSoulCostData> pair = itr.Current;
                    // Keeps overwriting with each row whose threshold is at or below the given
                    // quantity, so the last such row in enumeration order wins; thresholds 0, 10
                    // and 20 in that order with quantity 15 give the cost of the 10 row, and no
                    // qualifying row gives 0.
                    if (pair.Value.leftovers_quantity <= leftovers_quantity)
                    {
                        cost = pair.Value.cost;
                    }
                }
            }
            return cost;
        }

        //課金

        public Dictionary<string, PurchaseItemData> PurchaseItemDatas
        {
            get { return purchaseItemDatas.ParsedDatas; }
        }

        //課金アイテムIDを引数に取る
        public PurchaseItemData GetPurchaseItemData(int purchase_item_id)
        {
            // Indexes with the store type fixed at 2 and an underscore, so item 105 reads key
            // "2_105"; an item with no store type 2 row throws KeyNotFoundException.
            return purchaseItemDatas.ParsedDatas[2 + "_" + purchase_item_id];
        }

        public Dictionary<string, PurchaseItemContentsData> PurchaseItemContentsDatas
        {
            get
            {
                return purchaseItemContentsDatas.ParsedDatas;
            }
        }

        public List<PurchaseItemContentsData> GetPurchaseItemContentsDatas(int purchase_item_id)
        {
            List<PurchaseItemContentsData> result = new List<PurchaseItemContentsData>();
            // Linear filter on purchase_item_id; no match gives an empty list.
            foreach (KeyValuePair<string, PurchaseItemContentsData> item in purchaseItemContentsDatas.ParsedDatas)
            {
                if (item.Value.purchase_item_id == purchase_item_id)
                {
                    result.Add(item.Value);
                }
            }
            return result;
        }

        public List<PurchaseItemData> GetPurchaseTypeItemList(int purchase_item_type)
        {
            List<PurchaseItemData> result = new List<PurchaseItemData>();
            foreach (KeyValuePair<string, PurchaseItemData> item in PurchaseItemDatas)
            {
                // Only rows with store_type 2 are returned, the same store type
                // GetPurchaseItemData reads.
                if ((item.Value.purchase_item_type == purchase_item_type) && (item.Value.store_type == 2))
                {
                    result.Add(item.Value);
                }
            }
            return result;
        }
        /// <summary>
        /// レートから算出するタイプの場合に、金額によってほしい情報を出力する
        /// </summary>
        public Dictionary<string, NcoinRateData> NcoinRateDatas
        {
            get
            {
                return ncoinRateDatas.ParsedDatas;
            }
        }

        public Dictionary<int, MissionData> MissionDatas
        {
            get
            {
                return missionDatas.ParsedDatas;
            }
        }

        public Dictionary<string, MissionLevelsData> MissionLevelsDatas
        {
            get
            {
                return missionLevelsDatas.ParsedDatas;
            }
        }

        public Dictionary<int, MissionLevelsData> GetMissionLevelsDatas(int id)
        {
            Dictionary<int, MissionLevelsData> result = new Dictionary<int, MissionLevelsData>();
            foreach (KeyValuePair<string, MissionLevelsData> item in missionLevelsDatas.ParsedDatas)
            {
                if (item.Value.mission_id == id)
                {
                    // Re-keys by level, so two rows of one mission with the same level would make
                    // Add throw.
                    result.Add(item.Value.level, item.Value);
                }
            }

            return result;
        }

        public MissionLevelsData GetMissionLevelsData(int id, int lv)
        {
            MissionLevelsData data;
            // Key is made from the id and level as text, matching the mission_levels key columns
            // mission_id and level.
            if (missionLevelsDatas.ParsedDatas.TryGetValue(SystemUtils.MakePrimaryKey<string>(id.ToString(), lv.ToString()), out data))
            {
                return data;
            }
            return null;
        }

        [System.Obsolete("use GetMissionLevelsDataByType(int mission_requirement, int term, int lv)")]
        public MissionLevelsData GetMissionLevelsDataByType(int mission_requirement, int lv)
        {
            // Returns the first row in enumeration order with the requirement and level, ignoring
            // term, so rows differing only by term can give either one.
            foreach (KeyValuePair<string, MissionLevelsData> pair in missionLevelsDatas.ParsedDatas)
            {
                if (pair.Value.mission_requirement == mission_requirement)
                {
                    if (pair.Value.level == lv)
                    {
                        return pair.Value;
                    }
                }
            }
            return null;
        }

        public MissionLevelsData GetMissionLevelsDataByType(int mission_requirement, int term, int lv)
        {
            foreach (KeyValuePair<string, MissionLevelsData> pair in missionLevelsDatas.ParsedDatas)
            {
                // Matches requirement and term together before the level check, so rows that share
                // a requirement but differ in term stay apart.
                if (pair.Value.mission_requirement == mission_requirement && pair.Value.term == term)
                {
                    if (pair.Value.level == lv)
                    {
                        return pair.Value;
                    }
                }
            }
            return null;
        }

        [System.Obsolete("use GetMissionMaxLevel(int type, int term)")]
        public int GetMissionMaxLevel(int type)
        {
            int result = 0;
            foreach (KeyValuePair<string, MissionLevelsData> pair in missionLevelsDatas.ParsedDatas)
            {
                if (pair.Value.mission_requirement == type)
                {
                    // Keeps the largest level among the matching rows, starting from 0, so levels
                    // 1, 3 and 2 give 3 and no match gives 0.
                    result = (pair.Value.level <= result) ? result : pair.Value.level;
                }
            }
            return result;
        }

        /// <summary>
        /// タイプと期間から最大レベル取得
        /// </summary>
        public int GetMissionMaxLevel(int type, int term)
        {
            int result = 0;
            foreach (KeyValuePair<string, MissionLevelsData> pair in missionLevelsDatas.ParsedDatas)
            {
                if (pair.Value.mission_requirement == type && pair.Value.term == term)
                {
                    // Same maximum as the one-argument overload, but only over rows whose term
                    // also matches.
                    result = (pair.Value.level <= result) ? result : pair.Value.level;
                }
            }
            return result;
        }

        /// <summary>
        /// レベル１のクエストデータ取得
        /// </summary>
        public List<MissionLevelsData> GetOneLevelMissionDatas()
        {
            List<MissionLevelsData> result = new List<MissionLevelsData>();
            foreach (KeyValuePair<string, MissionLevelsData> pair in missionLevelsDatas.ParsedDatas)
            {
                // Collects the level 1 row of every mission, in enumeration order.
                if (pair.Value.level == 1)
                {
                    result.Add(pair.Value);
                }
            }
            return result;
        }

        public Dictionary<int, MissionRewardsData> MissionRewardsDatas
        {
            get
            {
                return missionRewardsDatas.ParsedDatas;
            }
        }

        public MissionRewardsData GetMissionRewardsData(int id)
        {
            // Scans the values comparing their id field instead of using the dictionary key.
            foreach (KeyValuePair<int, MissionRewardsData> item in MissionRewardsDatas)
            {
                if (item.Value.id == id)
                {
                    return item.Value;
                }
            }
            return null;
        }

        public Dictionary<int, LoginStampsData> LoginStampsDatas
        {
            get
            {
                return loginStampsDatas.ParsedDatas;
            }
        }

        public Dictionary<int, LoginStampRewardsData> LoginStampRewardsDatas
        {
            get
            {
                return loginStampRewardsData.ParsedDatas;
            }
        }

        public LoginStampRewardsData GetLoginStampRewadsData(int id, int day)
        {
            foreach (KeyValuePair<int, LoginStampRewardsData> item in loginStampRewardsData.ParsedDatas)
            {
                // First row in enumeration order with both the stamp id and the day; none gives
                // null.
                if (item.Value.login_stamp_id == id && item.Value.day == day)
                {
                    return item.Value;
                }
            }

            return null;
        }

        public Dictionary<int, BannerData> BannerDatas
        {
            get
            {
                return bannerDatas.ParsedDatas;
            }
        }

        public SkillControlData GetSkillControlDatas(int territory_id)
        {
            foreach (KeyValuePair<int, SkillControlData> pair in skillControlDatas.ParsedDatas)
            {
                if (pair.Value.territory_id != territory_id)
                {
                    continue;
                }

                // The current time is read for each row that passes the territory check; the
                // window is inclusive at both ends, so a row whose EffectivePeriodTo equals the
                // current time still counts.
                long currentTime = Controller.getInstance().CurrentUnixTime;
                if (pair.Value.EffectivePeriodFrom <= currentTime && currentTime <= pair.Value.EffectivePeriodTo)
                {
                    return pair.Value;
                }
            }

            return null;
        }

        public Dictionary<string, InvitationRewardData> InvitationRewardDatas
        {
            get
            {
                return invitationRewardDatas.ParsedDatas;
            }
        }

        public List<InvitationRewardData> GetInvitationRewardDatas()
        {
            List<InvitationRewardData> result = new List<InvitationRewardData>();
            // Time is read once before the scan, so every row is checked against the same instant.
            long currentTime = Controller.getInstance().CurrentUnixTime;
            foreach (KeyValuePair<string, InvitationRewardData> pair in InvitationRewardDatas)
            {
                if (pair.Value.EffectivePeriodFrom <= currentTime && currentTime <= pair.Value.EffectivePeriodTo)
                {
                    result.Add(pair.Value);
                }
            }
            return result;
        }

        public Dictionary<int, GuidTweetData> GuidTweetDatas
        {
            get
            {
                return guidTweetDatas.ParsedDatas;
            }
        }

        public List<GuidTweetData> GetGuidTweetDatas()
        {
            List<GuidTweetData> result = new List<GuidTweetData>();
            long currentTime = Controller.getInstance().CurrentUnixTime;
            foreach (KeyValuePair<int, GuidTweetData> pair in GuidTweetDatas)
            {
                if (pair.Value.EffectivePeriodFrom <= currentTime && currentTime <= pair.Value.EffectivePeriodTo)
                {
                    result.Add(pair.Value);
                }
            }
            return result;
        }

        public Dictionary<string, GuidTweetTextData> GuidTweetTextData
        {
            get
            {
                return this.guidTweetTextDatas.ParsedDatas;
            }
        }

        public GuidTweetTextData GetGuidTweetTextData(int id)
        {
            // Matches on the row's id field while the dictionary is keyed by text id, so this is a
            // linear scan.
            foreach (KeyValuePair<string, GuidTweetTextData> pair in this.GuidTweetTextData)
            {
                if (pair.Value.id == id)
                {
                    return pair.Value;
                }
            }
            return null;
        }

        public Dictionary<int, PlacementListData> PlacementListDatas
        {
            get
            {
                return placementListDatas.ParsedDatas;
            }
        }

        public Dictionary<int, LimitedSkillData> LimitedSkill
        {
            get
            {
                return limitedSkill.ParsedDatas;
            }
        }

        public List<LimitedSkillData> GetLimitedSkill(int seriesId)
        {
            List<LimitedSkillData> result = new List<LimitedSkillData>();
            long currentTime = Controller.getInstance().CurrentUnixTime;
            foreach (KeyValuePair<int, LimitedSkillData> pair in LimitedSkill)
            {
                // The period bounds here are EffectiveStart and EffectiveLimit, both inclusive,
                // and the row must also belong to the series.
                if (pair.Value.EffectiveStart <= currentTime && currentTime <= pair.Value.EffectiveLimit && pair.Value.series_id == seriesId)
                {
                    result.Add(pair.Value);
                }
            }

            return result;
        }

        public Dictionary<int, CastleConquestDailyBonusData> CastleConquestDailyBonusDatas
        {
            get
            {
                return castleConquestDailyBonusDatas.ParsedDatas;
            }
        }

        public CastleConquestDailyBonusData GetCastleConquestDailyBonusDatas(int num)
        {
            CastleConquestDailyBonusData result = null;
            foreach (KeyValuePair<int, CastleConquestDailyBonusData> pair in CastleConquestDailyBonusDatas)
            {
                long currentTime = Controller.getInstance().CurrentUnixTime;
                if (pair.Value.EffectivePeriodFrom <= currentTime && currentTime <= pair.Value.EffectivePeriodTo)
                {
                    // Among rows active now, keeps the last one in enumeration order whose num is
                    // at most the given count, so rows ordered 1, 5 and 10 with num 7 give the row
                    // for 5; none gives null.
                    if (pair.Value.num <= num)
                    {
                        result = pair.Value;
                    }
                }
            }
            return result;
        }

        public CastleConquestDailyBonusData GetCastleConquestDailyBonusDatasById(int id)
        {
            CastleConquestDailyBonusData result = null;
            foreach (KeyValuePair<int, CastleConquestDailyBonusData> pair in CastleConquestDailyBonusDatas)
            {
                long currentTime = Controller.getInstance().CurrentUnixTime;
                if (pair.Value.EffectivePeriodFrom <= currentTime && currentTime <= pair.Value.EffectivePeriodTo)
                {
                    // Keeps scanning after a match and returns the last active row with the id;
                    // none active gives null.
                    if (pair.Value.id == id)
                    {
                        result = pair.Value;
                    }
                }
            }
            return result;
        }

        public Dictionary<int, AreaConquestDailyBonusData> AreaConquestDailyBonusDatas
        {
            get
            {
                return areaConquestDailyBonusDatas.ParsedDatas;
            }
        }

        public AreaConquestDailyBonusData GetAreaConquestDailyBonusDatas(int area_id)
        {
            foreach (KeyValuePair<int, AreaConquestDailyBonusData> pair in AreaConquestDailyBonusDatas)
            {
                long currentTime = Controller.getInstance().CurrentUnixTime;
                if (pair.Value.EffectivePeriodFrom <= currentTime && currentTime <= pair.Value.EffectivePeriodTo)
                {
                    // Returns the first active row for the area; rows for the area that are out of
                    // their period are skipped.
                    if (pair.Value.area_id == area_id)
                    {
                        return pair.Value;
                    }
                }
            }
            return null;
        }

        public AreaConquestDailyBonusData GetAreaConquestDailyBonusDatasByBonusId(int castle_conquest_bonus_id)
        {
            foreach (KeyValuePair<int, AreaConquestDailyBonusData> pair in AreaConquestDailyBonusDatas)
            {
                long currentTime = Controller.getInstance().CurrentUnixTime;
                if (pair.Value.EffectivePeriodFrom <= currentTime && currentTime <= pair.Value.EffectivePeriodTo)
                {
                    // Same period check, matched on bonus_id instead of area_id.
                    if (pair.Value.bonus_id == castle_conquest_bonus_id)
                    {
                        return pair.Value;
                    }
                }
            }
            return null;
        }

        public AreaConquestDailyBonusData GetAreaConquestDailyBonusDatasById(int id)
        {
            foreach (KeyValuePair<int, AreaConquestDailyBonusData> pair in AreaConquestDailyBonusDatas)
            {
                long currentTime = Controller.getInstance().CurrentUnixTime;
                if (pair.Value.EffectivePeriodFrom <= currentTime && currentTime <= pair.Value.EffectivePeriodTo)
                {
                    if (pair.Value.id == id)
                    {
                        return pair.Value;
                    }
                }
            }
            return null;
        }

        public Dictionary<string, ConquestDailyBonusRewardsData> ConquestDailyBonusRewardsDatas
        {
            get
            {
                return conquestDailyBonusRewardsDatas.ParsedDatas;
            }
        }

        public List<ConquestDailyBonusRewardsData> GetConquestDailyBonusRewardsDatas(int bonus_id)
        {
            List<ConquestDailyBonusRewardsData> result = new List<ConquestDailyBonusRewardsData>();
            foreach (KeyValuePair<string, ConquestDailyBonusRewardsData> pair in ConquestDailyBonusRewardsDatas)
            {
                if (pair.Value.bonus_id == bonus_id)
                {
                    result.Add(pair.Value);
                }
            }
            return result;
        }

        /// <summary>
        /// Replaced with a fresh instance by LoadMapData; null until that has first been called.
        /// </summary>
        public MapData MapData { get; set; }
        #endregion


        #region Load
        /// <summary>
        /// Set by LoadPrimary once the message, tip and push tables have been parsed, and never
        /// cleared afterwards.
        /// </summary>
        public bool IsReadyPrimary { get; private set; }
        /// <summary>
        /// Turns true only at the end of secondaryCoroutine, after the merge and grouping steps,
        /// and is cleared again by a forced reload.
        /// </summary>
        public bool IsReadySecondary { get; private set; }
        public bool IsErrorSecondary { get; private set; }

        /// <summary>
        /// Non-null while a secondary load is running; LoadSecondary uses it to refuse a second
        /// start, and the coroutine clears it when done.
        /// </summary>
        private IEnumerator loadSecondaryCoroutineHandle = null;
        private IEnumerator loadSecondaryImplCoroutineHandle = null;
        /// <summary>
        /// Holds the MonoBehaviour that runs the secondary load until the coroutine finishes.
        /// </summary>
        private MonoBehaviour secondaryUpdater = null;
        /// <summary>
        /// Receives progress while the secondary load waits for its parsers; left null, progress is
        /// not reported.
        /// </summary>
        public System.Action<float> loadSecondaryProgressListener;

        public MasterData()
        {
            // Creates the containers that loads fill in place, so the property getters do not
            // return null before loading.
            skillTable = new SkillTable();
            TipsDatas = new Dictionary<string, TipsData>();
            LocalPushDatas = new Dictionary<string, LocalPushData>();
            MiniGameRewardDatas = new Dictionary<string, MiniGameRewardData>();
        }

        /// <summary>
        /// 最低限必要なタイミングで読み込む
        /// assets配下のファイルを読み込むことを想定しているため
        /// AppStart以後に読むことを前提としている
        /// </summary>
        public void LoadPrimary()
        {
            // Once the flag is set, repeat calls do nothing and the three tables are parsed only
            // once.
            if (!IsReadyPrimary)
            {
                //メッセージ
                CSVPerser.Perse<TextMessageData>("text_msg", this.uiMessageDatas, new string[] { "id" });

                //ヒント
                CSVPerser.Perse<TipsData>("tips", TipsDatas, new string[] { "id" });

                // ローカルプッシュセリフマスタ
                CSVPerser.Perse<LocalPushData>("local_push", LocalPushDatas, new string[] { "type", "os", "id" });

                IsReadyPrimary = true;
            }
        }

        private void setLoadSecondaryProgress(float progress)
        {
            if (loadSecondaryProgressListener == null)
            {
                return;
            }

            // Clamps to 0 to 1, so the listener never sees a value outside that range.
            float p = Mathf.Clamp01(progress);
            loadSecondaryProgressListener(p);
        }

        /// <summary>
        /// 後から読込するものは複数のsqliteに跨る場合や、RequestApiの後に読み込む必要があるものを
        /// 主にバンドル化されたものを読むことを想定しているため、
        /// VersionCheck/Login以後に読むことを前提としている
        /// </summary>
        public bool LoadSecondary(MonoBehaviour updater, bool forceReload = false)
        {
            // 二重起動を抑制
            if (loadSecondaryCoroutineHandle != null)
            {
                // A load already in progress makes this return false without touching it.
                return false;
            }

            if (IsReadySecondary)
            {
                if (forceReload)
                {
                    // forceReload clears the flag so the tables are parsed again into the same
                    // parsers and dictionaries.
                    IsReadySecondary = false;
                }
                else
                {
                    // Already loaded and not forced: reports success without starting anything.
                    return true;
                }
            }

            IsErrorSecondary = false;
            secondaryUpdater = updater;
            loadSecondaryCoroutineHandle = this.secondaryCoroutine(secondaryUpdater);
            // The coroutine runs on the given MonoBehaviour; Unity stops it if that object is
            // destroyed or deactivated, and then the handle stays set and later calls return
            // false.
            secondaryUpdater.StartCoroutine(loadSecondaryCoroutineHandle);
            return true;
        }

        public void LoadMapData(MonoBehaviour updater)
        {
            //バンドルルールから領地ファイル名に置換する
            string type = "move";
            MapData = new MapData();
            // The data set coroutine is started but not awaited, so MapData points to the new
            // object before its data is in place.
            updater.StartCoroutine(MapData.DataSetCoroutine(updater, type));
        }

        private IEnumerator secondaryCoroutine(MonoBehaviour updater)
        {
            // 猫ダマ
            loadSecondaryImplCoroutineHandle = this.loadFromBundleCoroutine<string, NyankoDamaBaseData>(updater, "main_characters", nyankoDamaBaseDatas, new string[] { "id" });
            // Each step starts the table's load coroutine and yields on it; that coroutine only
            // registers the name and starts parsing before it ends, so these yields do not wait
            // for parsing to complete.
            yield return updater.StartCoroutine(loadSecondaryImplCoroutineHandle);

            loadSecondaryImplCoroutineHandle = this.loadFromBundleCoroutine<string, NyankoDamaLvData>(updater, "main_character_levels", nyankoDamaLvDatas, new string[] { "main_character_id", "level" });
            yield return updater.StartCoroutine(loadSecondaryImplCoroutineHandle);

            loadSecondaryImplCoroutineHandle = this.loadFromBundleCoroutine<string, NyankoDamaSkillLvData>(updater, "main_character_skill_levels", nyankoDamaSkillLvDatas, new string[] { "main_character_id", "level" });
            yield return updater.StartCoroutine(loadSecondaryImplCoroutineHandle);

            loadSecondaryImplCoroutineHandle = this.loadFromBundleCoroutine<string, NyankoDamaSpeedData>(updater, "main_character_speeds", nyankoDamaSpeedDatas, new string[] { "id", "grade" });
            yield return updater.StartCoroutine(loadSecondaryImplCoroutineHandle);

            loadSecondaryImplCoroutineHandle = this.loadFromBundleCoroutine<int, MainCharacterAtkConvert>(updater, "main_character_atk_convert", nyankoDamaAttackDatas, new string[] { "attack_before" });
            yield return updater.StartCoroutine(loadSecondaryImplCoroutineHandle);

            // The extra argument swaps the folder, so this table is read from
            // "Datas/area/move/move_area_startpoint".
            loadSecondaryImplCoroutineHandle = this.loadFromBundleCoroutine<int, MoveAreaStartpointData>(updater, "move_area_startpoint", moveAreaStartpointDatas, new string[] { "rarity" }, "Datas/area/move/");
            yield return updater.StartCoroutine(loadSecondaryImplCoroutineHandle);

            // スキル
            loadSecondaryImplCoroutineHandle = this.loadFromBundleCoroutine<int, SkillData>(updater, "skills", skillTable.SkillDatas, new string[] { "id" });
            yield return updater.StartCoroutine(loadSecondaryImplCoroutineHandle);
            loadSecondaryImplCoroutineHandle = this.loadFromBundleCoroutine<string, SkillLvData>(updater, "skill_levels", skillTable.SkillLvDatas, new string[] { "skill_id", "level" });
            yield return updater.StartCoroutine(loadSecondaryImplCoroutineHandle);

            // ステージ
            loadSecondaryImplCoroutineHandle = this.loadFromBundleCoroutine<int, StageData>(updater, "stages", stagesDatas, new string[] { "id" });
            yield return updater.StartCoroutine(loadSecondaryImplCoroutineHandle);
            // エリア
            loadSecondaryImplCoroutineHandle = this.loadFromBundleCoroutine<int, AreaData>(updater, "areas", areaDatas, new string[] { "id" });
            yield return updater.StartCoroutine(loadSecondaryImplCoroutineHandle);
            //ステージ種別
            loadSecondaryImplCoroutineHandle = this.loadFromBundleCoroutine<string, StageTypeListData>(updater, "stageTypeList", stageTypeListDatas, new string[] { "StageId" });
            yield return updater.StartCoroutine(loadSecondaryImplCoroutineHandle);

            // ボス関連
            loadSecondaryImplCoroutineHandle = this.loadFromBundleCoroutine<int, BossData>(updater, "enemies", bossDatas, new string[] { "id" });
            yield return updater.StartCoroutine(loadSecondaryImplCoroutineHandle);
            loadSecondaryImplCoroutineHandle = this.loadFromBundleCoroutine<string, BossLevelData>(updater, "enemy_levels", bossLevelDatas, new string[] { "enemy_id", "level" });
            yield return updater.StartCoroutine(loadSecondaryImplCoroutineHandle);
            loadSecondaryImplCoroutineHandle = this.loadFromBundleCoroutine<int, BossRewardData>(updater, "enemy_rewards", bossRewardDatas, new string[] { "id" });
            yield return updater.StartCoroutine(loadSecondaryImplCoroutineHandle);
            loadSecondaryImplCoroutineHandle = this.loadFromBundleCoroutine<string, BossGradeData>(updater, "enemy_grades", bossGradeDatas, new string[] { "enemy_id", "grade" });
            yield return updater.StartCoroutine(loadSecondaryImplCoroutineHandle);
            loadSecondaryImplCoroutineHandle = this.loadFromBundleCoroutine<int, BossPatternData>(updater, "enemy_attack_patternes", bossPatternDatas, new string[] { "pattern_id" });
            yield return updater.StartCoroutine(loadSecondaryImplCoroutineHandle);
            loadSecondaryImplCoroutineHandle = this.loadFromBundleCoroutine<string, EnemyChoise>(updater, "enemy_choise", bossChoiseDatas, new string[] { "area_lv", "enemy_id", "enemy_lv" });
            yield return updater.StartCoroutine(loadSecondaryImplCoroutineHandle);

            // 撃破報酬
            CSVPerser<string, ItemsData> items = new CSVPerser<string, ItemsData>();
            CSVPerser<string, CheatItemData> cheat_items = new CSVPerser<string, CheatItemData>();
            CSVPerser<string, EvolutionMaterialData> evolution_materials = new CSVPerser<string, EvolutionMaterialData>();

            loadSecondaryImplCoroutineHandle = this.loadFromBundleCoroutine<int, ItemCategoriesData>(updater, "item_categories", itemCategoriesDatas, new string[] { "id" });
            yield return updater.StartCoroutine(loadSecondaryImplCoroutineHandle);
            loadSecondaryImplCoroutineHandle = this.loadFromBundleCoroutine<string, ItemsData>(updater, "items", items, new string[] { "id", "category_id" });
            yield return updater.StartCoroutine(loadSecondaryImplCoroutineHandle);
            loadSecondaryImplCoroutineHandle = this.loadFromBundleCoroutine<string, CheatItemData>(updater, "cheat_items", cheat_items, new string[] { "id", "category_id=" + 6 });
            yield return updater.StartCoroutine(loadSecondaryImplCoroutineHandle);

            //召喚
            loadSecondaryImplCoroutineHandle = this.loadFromBundleCoroutine<int, SummonsRecipeData>(updater, "summons_recipes", summonsRecipeDatas, new string[] { "id" });
            yield return updater.StartCoroutine(loadSecondaryImplCoroutineHandle);
            loadSecondaryImplCoroutineHandle = this.loadFromBundleCoroutine<string, SummonsConditionData>(updater, "summons_conditions", summonsConditionDatas, new string[] { "summons_recipe_id", "summons_material_id" });
            yield return updater.StartCoroutine(loadSecondaryImplCoroutineHandle);
            loadSecondaryImplCoroutineHandle = this.loadFromBundleCoroutine<string, Summons1stLotsData>(updater, "summons_1st_lots", summons1stLotDatas, new string[] { "summons_id", "summons_object_id" });
            yield return updater.StartCoroutine(loadSecondaryImplCoroutineHandle);
            loadSecondaryImplCoroutineHandle = this.loadFromBundleCoroutine<string, SummonsObjectsData>(updater, "summons_objects", summonsObjectDatas, new string[] { "summons_object_id", "summons_object_value_1" });
            yield return updater.StartCoroutine(loadSecondaryImplCoroutineHandle);
            loadSecondaryImplCoroutineHandle = this.loadFromBundleCoroutine<string, SummonsSoulCostData>(updater, "summons_soul_cost", summonsSoulCostDatas, new string[] { "leftovers_quantity" });
            yield return updater.StartCoroutine(loadSecondaryImplCoroutineHandle);

            //課金
            loadSecondaryImplCoroutineHandle = this.loadFromBundleCoroutine<string, PurchaseItemData>(updater, "purchase_items", purchaseItemDatas, new string[] { "store_type", "purchase_item_id" });
            yield return updater.StartCoroutine(loadSecondaryImplCoroutineHandle);
            loadSecondaryImplCoroutineHandle = this.loadFromBundleCoroutine<string, PurchaseItemContentsData>(updater, "purchase_item_contents", purchaseItemContentsDatas, new string[] { "purchase_item_id", "object_type", "object_id" });
            yield return updater.StartCoroutine(loadSecondaryImplCoroutineHandle);
            loadSecondaryImplCoroutineHandle = this.loadFromBundleCoroutine<string, NcoinRateData>(updater, "ncoin_rate", ncoinRateDatas, new string[] { "store_type", "price" });
            yield return updater.StartCoroutine(loadSecondaryImplCoroutineHandle);

            //クエスト
            loadSecondaryImplCoroutineHandle = this.loadFromBundleCoroutine<int, MissionData>(updater, "missions", missionDatas, new string[] { "id" });
            yield return updater.StartCoroutine(loadSecondaryImplCoroutineHandle);
            loadSecondaryImplCoroutineHandle = this.loadFromBundleCoroutine<string, MissionLevelsData>(updater, "mission_levels", missionLevelsDatas, new string[] { "mission_id", "level" });
            yield return updater.StartCoroutine(loadSecondaryImplCoroutineHandle);
            loadSecondaryImplCoroutineHandle = this.loadFromBundleCoroutine<int, MissionRewardsData>(updater, "mission_rewards", missionRewardsDatas, new string[] { "id" });
            yield return updater.StartCoroutine(loadSecondaryImplCoroutineHandle);
            // 読込の抜けていたテーブル (tables that had a field and accessors but no load)
            CSVPerser<int, StageRewardData> stage_rewards = new CSVPerser<int, StageRewardData>(); CSVPerser<string, StageRewardRateData> stage_reward_rates = new CSVPerser<string, StageRewardRateData>(); CSVPerser<int, StageEnemyData> stage_enemies = new CSVPerser<int, StageEnemyData>(); CSVPerser<int, RankingRewardData> ranking_rewards = new CSVPerser<int, RankingRewardData>();
            // These yield on the load coroutine directly without keeping a handle; the waiting
            // works the same as in the earlier steps.
            yield return updater.StartCoroutine(this.loadFromBundleCoroutine<int, StageRewardData>(updater, "stage_rewards", stage_rewards, new string[] { "reward_sequence_no" }));
            yield return updater.StartCoroutine(this.loadFromBundleCoroutine<string, StageRewardRateData>(updater, "stage_reward_rates", stage_reward_rates, new string[] { "id", "quantity" }));
            yield return updater.StartCoroutine(this.loadFromBundleCoroutine<int, StageEnemyData>(updater, "stage_enemies", stage_enemies, new string[] { "id" }));
            yield return updater.StartCoroutine(this.loadFromBundleCoroutine<int, RankingRewardData>(updater, "ranking_rewards", ranking_rewards, new string[] { "sequence_id" }));
            // Fills a local parser that is merged into itemDatas along with the item and cheat
            // item rows.
            yield return updater.StartCoroutine(this.loadFromBundleCoroutine<string, EvolutionMaterialData>(updater, "evolution_materials", evolution_materials, new string[] { "id", "category_id=8" }));
            // User level rows are keyed by level and level-up rewards by id, with both going
            // straight into their fields.
            yield return updater.StartCoroutine(this.loadFromBundleCoroutine<int, UserLevelData>(updater, "user_levels", userLvDatas, new string[] { "level" }));
            yield return updater.StartCoroutine(this.loadFromBundleCoroutine<int, UserLevelupRewardData>(updater, "user_levelup_rewards", userLvupRewardDatas, new string[] { "id" }));
            yield return updater.StartCoroutine(this.loadFromBundleCoroutine<string, NyankoDamaOverlapRewardData>(updater, "main_character_overlap_rewards", nyankoDamaOverlapRewardDatas, new string[] { "id" }));
            yield return updater.StartCoroutine(this.loadFromBundleCoroutine<string, ToriGunshiBaseData>(updater, "support_characters", toriGunshiBaseDatas, new string[] { "id" }));
            yield return updater.StartCoroutine(this.loadFromBundleCoroutine<string, ToriGunshiSkillLvData>(updater, "support_character_levels", toriGunshiSkillLvDatas, new string[] { "support_character_id", "level" }));
            yield return updater.StartCoroutine(this.loadFromBundleCoroutine<string, ToriGunshiOverlapRewardData>(updater, "support_character_overlap_rewards", toriGunshiOverlapRewardDatas, new string[] { "support_character_id", "sequence_id" }));
            yield return updater.StartCoroutine(this.loadFromBundleCoroutine<string, AccessoryBaseData>(updater, "equipments", accessoryBaseDatas, new string[] { "id" }));
            yield return updater.StartCoroutine(this.loadFromBundleCoroutine<string, AccessorySkillLvData>(updater, "equipment_levels", accessorySkillLvDatas, new string[] { "equipment_id", "level" }));
            yield return updater.StartCoroutine(this.loadFromBundleCoroutine<string, BestPartnerBonusData>(updater, "best_partner_bonuses", bestPartnerBonusDatas, new string[] { "id" }));
            yield return updater.StartCoroutine(this.loadFromBundleCoroutine<string, StageEventControlsData>(updater, "stage_event_controls", stageEventControlsDatas, new string[] { "stage_id", "grade_id" }));
            yield return updater.StartCoroutine(this.loadFromBundleCoroutine<string, StageStaminaCostData>(updater, "stage_stamina_costs", stageStaminaCostDatas, new string[] { "stage_id", "grade_id" }));
            yield return updater.StartCoroutine(this.loadFromBundleCoroutine<int, TerritoriesData>(updater, "territories", territoriesDatas, new string[] { "id" }));
            yield return updater.StartCoroutine(this.loadFromBundleCoroutine<int, SummonsMaterialData>(updater, "summons_materials", summonsMaterialDatas, new string[] { "id" }));
            yield return updater.StartCoroutine(this.loadFromBundleCoroutine<int, RankingDatesData>(updater, "ranking_dates", rankingDatesDatas, new string[] { "id" }));
            yield return updater.StartCoroutine(this.loadFromBundleCoroutine<int, LoginStampsData>(updater, "login_stamps", loginStampsDatas, new string[] { "id" }));
            yield return updater.StartCoroutine(this.loadFromBundleCoroutine<int, LoginStampRewardsData>(updater, "login_stamp_rewards", loginStampRewardsData, new string[] { "reward_sequence_no" }));
            yield return updater.StartCoroutine(this.loadFromBundleCoroutine<int, BannerData>(updater, "banners", bannerDatas, new string[] { "id" }));
            yield return updater.StartCoroutine(this.loadFromBundleCoroutine<int, SkillControlData>(updater, "skill_controls", skillControlDatas, new string[] { "id" }));
            yield return updater.StartCoroutine(this.loadFromBundleCoroutine<string, InvitationRewardData>(updater, "invitation_rewards", invitationRewardDatas, new string[] { "id", "reward_sequence_no" }));
            yield return updater.StartCoroutine(this.loadFromBundleCoroutine<int, LimitedSkillData>(updater, "limited_skills", limitedSkill, new string[] { "id" }));
            yield return updater.StartCoroutine(this.loadFromBundleCoroutine<int, CastleConquestDailyBonusData>(updater, "castle_conquest_daily_bonuses", castleConquestDailyBonusDatas, new string[] { "id" }));
            yield return updater.StartCoroutine(this.loadFromBundleCoroutine<int, AreaConquestDailyBonusData>(updater, "area_conquest_daily_bonuses", areaConquestDailyBonusDatas, new string[] { "id" }));
            yield return updater.StartCoroutine(this.loadFromBundleCoroutine<string, ConquestDailyBonusRewardsData>(updater, "conquest_daily_bonus_rewards", conquestDailyBonusRewardsDatas, new string[] { "bonus_id", "reward_type", "reward_value_1" }));

            // twitterガイド
            loadSecondaryImplCoroutineHandle = this.loadFromBundleCoroutine<int, GuidTweetData>(updater, "guid_tweets", guidTweetDatas, new string[] { "id" });
            // Started without a yield, so the next table begins in the same frame; the name is
            // still registered before StartCoroutine returns, since the load coroutine runs at
            // once until it ends, so the wait below covers these tables too.
            updater.StartCoroutine(loadSecondaryImplCoroutineHandle);
            loadSecondaryImplCoroutineHandle = this.loadFromBundleCoroutine<string, GuidTweetTextData>(updater, "guid_tweet_texts", guidTweetTextDatas, new string[] { "id" });
            updater.StartCoroutine(loadSecondaryImplCoroutineHandle);
            loadSecondaryImplCoroutineHandle = this.loadFromBundleCoroutine<int, PlacementListData>(updater, "placement_list", placementListDatas, new string[] { "id" });
            updater.StartCoroutine(loadSecondaryImplCoroutineHandle);


            // --------------------------------------------
            // 全てのファイル読込完了待ち
            loadSecondaryImplCoroutineHandle = null;
            // ロード中のファイル一覧を確認して表示UI側にプログレスバーを更新させる 
            int maxLoadBundle = loadBundleList.Count;
            // The maximum is the number still pending when the wait begins, so tables already
            // finished are left out of the ratio.
            int currentLoadBundle = maxLoadBundle;
            // Reports only while names remain, so the listener gets values below 1 and no call is
            // made after the last table finishes; with nothing pending the loop is skipped, and no
            // division by zero happens.
            while (loadBundleList.Count > 0)
            {
                currentLoadBundle = loadBundleList.Count;
                // With 40 tables pending at the start and 10 left, progress is (40 - 10) / 40 =
                // 0.75.
                float progress = (float)(maxLoadBundle - currentLoadBundle) / (float)maxLoadBundle;
                setLoadSecondaryProgress(progress);
                yield return null;
            }

            // The merge comes after the wait because the parsers fill ParsedDatas over several
            // frames; it clears itemDatas first so a reload does not collide with old keys.
            itemDatas.Clear();
            foreach (KeyValuePair<string, ItemsData> pair in items.ParsedDatas)
            {
                itemDatas.Add(pair.Key, pair.Value);
            }

            foreach (KeyValuePair<string, CheatItemData> pair in cheat_items.ParsedDatas)
            {
                itemDatas.Add(pair.Key, pair.Value);
            }

            foreach (KeyValuePair<string, EvolutionMaterialData> pair in evolution_materials.ParsedDatas)
            {
                itemDatas.Add(pair.Key, pair.Value);
            }
            // Grouping also runs after the wait, and each convert method clears its target first,
            // so a forced reload does not keep stale groups.
            convert4StageRewardData(stage_rewards.ParsedDatas); convert4StageRewardRateData(stage_reward_rates.ParsedDatas); convert4StageEnemyData(stage_enemies.ParsedDatas); convert4RankingRewardData(ranking_rewards.ParsedDatas);

            // Clearing the handle lets LoadSecondary start again, and IsReadySecondary is set last
            // so readers see the merged and grouped tables.
            loadSecondaryCoroutineHandle = null;
            secondaryUpdater = null;
            IsReadySecondary = true;
        }

        /// <summary>
        /// Names of tables whose parsing has started but not yet reported ready; the secondary
        /// coroutine waits until this is empty, and the bool values are never read.
        /// </summary>
        private Dictionary<string, bool> loadBundleList = new Dictionary<string, bool>();

        /// <summary>
        /// The Resources path is the folder plus the table name, so "stages" reads
        /// "Datas/master/stages" as a TextAsset.
        /// </summary>
        private IEnumerator loadFromBundleCoroutine<TKey, TValue>(MonoBehaviour updater, string name, CSVPerser<TKey, TValue> parser, string[] primaryKeys, string path = "Datas/master/")
            where TValue : class, new()
        {
            // 手抜き
            loadBundleList.Add(name, true);
            // The name was added with Dictionary.Add just above, which throws on a repeat, so each
            // table name may be registered only once while it is pending.
            path = path + name;
            // 複数フレームに渡って動かないと結局処理落ちが酷いため強制的に設定
            parser.ParseReadLineOnFrame = 200;

            // バンドルを使わない方法に変更 2017/1/12
            parser.Parse(updater, Resources.Load<TextAsset>(path), primaryKeys);

            // Removing the name marks this table as finished for the progress wait. The parse
            // goes on over several frames, so the name is removed once the parser is ready.
            updater.StartCoroutine(removeLoadBundleWhenReady(name, () => parser.IsReady));
            // Ends at once; the parse and the removal watcher carry on running on the updater.
            yield break;
        }

        /// <summary>
        /// Polls once per frame and removes the name on the first frame the check returns true,
        /// which is what the progress wait counts.
        /// </summary>
        private IEnumerator removeLoadBundleWhenReady(string name, System.Func<bool> isReady)
        {
            while (!isReady()) { yield return null; }
            loadBundleList.Remove(name);
        }

        //変換のためのメソッド 実行タイミングに特に注意が必要（全部ロードしてから使うべし）
        private void convert4StageRewardData(Dictionary<int, StageRewardData> stage_rewards)
        {
            stageRewardDatas.Clear();
            foreach (KeyValuePair<int, StageRewardData> pair in stage_rewards)
            {
                // Groups by the row's stage_id and grade_id, the same pair GetStageRewardDatas
                // passes to MakePrimaryKey, so one lookup returns every reward row for that stage
                // and grade.
                string key = SystemUtils.MakePrimaryKey(pair.Value.stage_id, pair.Value.grade_id);
                if (!stageRewardDatas.ContainsKey(key))
                {
                    stageRewardDatas.Add(key, new List<StageRewardData>());
                }

                stageRewardDatas[key].Add(pair.Value);
            }
        }

        private void convert4StageRewardRateData(Dictionary<string, StageRewardRateData> stage_reward_rates)
        {
            stageRewardRateDatas.Clear();
            foreach (KeyValuePair<string, StageRewardRateData> pair in stage_reward_rates)
            {
                // Groups by the rate row's own id field, the value GetStageRewardRateDatas takes.
                int key = pair.Value.id;
                if (!stageRewardRateDatas.ContainsKey(key))
                {
                    stageRewardRateDatas.Add(key, new List<StageRewardRateData>());
                }

                stageRewardRateDatas[key].Add(pair.Value);
            }
        }

        private void convert4StageEnemyData(Dictionary<int, StageEnemyData> stage_enemies)
        {
            stageEnemyDatas.Clear();
            foreach (KeyValuePair<int, StageEnemyData> pair in stage_enemies)
            {
                // Same stage and grade grouping as the reward rows, read by GetStageEnemyDatass.
                string key = SystemUtils.MakePrimaryKey(pair.Value.stage_id, pair.Value.grade_id);
                if (!stageEnemyDatas.ContainsKey(key))
                {
                    stageEnemyDatas.Add(key, new List<StageEnemyData>());
                }

                stageEnemyDatas[key].Add(pair.Value);
            }
        }

        private void convert4RankingRewardData(Dictionary<int, RankingRewardData> ranking_rewards)
        {
            rankingRewardDatas.Clear();
            foreach (KeyValuePair<int, RankingRewardData> pair in ranking_rewards)
            {
                // Outer key from the row's id and grade_id, matching the rewardId and gradeId that
                // GetRewardData passes to MakePrimaryKey.
                string key = SystemUtils.MakePrimaryKey(pair.Value.id, pair.Value.grade_id);
                if (!rankingRewardDatas.ContainsKey(key))
                {
                    rankingRewardDatas.Add(key, new Dictionary<int, List<RankingRewardData>>());
                }

                // Within one reward and grade, rows are bucketed again by lowest_ranking, so rows
                // with lowest_ranking 10, 10 and 100 give two buckets, holding two rows and one
                // row.
                int lowestRanking = pair.Value.lowest_ranking;
                if (!rankingRewardDatas[key].ContainsKey(lowestRanking))
                {
                    rankingRewardDatas[key].Add(lowestRanking, new List<RankingRewardData>());
                }
                // データが順番に入っている前提
                rankingRewardDatas[key][lowestRanking].Add(pair.Value);
            }
        }
        #endregion
        //////////////////////////////////////////////////////////////////////////////////////////////
    }
}
