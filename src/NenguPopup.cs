/*
 * Shows the daily castle conquest bonus and any area conquest bonuses. It fills in master-data
 * texts, a sentence with the castle bonus name and percent, and one listing up to six area names.
 * Setup merges area rewards into the castle rewards, hands the list to RewardItemList, then flags
 * Update to refresh the scroll bars. The OK button calls the param's callback when one is set.
 */
using UnityEngine;
using System.Collections.Generic;
using Belvonix;
using Belvonix.Localize;
using Network;
using Network.Api;
using Network.Api.DataModel;
using Network.Api.Param;
using ObjectSerializeExtension;

public class NenguPopupParam : PopupParamBase
{
	public ConquestBonus ConquestBonus{ get; set; }
	public List<ConquestBonus> AreaConquestBonusList{ get; set; }
	public System.Action CallbackOKBtn{ get; set; }
	
	/// <summary>
	/// AreaConquestBonusList is kept across Clear; only the castle bonus and the callback are
	/// dropped.
	/// </summary>
	public override void Clear ()
	{
		base.Clear ();
		
		ConquestBonus = null;
		CallbackOKBtn = null;
	}
}

public class NenguPopup : PopupBase
{
	[SerializeField]
	private UILabel m_uiTitle;
	[SerializeField]
	private UILabel m_nekoMessage;
	[SerializeField]
	private UILabel m_bonusMessage;
	[SerializeField]
	private UILabel m_areaBonusMessage;
	[SerializeField]
	private UILabel m_cautionMessage;
	[SerializeField]
	private UIScrollView m_uiScrollView;
	[SerializeField]
	private RewardItemList m_RewardItemList;
	
	/// <summary>
	/// Set by Setup and consumed once by Update, so the scroll bars refresh on a frame after the
	/// reward list is built.
	/// </summary>
	private bool m_doUpdateScrollBar = false;
	
	private System.Action m_CallbackBtn;
	
	private void Start ()
	{
	}

	private void Update()
	{
		if ( m_uiScrollView != null )
		{
			if ( m_doUpdateScrollBar )
			{
				m_doUpdateScrollBar = false;
				m_uiScrollView.UpdateScrollbars ( true );
			}
		}
	}
	
	public override void Setup ( PopupParamBase param )
	{
		var nenguPopupParam = param as NenguPopupParam;
		m_CallbackBtn = nenguPopupParam.CallbackOKBtn;
		
		if ( m_uiTitle != null )
		{
			m_uiTitle.text = SingletonBase<Data.MasterData>.Instance.GetMessagText ( 320 );
		}

		if ( m_nekoMessage != null )
		{
			m_nekoMessage.text = SingletonBase<Data.MasterData>.Instance.GetMessagText ( 321 );
		}

		if ( m_bonusMessage != null )
		{
			string text = SingletonBase<Data.MasterData>.Instance.GetMessagText ( 325 );
			Data.CastleConquestDailyBonusData castleConquestDailyBonusData = SingletonBase<Data.MasterData>.Instance.GetCastleConquestDailyBonusDatasById ( nenguPopupParam.ConquestBonus.conquest_id );
			// Message 325 is used as a format string, with {0} the castle bonus name and {1} its
			// percent.
			m_bonusMessage.text = string.Format ( text, castleConquestDailyBonusData.name, nenguPopupParam.ConquestBonus.percent );
		}
		
		if ( m_areaBonusMessage != null )
		{
			string emptyMessage = string.Empty;
			string message = SingletonBase<Data.MasterData>.Instance.GetMessagText ( 326 );
			if ( nenguPopupParam.AreaConquestBonusList.Count > 0 )
			{
				var nameArray = new List<string> ();
				foreach ( var bonusData in nenguPopupParam.AreaConquestBonusList )
				{
					var areaConquestDailyBonusData = SingletonBase<Data.MasterData>.Instance.
					GetAreaConquestDailyBonusDatasById ( bonusData.conquest_id );
					
					nameArray.Add ( "「" + areaConquestDailyBonusData.name + "」" );
				}
				// Pads the name list to six so the six-slot format always has its arguments. Two
				// areas fill slots 0 and 1, and slots 2 to 5 get empty strings. Names beyond the
				// sixth are not shown.
				for ( int i = nameArray.Count; i < 6; i++ )
				{
					nameArray.Add ( string.Empty );
				}
				
				m_areaBonusMessage.text = string.Format ( message, nameArray [ 0 ], nameArray [ 1 ], nameArray [ 2 ],
				                                          nameArray [ 3 ], nameArray [ 4 ], nameArray [ 5 ] );
			}
			else
			{
				m_areaBonusMessage.text = emptyMessage;
			}
		}

		if ( m_cautionMessage != null )
		{
			m_cautionMessage.text = SingletonBase<Data.MasterData>.Instance.GetMessagText ( 322 );
		}

		var itemList = new List<RewardItemList.Item> ();

		foreach ( var reward in nenguPopupParam.ConquestBonus.reward )
		{
			// reward_type is cast straight to RewardItem.Category, and reward_value_1 becomes the
			// Id.
			var item = new RewardItemList.Item ( ( RewardItem.Category )reward.reward_type );
			item.Id = reward.reward_value_1;
			item.Quantity = reward.quantity;
			
			itemList.Add ( item );
		}
		
		var areaList = new List<RewardItemList.Item> ();
		if ( nenguPopupParam.AreaConquestBonusList.Count != 0 )
		{
			foreach ( var a in nenguPopupParam.AreaConquestBonusList )
			{
				foreach ( var reward in a.reward )
				{
					var item = new RewardItemList.Item ( ( RewardItem.Category )reward.reward_type );
					item.Id = reward.reward_value_1;
					item.Quantity = reward.quantity;
					
					areaList.Add ( item );
				}
			}
		}
		
		// Area rewards are merged into the castle rewards by category and Id. When a pair
		// appears more than once, the last match gets the quantity. Castle (10) plus area (5)
		// of Id 3 shows as one entry of 15.
		for ( int i = 0; i < areaList.Count; i++ )
		{
			var result = false;
			var r = -1;
			for ( int j = 0; j < itemList.Count; j++ )
			{
				if ( areaList [ i ].Id == itemList [ j ].Id && areaList [ i ].ItemCategory == itemList [ j ].ItemCategory )
				{
					result = true;
					r = j;
				}
			}
			
			if ( result == true )
			{
				// A matched area reward adds its quantity onto the existing item and is not added
				// itself.
				itemList [ r ].Quantity += areaList [ i ].Quantity;
			}
			else
			{
				// Unmatched area rewards are appended, so later area rewards can merge into them.
				// For example, area rewards of Id 3 with quantities 2 and 4 and no castle entry
				// become one entry of 6.
				itemList.Add ( areaList [ i ] );
			}
		}
		
		if ( m_RewardItemList != null )
		{
			m_RewardItemList.ItemList = itemList;
			m_RewardItemList.Setup ();
		}
		
		m_doUpdateScrollBar = true;
	}
	
	public void OnTouchOK ()
	{
		if ( m_CallbackBtn != null )
		{
			// With no callback set, the OK button does nothing.
			m_CallbackBtn.Invoke ();
		}
	}
}
