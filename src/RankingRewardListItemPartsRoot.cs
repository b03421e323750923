/*
 * Displays one ranking reward group as a row of up to ten reward slots. Setup keeps the first ten
 * entries in paired reward/item fields and resolves each item through MasterData. It then shows
 * only the filled child slots, sizes the frame and collider to the entry count, and broadcasts
 * MSG_ChildApply so child parts refresh. Those parts read the data back through accessors that all
 * go through GetSlotData with a 1-based slot. The rank properties read the first entry, so they
 * need a prior Setup with a non-empty list.
 */
using UnityEngine;
using System.Collections.Generic;
using Data;

public class RankingRewardListItemPartsRoot : MonoBehaviour {
	bool isMain = false;
	/// <summary>
	/// Top rank of the group as given by the popup; CenterRank and LowerRank compare it with the
	/// first entry's lowest_ranking.
	/// </summary>
	int upperRank = 1;

	/// <summary>
	/// Slot N holds the N-th entry passed to Setup and its MasterData item; slots past the list's
	/// end stay null.
	/// </summary>
	RankingRewardData rewardData1 = null;
	ItemDataBase itemData1 = null;
	RankingRewardData rewardData2 = null;
	ItemDataBase itemData2 = null;
	RankingRewardData rewardData3 = null;
	ItemDataBase itemData3 = null;
	RankingRewardData rewardData4 = null;
	ItemDataBase itemData4 = null;
	RankingRewardData rewardData5 = null;
	ItemDataBase itemData5 = null;
	RankingRewardData rewardData6 = null;
	ItemDataBase itemData6 = null;
	RankingRewardData rewardData7 = null;
	ItemDataBase itemData7 = null;
	RankingRewardData rewardData8 = null;
	ItemDataBase itemData8 = null;
	RankingRewardData rewardData9 = null;
	ItemDataBase itemData9 = null;
	RankingRewardData rewardData10 = null;
	ItemDataBase itemData10 = null;
	
	[SerializeField] UISprite wakuImage;
	[SerializeField] BoxCollider boxcollider;

	List<RankingRewardData> rewardDatas { get; set; }

