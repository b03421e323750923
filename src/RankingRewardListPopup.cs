/*
 * Builds the scrolling reward list for one ranking and grade. Setup copies the ranking id and
 * start grade, then SetupList fetches the main and sub reward groups. It resizes the pool of
 * children under objListRoot to one per group and walks each section top to bottom, positioning
 * each row and passing it its entries. Each section's first group goes into its tag object, and
 * later groups go into pooled rows. Grade tabs call OnChildChangeGrade to rebuild for another
 * grade.
 */
using UnityEngine;
using System.Collections.Generic;

public class RankingRewardListPopupParam : PopupParamBase 
{
	public int ranking_id = 1;
	public int start_grade_id = 1;
	public override void Clear()
	{
		base.Clear();
	}
}

public class RankingRewardListPopup : PopupBase {

    int selectActiveGrade = 1;
	int rankingId = 1;

	[SerializeField] GameObject prefabRewordTag;
	[SerializeField] GameObject prefabRewordItem;

	[SerializeField] GameObject objMainRewordTag;
	[SerializeField] GameObject objSubRewordTag;

	[SerializeField] UIScrollView scrollView;

    [SerializeField]
    GameObject objListRoot;

    protected override void OnStart()
    {
        Initialize();
	}

	void OnEnable()
	{
		FirstRefreshList();
	}

	/// <summary>
	/// The param must be a RankingRewardListPopupParam; any other type makes the cast null and the
	/// next line throws.
	/// </summary>
	public override void Setup(PopupParamBase param)
    {
		RankingRewardListPopupParam mparam = param as RankingRewardListPopupParam;
		selectActiveGrade = mparam.start_grade_id;
		rankingId = mparam.ranking_id;
        SetupList();
    }

