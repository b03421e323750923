/*
 * Updates one piece of the reward list popup when MSG_ChildApply arrives, either from the popup's
 * broadcast or from Start. A grade tab restyles itself against the popup's selected grade, and a
 * text part loads message 76 into its UILabel. Clicking a grade tab passes gradeId to the popup,
 * which rebuilds its list only when the grade changed.
 */
using UnityEngine;

public class RankingRewardListPopupParts : MonoBehaviour {

    [SerializeField] int gradeId;
    [SerializeField] RankingRewardListPopup partsRoot = null;

    public enum eParts
    {
        None,
		GradeTab,
		Text,
    }

    [SerializeField]
	eParts partsId = eParts.None;


    // パーツに対するメッセージ
    public void MSG_ChildApply()
    {
        // 親がセットされていなかったら何もしない
        if (partsRoot == null)
        {
            return;
        }

		UILabel label = gameObject.GetComponent<UILabel>();
        switch (partsId)
        {
			case eParts.GradeTab:
				SetupGradeTab();
				break;
			case eParts.Text:
				if(label != null)
				{
					label.text = Data.MasterData.Instance.GetMessagText(76);
				}
				break;
        }
    }

	private void SetupGradeTab()
	{
		UISprite[] sprs = this.transform.GetComponentsInChildren<UISprite>();
		foreach(UISprite spr in sprs)
		{
			if( spr.name == "tab_img")
			{
				// The tab for the selected grade gets the tab1 sprite and the higher depth, 5
				// against 4, so it draws above the others.
				spr.spriteName		= (partsRoot.SelectActiveGrade != gradeId)? "tab2" : "tab1";
				spr.depth			= (partsRoot.SelectActiveGrade != gradeId)? 4 : 5;
				spr.MakePixelPerfect();
			}
			if( spr.name == "rank")
			{
				spr.spriteName		= "rank" + gradeId.ToString();
				spr.MakePixelPerfect();
			}
		}
	}

    //===============================================
    // Use this for initialization
    protected virtual void Start () 
    {
        MSG_ChildApply();
    }
	
	//===============================================
	public void OnClickGrade()
	{
        // 親がセットされていなかったら何もしない
        if (partsRoot == null)
        {
            return;
        }
		partsRoot.OnChildChangeGrade(gradeId);
	}
}
