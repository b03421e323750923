/*
 * Binds one widget of a PresentPopup to the popup's current state. On Start, and whenever
 * MSGCMD_ImmediateUpdate is called again, it reads paramId and does one of two things: it copies
 * one of the popup's strings into the UILabel on this object, or, for Group, it shows or hides
 * this object's subtree based on groupId and the popup's WindowType. Several of these components
 * can sit in one popup, each with its own inspector-set paramId and groupId, all reading the same
 * objPresentPopup.
 */
using UnityEngine;

/// <summary>
/// プレゼント画面パラメータ.
/// </summary>
public class PresentPopupParameter : UIParameterComponentBase
{
	/// <summary>
	/// グループ識別.
	/// </summary>
	public enum eGroup
	{
		None,
		Confirm,
		Recieve,
		Present,
        /// <summary>
        /// Summon is the only group shown while the popup's window type is Summon; every other
        /// group is hidden then.
        /// </summary>
        Summon
	}
	/// <summary>
	/// パラメータ識別.
	/// </summary>
	public enum eParamId
	{
		None,
		NameAndQuantity,
		Description,
		Message,
		/// <summary>
		/// Group writes no text; it toggles the labels, sprites and buttons under this object
		/// instead.
		/// </summary>
		Group,
		Title
	}
	/// <summary>
	/// プレゼント画面管理クラス.
	/// </summary>
	[SerializeField]
	public PresentPopup objPresentPopup;
	/// <summary>
	/// パラメータ識別.
	/// </summary>
	[SerializeField]
	private eParamId paramId;
	/// <summary>
	/// グループ識別.
	/// </summary>
	[SerializeField]
	private eGroup groupId;

	/// <summary>
	/// 即時反映処理.
	/// </summary>
	public override void MSGCMD_ImmediateUpdate()
	{
		// Without a popup reference nothing is written, so the widget keeps whatever it showed
		// before.
		if(null == objPresentPopup)
		{
			return;
		}

		switch(paramId)
		{
			case eParamId.NameAndQuantity:
				{
					UILabel uiLabel = GetComponent<UILabel>();
					if(null != uiLabel)
					{
						uiLabel.text = objPresentPopup.NameAndQuantityStr;
					}
				}
				break;
			case eParamId.Description:
				{
					UILabel uiLabel = GetComponent<UILabel>();
					if(null != uiLabel)
					{
						uiLabel.text = objPresentPopup.Descrition;
					}
				}
				break;
			case eParamId.Message:
				{
					UILabel uiLabel = GetComponent<UILabel>();
					if(null != uiLabel)
					{
						uiLabel.text = objPresentPopup.Message;
					}
				}
				break;
			case eParamId.Group:
				{
					// Visibility rule example: window type LoginBonus with groupId Recieve gives
					// true, with groupId Confirm gives false; Present is true for every window
					// type except Summon.
					bool isActive = false;

                    if (objPresentPopup.WindowType == PresentPopup.eWindowType.Summon)
                    {
                        if (groupId == eGroup.Summon)
                        {
                            isActive = true;
                        }
                    }
                    else
                    {
                        if (eGroup.Confirm == groupId && PresentPopup.eWindowType.Confirm == objPresentPopup.WindowType)
                        {
                            isActive = true;
                        }
                        if (eGroup.Recieve == groupId && PresentPopup.eWindowType.Recieve == objPresentPopup.WindowType)
                        {
                            isActive = true;
                        }
                        if (eGroup.Recieve == groupId && PresentPopup.eWindowType.LoginBonus == objPresentPopup.WindowType)
                        {
                            isActive = true;
                        }
                        if (eGroup.Present == groupId)
                        {
                            isActive = true;
                        }
                    }

                    // GetComponentsInChildren also returns components on this object itself and by
                    // default skips inactive children; only the components are disabled, the
                    // GameObjects stay active.
                    UILabel[] labels = transform.GetComponentsInChildren<UILabel>();
                    foreach (UILabel label in labels)
                    {
                        label.enabled = isActive;
                    }

                    UISprite[] sprites = transform.GetComponentsInChildren<UISprite>();
                    foreach (UISprite sprite in sprites)
                    {
                        sprite.enabled = isActive;
                    }

                    UIButton[] buttons = transform.GetComponentsInChildren<UIButton>();
                    foreach (UIButton button in buttons)
                    {
                        button.enabled = isActive;
                    }
				}
				break;

			case eParamId.Title:
				{
					UILabel uiLabel = GetComponent<UILabel>();
					if(null != uiLabel)
					{
                        // Summon windows take their title from master message 61, login bonus
                        // windows from the name of the login stamp entry keyed by the popup's
                        // login_stamp_id, and all other windows from message 83.
                        if (objPresentPopup.WindowType == PresentPopup.eWindowType.Summon)
                        {
                            uiLabel.text = SingletonBase<Data.MasterData>.Instance.GetMessagText(61);
                        }
                        else if (objPresentPopup.WindowType == PresentPopup.eWindowType.LoginBonus)
                        {
                            uiLabel.text = SingletonBase<Data.MasterData>.Instance.LoginStampsDatas[objPresentPopup.LoginStampData.login_stamp_id].name;
                        }
                        else
                        {
                            uiLabel.text = SingletonBase<Data.MasterData>.Instance.GetMessagText(83);
                        }
					}
				}
				break;
		}
	}

	/// <summary>
	/// 開始.
	/// </summary>
	public void Start()
	{
		MSGCMD_ImmediateUpdate();
	}
}
