/*
 * Shows a pre-stage popup that lists the stage's enemies and the user's helper friends, and hands
 * off to further popups when a helper is picked. Setup stores the stage, grade and callback,
 * instantiates item prefabs under the enemy and helper windows, and repositions both grids.
 * Tapping a helper opens CharaSetPopup. Its sortie callback opens CheatItemPopup, whose own
 * callback passes the helper and the chosen item list to the stored callback. Holding a helper
 * opens a detail popup built from a copy of the helper's main character.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using Data;
using Network;
using Network.Api;
using Network.Api.DataModel;

public class SelectFriendPopupParam : PopupParamBase
{
	public int stage_id;
	public int grade_id;

	/// <summary>
	/// Receives the chosen helper and the item list read from the item popup's BodyPrepare.
	/// </summary>
	public Action<HelperFriend, List<int>>							CallbackHelperSelect 		{ get; set;}

	/// <summary>
	/// Only the base clear runs; the ids and the callback are not reset here.
	/// </summary>
	public override void Clear()
	{
		base.Clear();
	}
}



public class SelectFriendPopup : PopupBase
{
	[SerializeField] private UILabel m_uiStageName;

    [SerializeField] private GameObject objEnemyWindow;
	[SerializeField] private GameObject objEnemyItem;

	[SerializeField] private GameObject objHelperWindow;
	[SerializeField] private GameObject objHelperItem;
	[SerializeField] private GameObject objNyankoIconPrefab;

	[SerializeField] private UIScrollView scrollView;

	private System.Action<HelperFriend,List<int>> callbackHelperSelect;
	private int stageid;
	private int gradeid;

	//---------------------------------------------------------------------------------
	// Unityイベント

	protected override void OnStart()			{ Initialize(); }

	//============================================================================================
	// OVERRIDE	
	//============================================================================================
	#region OVERRIDE

	public override void Setup( PopupParamBase param)
	{
		SelectFriendPopupParam popupParam = param as SelectFriendPopupParam;
		stageid = popupParam.stage_id;
		gradeid = popupParam.grade_id;
		callbackHelperSelect = popupParam.CallbackHelperSelect;
		UIUtil.SetStagetName( ref m_uiStageName, stageid );

		//敵表示部分
		//ステージ名の変更
		if(SingletonBase<MasterData>.Instance.StagesDatas[stageid].stage_type == 1)
		{
			m_uiStageName.text = string.Format(SingletonBase<MasterData>.Instance.GetMessagText(64),m_uiStageName.text);

		}
		List<StageEnemyData> enemy_datas = SingletonBase<MasterData>.Instance.GetStageEnemyDatass(stageid,gradeid);
		if(enemy_datas != null)
		{
            foreach (StageEnemyData data in enemy_datas)
			{
				GameObject obj = Instantiate(objEnemyItem);
				// Assigning transform.parent keeps the world transform, so scale and position are
				// reset afterwards to sit at the window's local origin.
				obj.transform.parent = objEnemyWindow.transform;
				obj.transform.localScale = new Vector3(1.0f,1.0f,1.0f);
				obj.transform.localPosition = new Vector3(0f,0f,0f);

				PartsRootStageEnemyInfoItem item = obj.GetComponent<PartsRootStageEnemyInfoItem>();
                if (item != null)
                {
                    item.EnemyData = data;
                }
				
				// Moves the item and all its children onto the popup's layer.
				UIUtil.SetLayerRecursively(obj,transform.gameObject.layer);
			}
		}
		// This reads the grid from the enemy window.
		UIGrid grid = objEnemyWindow.GetComponent<UIGrid>();
		if(grid != null)
		{
			grid.Reposition();
		}
		

		//お助け猫表示部分
		List<HelperFriend> helperFriend = SingletonBase<UserData>.Instance.Helper.dataList;
		if(helperFriend != null)
		{
			foreach(HelperFriend fRes in helperFriend)
			{
				GameObject obj = Instantiate(objHelperItem);
				obj.transform.parent = objHelperWindow.transform;
				obj.transform.localScale = new Vector3(1.0f,1.0f,1.0f);
				obj.transform.localPosition = new Vector3(0f,0f,0f);

				PartsRootFriendListItemTemp item = obj.GetComponent<PartsRootFriendListItemTemp>();
				if(item != null)
				{
					item.Setup(PartsRootFriendListItemTemp.eMode.Helper , fRes,false);

					item.HoldAction 			= OnHoldEvent;
					item.TapAction				= OnTapEvent;

					// Each helper item gets its own icon instance, set to the helper's main
					// character when the friend data is present.
					GameObject nyankoIconRoot = Instantiate(objNyankoIconPrefab);
					item.SetNyankoIconObject( nyankoIconRoot );
					
					PartsRootNyankoIcon0 icon = nyankoIconRoot.GetComponent<PartsRootNyankoIcon0>();
					if(fRes != null)
					{
						icon.NyankoData = fRes.main_character;
					}
				}
				UIUtil.SetLayerRecursively(obj,transform.gameObject.layer);
			}
		}
		grid = objHelperWindow.GetComponent<UIGrid>();
		if(grid != null)
		{
			grid.Reposition();
			// The scroll view is reset only when the helper window has a grid.
			scrollView.ResetPosition ();
		}
	}
	#endregion  // OVERRIDE
	public void OnCloseTouch()
	{
		PopupManager.Instance.Hide ();
	}

	public void OnEnable()
	{
		StartCoroutine (OnSetupScrollBar ());
	}
	
	/// <summary>
	/// After being enabled, waits one frame and repeats the helper grid reposition and scroll
	/// reset.
	/// </summary>
	private IEnumerator OnSetupScrollBar()
	{
		yield return null;
		

		UIGrid grid = objHelperWindow.GetComponent<UIGrid>();
		if(grid != null)
		{
			grid.Reposition();
			scrollView.ResetPosition ();
		}
	}

	public void OnTapEvent( PartsRootFriendListItemTemp list )
	{
		CharaSetPopupParam param =PopupManager.Instance.GetParam<CharaSetPopupParam>();
		param.StageId = stageid;
		param.GradeId = gradeid;
		param.MyNyanko = SingletonBase<UserData>.Instance.GetShutujinMainCharacter();
		param.Tori = SingletonBase<UserData>.Instance.GetShutujinSupportCharacter();
		param.HelpNyanko = list.FriendData.main_character;
		param.WeekDisp = true;
		// The ids and characters are copied from this param into the item popup's param. Its
		// callback reads the item list from the popup that is current at that moment.
		param.CallbackSyutsuzinBtn = delegate()
		{
			CheatItemPopupParam popParam = PopupManager.Instance.GetParam<CheatItemPopupParam>();
			popParam.StageId = param.StageId;
			popParam.GradeId= param.GradeId;
			popParam.MyNyanko = param.MyNyanko;
			popParam.Tori = param.Tori;
			popParam.HelpNyanko = param.HelpNyanko;
			popParam.CallbackSyutsuzinBtn = delegate()
			{
				List<int> use = PopupManager.Instance.GetCurrent().GetComponentInChildren<BodyPrepare>().GetUseItemList();
				if( callbackHelperSelect != null )
				{
					callbackHelperSelect( list.FriendData as HelperFriend , use );
				}
			};
			PopupManager.Instance.Show<CheatItemPopup> (popParam, true);
		};
		PopupManager.Instance.Show<CharaSetPopup> (param, false);
	}

	public void OnHoldEvent( PartsRootFriendListItemTemp list )
	{
		NekoShosaiSPopupParam param = PopupManager.Instance.GetParam<NekoShosaiSPopupParam>();
		// A fresh MainCharacter receives a copy of the helper's fields, with skill level 0 raised
		// to 1 before display.
		Network.Api.DataModel.MainCharacter nekoData = new Network.Api.DataModel.MainCharacter();
		nekoData.main_character_id = list.FriendData.main_character.main_character_id;
		nekoData.level = list.FriendData.main_character.level;
		nekoData.exp = list.FriendData.main_character.exp;
		nekoData.skill_level = list.FriendData.main_character.skill_level;
		nekoData.skill_exp = list.FriendData.main_character.skill_exp;
		nekoData.luck = list.FriendData.main_character.luck;
		if(nekoData.skill_level == 0)
		{
			nekoData.skill_level = 1;
		}

		param.NyankoData = nekoData;
		PopupManager.Instance.Show<NekoShosaiSPopup>(param, false);	
	}
}
