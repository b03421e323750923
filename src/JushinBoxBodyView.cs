/*
 * Holds the current tab mode of a box with present and friend tabs, together with the present and
 * friend list views. Tab touches only record the new mode and raise CallbackSwitchDisplay. The
 * visible parts change only when SwitchDisplay broadcasts MSG_SetupInfo, which part components
 * under this object answer by reading Mode and the message properties.
 */
using System;
using UnityEngine;


public class JushinBoxBodyView : MonoBehaviour
{
    #region enum
    public enum eMode
    {
        Present,
        Friend,
    }
    #endregion

    #region Inspector members
    [SerializeField]
    JushinBoxPresentListView	presentListView;
    [SerializeField]
    JushinBoxFriendListView		friendListView;
    #endregion

    #region Private members
    #endregion

    #region Actions
    public Action CallbackClose { get; set; }
    public Action CallbackSwitchDisplay { get; set; }
    #endregion

    #region State
    public eMode Mode { get; private set; }
    #endregion

    #region Public properties
    public JushinBoxPresentListView PresentListView { get { return this.presentListView; } }
    public JushinBoxFriendListView FriendListView { get { return this.friendListView; } }
    /// <summary>
    /// The message texts are fetched from master data on every read rather than cached.
    /// </summary>
    public string PresentMessage { get { return SingletonBase<Data.MasterData>.Instance.GetMessagText(82); } }
    public string FriendMessage { get { return SingletonBase<Data.MasterData>.Instance.GetMessagText(91); } }
    #endregion

    #region Public methods
    #endregion

    #region MonoBehaviour
    void Awake()
    {
    }
    #endregion

    #region Base methods
    public void SwitchDisplay(eMode mode)
    {
        this.Mode = mode;
        // BroadcastMessage reaches this object and all its descendants, and DontRequireReceiver
        // lets objects without an MSG_SetupInfo handler be skipped without error.
        this.transform.BroadcastMessage("MSG_SetupInfo", SendMessageOptions.DontRequireReceiver);
    }
    #endregion

    #region UI events
    public void OnTouchClose()
    {
        if (this.CallbackClose != null)
        {
            this.CallbackClose();
        }
    }

    public void OnTouchPresentTab()
    {
        this.Mode = eMode.Present;
        if (this.CallbackSwitchDisplay != null)
        {
            this.CallbackSwitchDisplay();
        }
    }

    public void OnTouchFriendTab()
    {
        this.Mode = eMode.Friend;
        if (this.CallbackSwitchDisplay != null)
        {
            this.CallbackSwitchDisplay();
        }
    }
    #endregion
}
