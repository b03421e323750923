/*
 * Parameters for the two-button popup, with their own five-value eButtonImg that has no Close
 * entry.
 */
using System;

public class Common2ButtonPopupParam : PopupParamBase
{
	public enum eButtonImg
	{
		OK,
		Cancel,
		Hai,
		Iie,
		Shope
	}

	/// <summary>
	/// Entries line up with eButtonImg by position.
	/// </summary>
	public static readonly string[] BUTTON_IMG_SPRITENAME = new string[]
	{
		"WindowBaseOk",
		"WindowBaseCancel",
		"WindowBaseYes",
		"WindowBaseNo",
		"WindowBaseShop"
	};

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

	public Common2ButtonPopupParam.eButtonImg LeftImg
	{
		get;
		set;
	}

	public Common2ButtonPopupParam.eButtonImg RightImg
	{
		get;
		set;
	}

	public Action CallbackLeftBtn
	{
		get;
		set;
	}

	public Action CallbackRightBtn
	{
		get;
		set;
	}

	public override void Clear()
	{
		base.Clear();
		this.Title = string.Empty;
		this.Text = "Invalid";
		this.CallbackLeftBtn = null;
		this.CallbackRightBtn = null;
		// After Clear the left button uses WindowBaseNo and the right one WindowBaseYes.
		this.LeftImg = Common2ButtonPopupParam.eButtonImg.Iie;
		this.RightImg = Common2ButtonPopupParam.eButtonImg.Hai;
	}
}
