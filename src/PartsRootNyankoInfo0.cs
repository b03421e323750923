/*
 * Presents a main character's stats for a detail view. ApplyParts first runs SetupData, which
 * caches the maximum skill level, the level progress and the skill progress. It then broadcasts
 * MSG_ChildApply so child parts read the properties. Those three cached values change only on
 * ApplyParts, so it must be called again after NyankoData changes. The other properties read
 * NyankoData on each access and fall back to 0, None or empty text when the data they need is
 * missing.
 */
using UnityEngine;
using static NKBDefine;
using Data;
using Network;

public class PartsRootNyankoInfo0 : MonoBehaviour
{
    /// <summary>
    /// ニャンコデータ
    /// </summary>
    public Network.Api.DataModel.MainCharacter NyankoData
    {
        get;
        set;
    }

    /// <summary>
    /// シリーズID
    /// </summary>
    public int SeriesId
    {
        get
        {
            // int.Parse throws on a non-numeric series_id rather than returning 0.
            return (NyankoData != null && NyankoData.BaseData != null) ? int.Parse(NyankoData.BaseData.series_id) : 0;
        }
    }

    public int NyankoId
    {
        get
        {
            // The same parsing rule applies to the id.
            return (NyankoData != null && NyankoData.BaseData != null) ? int.Parse(NyankoData.BaseData.id) : 0;
        }
    }

    /// <summary>
    /// 属性
    /// </summary>
    public ElementType Element
    {
        get
        {
            return (NyankoData != null && NyankoData.BaseData != null) ? (ElementType)NyankoData.BaseData.element : ElementType.None;
        }
    }

    /// <summary>
    /// レアリティ
    /// </summary>
    public int Rarity
    {
        get
        {
            return (NyankoData != null && NyankoData.BaseData != null) ? NyankoData.BaseData.initial_evolve : 0;
        }
    }

    public int RarityMax
    {
        get
        {
            return (NyankoData != null && NyankoData.BaseData != null) ? NyankoData.BaseData.max_evolve : 0;
        }
    }

    /// <summary>
    /// レベル
    /// </summary>
    public int NyankoLv
    {
        get
        {
            return (NyankoData != null) ? NyankoData.level : 0;
        }
    }

    /// <summary>
    /// レベルMax
    /// </summary>
    public int NyankoLvMax
    {
        get
        {
            return (NyankoData != null && NyankoData.BaseData != null) ? NyankoData.BaseData.max_level : 0;
        }
    }

    private float m_lvProgress;

    /// <summary>
    /// 経験値の割合
    /// </summary>
    public float NyankoExpProgress
    {
        get
        {
            return m_lvProgress;
        }
    }

    /// <summary>
    /// ボーナス
    /// </summary>
    public string NyankoBonus
    {
        get
        {
            // A score_bonus of 15 gives "+15%"; NyankoBonusFull adds a word in front of the same
            // value.
            return (NyankoData != null&& NyankoData.LvData != null) ? "+"+NyankoData.LvData.score_bonus+"%" : "";
        }
    }

    /// <summary>
    /// ボーナステキスト(スコア+いくつ形式)
    /// </summary>
    public string NyankoBonusFull
    {
        get
        {
            return (NyankoData != null && NyankoData.LvData != null) ? "スコア+"+NyankoData.LvData.score_bonus+"%" : "";
        }
    }

    /// <summary>
    /// 攻撃力
    /// </summary>
    public int Attack
    {
        get
        {
            return (NyankoData != null && NyankoData.LvData != null) ? NyankoData.LvData.attack : 0;
        }
    }

    /// <summary>
    /// 防御力
    /// </summary>
    public int Defence
    {
        get
        {
            return (NyankoData != null && NyankoData.LvData != null) ? NyankoData.LvData.defence : 0;
        }
    }

    /// <summary>
    /// 攻撃力/防御力
    /// </summary>
    public string AtkDef
    {
        get
        {
            // Attack 120 and defence 80 give "120 / 80"; without level data only the separator
            // remains.
            return (NyankoData != null && NyankoData.LvData != null) ? NyankoData.LvData.attack +" / "+NyankoData.LvData.defence: " / ";
        }
    }

    /// <summary>
    /// HP
    /// </summary>
    public int HP
    {
        get
        {
            return (NyankoData != null && NyankoData.LvData != null) ? NyankoData.LvData.hp : 0;
        }
    }

    /// <summary>
    /// スキル名
    /// </summary>
    public string SkillName
    {
        get
        {
            return (NyankoData != null && NyankoData.SkillData != null && NyankoData.SkillData.SkillData != null) ? NyankoData.SkillData.SkillData.name : string.Empty;
        }
    }


    /// <summary>
    /// スキルレベル
    /// </summary>
    public int SkillLv
    {
        get
        {
            return (NyankoData != null) ? NyankoData.skill_level : 0;
        }
    }

    private int m_skillLvMax;

    /// <summary>
    /// スキルレベルMax
    /// </summary>
    public int SkillLvMax
    {
        get
        {
            // Returns the value cached by the last ApplyParts, or 0 when there is no character.
            return (NyankoData != null) ? m_skillLvMax : 0;
        }
    }

