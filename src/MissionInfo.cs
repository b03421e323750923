/*
 * Shows the current mission line. The event mission is used when there is one, otherwise the daily
 * mission. Its level data is looked up, the description is formatted and wrapped in message 337,
 * the background sprite is set and the object is activated. With no mission at all, the object is
 * left untouched.
 */
using UnityEngine;
using Network.Api.DataModel;

public class MissionInfo : MonoBehaviour 
{
    const string BG_SPRITE_NAME_BASE = "WindowBase";
    const string BG_SPRITE_NAME_OTHER = "WindowBase2";

    /// <summary>
    /// Setup処理
    /// </summary>
    public void Setup(bool isBgChange = false)
    {
        Mission currentEventMission = null;
        {
            currentEventMission = SingletonBase<Data.UserData>.Instance.GetCurrentEventMission();
            // イベントのミッションがないならデイリーのミッション
            if (currentEventMission == null)
                currentEventMission = SingletonBase<Data.UserData>.Instance.GetCurrentDairyMission();
        }

        if (currentEventMission != null)
        {
            Data.MissionLevelsData missionData = SingletonBase<Data.MasterData>.Instance.GetMissionLevelsData(currentEventMission.mission_id, currentEventMission.level);

            string text = string.Empty;
            // For these two requirement types, both achievement values are territory ids, and the
            // description's {0} and {1} get territory names. A missing territory gives an empty
            // name. Other types receive the raw numbers.
            if (missionData.MissionRequirement == Data.MissionLevelsData.RequirementType.TermCastleConquestCount ||
                missionData.MissionRequirement == Data.MissionLevelsData.RequirementType.RequirementType20)
            {
                string territoryName1 = string.Empty;
                string territoryName2 = string.Empty;

                Data.TerritoriesData territoryData = SingletonBase<Data.MasterData>.Instance.GetTerritoriesData(missionData.achievement_value_1);
                Data.TerritoriesData territoryData2 = SingletonBase<Data.MasterData>.Instance.GetTerritoriesData(missionData.achievement_value_2);

                if (territoryData != null)
                    territoryName1 = territoryData.name;

                if (territoryData2 != null)
                    territoryName2 = territoryData2.name;

                text = string.Format(missionData.description, territoryName1, territoryName2);
            }
            else
                text = string.Format(missionData.description, missionData.achievement_value_1, missionData.achievement_value_2);

            // isBgChange picks "WindowBase2" instead of "WindowBase".
            gameObject.GetComponent<UISprite>().spriteName = isBgChange ? BG_SPRITE_NAME_OTHER : BG_SPRITE_NAME_BASE;
            // Message 337 is a format string whose {0} receives the mission text built above.
            gameObject.transform.FindChild("label").GetComponent<UILabel>().text = string.Format(SingletonBase<Data.MasterData>.Instance.GetMessagText(337), text);
            gameObject.SetActive(true);
        }
    }
}
