using UnityEngine;
using System.Collections.Generic;
using Data;
using Network;

/// <summary>
/// Root for the enhance buttons; works out whether level and skill can still be enhanced and pushes
/// that to registered parts.
/// </summary>
public class PartsRootNyankoButtonState0 : MonoBehaviour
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
    /// 強化可能状態か？
    /// </summary>
    public bool IsValidKyouka
    {
        get
        {
            // Callers pass the next state (level + 1), so less-or-equal means the next level is
            // still within the maximum.
            return (NyankoData != null
                && NyankoData.BaseData != null
                && NyankoData.level <= NyankoData.BaseData.max_level);
        }
    }

    /// <summary>
    /// スキル強化状態か？
    /// </summary>
    public bool IsValidSkillKyouka
    {
        get
        {
            return ((NyankoData != null)
                && (NyankoData.skill_level <= m_skillMaxLv));
        }
    }

    /// <summary>
    /// 強化コスト(取得しかサポートしていない)
    /// </summary>
    public int KyoukaCost
    {
        get
        {
            return 0;
        }

    }

    /// <summary>
    /// スキル強化コスト(取得しかサポートしていない)
    /// </summary>
    public int SkillKyoukaCost
    {
        get
        {
            // Cost for raising the skill from its current level; zero when the character has no
            // skill data.
            return ((NyankoData != null) && (NyankoData.SkillData != null)) ? DataUtil.GetNyankoSkillLvCost( NyankoData.main_character_id, NyankoData.skill_level ) : 0;
        }

    }

    private int m_skillMaxLv;

    private List<PartsNyankoButtonState0> m_partsList  = new List<PartsNyankoButtonState0>();

    /*************************************************************/
    /// <summary>
    /// リストに追加
    /// </summary>
    /// <param name="parts">Parts.</param>
    public void AddList(PartsNyankoButtonState0 parts)
    {
        // Registration is idempotent so a part added twice is applied once.
        if(!m_partsList.Contains(parts))
        {
            m_partsList.Add(parts);
        }
    }

    /*************************************************************/
    /// <summary>
    /// パーツ適用
    /// </summary>
    public void ApplyParts()
    {
        // The skill maximum must be recomputed before parts read it.
        SetupData();

        foreach(PartsNyankoButtonState0 parts in m_partsList)
        {
            parts.MSG_ChildApply();
        }
    }

    /// <summary>
    /// 処理
    /// </summary>
    private void SetupData()
    {
        m_skillMaxLv = 1;
        if(NyankoData != null && NyankoData.SkillData != null)
        {
            // Probes levels upward from 1 until the table has no entry; the last found level is
            // the maximum, e.g. entries for 1 to 5 give 5. Skipped when there is no SkillData.
            while(true)
            {
                SkillLvData skillData = SingletonBase<MasterData>.Instance.SkillTable.GetSkillLvData( NyankoData.SkillData.skill_id , m_skillMaxLv);
                if(skillData == null){
                    m_skillMaxLv -= 1;
                    break;
                }
                m_skillMaxLv += 1;

            }
        }

    }
}
