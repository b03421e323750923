/*
 * Help popup whose title and body come from master data messages 44 and 45. A missing label is
 * skipped, Setup never reads the param, and closing hides the top popup.
 */
using UnityEngine;
using Data;

public class SummonRecipeDescPopupParam : PopupParamBase
{
	public int	start_grade_id = 1;

	public override void Clear()
	{
		base.Clear ();
	}
}

public class SummonRecipeDescPopup : PopupBase
{
	[SerializeField] UILabel objTitle;
	[SerializeField] UILabel objMsg;
	
	public override void Setup(PopupParamBase param) {
	 	if (objTitle != null){
			objTitle.text = MasterData.Instance.GetMessagText(44);
		}
		
	 	if (objMsg != null){
			objMsg.text = MasterData.Instance.GetMessagText(45);
		}
		
	}

	public void OnCloseTap(){
		PopupManager.Instance.Hide ();
	}
}
