/*
 * Lists the main characters whose series gives a best-partner bonus with the given support
 * character. Setup scans all bonus entries for a matching support character id and expands each
 * matching series into its base characters. It adds one row per distinct character id, filling and
 * updating each row immediately. When nothing matches, a no-bonus label is shown, and scrollbars
 * are refreshed in the next Update.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Data;

using PopupRequestParams = System.Collections.Generic.Dictionary<string,string>;

/// <summary>
/// ToriShukumeiPopup
/// </summary>
public class ToriShukumeiPopupParam : PopupParamBase
{
	public Network.Api.DataModel.SupportCharacter ToriData {get;set;}

	public Action CallbackNyankoSetBtn {get;set;}
	
	public Action CallbackSummonBtn {get;set;}

	public Action CallbackOKBtn {get;set;}

	override public void Clear()
	{
		base.Clear();
		ToriData = null;
		CallbackNyankoSetBtn = null;
		CallbackSummonBtn = null;
		CallbackOKBtn = null;
	}
}

/// <summary>
/// ToriShukumeiPopup
/// </summary>
public class ToriShukumeiPopup : PopupBase
{
	#region UnityInspector x public
	[SerializeField]
	private UILabel m_uiTitle;
	#endregion

	#region UnityInspector x private
	[SerializeField]
	private GameObject m_prefNyanko;
	[SerializeField]
	private UIScrollView m_uiScrollView;
	[SerializeField]
	private UIGrid m_uiGrid;
	[SerializeField]
	private GameObject m_objList;
	[SerializeField]
	private UILabel m_NoBonusLabel;
	#endregion

	#region private
	private ToriShukumeiPopupParam Param { get; set; }

	/// <summary>
	/// Set by Setup and consumed once by Update on the following frame, after the grid and scroll
	/// view have been repositioned.
	/// </summary>
	private bool m_doUpdateScrollBar;
	#endregion

	protected override void OnStart()
	{
		Initialize();
		Param = new ToriShukumeiPopupParam();
	}

	private void Update()
	{
		if(m_uiScrollView != null)
		{
			if(m_doUpdateScrollBar)
			{
				m_doUpdateScrollBar = false;
				m_uiScrollView.UpdateScrollbars(true);
			}
		}
	}

	public override void Setup(PopupParamBase param)
	{
		ToriShukumeiPopupParam p = param as ToriShukumeiPopupParam;
		Param.ToriData = p.ToriData;
		Param.CallbackNyankoSetBtn = p.CallbackNyankoSetBtn;
		Param.CallbackOKBtn = p.CallbackOKBtn;
		Param.CallbackSummonBtn = p.CallbackSummonBtn;

		if(m_uiTitle != null)
		{
			m_uiTitle.text = SingletonBase<MasterData>.Instance.GetMessagText(259);
		}

		int index = 0;
		// Ids of characters already added. A character found through several matching entries is
		// listed once, under the first entry reached.
		List<string> tsl = new List<string>();
		foreach(BestPartnerBonusData b in SingletonBase<MasterData>.Instance.BestPartnerBonusDatas.Values)
		{
			Debug.Log(b.main_character_series_id);
			if(b.support_character_id == Param.ToriData.support_character_id)
			{
				List<NyankoDamaBaseData> ndbdl;
				// Series without base data are skipped.
				if(DataUtil.GetNyankoBaseDataListBySeriesID(b.main_character_series_id,out ndbdl))
				{
					foreach(NyankoDamaBaseData data in ndbdl)
					{
						if(tsl.Contains(data.id))
						{
							continue;
						}
						tsl.Add(data.id);

						GameObject obj = NGUITools.AddChild(m_objList.gameObject,m_prefNyanko);
						obj.GetComponent<UIDragScrollView>().scrollView = m_uiScrollView;
						// Names are zero-padded to two digits, so index 7 gives "ListItem_07".
						obj.name = "ListItem_" + index.ToString("D2");
						ToriShukumeiListItem sli = obj.GetComponent<ToriShukumeiListItem>();
						sli.BestPartnerData = b;
						sli.NyankoData = new Network.Api.DataModel.MainCharacter();
						// Each row gets a fresh main character at level 1 and skill level 1. The
						// id is parsed from the master id string, and a non-numeric id throws
						// FormatException.
						sli.NyankoData.main_character_id = int.Parse(data.id);
						sli.NyankoData.level = 1;
						sli.NyankoData.skill_level = 1;
						sli.ToriSupport_character_id = int.Parse(Param.ToriData.ID);
						// Updated now so that the row's Bonus is ready before its own Start runs.
						sli.MSGCMD_ImmediateUpdate();
						index++;
					}
				}
			}
		}

		// index counts the rows added, so zero means no bonus matched.
		if(index == 0)
		{
			m_NoBonusLabel.enabled = true;
			m_NoBonusLabel.text = SingletonBase<MasterData>.Instance.GetMessagText(30);
		}
		else
		{
			m_NoBonusLabel.enabled = false;
		}

		// The grid is repositioned before the scroll view is reset, so the reset sees the final
		// layout.
		m_uiGrid.Reposition();
		m_uiScrollView.ResetPosition();
		m_doUpdateScrollBar = true;
	}

	public void OnTouchNyankoSet()
	{
		if(Param.CallbackNyankoSetBtn != null)
		{
			Param.CallbackNyankoSetBtn();
		}
	}

	public void OnTouchSummon()
	{
		if(Param.CallbackSummonBtn != null)
		{
			Param.CallbackSummonBtn();
		}
	}

	public void OnTouchOK()
	{
		if(Param.CallbackOKBtn != null)
		{
			Param.CallbackOKBtn();
		}
	}
}