	/// <summary>
	/// Every field is cleared first so a reused row keeps nothing from an earlier, longer list.
	/// Children reward1 to reward10 must exist, as each lookup result is dereferenced directly.
	/// </summary>
	public void Setup(bool is_main, int upper_rank, List<RankingRewardData> reward)
	{
		isMain = is_main;
		upperRank = upper_rank;
		rewardData1 = null;
		rewardData2 = null;
		rewardData3 = null;
		rewardData4 = null;
		rewardData5 = null;
		rewardData6 = null;
		rewardData7 = null;
		rewardData8 = null;
		rewardData9 = null;
		rewardData10 = null;
		itemData1 = null;
		itemData2 = null;
		itemData3 = null;
		itemData4 = null;
		itemData5 = null;
		itemData6 = null;
		itemData7 = null;
		itemData8 = null;
		itemData9 = null;
		itemData10 = null;
		GameObject slot1 = gameObject.transform.FindChild("reward1").gameObject;
		GameObject slot2 = gameObject.transform.FindChild("reward2").gameObject;
		GameObject slot3 = gameObject.transform.FindChild("reward3").gameObject;
		GameObject slot4 = gameObject.transform.FindChild("reward4").gameObject;
		GameObject slot5 = gameObject.transform.FindChild("reward5").gameObject;
		GameObject slot6 = gameObject.transform.FindChild("reward6").gameObject;
		GameObject slot7 = gameObject.transform.FindChild("reward7").gameObject;
		GameObject slot8 = gameObject.transform.FindChild("reward8").gameObject;
		GameObject slot9 = gameObject.transform.FindChild("reward9").gameObject;
		GameObject slot10 = gameObject.transform.FindChild("reward10").gameObject;

		// All slots are hidden, then each slot whose index is below reward.Count is shown again,
		// so three entries show slots 1 to 3. Entries past the tenth get no slot.
		slot1.SetActive(false);
		slot2.SetActive(false);
		slot3.SetActive(false);
		slot4.SetActive(false);
		slot5.SetActive(false);
		slot6.SetActive(false);
		slot7.SetActive(false);
		slot8.SetActive(false);
		slot9.SetActive(false);
		slot10.SetActive(false);
		if(reward.Count > 0)
		{
			slot1.SetActive(true);
			rewardData1 = reward[0];
			itemData1 = MasterData.Instance.GetItemData(rewardData1.reward_value_1, rewardData1.reward_type);
		}
		if(reward.Count > 1)
		{
			slot2.SetActive(true);
			rewardData2 = reward[1];
			itemData2 = MasterData.Instance.GetItemData(rewardData2.reward_value_1, rewardData2.reward_type);
		}
		if(reward.Count > 2)
		{
			slot3.SetActive(true);
			rewardData3 = reward[2];
			itemData3 = MasterData.Instance.GetItemData(rewardData3.reward_value_1, rewardData3.reward_type);
		}
		if(reward.Count > 3)
		{
			slot4.SetActive(true);
			rewardData4 = reward[3];
			itemData4 = MasterData.Instance.GetItemData(rewardData4.reward_value_1, rewardData4.reward_type);
		}
		if(reward.Count > 4)
		{
			slot5.SetActive(true);
			rewardData5 = reward[4];
			itemData5 = MasterData.Instance.GetItemData(rewardData5.reward_value_1, rewardData5.reward_type);
		}
		if(reward.Count > 5)
		{
			slot6.SetActive(true);
			rewardData6 = reward[5];
			itemData6 = MasterData.Instance.GetItemData(rewardData6.reward_value_1, rewardData6.reward_type);
		}
		if(reward.Count > 6)
		{
			slot7.SetActive(true);
			rewardData7 = reward[6];
			itemData7 = MasterData.Instance.GetItemData(rewardData7.reward_value_1, rewardData7.reward_type);
		}
		if(reward.Count > 7)
		{
			slot8.SetActive(true);
			rewardData8 = reward[7];
			itemData8 = MasterData.Instance.GetItemData(rewardData8.reward_value_1, rewardData8.reward_type);
		}
		if(reward.Count > 8)
		{
			slot9.SetActive(true);
			rewardData9 = reward[8];
			itemData9 = MasterData.Instance.GetItemData(rewardData9.reward_value_1, rewardData9.reward_type);
		}
		if(reward.Count > 9)
		{
			slot10.SetActive(true);
			rewardData10 = reward[9];
			itemData10 = MasterData.Instance.GetItemData(rewardData10.reward_value_1, rewardData10.reward_type);
		}

		// With four entries, size.y is 5 + 180 = 185, pos.y is 45 - 90 = -45 and height is 180.
		// After the +20 and +40 below, the collider is centred at y -25 with height 225 and the
		// frame is 188 tall.
		int unit_high = 45;
		Vector3 pos = new Vector3(0,0,0);
		Vector3 size = new Vector3(435,95,1);
		size.y = 5 + reward.Count * 45;
		pos.y = 45 + reward.Count * -22.5f;
		float height = reward.Count * unit_high;
		// One or two entries use the fixed two-row layout: height 90, collider centred at y 20
		// with height 135, frame 98.
		if(height <= unit_high * 2)
		{
			height = unit_high * 2;
			pos.y = 0;
			size.y = 95;
		}
		pos.y = pos.y + 20;
		size.y = size.y + 40;
		
		boxcollider.center = pos;
		boxcollider.size = size;
		wakuImage.height = (int)height + 8;
		
		ApplyParts();
	}

