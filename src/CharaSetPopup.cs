/*
 * Drives the pre-sortie character popup: Setup copies stage, grade, characters and the sortie
 * callback into the popup's own Param, may spawn a weak-point window and a mission panel, and
 * reads stat adjustments from a SkillManagerUI on the same object back into Param. OnStart must
 * run before Setup, because it creates the Param that Setup fills and hides the skill list and
 * mission roots that Setup may later show. The buttons hide the popup, run the stored sortie
 * callback, or open the skill list popup.
 */
using UnityEngine;

public class CharaSetPopup : PopupBase
{
	public GameObject SyukumeiObject;

	[SerializeField]
	private GameObject objWeekpointWindow = null;

	[SerializeField]
	private GameObject objSkillList = null;

	[SerializeField]
	protected GameObject missionInfoRoot = null;

	public CharaSetPopup()
	{
	}

	public CharaSetPopupParam Param
	{
		get;
		set;
	}

	protected override void OnStart()
	{
		base.OnStart();
		Param = new CharaSetPopupParam();
		
		if( objSkillList != null ){
			objSkillList.SetActive( false );
		}

		if (missionInfoRoot != null) {
			missionInfoRoot.SetActive(false);
		}
		
	}

	public override void Setup(PopupParamBase param)
	{
		// The argument is read as a CharaSetPopupParam and its properties are copied one by one
		// into this popup's Param, so later reassignments on the caller's object do not reach it.
		CharaSetPopupParam p = param as CharaSetPopupParam;

		Param.StageId = p.StageId;
		Param.GradeId = p.GradeId;

		Param.MyNyanko = p.MyNyanko;
		Param.Tori = p.Tori;
		Param.HelpNyanko = p.HelpNyanko;
		Param.CallbackSyutsuzinBtn = p.CallbackSyutsuzinBtn;

		Param.WeekDisp = p.WeekDisp;

		if( p.WeekDisp )
		{
			// 忍法帳の表示
			if( objWeekpointWindow != null ){
			
				GameObject objDisp;
				WeekpointWindow window;
				
				objDisp = Instantiate( objWeekpointWindow ) as GameObject;
				objDisp.transform.SetParent( this.transform, false );
				
				window = objDisp.GetComponent<WeekpointWindow>();
				
				// Element and HelpElement come from the characters' BaseData, so a missing
				// character or BaseData passes ElementType.None.
				window.SetParameter( p.StageId, p.GradeId, p.Element, p.HelpElement, -230f );
				window.SetDisplayItem();
			}

			// The mission panel is loaded from Resources and shown only when the weak-point
			// display is requested and at least one mission remains.
			if (missionInfoRoot != null && Data.UserData.Instance.GetRemainMissionCount() > 0)
			{
				GameObject obj = Resources.Load<GameObject>("GamePrefabs/UIs/GameMain/missionInfo");
				obj = Instantiate(obj) as GameObject;
				obj.transform.SetParent(missionInfoRoot.transform, false);

				MissionInfo missionInfo = obj.GetComponent<MissionInfo>();
				missionInfo.Setup(true);

				missionInfoRoot.SetActive(true);
			}


		}

		SkillManagerUI skillMgr = base.gameObject.GetComponent<SkillManagerUI>();
		
		if( skillMgr != null ){
			
			skillMgr.SetNekoParam( Param.MyNyanko );
			
			// These are read after SetNekoParam, so the stored adjustments belong to MyNyanko.
			Param.MyNekoLifeRev = skillMgr.Health;
			Param.MyNekoAtkRev = skillMgr.Attack;
			Param.MyNekoDefRev = skillMgr.Defence;
			
			if( objSkillList != null && skillMgr.isAddSkill ){
				objSkillList.SetActive( true );
			}
		}

	
	}

	public void OnTouchCancel()
	{
		PopupManager.Instance.Hide();
	}
	
	public virtual void OnTouchSyutsuzin()
	{
		if(Param.CallbackSyutsuzinBtn != null)
		{
			Param.CallbackSyutsuzinBtn();
		}
	}

	//スキルリストポップアップ
	public void OnTouchSkillList()
	{
		if( objSkillList == null ){
			return;
		}
		
		SkillListPopupParam param = PopupManager.Instance.GetParam<SkillListPopupParam>();
		
		PopupManager.Instance.Show<SkillListPopup>(param, false);
		
	}
}
