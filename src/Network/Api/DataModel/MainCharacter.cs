/*
 * Models owned characters, support characters and equipment as serializable records. Their
 * accessors fetch master data from MasterData on every read rather than storing it. Each of the
 * three main types renders its numeric ID as a zero-padded string, and that string keys most
 * master lookups. MainCharacter, SupportCharacter and Equipment each cache one Skill object built
 * from the master skill ID and the current level. The remaining classes are plain quantity and
 * ownership records.
 */
using System.Collections.Generic;
using UnityEngine;
using Data;

namespace Network.Api.DataModel
{
    [System.SerializableAttribute()]
    public class MainCharacter
    {
        /// <summary>
        /// メインキャラクターID.
        /// </summary>
        public int main_character_id;

        /// <summary>
        /// レベル.
        /// </summary>
        public int level;

        /// <summary>
        /// 最大レベル.
        /// </summary>
        public int max_level;
		
        /// <summary>
        /// 最大運.
        /// </summary>
        public int max_luck
        {
            // Always 0; no field backs this value.
            get { return 0; }
        }

        /// <summary>
        /// 運超過量.
        /// </summary>
        public int luck;
		
        /// <summary>
        /// 経験値.
        /// </summary>
        public int exp;
		
        /// <summary>
        /// スキル経験値.
        /// </summary>
        public int skill_exp;
		
        /// <summary>
        /// スキルレベル.
        /// </summary>
        public int skill_level;

        /// <summary>
        /// 配置.
        /// </summary>
        public int position;

        /// <summary>
        /// 作成日時.
        /// </summary>
        public int created_at;

        /// <summary>
        /// 番号.
        /// </summary>
        public int num;

        /// <summary>
        /// New判定.
        /// </summary>
        public bool is_new = false;

        public MainCharacter Clone()
        {
            // Shallow copy: the cached skillData reference is shared with the clone until either
            // side rebuilds it.
            return (MainCharacter)this.MemberwiseClone();
        }

		public string ID {
            get{
                // Pads to six digits, so ID 123 becomes 000123; the setter parses it back to 123
                // and throws on non-numeric text.
                return main_character_id.ToString("D6");
            }
			set{
				main_character_id = int.Parse(value);
			}
		}
		
		public int Lv{
			get { return level;}
			set { level = value;}
		}
		
		public int Exp{
			get { return exp;}
			set { exp = value;}
		}
		
		public int SkillLv{
			get { return skill_level;}
			set { skill_level = value;}
		}
		
		/// <summary>
		/// This reads and writes skill_exp.
		/// </summary>
		public int SkillExp{
			get { return skill_exp;}
			set { skill_exp = value;}
		}

        /// <summary>
        /// Reinterprets position as a SetUpType; any int casts without a range check.
        /// </summary>
        public SetUpType SetUp
		{
			get { return (SetUpType)position; }
			set { position = (int)value; }
		}
		
		public NyankoDamaBaseData BaseData{
			get {
				// Returns null until the secondary master data is loaded, so SeriesId then gives 0
				// and SkillData gives null.
				if( MasterData.Instance.IsReadySecondary == false ) return null;
				return MasterData.Instance.GetNyankoDamaBaseData( ID ); }
		}

		public int SeriesId {
			get {
				if( BaseData == null )
					return 0;
				// BaseData is looked up twice here, once for the null check and once for the
				// series string.
				return DataUtil.SeriesIdFromString( BaseData.series_id );
			}
		}
		
		public NyankoDamaLvData LvData{
			// Unlike BaseData, this lookup runs without the readiness check.
			get { return MasterData.Instance.GetNyankoDamaLvData( ID, level );}
		}
		
		public NyankoDamaSkillLvData SkillLvData{
			// This uses skill_level, not level, as the lookup key.
			get { return MasterData.Instance.GetNyankoDamaSkillLvData( ID, skill_level );}
		}

