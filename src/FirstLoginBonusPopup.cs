/*
 * Shows the first login-bonus stamp card and, once its stamp animation ends, hands the day's
 * reward to a PresentPopup. Setup reads the LoginStamp and callback from
 * FirstLoginBonusPopupParam, fills each numbered day node with a reward icon built from master
 * data, and remembers where today's stamp goes. OnFinishedTranslateAppear spawns the stamp effect
 * there and gives it this popup. OnFinishStampAnime sets the flag that OnTouchOK waits for.
 * OnTouchOK then turns the first server reward into a Present with a description and opens the
 * PresentPopup, which receives the stored button callback.
 */
using UnityEngine;
using Data;
using Network;
using Network.Api.DataModel;
using Network.Api.Response;

public class FirstLoginBonusPopupParam : PopupParamBase
{	
	/// <summary>
	/// Forwarded to the PresentPopup as its OK callback when the player confirms.
	/// </summary>
	public System.Action CallbackBtn { get; set; }
	public LoginStamp LoginStamp { get; set; }
	
	public override void Clear()
	{
		base.Clear();
		// Only the callback is dropped here; LoginStamp keeps its value until it is next assigned.
		this.CallbackBtn = null;
	}
}

public class FirstLoginBonusPopup : PopupBase
{
	#region Inspector	
	/// <summary>
	/// Prefabs cloned per day in Setup; the B variants are used when a day node has a big frame
	/// (i_waku_b).
	/// </summary>
	[SerializeField] protected GameObject objItemIconPref;
	[SerializeField] protected GameObject objNyankoIconPref;
	[SerializeField] protected GameObject objNyankoIconBPref;
	[SerializeField] protected GameObject objToriIconPref;
	[SerializeField] protected GameObject objToriIconBPref;
	[SerializeField] protected GameObject objSoubiIconPref;
	
	/// <summary>
	/// Spawned under the current day's stamp_pos after the popup finishes appearing.
	/// </summary>
	[SerializeField] private GameObject objStampAnimePref;
	#endregion
	
	#region private
	private System.Action m_CallbackBtn;
	
	private LoginStamp m_LoginStamp;
	#endregion
	
	#region public
	/// <summary>
	/// Gate for OnTouchOK: reset in Setup and set only by OnFinishStampAnime, so OK touches before
	/// the stamp animation ends are ignored.
	/// </summary>
	public bool m_IsFinishStampAnime = false;
	#endregion
	
	#region private
	/// <summary>
	/// The current day's stamp_pos, chosen in Setup; OnFinishedTranslateAppear spawns the stamp
	/// effect only when this is set.
	/// </summary>
	private Transform m_StampSetTrans;
	#endregion

