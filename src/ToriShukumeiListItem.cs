/*
 * A list row that holds a partner bonus, a main character and a support character id. On update it
 * resolves the bonus skills from master data and broadcasts MSG_Apply. Child parameter components
 * then pull values such as Bonus from it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Data;

/// <summary>
/// ToriShukumeiListItem
/// </summary>
public class ToriShukumeiListItem : UIParameterComponentBase
{
	#region public
	public BestPartnerBonusData BestPartnerData { get; set; }

	public Network.Api.DataModel.MainCharacter NyankoData { get; set; }

	public int ToriSupport_character_id { get; set; }

	List<SkillData> m_skillData;
	string m_txt;
	int m_skillLevel = 1;
	/// <summary>
	/// Joins each skill's level-1 description with a full-width comma, so two skills give "A、B" and
	/// no skills give "". SetupData must have run first.
	/// </summary>
	public string Bonus
	{
		get
		{
			if(m_skillData.Count != 0)
			{
				m_txt = "";
				for(int i = 0;i < m_skillData.Count;++i)
				{
					if(i != 0)
					{
						m_txt += "、"; // 全角の読点
					}
					m_txt += DataUtil.GetSkillDescription(m_skillData[i].id,m_skillLevel);
				}
				return m_txt;
			}
			return "";
		}
	}
	#endregion

	#region MSGCMD
	/// <summary>
	/// MSGCMD_ImmediateUpdate.
	/// </summary>
	override public void MSGCMD_ImmediateUpdate()
	{
		SetupData();
		transform.BroadcastMessage("MSG_Apply",SendMessageOptions.DontRequireReceiver);// setup children's param.
	}
	#endregion

	#region private

	private void SetupData()
	{
		m_skillData = new List<SkillData>();
		if(BestPartnerData != null)
		{
			// BestPartnerData only gates this step. The lookup itself uses NyankoData.SeriesId and
			// ToriSupport_character_id, so NyankoData must be set whenever BestPartnerData is.
			List<BestPartnerBonusData> bpbdList = SingletonBase<MasterData>.Instance.GetBestPartnerBonusData(NyankoData.SeriesId,ToriSupport_character_id);
			if(0 < bpbdList.Count)
			{
				foreach(BestPartnerBonusData data in bpbdList)
				{
					m_skillData.Add(SingletonBase<MasterData>.Instance.SkillTable.SkillDatas.ParsedDatas[data.skill_id]);
				}
			}
		}
	}

	private void Start()
	{
		// Running again at Start is harmless for the skill list, because SetupData rebuilds it
		// from scratch rather than appending.
		MSGCMD_ImmediateUpdate();
	}
	#endregion
}
