/*
 * Marks a mission on the world map. Its state lives in its own widgets: the mission number is kept
 * as label text, and the cleared, current-position and selected flags are the active states of
 * child sprites. The loading flag is the enabled state of a sprite. Tapping the icon sends the
 * mission number, parsed back from the label, to OnTouchAction.
 */
using UnityEngine;
using System;
using Belvonix;


namespace Popup
{
	/// <summary>
	/// ミッションマップ
	/// 世界地図側で使用。
	/// </summary>
    public class MissionIcon : MonoBehaviour
    {
        [SerializeField] private UILabel m_MissionNo;
        [SerializeField] private UISprite m_ClearIcon;
        [SerializeField] private UISprite m_CurrentPosition;
        [SerializeField] private UISprite m_BackLight;
        [SerializeField] private UISprite m_Load;

        //
        // property
        //
        private UILabel MissionNoUI { get { return m_MissionNo; } }
        private UISprite ClearIcon { get { return m_ClearIcon; } }
        private UISprite CurPosIcon { get { return m_CurrentPosition; } }
        private UISprite BackLight { get { return m_BackLight; } }
        private UISprite Load { get { return m_Load; } }

        // ミッション番号
        public int MissionNo
        {
            // The getter parses the label text, so it only works if FormatMissionNo produces text
            // that int.Parse accepts.
            get { return int.Parse(MissionNoUI.text); }
            set { MissionNoUI.text = Formatter.FormatMissionNo(value); }
        }

        //クリア
        public bool IsCleared
        {
            // activeInHierarchy is also false when an ancestor is inactive, so reading this can
            // return false right after setting it to true.
            get { return ClearIcon.gameObject.activeInHierarchy; }
            set { ClearIcon.gameObject.SetActive(value); }
        }

        // 現在地
        public bool IsStayHere
        {
            get { return CurPosIcon.gameObject.activeInHierarchy; }
            set { CurPosIcon.gameObject.SetActive(value); }
        }

        // 選択中
        public bool IsSelected
        {
            get { return BackLight.gameObject.activeInHierarchy; }
            set { BackLight.gameObject.SetActive(value); }
        }

        // タップ時Action
        public Action<int> OnTouchAction { get; set; }

        // ロード
        public bool IsShowLoad
        {
            // This flag uses the sprite's enabled state, not the active state of its GameObject.
            get { return Load.enabled; }
            set { Load.enabled = value; }
        }

        /// <summary>
        /// 自身がタップされた時に呼ばれるメソッド
        /// </summary>
        public void OnTouchThisIcon()
        {
            // OnTouchAction must be assigned before the icon is tapped.
            OnTouchAction(MissionNo);
        }
    }
}
