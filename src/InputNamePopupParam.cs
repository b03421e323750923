/*
 * Holds the inputs for a name-entry popup: the current name, one of three modes, a tutorial flag,
 * and confirm and cancel callbacks.
 */
using System;
using UnityEngine;

using PopupRequestParams = System.Collections.Generic.Dictionary<string,string>;

/// <summary>
/// InputNamePopup
/// </summary>
public class InputNamePopupParam : PopupParamBase
{
	public enum Mode
	{
		Entry		= 0,
		View,
		ViewNGWord,
	}

	public string CurrentName {get;set;}
	public Mode ExecMode {get;set;}
	public Action<string> CallbackButton {get;set;}
	public Action CallbackCancelButton {get;set;}
	public bool IsTutorial{ get; set; }
}
