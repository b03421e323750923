/*
 * Builds the scrollable row of level icons for one mission and keeps one icon marked as selected.
 * RefreshMissionList discards any previous icons, sets Count at once and starts UpdateLayout.
 * UpdateLayout creates the icons over several frames, sorts the grid by icon name and scrolls to
 * the current level. Icon touches go through OnTouchIcon, which moves the selection and forwards
 * the level to the callback given to RefreshMissionList.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using Data;
using Data.Extensions;
using Network.Api.DataModel;

namespace Popup
{
    public class EventMissionList : MonoBehaviour
    {
        [SerializeField] private UIScrollView m_ScrollView;
        [SerializeField] private UIScrollBar m_ScrollBar;
        [SerializeField] private UIGrid m_GridLayout;
        [SerializeField] private MissionIcon m_OriginalMissionIcon;
        [SerializeField] private UIScrollView m_LandScapeView;
        [SerializeField] private UIScrollBar m_LandScapeBar;

        /// <summary>
        /// Number of master levels for the current mission, set before any icon is created.
        /// </summary>
        public int Count { get; private set; }

        public void RefreshMissionList(Mission mission, Action<int> onTouchIcon)
        {
            CurrentMission = mission;
            OnTouchIconAction = onTouchIcon;
            // Stops a layout still running from an earlier refresh, so it cannot keep adding icons
            // to the new list.
            StopAllCoroutines();
            if (MissionIcons != null)
            {
                foreach (MissionIcon oldIcon in MissionIcons)
                {
                    if (oldIcon != null)
                        Destroy(oldIcon.gameObject);
                }
            }
            MissionIcons = new List<MissionIcon> ();
            Count = MasterData.GetMissionLevelsDatas(CurrentMission.mission_id).Count;
            StartCoroutine(UpdateLayout());
        }

        private IEnumerator UpdateLayout()
        {
            Dictionary<int, MissionLevelsData> missionList = MasterData.GetMissionLevelsDatas(CurrentMission.mission_id);
            int count = 0;
            foreach (int level in missionList.Keys)
            {
                GameObject go = NGUITools.AddChild(GridLayout.gameObject, OriginalMissionIcon.gameObject);
                MissionIcon icon = go.GetComponent<MissionIcon>();
                icon.MissionNo = level;
                icon.OnTouchAction = OnTouchIcon;
                icon.IsCleared = IsMissionCleared(level, CurrentMission);
                icon.IsStayHere = IsStayHere(level, missionList.Count, CurrentMission);
                icon.IsSelected = IsSelected(level, CurrentMission);
                icon.IsShowLoad = IsShowLoad(level, missionList.Count);
                // Zero-padded names make the string sort below match numeric order for levels up
                // to 999: 002 sorts before 010, while an unpadded 10 would come before 2.
                icon.transform.name = level.ToString("000");
                MissionIcons.Add(icon);
                count++;
                // Yields after every fourth icon to spread creation across frames.
                if (count > 3)
                {
                    count = 0;
                    yield return null;
                }
            }

            GridLayout.sorting = UIGrid.Sorting.Custom;
            GridLayout.onCustomSort = (Transform t1, Transform t2) =>
            {
                int comp = string.Compare(t1.name, t2.name);

                if (comp == 0)
                    return 0;
                else if (comp > 0)
                    return 1;
                else
                    return -1;
            };
            GridLayout.Reposition();
            // Each wait lets the grid and then the scroll view update before the next step reads
            // their layout.
            yield return new  WaitForEndOfFrame();
            ScrollView.ResetPosition();
            yield return new WaitForEndOfFrame();
            ScrollBar.value = CalcScrollBarPos(CurrentMission.level, Count);
            ScrollView.UpdateScrollbars();
        }

        /// <summary>
        /// Returns 0 for the first two levels and 1 for the last two. In between, the position is
        /// (current − 2.5) / (max − 4): with 10 levels and current 5 that is 2.5 / 6 ≈ 0.42. The
        /// middle case needs max ≥ 5, so the divisor is at least 1.
        /// </summary>
        private static float CalcScrollBarPos(int currentMissionNo, int maxMissionCount)
        {
            if (currentMissionNo <= 2)
                return 0.0f;
            if (currentMissionNo > (maxMissionCount - 2))
                return 1.0f;

            float current = currentMissionNo - 2 - 0.5f;
            float max = maxMissionCount - 4;
            return current / max;
        }

        private bool IsSelected(int level, Mission mission)
        {
            return level == mission.level;
        }

        /// <summary>
        /// True only for the current level, except when it is the last level and already achieved.
        /// </summary>
        private bool IsStayHere(int level, int maxLevel, Mission mission)
        {
            if (level < mission.level)
                return false;

            if (level > mission.level)
                return false;

            if (mission.level == maxLevel && mission.MissionStatus == global::Network.Api.DataModel.Mission.Status.Achievement)
                return false;

            return true;
        }

        /// <summary>
        /// Lower levels count as cleared; the current level counts only once its status is
        /// Achievement.
        /// </summary>
        private bool IsMissionCleared(int level, Mission mission)
        {
            if (level < mission.level)
                return true;
            else if (level == mission.level && mission.MissionStatus == global::Network.Api.DataModel.Mission.Status.Achievement)
                return true;

            return false;
        }

        /// <summary>
        /// True for every level below maxLevel, so only the last icon has it off.
        /// </summary>
        private bool IsShowLoad(int level, int maxLevel)
        {
            return level < maxLevel;
        }
        
        /// <summary>
        /// Clears the previously selected icon before selecting the touched one, so at most one
        /// icon stays selected.
        /// </summary>
        private void OnTouchIcon(int iconNo)
        {
            MissionIcon selectedIcon = MissionIcons.Find(m => m.IsSelected == true);
            if (selectedIcon != null)
                selectedIcon.IsSelected = false;

            MissionIcon stayIcon = MissionIcons.Find(m => m.MissionNo == iconNo);
            stayIcon.IsSelected = true;

            OnTouchIconAction(iconNo);
        }

        private Action<int> OnTouchIconAction { get; set; }

        /// <summary>
        /// Copies this scroll bar's value to the landscape bar and moves the landscape view to
        /// match.
        /// </summary>
        public void OnScrollBarChanged(float value)
        {
            LandScapeBar.value = value;
            LandScapeView.UpdatePosition();
        }

        private List<MissionIcon> MissionIcons { get; set; }
        private Mission CurrentMission { get; set; }
        private MasterData MasterData { get { return SingletonBase<MasterData>.Instance; } }

        private UIScrollView ScrollView { get { return m_ScrollView; } }
        private UIScrollBar ScrollBar { get { return m_ScrollBar; } }
        private UIGrid GridLayout { get { return m_GridLayout; } }
        private MissionIcon OriginalMissionIcon { get { return m_OriginalMissionIcon; } }
        private UIScrollView LandScapeView { get { return m_LandScapeView; } }
        private UIScrollBar LandScapeBar { get { return m_LandScapeBar; } }
    }
}