	/// <summary>
	/// Reaches this object and all its descendants; DontRequireReceiver skips those without an
	/// MSG_ChildApply handler instead of logging an error.
	/// </summary>
	public void ApplyParts()
	{
		this.transform.BroadcastMessage("MSG_ChildApply",  SendMessageOptions.DontRequireReceiver);
	}

	void Start () 
	{
	}

	void Awake()
	{
	}

	public bool IsMainTag
	{
		get
		{
			return isMain;
		}
	}

	public int UpperRank
	{
		get
		{
			return upperRank;
		}
	}

	/// <summary>
	/// A group whose first entry's lowest_ranking equals upperRank covers one rank and reports it
	/// here, with LowerRank 0; otherwise this is 0 and LowerRank gives lowest_ranking. Example:
	/// upperRank 4 with lowest 10 gives 0 and 10; with lowest 4 it gives 4 and 0.
	/// </summary>
	public int CenterRank
	{
		get
		{
			if(this.rewardData1.lowest_ranking == upperRank)
			{
				return upperRank;
			}
			return 0;
		}
	}

	public int LowerRank
	{
		get
		{
			if(this.rewardData1.lowest_ranking == upperRank)
			{
				return 0;
			}
			return this.rewardData1.lowest_ranking;
		}
	}

	public int GetItemId(int slot)
	{
		RankingRewardData reward = null;
		ItemDataBase item = null;
		GetSlotData(slot, out reward, out item);
		if(reward != null)
		{
			return item.id;
		}
		return 0;
	}

	public bool IsRewordGroup(int slot)
	{
		RankingRewardData reward = null;
		ItemDataBase item = null;
		GetSlotData(slot, out reward, out item);
		if(reward != null)
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// Tests the item, not the entry, so a filled slot whose item lookup returned null also gives
	/// an empty string.
	/// </summary>
	public string RewordName(int slot)
	{
		RankingRewardData reward = null;
		ItemDataBase item = null;
		GetSlotData(slot, out reward, out item);
		if(item != null)
		{
			return item.name;
		}
		return string.Empty;
	}

	/// <summary>
	/// Concatenates UIDef.GetNumCrossText with the entry's reward_value_2; empty for an empty slot.
	/// </summary>
	public string RewordNumText(int slot)
	{
		string retText = string.Empty;
		RankingRewardData reward = null;
		ItemDataBase item = null;
		GetSlotData(slot, out reward, out item);
		if(reward != null)
		{
			retText = UIDef.GetNumCrossText() + reward.reward_value_2.ToString();
		}
		return retText;
	}

	/// <summary>
	/// Slot numbers other than 1 to 10, including 0, leave both outputs null, which every accessor
	/// turns into its empty result.
	/// </summary>
	private void GetSlotData(int slot, out RankingRewardData reward, out ItemDataBase item)
	{
		reward = null;
		item = null;
		if(slot == 1)
		{
			reward = rewardData1;
			item = itemData1;
		}
		else if(slot == 2)
		{
			reward = rewardData2;
			item = itemData2;
		}
		else if(slot == 3)
		{
			reward = rewardData3;
			item = itemData3;
		}
		else if(slot == 4)
		{
			reward = rewardData4;
			item = itemData4;
		}
		else if(slot == 5)
		{
			reward = rewardData5;
			item = itemData5;
		}
		else if(slot == 6)
		{
			reward = rewardData6;
			item = itemData6;
		}
		else if(slot == 7)
		{
			reward = rewardData7;
			item = itemData7;
		}
		else if(slot == 8)
		{
			reward = rewardData8;
			item = itemData8;
		}
		else if(slot == 9)
		{
			reward = rewardData9;
			item = itemData9;
		}
		else if(slot == 10)
		{
			reward = rewardData10;
			item = itemData10;
		}
	}

	public RankingRewardData GetRewardData(int slot)
	{
		RankingRewardData reward = null;
		ItemDataBase item = null;
		GetSlotData(slot, out reward, out item);
		return reward;
	}
}
