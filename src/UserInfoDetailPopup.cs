/*
 * Fills the user detail popup's labels from a UserInfoDetailPopupParam and handles its buttons.
 * Setup stores the mode and the remove-friend callback, then writes every label through setText,
 * taking the user's own values from the Ranker and the levels a Ranker lacks from the param. The
 * mode decides whether the remove button is shown and whether touching it does anything. Closing
 * hides the popup through PopupManager.
 */
using System;
using UnityEngine;
using Network.Api.DataModel;

/// <summary>
/// Details of a user: name, rank, friend id, best score, the main character with its level,
/// skill level and luck, the support character and the three accessories. In Friend mode the
/// popup also offers removing the friend.
/// </summary>
public class UserInfoDetailPopup : PopupBase
{
	public enum eMode
	{
		Normal,
		Friend,
	}

	[SerializeField] private UILabel m_uiName;
	[SerializeField] private UILabel m_uiLevel;
	[SerializeField] private UILabel m_uiFriendId;
	[SerializeField] private UILabel m_uiHighScore;
	[SerializeField] private UILabel m_uiMainCharacterName;
	[SerializeField] private UILabel m_uiMainCharacterLevel;
	[SerializeField] private UILabel m_uiMainCharacterSkillLevel;
	[SerializeField] private UILabel m_uiMainCharacterLuck;
	[SerializeField] private UILabel m_uiSupportCharacterName;
	[SerializeField] private UILabel m_uiSupportCharacterLevel;
	[SerializeField] private UILabel[] m_uiAccessoryNames = new UILabel[0];
	[SerializeField] private UILabel[] m_uiAccessoryLevels = new UILabel[0];
	[SerializeField] private GameObject m_objFriendRemoveButton;

	private eMode m_mode;
	private Action m_callbackFriendRemove;

	public eMode Mode { get { return m_mode; } }

	protected override void OnStart()
	{
		Initialize();
	}

	public override void Setup(PopupParamBase param)
	{
		UserInfoDetailPopupParam p = param as UserInfoDetailPopupParam;
		if (p == null)
		{
			return;
		}
		m_mode = p.Mode;
		m_callbackFriendRemove = p.CallbackFrendRemove;

		// With no user given, a blank Ranker is used, so the labels show its defaults rather than
		// throwing on null.
		Ranker user = (p.UserInfo != null) ? p.UserInfo : new Ranker();
		setText(m_uiName, user.name);
		setText(m_uiLevel, user.level.ToString());
		setText(m_uiFriendId, user.display_id);
		setText(m_uiHighScore, user.high_score.ToString());

		setText(m_uiMainCharacterName, UIUtil.GetRewardName(Icon.Category.Character, user.main_character_id));
		setText(m_uiMainCharacterLevel, user.main_character_level.ToString());
		setText(m_uiMainCharacterSkillLevel, p.MainCharacterSkillLevel.ToString());
		setText(m_uiMainCharacterLuck, p.MainCharacterLuck.ToString());
		setText(m_uiSupportCharacterName, UIUtil.GetRewardName(Icon.Category.Pet, user.support_character_id));
		setText(m_uiSupportCharacterLevel, p.SupportCharacterLevel.ToString());

		// A nonzero equipment_id slot wins and first/second/third_equipment_id fill in only when
		// it is 0. For example, equipment_id_1 = 0 and first_equipment_id = 12 gives 12, and both
		// 0 leaves that box empty.
		int[] accessoryIds = new int[] {
			(user.equipment_id_1 != 0) ? user.equipment_id_1 : user.first_equipment_id,
			(user.equipment_id_2 != 0) ? user.equipment_id_2 : user.second_equipment_id,
			(user.equipment_id_3 != 0) ? user.equipment_id_3 : user.third_equipment_id,
		};
		int[] accessoryLevels = new int[] { p.Accessory1Level, p.Accessory2Level, p.Accessory3Level };
		for (int i = 0; i < accessoryIds.Length; i++)
		{
			// An empty box shows nothing.
			bool isSet = accessoryIds[i] != 0;
			// Each label array may hold fewer than three labels; slots past its length are skipped
			// rather than indexed.
			if (i < m_uiAccessoryNames.Length)
			{
				setText(m_uiAccessoryNames[i], isSet ? UIUtil.GetRewardName(Icon.Category.Accessory, accessoryIds[i]) : string.Empty);
			}
			if (i < m_uiAccessoryLevels.Length)
			{
				setText(m_uiAccessoryLevels[i], isSet ? accessoryLevels[i].ToString() : string.Empty);
			}
		}

		if (m_objFriendRemoveButton != null)
		{
			// The button is shown only in Friend mode.
			m_objFriendRemoveButton.SetActive(m_mode == eMode.Friend);
		}
	}

	public void OnTouchFriendRemove()
	{
		// The mode is checked again here, so the callback cannot run outside Friend mode even if
		// the button is active.
		if (m_mode == eMode.Friend && m_callbackFriendRemove != null)
		{
			m_callbackFriendRemove();
		}
	}

	public void OnTouchClose()
	{
		PopupManager.Instance.Hide();
	}

	/// <summary>
	/// A missing label is skipped, and null text is written as an empty string.
	/// </summary>
	private static void setText(UILabel label, string text)
	{
		if (label != null)
		{
			label.text = (text != null) ? text : string.Empty;
		}
	}
}