        /// <summary>
        /// Cached Skill for SkillData. Neither Clone nor field writes reset it; it is replaced only
        /// when SkillData finds a mismatch.
        /// </summary>
        Skill skillData;
		public Skill SkillData{
            get {
                // Rebuilds the cached Skill whenever skill_level or the master skill ID differs
                // from it, so a change to SkillLv takes effect on the next read.
                if( BaseData == null )
                    return null;
                if(skillData == null || skillData.skill_level != SkillLv || skillData.skill_id != BaseData.skill_id)
                {
                    skillData = new Skill(BaseData.skill_id,SkillLv);
                }
                return skillData;
            }
		}

        public List<Data.LimitedSkillData> LimitedSkill
        {
            get {
                // SeriesId is 0 before master data is ready, so the lookup then runs for series 0.
                return MasterData.Instance.GetLimitedSkill(SeriesId);
            }
        }
    }

    /// <summary>
    /// Adds the quest's experience gain, given as a start value and the amount gained.
    /// </summary>
    [System.SerializableAttribute()]
    public class QuestEndMainCharacter : MainCharacter
    {
        /// <summary>
        /// 獲得経験値.
        /// </summary>
        public GainValue kickoff_exp;
    }

    [System.SerializableAttribute()]
    public class SupportCharacterBase
    {
        /// <summary>
        /// サポートキャラクターID.
        /// </summary>
        public int support_character_id;
		
        /// <summary>
        /// レベル.
        /// </summary>
        public int level;
		
        /// <summary>
        /// 経験値.
        /// </summary>
        public int exp;		
		
        /// <summary>
        /// 配置.
        /// </summary>
        public int position;
		
        /// <summary>
        /// 作成日時.
        /// </summary>
        public int created_at;    


        /// <summary>
        /// Throws if supportData is null. The property assignments that follow write the same
        /// fields again, and ID round-trips through D5 formatting and int.Parse.
        /// </summary>
        public SupportCharacterBase(SupportCharacterBase supportData){
            
            support_character_id = supportData.support_character_id;
            level = supportData.level;
            exp = supportData.exp;		
            position = supportData.position;
            created_at = supportData.created_at;

            ID = supportData.ID ;
            SkillLv = supportData.SkillLv;
            SetUp = supportData.SetUp;
            Date = supportData.Date ;
        }
        /// <summary>
        /// Needed because declaring the copy constructor removes the implicit parameterless one.
        /// </summary>
        public SupportCharacterBase(){
        }
        public string ID {
            get{
                
                // Five-digit padding, so 42 gives 00042, unlike the six digits MainCharacter uses.
                return support_character_id.ToString("D5");
            }
            set{
                
                support_character_id = int.Parse(value);
            }
        }
        
        /// <summary>
        /// SkillLv and level are one value: setting either changes the other; Date likewise aliases
        /// created_at.
        /// </summary>
        public int SkillLv{
            get { return level;}
            set { level = value;}
        }
        
        public SetUpType SetUp{
            get { return (SetUpType)position; }
            set { position = (int)value; }
        }
        public int Date{
            get { return created_at; }
            set { created_at = value; }
        }
    }

    [System.SerializableAttribute()]
    public class SupportCharacter : SupportCharacterBase
    {
        /// <summary>
        /// Shallow copy; the cached Skill is shared with the clone.
        /// </summary>
        public SupportCharacter Clone()
        {
            return (SupportCharacter)this.MemberwiseClone();
        }

        public ToriGunshiBaseData BaseData
        {
            // Looks up by the five-digit ID string on every read.
            get { return MasterData.Instance.GetToriGunshiBaseData(ID); }
        }

        public ToriGunshiSkillLvData SkillLvData
        {
            // Keys this lookup by the numeric support_character_id, while BaseData uses the padded
            // ID string.
            get { return MasterData.Instance.GetToriGunshiSkillLvData( support_character_id, level ); }
        }

