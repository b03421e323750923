/*
 * Holds the player's state as a singleton: profile values mirrored from a User record, currencies,
 * owned characters and accessories, territories, friends and missions. UpdataUserData copies a
 * server User into the instance, turning absolute experience into progress within the current
 * level and item quantities into currency fields. The selected main and support characters are
 * found by index, and their getters move the index to the first entry marked Shutujin when the
 * stored one no longer is. Skill activation gathers skills from those two characters, equipped
 * accessory slots, best-partner bonuses from MasterData, dominated territories and limited skills.
 * The mission helpers filter Mission by type, status, level and novice flag.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Network.Api.DataModel;

namespace Data
{
	using Skill = Network.Api.DataModel.Skill;

	public class UserData : SingletonBase<UserData>
	{
		// ついげき確率UP の UniqueId
		const int luckSkillUniqueId = 70;

        /// <summary>
        /// Creates every list and buff up front so the lookup loops below can run before server
        /// data arrives; Mission, BlackList, AchievementData and LastItem are left null, which is
        /// why the mission methods test Mission for null.
        /// </summary>
        public UserData(){
            UserParam = new User();
            CheatItem = new Buff.CheatItemBuff();
		    UseGameItemList = new List<int>();
		    NyankoList = new List<MainCharacter>();
			ToriList = new List<SupportCharacter>();
			AccessoryList = new List<Equipment>();
		    AccessoryBox = new List<Buff.AccessoryBoxBuff>();
			AccessoryCollectionList = new List<Buff.AccessoryCollectionBuff>();
			SummonMaterial = new Buff.SummonMaterialBuff();
			SummonRecipe = new Buff.SummonRecipeBuff();
			EvolutionMaterial = new Buff.EvolutionMaterialBuff();
			Territory = new Buff.TerritoryBuff();
			Friend = new Buff.FriendBuff();
			Present = new Buff.PresentBuff();
			Helper = new Buff.HelperBuff();
			FriendRequstList = new List<Network.Api.DataModel.FriendRequest>();
			CheckTerritory = null;
			SelectedNyankoIndex = 0;
			SelectedToriIndex = 0;
			RankingId = 0;
			RankingResultData = null;
        }

		// データを取得済みか
		public bool IsDataSet { get; set; }
		public long DataSetTime { get; set; }

		public string DisplayId { get; set;}
		/// <summary>
		/// Name, Lv and Exp store nothing themselves: they read and write the current UserParam, so
		/// assigning UserParam changes them and setting them changes that User object.
		/// </summary>
		public string Name
		{
			get { return this.UserParam.name; }
			set { this.UserParam.name = value; }
		}
		public int Lv
		{
			get { return this.UserParam.level; }
			set { this.UserParam.level = value; }
		}
		public int Exp
		{
			get { return this.UserParam.exp; }
			set { this.UserParam.exp = value; }
		}
		public int NextExpValue { get; set; }
		public int GradeId { get; set; }
		public int GroupId { get; set; }
		public int CurrentStageId { get; set; }
		public int CurrentStageDistance { get; set; }
		public int TutorialProgress { get; set; }
		public int HelpBonusSummonsMaterialId { get; set; }
		public int FreeJewel { get; set; }
		public int PurchaseJewel { get; set; }
		/// <summary>
		/// Sum of both jewel kinds; e.g. 30 free and 120 purchased report 150. Money, by contrast,
		/// reflects FreeMoney only.
		/// </summary>
		public int Jewel {
			get {
				return this.FreeJewel + this.PurchaseJewel;
			}
		}

		// ハート無料所持数
		public int FreeHeart { get; set; }
		// ハート無料使用済み経過時間
		public int FreeHeartExhaustedTime { get; set; }
		// ハート有料所持数
		public int ExchangeHeart { get; set; }
		// ハート合計所持数
		public int Heart
		{
			get {
				return this.FreeHeart + this.ExchangeHeart;
			}
		}

		// ハートの使った時間を保持している　アプリを起動するごとに計算する
		public int HeartUseTime { get; set; }

		// マネー通貨
		public int FreeMoney { get; set; }
		public int Money{
			get { return this.FreeMoney; }
		}

		// ラック
		public int Luck
		{
			// Requires a selected main character, since SelectedNyankoData returns null when none
			// is marked Shutujin; adds partner bonus luck to the character's own luck.
			get {
				return this.SelectedNyankoData.luck + this.BestPatnerLuck;
			}
		}
		
		// ベストパートナースキルの追加ラック
		public int BestPatnerLuck
		{
			// Sums value_1 of the level-1 row of each best-partner skill whose skill_unique_id
			// equals luckSkillUniqueId; other skills, skills without a level-1 row, and a pair
			// with no bonus add nothing, giving 0.
			get {
				int luckNum = 0;
				if(this.BestPartnerSkillData != null)
				{
					foreach(SkillData skillData in this.BestPartnerSkillData){
						// "ついげき確率UP"のスキルなら
						SkillLvData skillLvData = SingletonBase<MasterData>.instance.SkillTable.GetSkillLvData(skillData.id, 1);
						if(skillData.skill_unique_id == luckSkillUniqueId && skillLvData != null){
							luckNum += skillLvData.value_1;
						}
					}
				}
				return luckNum;
			}
		}

		// ベストパートナー成立しているスキル
		public List<SkillData> BestPartnerSkillData
		{
			// Rebuilt on each read from MasterData using the selected character's SeriesId and the
			// selected support character's id; returns null rather than an empty list when the
			// pair has no bonus, so callers must test for null as BestPatnerLuck does.
			get {
				List<SkillData> skills = new List<SkillData>();
				List<BestPartnerBonusData> bestPartnerBonusData = SingletonBase<MasterData>.instance.GetBestPartnerBonusData(this.SelectedNyankoData.SeriesId, this.SelectedToriData.support_character_id);
				if(bestPartnerBonusData.Count != 0){
					foreach(BestPartnerBonusData b in bestPartnerBonusData){
						skills.Add(SingletonBase<MasterData>.instance.SkillTable.GetSkillData(b.skill_id));
					}
					return skills;
				} else {
					return null;
				}
			}
		}

		// ランキングID
		public int RankingId { get; set;}

		public Buff.CheatItemBuff CheatItem { get; set; }

		public List<MainCharacter> NyankoList { get; set; }
		public List<SupportCharacter> ToriList { get; set; }
		public List<Equipment> AccessoryList { get; set; }
		public List<Buff.AccessoryBoxBuff> AccessoryBox { get; set; }
		public List<Buff.AccessoryCollectionBuff> AccessoryCollectionList { get; set; }
		public  Buff.SummonMaterialBuff SummonMaterial { get; set; }
		public Buff.SummonRecipeBuff SummonRecipe { get; set; }
		public Buff.EvolutionMaterialBuff EvolutionMaterial { get; set; }

		public Buff.TerritoryBuff Territory { get; set; }
		public Buff.FriendBuff Friend { get; set; }
		public Buff.HelperBuff Helper { get; set; }
		public Buff.PresentBuff Present { get; set; }
		public List<Mission> Mission { get; set; }
		public RankingResult RankingResultData { get; set; }

		// ガチャで引いたにゃんこ/取引で引いたガチャチケット保存用
		public Buff.CheatItemBuff LastItem { get; set; }

		public List<int> UseGameItemList { get; set; }

		// 選択されている保有キャラクターのカウント
		// ※ソート、キャラ合成解放処理などでindex番号ずれが生じるため
		public int SelectedNyankoIndex { get; set; }
		// 最後にガチャで引いたにゃんこ取得の識別IDを保存しておくためのパラメータ
		public int LastNyankoID { get; set; }

		// 選択されている保有キャラクターのカウント
		public int SelectedToriIndex { get; set; }
		// 最後にガチャで引いたにゃんこ取得の識別IDを保存しておくためのパラメータ
		public int LastToriID { get; set; }

		// 取引(アクセサリーガチャ)
		public Equipment LastAccessory { get; set; }

		public List<Network.Api.DataModel.FriendRequest> FriendRequstList { get; set; }
		public BlackList BlackList { get; set; }

		public int StayCastle { get; set; }
		public int MoveCastle { get; set; }
		public float MoveMeter { get; set; }
		public int SkillSoul { get; set; }
		public User UserParam { get; set; }

		
		public Territory CheckTerritory { get; set; }
		
		public MainCharacter SelectedNyankoData 
		{
			get {
				// An index beyond the list returns null at once, without rescanning. A valid index
				// whose entry is no longer Shutujin triggers ReflectSelectedNyankoIndexFromList,
				// which moves SelectedNyankoIndex to the first Shutujin entry, so reading this
				// property can change the index.
				if(NyankoList.Count <= SelectedNyankoIndex){
					return null;
				}
				if((this.NyankoList[this.SelectedNyankoIndex].SetUp != SetUpType.Shutujin)){
					if(!ReflectSelectedNyankoIndexFromList()){
						return null;
					}
				}

				return this.NyankoList[this.SelectedNyankoIndex];
			}
		}
		
		public SupportCharacter SelectedToriData 
		{
			get {
				// Same rule as SelectedNyankoData: out of range gives null, and a non-Shutujin
				// entry makes the getter move SelectedToriIndex to the first Shutujin support
				// character.
				if(ToriList.Count <= SelectedToriIndex){
					return null;
				}
				if((this.ToriList[this.SelectedToriIndex].SetUp != SetUpType.Shutujin)){
					if(!ReflectSelectedToriIndexFromList()){
						return null;
					}
				}
				
				return this.ToriList[this.SelectedToriIndex];
			}
		}

		public Achievement AchievementData { get; set; }

		public float BgmVolume { get; set; }
		public float SeVolume { get; set; }

		public long BrithdayUnixTime { get; set; }

		// チュートリアルをすべて終わっているか
		public bool IsTutorialEnd
		{
			get {
				if(this.UserParam != null){
					// The two masks combine to 4095, so the result is true only when every one of
					// the low twelve bits of tutorial_progress is set; without a UserParam the
					// tutorial counts as finished.
					int value = 2047 | 2048;
					int progress = UserParam.tutorial_progress & value;
					return (progress == value);
				} else {
					return true;
				}
			}
		}
		
		// 初心者かどうか
		public bool IsNovice
		{
			get {
				return (this.UserParam.is_novice == 1);
			}
		}
		public bool IsFirstTime {
			get { return this.UserParam.first_time_flag == 1; }
		}

		// デフォルトデータ
		public void SetDefaultData()
		{
			// 無料回復ハート
			this.FreeHeart = 7;

			// レベル
			this.Lv = 1;
			// Name, Lv and Exp go into UserParam, which the constructor creates; NextExpValue
			// starts at 100 until UpdataUserData recomputes it from master data.
			this.Name = "にゃんこ";
			this.Exp = 0;
			this.NextExpValue = 100;
			
			this.FreeJewel = 0;
			this.FreeMoney = 0;
		}

		// にゃんこ開放
		public MainCharacter GetMainCharacter(int id)
		{
			// IDs are kept as zero-padded strings, so 12 becomes "000012" before the linear
			// search; a number with more than six digits is not padded.
			return this.GetMainCharacter(id.ToString("D6"));
		}

		public MainCharacter GetMainCharacter(string id)
		{
			for(int i=0 ; i<this.NyankoList.Count ; i++)
			{
				if(this.NyankoList[i].ID == id)
					return this.NyankoList[i];
			}

			return null;
		}

		/// <summary>
		/// Expects id to be present in NyankoList, since the lookup result is used directly.
		/// </summary>
		public void LookNewNyanko(int id)
		{
			MainCharacter nekodata = this.GetMainCharacter(id);
			nekodata.is_new = false;
		}

		public MainCharacter GetShutujinMainCharacter()
		{
			return this.SelectedNyankoData;
		}

		// キャラ開放
		public SupportCharacter GetSupportCharacter(int id)
		{
			// Support character ids use five digits: 12 becomes "00012".
			return this.GetSupportCharacter(id.ToString("D5"));
		}
		
		public SupportCharacter GetSupportCharacter(string id)
		{
			for(int i=0 ; i<this.ToriList.Count ; i++)
			{
				if(this.ToriList[i].ID == id)
					return this.ToriList[i];
			}

			return null;
		}

		
		public SupportCharacter GetShutujinSupportCharacter()
		{
			return this.SelectedToriData;
		}

		// 装備しているアクセサリースキル情報の取得
		public List<Skill> GetEquipmentAccessorySkillDatas()
		{
			List<Skill> skillDatas = new List<Skill>();

			// Only slots with a positive SequenceId are resolved; a slot whose id matches no
			// AccessoryList entry contributes nothing, so the result may be shorter than
			// AccessoryBox.
			for(int i = 0 ; i < this.AccessoryBox.Count ; i ++)
			{
				if(AccessoryBox[i].SequenceId > 0)
				{
					Equipment data = this.GetEquipmentData(AccessoryBox[i].SequenceId);
					if(data != null)
					{
						skillDatas.Add(data.SkillData);
					}
				}
			}

			return skillDatas;
		}

		// 個々のアイテムデータ情報取得
		public Equipment GetEquipmentData(int sequenceId)
		{
			// Linear search on sequence_id; returns null when no accessory matches, which the slot
			// loop above relies on to skip unresolved ids.
			for(int i = 0 ; i < this.AccessoryList.Count ; i ++)
			{
				if(this.AccessoryList[i].sequence_id == sequenceId)
					return this.AccessoryList[i];
			}
			
			return null;
		}

		// 個人の領地情報を取得
		public Territory GetTerritoryData(int id)
		{
			for(int i = 0 ; i < this.Territory.DataList.Count ; i ++)
			{
				if(this.Territory.DataList[i].territory_id == id)
					return this.Territory.DataList[i];
			}

			return null;
		}

		// 個人の領地情報を更新
		public bool SetTerritoryData(Territory territory)
		{
			// Replaces the first entry with the same territory_id in place; an unknown territory
			// is not added and the method returns false.
			for(int i = 0 ; i < this.Territory.DataList.Count ; i ++)
			{
				if(this.Territory.DataList[i].territory_id == territory.territory_id){
					this.Territory.DataList[i] = territory;
					return true;
				}
			}

			return false;
		}

		/// <summary>
		/// Picks the first Shutujin entry in list order; when none exists the index is left
		/// unchanged and false is returned. The support-character version below works the same way.
		/// </summary>
		public bool ReflectSelectedNyankoIndexFromList()
		{
			for(int i = 0 ; i < this.NyankoList.Count ; i ++)
			{
				if(this.NyankoList[i].SetUp == SetUpType.Shutujin){
					this.SelectedNyankoIndex = i;
					return true;
				}
			}
			return false;
		}
		
		public bool ReflectSelectedToriIndexFromList()
		{
			for(int i = 0 ; i < this.ToriList.Count ; i ++)
			{
				if(this.ToriList[i].SetUp == SetUpType.Shutujin){
					this.SelectedToriIndex = i;
					return true;
				}
			}
			return false;
		}
		
		// フレンドに登録しているか
		public bool IsFriend(string id)
		{
			// Exact, case-sensitive comparison of display_id across every entry in Friend.
			for(int i = 0 ; i < this.Friend.Count ; i ++)
			{
				if(id == Friend[i].display_id){
					return true;
				}
			}
			
			return false;
		}

		// 今日のミッションを取得する
		public Mission GetCurrentDairyMission(bool isClear = false)
		{
			// For a non-novice, isClear false returns the first daily mission still at status
			// None, while isClear true returns the first daily mission whatever its status;
			// novices get the event or beginner mission from GetCurrentEventMission. A null or
			// empty Mission list gives null.
			Mission mission = null;
			
			if(this.Mission != null && this.Mission.Count > 0){
				if(!this.IsNovice){
					if(!isClear){
						mission = this.Mission.FirstOrDefault(p => p.status == (int)MissionStatus.None && p.BaseData.type == (int)MissionData.Type.Daily);
					} else {
						mission = this.Mission.FirstOrDefault(p => p.BaseData.type == (int)MissionData.Type.Daily);
					}
				} else {
					mission = GetCurrentEventMission();
				}
			}
			return mission;
		}

		public Mission GetNewDairyMission()
		{
			Mission mission = null;

			// Novices always get null here; otherwise the result is the first daily mission that
			// is at status None and flagged is_new == 1.
			if(!this.IsNovice && this.Mission != null && this.Mission.Count > 0){
				mission = this.Mission.FirstOrDefault(p => (p.status == (int)MissionStatus.None) && (p.BaseData.type == (int)MissionData.Type.Daily) && (p.is_new == 1));
			}
			return mission;
		}

		// ネコ踊り子(イベント)のミッションを取得する
		public Mission GetCurrentEventMission()
		{
			// The two early returns keep Max from running on a missing or empty list, where it
			// would throw.
			if(this.Mission == null){
				return null;
			}
			if(this.Mission.Count == 0){
				return null;
			}

			// 必ず存在するはず
			int maxLevel = this.Mission.Max(p => p.level);
			// Only missions at the highest level in the whole list qualify, and among them the
			// first of type Event or Beginner wins; e.g. levels 1, 2, 2 give maxLevel 2, and if
			// neither level-2 mission has one of those types the result is null.
			Mission mission = this.Mission.FirstOrDefault(p => {
                if(p.level != maxLevel){
                    return false;
                }
                if(p.BaseData.MissionType == MissionData.Type.Event){
                    return true;
                }
                if(p.BaseData.MissionType == MissionData.Type.Beginner){
                    return true;
                }
                return false;
            });

			return mission;
		}

		// ネコ踊り子(イベント)の新規ミッションを取得する
		public Mission GetNewEventMission()
		{
			Mission mission = null;
			
			if(this.Mission != null && this.Mission.Count > 0){
				// 必ず存在するはず
				int maxLevel = this.Mission.Max(p => p.level);
				// Same highest-level rule, but accepts Event or Default types and requires is_new
				// == 1.
				mission = this.Mission.FirstOrDefault(p => p.level == maxLevel && (p.BaseData.type == (int)MissionData.Type.Event || p.BaseData.type == (int)MissionData.Type.Default) && (p.is_new == 1));
			}
			return mission;
		}

		/** 未クリアのミッションを取得する */
		public int GetRemainMissionCount()
		{
			int count = 0;

			if(this.Mission != null && this.Mission.Count > 0)
			{
				foreach(Mission mission in this.Mission)
				{
					// 期限切れは対象外
					long serverTime = Controller.getInstance().CurrentUnixTime;
					// A mission counts only while From <= now <= To, both bounds inclusive, using
					// the controller's current time re-read for each mission.
					if(mission.BaseData.EffectivePeriodFrom > serverTime ||
					   serverTime > mission.BaseData.EffectivePeriodTo){
						continue;
					}

					// クリアしている場合は対象外
					if(mission.status == (int)MissionStatus.End){
						continue;
					}

					// Daily and Event missions are skipped for novices and Beginner missions for
					// everyone else; any other type passes.
					switch(mission.BaseData.MissionType){
					case MissionData.Type.Daily:
					case MissionData.Type.Event:
						if(this.IsNovice){
							continue;
						}
						break;
					case MissionData.Type.Beginner:
						if(!this.IsNovice){
							continue;	
						}
						break;
					}
					// Counts the master level rows at or above the mission's current level; e.g.
					// rows for levels 1 to 5 and mission.level 3 add 3 (levels 3, 4 and 5).
					Dictionary<int,MissionLevelsData> data = SingletonBase<MasterData>.instance.GetMissionLevelsDatas(mission.mission_id);
					foreach(KeyValuePair<int,MissionLevelsData> pair in data)
					{
						// 達成度を超えているものはRemain対象外
						if(pair.Value.level >= mission.level){
							count++;
						}
					}
				}
			}
			return count;
		}

		// スキルの発動判定は現在装備しているスキル情報から判断する
		public List<Skill> GetInvocationSkills ()
		{
			// Concatenates the six sources in a fixed order and logs each entry; several sources
			// read SelectedNyankoData or SelectedToriData directly, so both must resolve to a
			// Shutujin entry before this is called.
			List<Skill> skillDatas = new List<Skill> ();

			// 選択中のにゃんこスキル
			skillDatas.AddRange(this.GetInvocationNekoSkills());
			// 選択中の応援キャラスキル
			skillDatas.AddRange(this.GetInvocationToriSkills());
			// 装備しているアクセサリースキル
			skillDatas.AddRange(this.GetInvocationEquipmentSkills());
			// ベストパートナースキル
			skillDatas.AddRange(this.GetInvocationBestPartnerSkills());
			// 領地効果スキル
			skillDatas.AddRange(this.GetInvocationTerritorySkills());
			// 限定アタック
			skillDatas.AddRange(this.GetInvocationLimitedSkills ());

			for (int i=0; i<skillDatas.Count; i++){
				Debug.Log("GetInvocationSkills = "+ i +" Skill_ID = "+ skillDatas[i].SkillData.id +" Skill_uniqueID = "+ skillDatas[i].SkillData.skill_unique_id);
			}

			return skillDatas;
		}

		// 選択中のにゃんこスキル
		public List<Skill> GetInvocationNekoSkills()
		{
			List<Skill> datas = new List<Skill>();
			// Always yields exactly one skill, the selected character's.
			datas.Add(this.SelectedNyankoData.SkillData);
			return datas;
		}

		// 選択中の応援キャラスキル
		public List<Skill> GetInvocationToriSkills()
		{
			List<Skill> datas = new List<Skill>();
			// A skill_id of 0 is treated as no skill and left out.
			if(this.SelectedToriData.SkillData.skill_id != 0){
				datas.Add(this.SelectedToriData.SkillData);
			}
			return datas;
		}

		// 装備しているアクセサリースキル
		public List<Skill> GetInvocationEquipmentSkills()
		{
			List<Skill> datas = new List<Skill>();
			List<Skill> skillDatas = this.GetEquipmentAccessorySkillDatas();
			for (int i = 0; i < skillDatas.Count; i++){
				datas.Add(skillDatas[i]);
			}
			return datas;
		}

		// ベストパートナースキル
		public List<Skill> GetInvocationBestPartnerSkills()
		{
			List<Skill> datas = new List<Skill>();
			List<BestPartnerBonusData> bestPartnerBonusData = SingletonBase<MasterData>.instance.GetBestPartnerBonusData(this.SelectedNyankoData.SeriesId, this.SelectedToriData.support_character_id);
			if(bestPartnerBonusData.Count != 0){
				foreach(BestPartnerBonusData b in bestPartnerBonusData){
					// Each bonus skill takes the main character's skill_level as its level, unlike
					// BestPartnerSkillData, which returns master SkillData without a level.
					datas.Add(new Skill(b.skill_id, this.SelectedNyankoData.skill_level));
				}
			}
			return datas;
		}

		// 領地効果スキル
		public List<Skill> GetInvocationTerritorySkills()
		{
			List<Skill> datas = new List<Skill>();
			for(int i = 0 ; i < this.Territory.DataList.Count ; i ++)
			{
				// Only dominated territories with an assigned main character contribute; the skill
				// level comes from that character's initial_evolve.
				if(this.Territory.DataList[i].status == (int)Network.Api.DataModel.Territory.eStatus.Domination && this.Territory.DataList[i].main_character != null){
					Skill skill = new Skill(this.Territory.DataList[i].BaseData.skill_id, this.Territory.DataList[i].main_character.BaseData.initial_evolve);
					datas.Add(skill);
				}
			}
			return datas;
		}

		// 限定アタックスキル
		public List<Skill> GetInvocationLimitedSkills()
		{
			List<Skill> datas = new List<Skill>();
			List<int> idlist = new List<int>();
			// The first entry for each skill_id wins and later duplicates are dropped; every
			// limited skill runs at level 1.
			foreach(LimitedSkillData limitedSkillData in this.SelectedNyankoData.LimitedSkill)
			{
				// 2重発動はさせない
				if(!idlist.Contains(limitedSkillData.skill_id)) {
					idlist.Add(limitedSkillData.skill_id);
					datas.Add(new Skill(limitedSkillData.skill_id, 1));
				}
			}
			return datas;
		}

		public List<Skill> GetInvocationStageLimitedSkills(int stageId, int stageType)
		{
			List<Skill> datas = new List<Skill>();
			foreach(LimitedSkillData limitedSkillData in this.SelectedNyankoData.LimitedSkill)
			{
				// target_type 2 matches the stage id and 3 the stage type; other target types are
				// ignored here, and unlike GetInvocationLimitedSkills duplicates are not removed.
				switch(limitedSkillData.target_type)
				{
				case 2: // ステージ
					if(limitedSkillData.target_id == stageId) {
						datas.Add(new Skill(limitedSkillData.skill_id, 1));
					}
					break;
				case 3: // ステージタイプ
					if(limitedSkillData.target_id == stageType) {
						datas.Add(new Skill(limitedSkillData.skill_id, 1));
					}
					break;
				}
			}
			return datas;
		}

        public void UpdataUserData(User user, int server_time)
		{
			if(user == null){
				return;
			}

			// A null user leaves everything unchanged. The method writes to the singleton instance
			// rather than to this, and because UserParam is set to user first, the Name, Lv and
			// Exp assignments write into that same User object.
			UserData ud = SingletonBase<UserData>.instance;

			ud.UserParam = user;
			ud.DisplayId = user.display_id;
			ud.Name = user.name;
			ud.Lv = user.level;
			
			// 経験値を更新する
			ud.NextExpValue = 0;
			UserLevelData lvData;
			UserLevelData nextLvData;
			// Exp becomes progress within the level and NextExpValue the span to the next: e.g.
			// level 3 at 200, level 4 at 350 and user.exp 260 give Exp 60 and NextExpValue 150,
			// and the subtraction also overwrites user.exp since Exp writes through UserParam. If
			// either level row is missing, NextExpValue stays 0 and Exp keeps the raw user.exp.
			if(SingletonBase<MasterData>.Instance.UserLvDatas.TryGetValue(user.level,out lvData) && SingletonBase<MasterData>.Instance.UserLvDatas.TryGetValue(user.level + 1,out nextLvData)){
				// レベルごとの必要経験値を次のレベルデータとの差分で算出
				ud.Exp = user.exp - lvData.exp;
				ud.NextExpValue = nextLvData.exp - lvData.exp;
			}
			
			ud.GradeId = user.grade_id;
			ud.GroupId = user.group_id;
			
			ud.CurrentStageId = user.current_stage_id;
			
			ud.CurrentStageDistance = user.current_stage_distance;

			ud.TutorialProgress = user.tutorial_progress;

			// 通貨情報
			foreach(Item i in user.item)
			{
				// Item ids without a case, including 101, leave their fields as they were.
				switch(i.item_id)
				{
				case 1: // 無料ジェム
					ud.FreeJewel = i.quantity;
					break;
				case 3: // マネー
					ud.FreeMoney = i.quantity;
					break;
				case 4: // 回復ハート
					ud.FreeHeart = i.quantity;

					// Below 7 hearts, HeartUseTime moves the exhaustion moment from server time to
					// the controller's clock: server_time 1000 and free_item_exhausted_time 400
					// give 600, and a current time of 1005 yields 405. At 7 or more it is reset to
					// 0.
					if(ud.FreeHeart < 7){
						long unix_sec = server_time - i.free_item_exhausted_time;
						ud.HeartUseTime = (int)(Controller.getInstance().CurrentUnixTime - unix_sec);
					} else {
						ud.HeartUseTime = 0;
					}
					break;
				case 5: // スキルの魂		
					ud.SkillSoul = i.quantity;
					break;
				case 18:
				case 19:
				case 20:
				case 21:
				case 22:
				case 23:
				case 24:
				case 25:
				case 26:
				case 27:
				case 28:
					// Ids 18 through 28 are stored per id in EvolutionMaterial.
					SingletonBase<UserData>.Instance.EvolutionMaterial.SetNum(i.item_id, i.quantity);
					break;
				case 101:
					break;
				case 102: // 有料ジェム
					ud.PurchaseJewel = i.quantity;
					break;
				}
			}
        }

		public List<Item>  GetInitItemList()
		{
			// アイテム全部0で登録する
			List<Item> itemList = new List<Item>();
			// Read as id/quantity pairs, so the array must keep an even length; most quantities
			// are 0, but item 4 starts at 7 and item 3 at 15000. Each pair becomes a new Item in
			// array order.
			int[] itemArray = new int[]{1, 0, 102, 0, 101, 0, 4, 7, 
				3, 15000, 5, 0, 
				6, 0, 7, 0, 8, 0, 9, 0, 10, 0, 11, 0, 30, 0,
				18, 0 ,19, 0 ,20, 0 ,21, 0 ,22, 0 ,23, 0 ,24, 0 ,25, 0 ,26, 0 ,27, 0 ,28, 0,
				12, 0 ,13, 0 ,14, 0 ,15, 0 ,16, 0 ,17, 0};

			Item item = null;
			for(int i=0 ; i<itemArray.Length ; i+=2)
			{
				item = new Item();
				item.item_id = (int)itemArray[i];
				item.quantity = (int)itemArray[i+1];
				itemList.Add(item);
			}

			return itemList;
		}
	}
}
