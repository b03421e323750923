using System;
using Network.Api.DataModel;

/// <summary>
/// UserInfoDetailPopup: the user shown (name, rank, friend id, main character, support
/// character and accessories), the values a Ranker lacks, and the mode.
/// </summary>
public class UserInfoDetailPopupParam : PopupParamBase
{
	public Ranker UserInfo { get; set; }

	public int MainCharacterExp { get; set; }
	public int MainCharacterSkillLevel { get; set; }
	public int MainCharacterSkillExp { get; set; }
	public int MainCharacterLuck { get; set; }
	public int SupportCharacterLevel { get; set; }
	public int Accessory1Level { get; set; }
	public int Accessory2Level { get; set; }
	public int Accessory3Level { get; set; }

	/// <summary>Normal shows the user; Friend also offers removing the friend.</summary>
	public UserInfoDetailPopup.eMode Mode { get; set; }

	/// <summary>The remove-friend button (Friend mode).</summary>
	public Action CallbackFrendRemove { get; set; }

	public override void Clear()
	{
		base.Clear();
		UserInfo = null;
		MainCharacterExp = 0;
		MainCharacterSkillLevel = 0;
		MainCharacterSkillExp = 0;
		MainCharacterLuck = 0;
		SupportCharacterLevel = 0;
		Accessory1Level = 0;
		Accessory2Level = 0;
		Accessory3Level = 0;
		Mode = UserInfoDetailPopup.eMode.Normal;
		CallbackFrendRemove = null;
	}
}
