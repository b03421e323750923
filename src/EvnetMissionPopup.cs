/*
 * Shows one event or beginner mission with a scrollable strip of its levels, where picking a level
 * shows that level's details. Setup copies the callbacks and mission from the param and fills the
 * header text. It then has EventMissionList rebuild its icons and builds AllMissions, one Mission
 * per level, from the real mission plus generated entries. An icon touch goes through
 * EventMissionList back to OnTouchMissionIcon, which shows the matching entry in the mission row.
 * Setup relies on the labels that OnStart looks up.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Network.Api.DataModel;
using Data.Extensions;

public class EventMissionPopupParam : MissionCommonPopupParam
{
    public Action<Mission> CallbackEventButton { get; set; }

    public List<Mission> MissionList { get; set; }
}

public class EventMissionPopup : MissionCommonPopup
{
    [SerializeField]
    private Popup.EventMissionList m_MissionList;
    [SerializeField]
    private UIButton m_ToggleButton;
    [SerializeField]
    private UIButton m_OkButton;
    [SerializeField]
    private UIButton m_DetailButton;
    [SerializeField]
    private UIButton m_LargeOkButton;
    [SerializeField]
    private UIButton m_LargeDetailButton;

    protected override void OnStart()
    {
        Initialize();

        title = transform.FindChild("text_title").GetComponent<UILabel>();
        EventMissionDescript = transform.FindChild("text_event_mission_descript").GetComponent<UILabel>();
        BeginnerMissionDescript = transform.FindChild("text_beginner_mission_descript").GetComponent<UILabel>();
        EventDate = transform.FindChild("text_event_date").GetComponent<UILabel>();
        missionRow = transform.FindChild("MissionRowItem").GetComponent<MissionRowItemEx>();

        type = MissionCommonPopup.Type.Event;
    }

    /// <summary>
    /// SetProgress must run before OnTouchMissionIcon, because it builds the AllMissions list that
    /// method searches.
    /// </summary>
    public override void Setup(PopupParamBase param)
    {
        EventMissionPopupParam p = param as EventMissionPopupParam;
        onTapOkButton = p.CallbackOKButton;
        onTapToggleButton = p.CallbackToggleButton;
        EventButtonAction = p.CallbackEventButton;

        Mission = p.MissionData;

        SetContent(Mission);
        SetProgress(Mission);
        OnTouchMissionIcon(Mission.level);
    }

    private void SetContent(Mission mission)
    {
        title.text = mission.BaseData.name;

        switch (mission.BaseData.MissionType)
        {
            case Data.MissionData.Type.Event:
                // The start time includes the year and the end time omits it.
                EventDate.text = Network.Utils.UnixTime2DateTime(mission.BaseData.EffectivePeriodFrom, true).ToString("yyyy/MM/dd HH:mm")
                    + " - "
                    + Network.Utils.UnixTime2DateTime(mission.BaseData.EffectivePeriodTo, true).ToString("MM/dd HH:mm");
                EventMissionDescript.text = SingletonBase<Data.MasterData>.Instance.GetMessagText(260);
                BeginnerMissionDescript.text = string.Empty;
                break;
            case Data.MissionData.Type.Beginner:
                transform.FindChild("TimeDate").gameObject.SetActive(false);
                EventDate.text = string.Empty;
                EventMissionDescript.text = string.Empty;
                BeginnerMissionDescript.text = SingletonBase<Data.MasterData>.Instance.GetMessagText(255);
                break;
        }

        // With no toggle callback, the small toggle, OK and detail buttons are hidden and the
        // large OK and detail buttons shown; with one, the buttons are left as they are.
        if (onTapToggleButton == null)
        {
            OkButtonL.gameObject.SetActive(true);
            DetailButtonL.gameObject.SetActive(true);
            ToggleButtonS.gameObject.SetActive(false);
            OkButtonS.gameObject.SetActive(false);
            DetailButtonS.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// MissionList.Count is set synchronously by RefreshMissionList, so it is usable here while the
    /// icons are still being created over later frames. Levels are taken to run 1..Count. The
    /// current level uses the real mission, lower levels get an Achievement entry with master
    /// achievement values, and higher levels get a ReceiveOrder entry. With Count 5 and current
    /// level 3, levels 1–2 are achieved, 3 is real and 4–5 are ReceiveOrder.
    /// </summary>
    private void SetProgress(Mission curMission)
    {
        MissionList.RefreshMissionList(curMission, OnTouchMissionIcon);

        AllMissions = new List<Mission> ();
        for (int i = 0; i < MissionList.Count; ++i)
        {
            int level = i + 1;
            if (level == curMission.level)
            {
                AllMissions.Add(curMission);
            }
            else
            {
                Mission m = new Mission();
                m.mission_id = curMission.mission_id;
                m.level = level;
                m.status = (int)Mission.Status.ReceiveOrder;
                if (level < curMission.level)
                {
                    Data.MissionLevelsData levelData = SingletonBase<Data.MasterData>.Instance.GetMissionLevelsData(curMission.mission_id, level);
                    m.status = (int)Mission.Status.Achievement;
                    m.achievement_value_1 = levelData.achievement_value_1;
                    m.achievement_value_2 = levelData.achievement_value_2;
                }
                AllMissions.Add(m);
            }
        }
    }

    /// <summary>
    /// Passes the popup's own mission, not the selected level, to the detail callback.
    /// </summary>
    public void OnTapEventDetailButton()
    {
        if (EventButtonAction != null)
            EventButtonAction(Mission);
    }

    /// <summary>
    /// Looks the level up in AllMissions; a level with no entry passes null to the row.
    /// </summary>
    public void OnTouchMissionIcon(int missionNo)
    {
        Mission m = AllMissions.Find(r => (r.level == missionNo));
        missionRow.SetData(m);
    }

    private List<Mission> AllMissions { get; set; }
    private Action<Mission> EventButtonAction { get; set; }
    private Mission Mission { get; set; }

    private UILabel EventMissionDescript { get; set; }
    private UILabel BeginnerMissionDescript { get; set; }
    private UILabel EventDate { get; set; }
    private Popup.EventMissionList MissionList { get { return m_MissionList; } }
    private List<Popup.MissionIcon> MissionIcons { get; set; }

    private UIButton ToggleButtonS { get { return m_ToggleButton; } }
    private UIButton OkButtonS { get { return m_OkButton; } }
    private UIButton DetailButtonS { get { return m_DetailButton; } }
    private UIButton OkButtonL { get { return m_LargeOkButton; } }
    private UIButton DetailButtonL { get { return m_LargeDetailButton; } }
}
