/*
 * Looks up the bonus that a main character and a support character earn as a pair and turns it
 * into text. ApplyParts first rebuilds the skill list from master data, using the main character's
 * series id and the support character's id. It then broadcasts MSG_ChildApply so child parts can
 * read BonusText. BonusText needs that rebuild to have run, since m_skillData stays unset before
 * it.
 */
using UnityEngine;
using System.Collections.Generic;
using Data;
using Network;
using DecimalExt;
using ItemData;
using System;
using Network.Api.DataModel;

public class PartsRootBestPartnerInfo0 : MonoBehaviour
{
    public MainCharacter NyankoData
    {
        get;
        set;
    }

    public SupportCharacter ToriData
    {
        get;
        set;
    }

    /// <summary>
    /// Skill level used for every description; nothing here changes it from 1.
    /// </summary>
    private int m_skillLevel = 1;

    private List<BestPartnerBonusData> m_bestPartnerData;

    private List<SkillData> m_skillData;

    private string m_txt;

    public string BonusText
    {
        get
        {
            if (m_skillData.Count == 0)
            {
                return string.Empty;
            }
            m_txt = null;
            // Joins the descriptions with a slash, so two skills give "first/second"; no skills
            // give an empty string.
            for (int i = 0; i < m_skillData.Count; i++)
            {
                if (i != 0)
                {
                    m_txt += "/";
                }
                m_txt += DataUtil.GetSkillDescription( m_skillData[ i ].id, m_skillLevel);
            }
            return m_txt;
        }
    }

    public void ApplyParts()
    {
        this.SetupData();
        base.transform.BroadcastMessage("MSG_ChildApply", SendMessageOptions.DontRequireReceiver);
    }

    private void SetupData()
    {
        this.m_bestPartnerData = null;
        this.m_skillData = new List<SkillData>();
        if(NyankoData != null && ToriData != null)
        {
            int nyankoSeriesId = 0;
            // A series id that fails to parse, or a missing character, leaves the skill list
            // empty.
            if(Int32.TryParse(NyankoData.BaseData.series_id, out nyankoSeriesId))
            {
                this.m_bestPartnerData = SingletonBase<MasterData>.Instance.GetBestPartnerBonusData(nyankoSeriesId, this.ToriData.support_character_id);
                if(this.m_bestPartnerData.Count != 0)
                {
                    using (List<BestPartnerBonusData>.Enumerator enumerator = this.m_bestPartnerData.GetEnumerator())
                    {
                        while(enumerator.MoveNext())
                        {
                            BestPartnerBonusData current = enumerator.Current;
                            this.m_skillData.Add(SingletonBase<MasterData>.Instance.SkillTable.SkillDatas.ParsedDatas[current.skill_id]);
                        }
                    }
                }
            }
        }
    }
}
