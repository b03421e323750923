/*
 * Shows a max-level notice. SetupLevelMaxMessage stores the parameter, fills the title and message
 * from master text, shows the reward area only when RewardData exists, and plays a larger or
 * smaller animation depending on whether that reward is an item. OnOkButton hides the popup first,
 * then calls CallbackOK.
 */
using UnityEngine;

/// <summary>
/// 鳥育成で絆レベルがMaxの時に表示するためのポップアップのパラメータ
/// </summary>
public class ToriKyoukaMaxPopupParam : PopupParamBase
{
	public int Soul;
	public System.Action CallbackOK;
	public int ToriID = int.MinValue;
	public int Level = 1;

	public Network.Api.DataModel.Reward RewardData { get; set; }

	public override void Clear ()
	{
		base.Clear ();
	}
}

/// <summary>
/// 鳥育成で絆レベルがMaxの時に表示するためのポップアップ
/// </summary>
public partial class ToriKyoukaMaxPopup : PopupBase
{
	private ToriKyoukaMaxPopupParam levelMaxParam;
	
	[SerializeField]
	private UILabel title;
	
	[SerializeField]
	private UILabel message;

	[SerializeField]
	private GameObject RewardArea;

	/// <summary>
	/// Setup the specified param.
	/// </summary>
	/// <param name="param">Parameter.</param>
	public void SetupLevelMaxMessage(PopupParamBase param) {
		Param = param as ToriKyoukaMaxPopupParam;

		title.text = Data.MasterData.Instance.GetMessagText(367);
		message.text = Data.MasterData.Instance.GetMessagText(368);
		RewardArea.SetActive( Param.RewardData != null );
		bool useItem = Param.RewardData != null && Param.RewardData.IsItem;
		// The item check is false when RewardData is null, so a missing reward plays
		// ToriLevelMaxS.
		this.gameObject.GetComponent<Animation>().Play(useItem ? "ToriLevelMaxL":"ToriLevelMaxS");
	}

	#region UI Event
	
	/// <summary>
	/// Raises the ok button event.
	/// </summary>
	public void OnOkButton()
	{
		PopupManager.Instance.Hide();
		// CallbackOK is called without a null check, so it must be set before OK is tapped.
		Param.CallbackOK();
	}

	#endregion
}