    private float m_skillLvProgress;

    /// <summary>
    /// スキル経験値の割合
    /// </summary>
    public float SkillExpProgress
    {
        get
        {
            // At the maximum skill level the bar reads full, whatever the cached progress is.
            return ( NyankoData != null && m_skillLvMax == NyankoData.skill_level)? 1.0f : this.m_skillLvProgress;
        }
    }

    /// <summary>
    /// スキルボーナス
    /// </summary>
    public string SkillBonus
    {
        get
        {
            return (NyankoData != null && NyankoData.SkillData != null) ? NyankoData.SkillData.Text : string.Empty;
        }
    }

    /// <summary>
    /// 出撃情報(強制出撃、編成)
    /// </summary>
    public SetUpType Setup
    {
        get
        {
            return (NyankoData != null) ? NyankoData.SetUp : SetUpType.None;
        }
    }

    public string DescriptionText
    {
        get
        {
            return (NyankoData != null
                && NyankoData.BaseData != null) ? NyankoData.BaseData.description : string.Empty;
        }
    }

    /// <summary>
    /// 覚醒済みか？(未使用)
    /// </summary>
    public bool IsEvolved
    {
        get
        {
            return false;   //未使用のためfalse固定
        }
    }

    /*******************************************************************/
    /// <summary>
    /// Partsの適用を行います
    /// </summary>
    public void ApplyParts()
    {
        this.SetupData();
        base.transform.BroadcastMessage("MSG_ChildApply", SendMessageOptions.DontRequireReceiver );
    }

    /// <summary>
    /// 運
    /// </summary>
    public int Luck
    {
        get
        {
            return ( NyankoData != null ) ? NyankoData.luck : 0;
        }
    }

    /// <summary>
    /// 運Max
    /// </summary>
    public int LuckMax
    {
        get
        {
            // Always 0 here, whatever the character's luck.
            return 0;
        }
    }

    /*************************************************************/
    /// <summary>
    /// 処理
    /// </summary>
    private void SetupData()
    {
        // The three calculations are independent; SkillExpProgress combines the first and third.
        this.CalcSkillMaxLv();
        this.CalcNyankoExpProgress();
        this.CalcSkillExpProgress();
    }

    /// <summary>
    /// Starts from the current skill level and probes upward until the table has no entry, keeping
    /// the last level found. At level 3 with entries up to 5 it checks 4, 5 and 6 and settles on 5.
    /// At the top level it stays at the current level, and without SkillData it is 0.
    /// </summary>
    private void CalcSkillMaxLv()
    {
        this.m_skillLvMax = 0;
        if(NyankoData != null && NyankoData.SkillData != null)
        {
            this.m_skillLvMax = NyankoData.skill_level;
            while(true)
            {
                this.m_skillLvMax++;
                SkillLvData skillData = SingletonBase<MasterData>.Instance.SkillTable.GetSkillLvData( NyankoData.SkillData.skill_id , this.m_skillLvMax);
                if(skillData == null){
                    this.m_skillLvMax -= 1;
                    break;
                }
            }
        }
    }

    private void CalcNyankoExpProgress()
    {
        this.m_lvProgress = 0.0f;
        if(NyankoData != null && NyankoData.BaseData != null)
        {
            NyankoDamaLvData lvdataCrr = DataUtil.GetNyankoLvData( NyankoData.main_character_id, NyankoData.level );
            NyankoDamaLvData lvdataNext = DataUtil.GetNyankoLvData( NyankoData.main_character_id, NyankoData.level + 1 );
            // Progress is measured within the current level: with thresholds of 100 for this level
            // and 300 for the next, exp 150 gives 50 of 200, or 0.25. The current level's row must
            // exist, since it is read without a null check.
            int curExp = NyankoData.exp - lvdataCrr.exp;
            // When there is no next level, the needed amount equals the gained amount, so both
            // branches below yield 1.
            int nextNeedExp = lvdataNext != null ? (lvdataNext.exp - lvdataCrr.exp) : curExp;
            if(nextNeedExp <= 0f)
            {
                this.m_lvProgress = 1f;
            }
            else
            {
                this.m_lvProgress = (float)curExp / (float)nextNeedExp;

                // Only a level whose exp has been reached shows a full bar. Otherwise the value is
                // capped at 0.99 and, once any exp is gained, raised to at least 0.01: exp 299
                // gives 0.995, shown as 0.99, and exp 101 gives 0.005, shown as 0.01.
                if (curExp >= nextNeedExp)
                {
                    this.m_lvProgress = 1f;
                }
                else if (this.m_lvProgress > 0.99f)
                {
                    this.m_lvProgress = 0.99f;
                }
                else if (curExp > 0 && m_lvProgress <= 0.01f)
                {
                    this.m_lvProgress = 0.01f;
                }
            }
        }
    }

    private void CalcSkillExpProgress() {
        this.m_skillLvProgress = 0.0f;
        if (NyankoData != null && NyankoData.SkillData != null) {
            // Skill progress comes from DataUtil and stays 0 without SkillData.
            m_skillLvProgress = DataUtil.CalcNyankoSkillExpProgress( NyankoData );
		}
    }

}
