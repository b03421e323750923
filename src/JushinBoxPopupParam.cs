/*
 * Carries the close, present-receive and friend-list callbacks for the box popup. Clear resets all
 * three to null along with the base state.
 */
using System;
using Network;
using Network.Api.DataModel;
using Network.Api.Response;
using UnityEngine;

public class JushinBoxPopupParam : PopupParamBase
{
    #region Properties
    public Action CallbackClose { get; set; }

    public Action CallbackRecievePresent { get; set; }

    public Action CallbackFriendList { get; set; }
    #endregion

    #region Public methods
    public override void Clear()
    {
        base.Clear();

        this.CallbackClose = null;
        this.CallbackRecievePresent = null;
        this.CallbackFriendList = null;
    }
    #endregion
}
