/*
 * Turns a list of reward entries into icon widgets. Setup clones a template item under a grid for
 * each entry, gives each clone a tap collider and a LuckItem holding the entry's reward data, then
 * asks the grid to reposition. ItemList must be assigned before Setup, and an empty list shows the
 * no-item label instead.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

// 報酬アイテムリスト
public class RewardItemList : MonoBehaviour
{
	public class Item
	{
		public Item(RewardItem.Category category)
		{
			ItemCategory = category;
			// -1 marks an id that has not been assigned yet.
			Id = -1;
			Quantity = 0;
		}
		public RewardItem.Category ItemCategory { get; private set; }
		public int Id { get; set; }
		public int Quantity { get; set; }
	}

	public List<Item> ItemList { get; set; }

	public void Setup()
	{
		IsSetupEnd = false;
		RewardItemObjects = new List<RewardItem>();
		if (0 < ItemList.Count)
		{
			foreach (var item in ItemList)
			{
				RewardItem rewardItem = NGUITools.AddChild(GridLayout.gameObject, m_OriginRewardItem.gameObject).GetComponent<RewardItem>();
				rewardItem.Quantity = item.Quantity;
				rewardItem.Id = item.Id;
				rewardItem.ItemCategory = item.ItemCategory;

				BoxCollider box = rewardItem.gameObject.AddComponent<BoxCollider>();
				// The collider gives the clone an area that receives taps, which are routed to
				// LuckItem.OnTouch.
				box.size = new Vector3(100, 110, 1);

				LuckItem Luck = rewardItem.gameObject.AddComponent<LuckItem>();
				Luck.Reward = new Network.Api.DataModel.Reward();
				Luck.Reward.reward_type = (int)item.ItemCategory;
				Luck.Reward.reward_value_1 = item.Id;
				Luck.Reward.quantity = item.Quantity;

				UIEventTrigger eventTrigger = rewardItem.gameObject.AddComponent<UIEventTrigger>();
				EventDelegate.Add (eventTrigger.onClick, Luck.OnTouch);

				if(Luck.Reward.reward_type== (int)RewardItem.Category.Character)
				{
					// For characters the icon id becomes the series id from master data, while
					// LuckItem keeps the original id.
					rewardItem.Id = int.Parse(Data.MasterData.Instance.GetNyankoDamaBaseData(item.Id).series_id);
				}

				rewardItem.Setup ();

				RewardItemObjects.Add(rewardItem);
			}
			GridLayout.repositionNow = true;
			NoItemLabel.gameObject.SetActive(false);
		}
		else
		{
			NoItemLabel.gameObject.SetActive(true);
		}
		IsSetupEnd = true;
	}

	public bool IsSetupEnd { get; private set; }

	List<RewardItem> RewardItemObjects { get; set; }
	UIGrid GridLayout { get { return m_Grid; } }
	[SerializeField]
	UIGrid m_Grid;
	[SerializeField]
	RewardItem m_OriginRewardItem;
	UILabel NoItemLabel { get { return m_NoItemLabel; } }
	[SerializeField]
	UILabel m_NoItemLabel;
}
