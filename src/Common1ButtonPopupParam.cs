/*
 * Parameters for the one-button popup; Clear restores an empty title, which hides the title, the
 * text Invalid, an OK button and a visible button.
 */
using UnityEngine;
using System;

public class Common1ButtonPopupParam : PopupParamBase 
{
	public string Title
	{
		get;
		set;
	}

	public string Text
	{
		get;
		set;
	}

	public eButtonImg ButtonImg
	{
		get;
		set;
	}

	public Action CallbackBtn
	{
		get;
		set;
	}

	public bool ButtonVisibled
	{
		get;
		set;
	}

	public enum eButtonImg
	{
		OK,
		Cancel,
		Hai,
		Iie,
		Shope,
		Close,
	}
	
	/// <summary>
	/// Indexed by eButtonImg; both list six entries in the same order.
	/// </summary>
	public static readonly string[] BUTTON_IMG_SPRITENAME = 
	{
		"WindowBaseOk",
		"WindowBaseCancel",
		"WindowBaseYes",
		"WindowBaseNo",
		"WindowBaseShop",
		"WindowBase_close",
	};

	public override void Clear()
	{
		base.Clear();
		Title = string.Empty;
		Text = "Invalid";
		CallbackBtn = null;
		ButtonImg = eButtonImg.OK;
		ButtonVisibled = true;
	}
}