    public void SetupList()
    {
		// Without date data nothing is rebuilt, yet the scroll is still reset and children are
		// still refreshed.
		Data.RankingDatesData datedata = Data.MasterData.Instance.GetRankingDatesData(rankingId);
		if(datedata != null)
		{
			Dictionary<int, List<Data.RankingRewardData>> mainRewardData = Data.MasterData.Instance.GetRewardData(datedata.main_reward_id, selectActiveGrade);
			Dictionary<int, List<Data.RankingRewardData>> subRewardData = Data.MasterData.Instance.GetRewardData(datedata.sub_reward_id, selectActiveGrade);

			// Each section's first group reuses its tag, so one child per group covers tags and
			// rows: 3 main and 2 sub groups need 5 children, two tags and three rows.
			int data_size = 0;
			data_size += (mainRewardData == null)? 0 : mainRewardData.Count;
			data_size += (subRewardData == null)? 0 : subRewardData.Count;
			// An unused tag still occupies its child slot when its section has no groups.
			if(data_size > 0 && (mainRewardData == null || mainRewardData.Count == 0))
			{
				data_size++;
			}
			if(data_size > 0 && (subRewardData == null || subRewardData.Count == 0))
			{
				data_size++;
			}

			if(null == objMainRewordTag)
			{
				objMainRewordTag = Instantiate(prefabRewordTag);
				objMainRewordTag.transform.parent = objListRoot.transform;
				objMainRewordTag.transform.localScale = new Vector3(1,1,1);
			}
			if(null == objSubRewordTag)
			{
				objSubRewordTag = Instantiate(prefabRewordTag);
				objSubRewordTag.transform.parent = objListRoot.transform;
				objSubRewordTag.transform.localScale = new Vector3(1,1,1);
			}

			for(int cnt = objListRoot.transform.childCount; cnt < data_size; cnt++)  //足りない分を足す
			{
				GameObject wp = GameObject.Instantiate(prefabRewordItem) as GameObject;
				wp.transform.parent = objListRoot.transform;
				wp.transform.localScale = new Vector3(1,1,1);
				wp.transform.localPosition = new Vector3(0,0,0);
			}
			// Each row is detached before Destroy, which Unity defers to the end of the frame, so
			// childCount and GetChild stop seeing the removed rows at once.
			for(int cnt = objListRoot.transform.childCount - 1; cnt >= data_size; cnt--)
			{
				Transform trn = objListRoot.transform.GetChild(cnt);
				trn.parent = null;
				Destroy(trn.gameObject);
			}
			// Downward y cursor: each row takes max(45 per entry, 90) plus 8, so a 3-entry group
			// moves it down 143.
			float now_low = 0.0f;
			int slot_num = 0;
			if(mainRewardData != null)
			{
				bool first = false;
				int higest = 1;
				foreach(KeyValuePair<int, List<Data.RankingRewardData>> kvp in mainRewardData)
				{
					GameObject objSingle = null;
					if(!first)
					{
						objSingle = objMainRewordTag;
						objSingle.transform.localPosition = new Vector3(3, now_low, 0.0f);
						first = true;
					}
					else
					{
						// Indices assume the tags are children 0 and 1: 3 main groups use the main
						// tag, child 2 and child 3, leaving slot_num at 3.
						Transform tmpTrn = objListRoot.transform.GetChild(slot_num + 1);
						tmpTrn.localPosition = new Vector3(3, now_low, 0.0f);
						objSingle = tmpTrn.gameObject;
					}

					RankingRewardListItemPartsRoot root = objSingle.GetComponent<RankingRewardListItemPartsRoot>();
					if(root != null)
					{
						root.Setup(true, higest, kvp.Value);
					}
					// The next group starts below this one's lowest rank: a group ending at rank 3
					// makes the next start at 4.
					higest = kvp.Value[0].lowest_ranking + 1;

					float unit_high = 45;
					float height = kvp.Value.Count * unit_high;
					if(height <= unit_high * 2)
					{
						height = unit_high * 2;
					}

					now_low = now_low - height - 8;

					slot_num++;
				}
			}
			// Skip the main tag's child slot when the main section placed no rows.
			if(slot_num == 0)
			{
				slot_num = 1;
			}
			if(subRewardData != null)
			{   
				bool first = false;
				int higest = 1;
				foreach(KeyValuePair<int, List<Data.RankingRewardData>> kvp in subRewardData)
				{
					GameObject objSingle = null;
					if(!first)
					{
						objSingle = objSubRewordTag;
						// The sub section starts 50 units lower, leaving a gap after the main
						// rows.
						objSingle.transform.localPosition = new Vector3(3, now_low - 50, 0.0f);
						now_low = now_low - 50;
						first = true;
					}
					else
					{
						// Continuing the example, slot_num is 4 after the sub tag, so the second
						// sub group takes child 4.
						Transform tmpTrn = objListRoot.transform.GetChild(slot_num);
						tmpTrn.localPosition = new Vector3(3, now_low, 0.0f);
						objSingle = tmpTrn.gameObject;
					}
					RankingRewardListItemPartsRoot root = objSingle.GetComponent<RankingRewardListItemPartsRoot>();
					if(root != null)
					{   
						root.Setup(false, higest, kvp.Value);
					}
					higest = kvp.Value[0].lowest_ranking + 1;
					
					float unit_high = 45;
					float height = kvp.Value.Count * unit_high;
					if(height <= unit_high * 2)
					{
						height = unit_high * 2;
					}
					
					now_low = now_low - height - 8;
					
					slot_num++;

				}
			}
		}

		scrollView.ResetPosition();
        this.transform.BroadcastMessage("MSG_ChildApply", SendMessageOptions.DontRequireReceiver);
    }

	void FirstRefreshList()
	{
		scrollView.ResetPosition();
	}
	
	public int SelectActiveGrade {
		get { return selectActiveGrade; }
	}
	
	public void OnCloseTouch()
	{
		PopupManager.Instance.HideAll();
	}

	public void OnChildChangeGrade(int grade)
	{
		if(selectActiveGrade != grade)
		{
			selectActiveGrade = grade;
			SetupList();
		}
	}
}
