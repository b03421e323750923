using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Data;

/// <summary>
/// Body of the achievement screen, with two tabs: the record page (RecordBodyView) and the
/// achievement list, one AchievementItemPartsRoot row per achievement of the user. Tab taps set
/// DisplayState and call CallDisplayChange; the owner then calls OnSeupDisplayEvent.
/// </summary>
public class AchievementBodyView : MonoBehaviour
{
	public enum eDisply
	{
		Record,			// 記録
		Achievement,	// 実績
	}

	[SerializeField]
	private GameObject objRecordRoot = null;

	[SerializeField]
	private RecordBodyView recordView = null;

	[SerializeField]
	private GameObject objAchievementRoot = null;

	[SerializeField]
	private GameObject objListRoot = null;

	[SerializeField]
	private UIScrollView scrollView = null;

	[SerializeField]
	private GameObject prefabAchievementItem = null;

	private eDisply displayState = eDisply.Record;

	/// <summary>タブが変わった時</summary>
	public Action CallDisplayChange { get; set; }

	/// <summary>強制出撃 (handed to each achievement row)</summary>
	public Action<Network.Api.DataModel.MainCharacter> CallbackForcedShutsujin { get; set; }

	/// <summary>レベルアップ演出中のマスク (handed to each achievement row)</summary>
	public GameObject mssk { get; set; }

	public eDisply DisplayState { get { return this.displayState; } }

	public void OnInitView(eDisply display)
	{
		this.displayState = display;
		this.OnSeupDisplayEvent();
	}

	/// <summary>
	/// Shows the page of the current tab and fills it.
	/// </summary>
	public void OnSeupDisplayEvent()
	{
		bool isRecord = (this.displayState == eDisply.Record);
		if (this.objRecordRoot != null)
		{
			this.objRecordRoot.SetActive(isRecord);
		}
		if (this.objAchievementRoot != null)
		{
			this.objAchievementRoot.SetActive(!isRecord);
		}

		this.transform.BroadcastMessage("MSG_SetupInfo", SendMessageOptions.DontRequireReceiver);

		if (isRecord)
		{
			if (this.recordView != null)
			{
				this.recordView.Setup(SingletonBase<UserData>.Instance.AchievementData);
			}
		}
		else
		{
			this.setupAchievementList();
		}
	}

	public void OnRecordTabAction()
	{
		this.displayState = eDisply.Record;
		if (this.CallDisplayChange != null) this.CallDisplayChange();
	}

	public void OnAchievementTabAction()
	{
		this.displayState = eDisply.Achievement;
		if (this.CallDisplayChange != null) this.CallDisplayChange();
	}

	// 実績リストを作る
	private void setupAchievementList()
	{
		if (this.objListRoot == null)
		{
			return;
		}

		Achievement achievement = SingletonBase<UserData>.Instance.AchievementData;
		if (achievement != null && achievement.AchievementDataList.Count == 0)
		{
			// A record never played has no rows yet.
			achievement.CreateAchievementData();
		}

		// 表示するデータ (rows without master data are left out)
		List<MissionLevelsData> missions = new List<MissionLevelsData>();
		List<Achievement.AchievementData> users = new List<Achievement.AchievementData>();
		if (achievement != null)
		{
			foreach (Achievement.AchievementData data in achievement.AchievementDataList)
			{
				MissionLevelsData mission = SingletonBase<MasterData>.Instance.GetMissionLevelsDataByType((int)data.Type, (int)data.Term, data.Level);
				if (mission != null)
				{
					missions.Add(mission);
					users.Add(data);
				}
			}
		}
		int num = missions.Count;

		// クローンが足りなければ Instantiate.
		for (int i = this.objListRoot.transform.childCount; i < num && this.prefabAchievementItem != null; ++i)
		{
			GameObject clone = NGUITools.AddChild(this.objListRoot, this.prefabAchievementItem);
			clone.name = "list_" + i.ToString("D2");
		}
		// クローンが余っていたら Destroy.
		for (int i = this.objListRoot.transform.childCount - 1; i >= num; --i)
		{
			Transform obj = this.objListRoot.transform.GetChild(i);
			obj.parent = null;
			GameObject.Destroy(obj.gameObject);
		}

		for (int i = 0; i < this.objListRoot.transform.childCount && i < num; i++)
		{
			AchievementItemPartsRoot root = this.objListRoot.transform.GetChild(i).GetComponent<AchievementItemPartsRoot>();
			if (root != null)
			{
				root.Setup(missions[i], users[i], this.mssk, this.CallbackForcedShutsujin);
				root.ApplyParts();
			}
		}

		UIGrid grid = this.objListRoot.GetComponent<UIGrid>();
		if (grid != null)
		{
			grid.Reposition();
			if (this.scrollView != null)
			{
				this.scrollView.ResetPosition();
			}
		}
	}
}