        Skill skillData;
        /// <summary>
        /// Each read looks up BaseData afresh before comparing with the cache.
        /// </summary>
        public Skill SkillData
        {
            get { 
                // BaseData must resolve here, as its skill_id is read without a null check.
                if(skillData == null || skillData.skill_level != SkillLv || skillData.skill_level != BaseData.skill_id)
                {
                    skillData = new Skill(BaseData.skill_id,SkillLv);
                }
                return skillData;
            }
        }
    }

    [System.SerializableAttribute()]
    public class Equipment
    {
        /// <summary>
        /// 表示通番.
        /// </summary>
        public int sequence_id;
		
        /// <summary>
        /// 装備ID.
        /// </summary>
        public int equipment_id;
		
        /// <summary>
        /// レベル.
        /// </summary>
        public int level;
		
        /// <summary>
        /// 経験値.
        /// </summary>
        public int exp;
		
        /// <summary>
        /// 作成日時*.
        /// </summary>
        public int created_at;

		public int SequenceId
		{ 
            get { return sequence_id; }
			
            set { sequence_id = value; }
		}

        public string ID
		{
			// Pads to five digits, and that string keys both master lookups.
			get { return equipment_id.ToString("D5"); }
			set { equipment_id = int.Parse(value); }
		}

		public int SkillLv
		{
			// SkillLv is the level field itself, as in SupportCharacterBase.
			get { return level; }
			set { level = value; }
		}

		/// <summary>
		/// An auto-property with its own storage, separate from the public fields.
		/// </summary>
		public EquipPlace SetUp
		{ get; set; }

		public AccessoryBaseData BaseData
		{
			get { return MasterData.Instance.GetAccessoryBaseData(ID); }
		}

        public AccessorySkillLvData SkillLvData
        {
            // Keyed by the padded ID string and level.
            get { return MasterData.Instance.GetAccessorySkillLvData(ID, level); }
        }

        Skill skillData;
        public Skill SkillData
        {
            get
            {
                // Uses the same rebuild rule as MainCharacter, but BaseData must resolve, since it
                // is dereferenced before any check.
                if (skillData == null || skillData.skill_level != SkillLv || skillData.skill_id != BaseData.skill_id)
                {
                    skillData = new Skill(BaseData.skill_id, SkillLv);
                }
                return skillData;
            }
        }
    }

    [System.SerializableAttribute()]
    public class EquipmentBox
    {
        /// <summary>
        /// 装備ボックスID.
        /// </summary>
        public int equipment_box_id;
		
        /// <summary>
        /// 装備表示通番.
        /// </summary>
        public int equipment_sequence_id;    
    }

    [System.SerializableAttribute()]
    public class EquipmentCollection
    {
        /// <summary>
        /// 装備ID.
        /// </summary>
        public int equipment_id;		
        /// <summary>
        /// 獲得日時.
        /// </summary>
        public int created_at;
    }

    [System.SerializableAttribute()]
    public class SummonsMaterial
    {
        /// <summary>
        /// 召喚素材ID.
        /// </summary>
        public int summons_material_id;
		
        /// <summary>
        /// 所持数.
        /// </summary>
        public int quantity;
    }

    [System.SerializableAttribute()]
    public class SummonsRecipe
    {
        /// <summary>
        /// 召喚素レシピID.
        /// </summary>
        public int summons_recipe_id;
		
        /// <summary>
        /// 使用期限*タイムスタンプ.
        /// </summary>
        public int effective_limit;
		
        /// <summary>
        /// 所持数.
        /// </summary>
        public int quantity;
    }

    [System.SerializableAttribute()]
    public class EvolutionMaterial
    {
        /// <summary>
        /// 進化素材ID.
        /// </summary>
        public int evolution_material_id;
		
        /// <summary>
        /// 所持数.
        /// </summary>
        public int quantity;
    }

    [System.SerializableAttribute()]
    public class CheatItem
    {
        /// <summary>
        /// 秘伝の巻物ID.
        /// </summary>
        public int cheat_item_id;		
        /// <summary>
        /// 所持数.
        /// </summary>
        public int quantity;
    }
}
