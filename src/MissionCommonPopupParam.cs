/*
 * Carries the mission and popup type to a mission popup, plus optional OK and toggle callbacks.
 */
using UnityEngine;
using System;
using Data;
using Data.Extensions;
using ObscuredPrefs = Data.Extensions.ObscuredPrefs;
using Network.Api.DataModel;

public class MissionCommonPopupParam : PopupParamBase
{
    public Mission MissionData { get; set; }
    public MissionCommonPopup.Type PopupType { get; set; }
    public Action CallbackOKButton { get; set; }
    public Action CallbackToggleButton { get; set; }

    /// <summary>
    /// Resets both callbacks to null, so callers assign them after calling this.
    /// </summary>
    public void MakeParam(Mission data, MissionCommonPopup.Type type)
    {
        MissionData = data;
        PopupType = type;

        CallbackOKButton = null;
        CallbackToggleButton = null;
    }
}