	public override void Setup(PopupParamBase param)
	{
		this.m_IsFinishStampAnime = false;
		// param must be a FirstLoginBonusPopupParam; any other type makes popupParam null and the
		// next line throws.
		FirstLoginBonusPopupParam popupParam = param as FirstLoginBonusPopupParam;
		m_CallbackBtn = popupParam.CallbackBtn;
		m_LoginStamp = popupParam.LoginStamp;

		GameObject bonus = transform.Find("Bonus").gameObject;

		UILabel comment = transform.Find("text_comment").GetComponent<UILabel>();
		// Indexed by login_stamp_id, so that id must exist in LoginStampsDatas.
		comment.text = SingletonBase<MasterData>.Instance.LoginStampsDatas[m_LoginStamp.login_stamp_id].description;
		
		UILabel message = transform.Find("text_message").GetComponent<UILabel>();
		message.text = SingletonBase<MasterData>.Instance.GetMessagText(243);
		
		// Walks child nodes named 1day, 2day and so on, and stops at the first missing node or the
		// first day without reward data; e.g. seven day nodes with rewards for five days fill only
		// 1day to 5day.
		for(int i = 0; ; i++)
		{
			Transform objDay = bonus.transform.Find((i + 1) + "day");
			if(objDay == null)
			{
				break;
			}
			
			LoginStampRewardsData loginStampData = SingletonBase<MasterData>.Instance.GetLoginStampRewadsData(m_LoginStamp.login_stamp_id, (i + 1));
			if(loginStampData == null)
			{
				break;
			}

			// Days before the current one show a stamp; with day = 3, 1day and 2day are stamped
			// and 3day is left for the animation.
			objDay.Find("stamp").gameObject.SetActive((i+1) < m_LoginStamp.day);

			if(m_LoginStamp.day == (i+1))
			{
				m_StampSetTrans = objDay.Find("stamp_pos");
			}

			bool isBig = false;

			// A big frame wins over a small one because it is checked second; afterwards tr holds
			// the i_waku_b lookup, which the big cases below use for its sprite.
			Transform tr = objDay.Find("i_waku_s");
			GameObject iconNode = null;
			if(tr != null)
			{
				iconNode = tr.Find("IconNode").gameObject;
			}
			tr = objDay.Find("i_waku_b");
			if(tr != null)
			{
				iconNode = tr.Find("IconNode").gameObject;
				isBig = true;
			}

			if(iconNode != null)
			{
				switch(loginStampData.reward_type)
				{
				// All these item-like reward types share the item icon; reward_type is passed as
				// CategoryType so the icon receives the exact subtype.
				case  1:
				case  5:
				case  6:
				case  7:
				case  8:
				case  9:
				case 999:
					{
						// A clone without the expected component is destroyed so no bare prefab
						// stays in the scene.
						GameObject child = Instantiate(objItemIconPref) as GameObject;
						PartsRootItemIcon0 icon = child.GetComponent<PartsRootItemIcon0>();
						if(icon != null)
						{
							// Setting parent keeps the world transform, so scale and position are
							// reset to sit exactly on IconNode.
							child.transform.parent = iconNode.transform;
							child.transform.localScale = new Vector3 (1,1,1);
							child.transform.localPosition = new Vector3 (0,0,0);
							icon.ItemID = loginStampData.reward_value_1;
							icon.Mode = PartsRootItemIcon0.eMode.IconOnly;
							icon.CategoryType = loginStampData.reward_type;
						}
						else
						{
							Destroy(child);
						}
					}
					break;
				case 2:
					{
						// With a big frame, the frame's own sprite is hidden and the B prefab is
						// cloned instead.
						if(isBig)
						{
							UISprite sprite = tr.GetComponent<UISprite>();
							sprite.enabled = false;
						}
						GameObject child = Instantiate(isBig ? objNyankoIconBPref : objNyankoIconPref) as GameObject;
						PartsRootNyankoIcon0 icon = child.GetComponent<PartsRootNyankoIcon0>();
						if(icon != null)
						{
							child.transform.parent = iconNode.transform;
							child.transform.localScale = new Vector3 (1,1,1);
							child.transform.localPosition = new Vector3 (0,0,0);
							icon.NyankoData = new MainCharacter();
							icon.NyankoData.main_character_id = loginStampData.reward_value_1;
							// For this type reward_value_2 is the level and reward_value_3 the
							// skill level.
							icon.NyankoData.level = loginStampData.reward_value_2;
							icon.NyankoData.skill_level = loginStampData.reward_value_3;
							icon.Mode = PartsRootNyankoIcon0.eMode.IconOnly;
						}
						else
						{
							Destroy(child);
						}
					}
					break;
				case 3:
					{
						if(isBig)
						{
							UISprite sprite = tr.GetComponent<UISprite>();
							sprite.enabled = false;
						}
						GameObject child = Instantiate(isBig ? objToriIconBPref : objToriIconPref) as GameObject;
						PartsRootToriIcon0 icon = child.GetComponent<PartsRootToriIcon0>();
						if(icon != null)
						{
							child.transform.parent = iconNode.transform;
							child.transform.localScale = new Vector3 (1,1,1);
							child.transform.localPosition = new Vector3 (0,0,0);
							icon.ToriData = new SupportCharacter();
							icon.ToriData.support_character_id = loginStampData.reward_value_1;
							icon.ToriData.level = loginStampData.reward_value_2;
							icon.Mode = PartsRootToriIcon0.eMode.IconOnly;
						}
						else
						{
							Destroy(child);
						}
					}
					break;
				case 4:
					{
						// Equipment has no big-frame variant, so the same prefab is used for both
						// frame sizes.
						GameObject child = Instantiate(objSoubiIconPref) as GameObject;
						PartsRootSoubiIcon0 icon = child.GetComponent<PartsRootSoubiIcon0>();
						if(icon != null)
						{
							child.transform.parent = iconNode.transform;
							child.transform.localScale = new Vector3 (1,1,1);
							child.transform.localPosition = new Vector3 (0,0,0);
							icon.EquipmentData = new Equipment();
							icon.EquipmentData.equipment_id = loginStampData.reward_value_1;
							icon.EquipmentData.level = loginStampData.reward_value_2;
							icon.Mode = PartsRootSoubiIcon0.eMode.IconOnly;
						}
						else
						{
							Destroy(child);
						}
					}
					break;
				}
			}
		}
	}

	/// <summary>
	/// Runs once the popup's appear transition ends; if m_StampSetTrans is null nothing is spawned,
	/// so m_IsFinishStampAnime stays false and OnTouchOK keeps returning early.
	/// </summary>
	protected override void OnFinishedTranslateAppear()
	{
		if(this.m_StampSetTrans!= null)
		{
			GameObject obj = GameObject.Instantiate(objStampAnimePref) as GameObject;

			// worldPositionStays false keeps the prefab's local transform relative to stamp_pos.
			obj.transform.SetParent(this.m_StampSetTrans, false);
			LoginStampEffect effect = obj.GetComponent<LoginStampEffect>();
			// Gives the effect this popup, whose OnFinishStampAnime is the only setter of the flag
			// OnTouchOK checks.
			effect.Popup = this;
		}

	}

	public void OnFinishStampAnime()
	{
		this.m_IsFinishStampAnime = true;
	}

	public void OnTouchOK()
	{
		if(!this.m_IsFinishStampAnime)
		{
			return;
		}

		// Builds a login-bonus PresentPopup whose OK callback is the one supplied with this popup.
		PresentPopupParam presentparam = new PresentPopupParam();
		presentparam.CallbackOK = m_CallbackBtn;
		presentparam.WindowType = PresentPopup.eWindowType.LoginBonus;
		presentparam.PresentData = new Present();
		presentparam.LoginStampData = m_LoginStamp;

		// 基本１件なので最初から取る
		Reward firstReward = m_LoginStamp.reward[0];
		// m_LoginStamp.reward must not be empty, since element 0 is read unconditionally; its
		// fields are copied one to one into the Present.
		presentparam.PresentData.type = firstReward.reward_type;
		presentparam.PresentData.quantity = firstReward.quantity;
		presentparam.PresentData.value_1 = firstReward.reward_value_1;
		presentparam.PresentData.value_2 = firstReward.reward_value_2;
		presentparam.PresentData.value_3 = firstReward.reward_value_3;
		presentparam.PresentData.value_4 = firstReward.reward_value_4;
		
		
		// 内容取得(メッセージ＋付加情報)
		string info_message = string.Empty;
		// The description depends on the type: item types use the item description, type 7 uses
		// the summons material description, and characters and equipment get a level line plus
		// skill text; unlisted types leave it empty.
		switch(firstReward.reward_type)
		{
		case  1:									// アイテム.
		case  5:									// アイテム(超激励ミスリル)
		case  6:									// アイテム(プラチナチケット)
		case  8:									// アイテム(プラチナサーチ券)
		case  9:									// アイテム(ゼロチケット)
		case 999:									// アイテム(ロングチケット)
		{
			// An unknown item id leaves the description empty.
			ItemDataBase data = DataUtil.GetItemDataByID(firstReward.reward_value_1);
			if(data != null)
			{
				info_message = data.description;
			}
		}
		break;
		
		case  7:									// アイテム(プラチナ満了券)
			// Type 7 is drawn as an item icon in Setup, but its text comes from
			// SummonsMaterialDatas, indexed by reward_value_1.
			info_message = SingletonBase<MasterData>.Instance.SummonsMaterialDatas[firstReward.reward_value_1].description;
			break;
			
		case 2:										// にゃんこ.
		case 3:										// トリ.
		case 4:										// 装備.
		{
			// e.g. reward_value_2 = 10 gives LV:10.
			info_message = string.Format("LV:{0}", firstReward.reward_value_2);

			string skill_message = string.Empty;
			switch(firstReward.reward_type)
			{
			case  2:	// にゃんこ.
				{
					NyankoDamaBaseData base_data = DataUtil.GetNyankoBaseDataByID(firstReward.reward_value_1);
					if(base_data != null)
					{
						// Nyanko skill text uses reward_value_3 as the skill level, while tori and
						// equipment pass reward_value_2.
						skill_message = DataUtil.GetSkillDescription(base_data.skill_id, firstReward.reward_value_3);
					}
				}
				break;
			case  3:	// トリ.
				{
					ToriGunshiBaseData base_data = DataUtil.GetToriBaseDataByID(firstReward.reward_value_1);
					if(base_data != null)
					{
						skill_message = DataUtil.GetSkillDescription(base_data.skill_id, firstReward.reward_value_2);
					}
				}
				break;
			case  4:	// 装備.
				{
					AccessoryBaseData base_data = DataUtil.GetEquipmentBaseDataByID(firstReward.reward_value_1);
					if(base_data != null)
					{
						skill_message = DataUtil.GetSkillDescription(base_data.skill_id, firstReward.reward_value_2);
					}
				}
				break;
			}
			// Skill text is appended on its own line only when found, e.g. LV:10, a newline, then
			// the skill description.
			if(skill_message != string.Empty)
			{
				info_message += "\n" + skill_message;
			}
		}
		break;

		}
		presentparam.PresentData.description = info_message;
		
		// presentparam carries the login stamp, the copied reward and the description built above
		// to the PresentPopup.
		PopupManager.Instance.Show<PresentPopup>(presentparam, true);
	}
}
