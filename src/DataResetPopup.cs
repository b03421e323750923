/*
 * Defines a confirmation popup with a title, two text lines and two buttons, plus the parameter
 * object that configures it. Setup copies the text, button sprites and callbacks from the param. A
 * button press only invokes its stored callback, so closing the popup is left to those callbacks.
 */
using UnityEngine;
using System;

public class DataResetPopupParam : PopupParamBase
{
    /// <summary>
    /// Indexed by (int)eButtonImg, so the enum order must match this array: OK, Cancel, Yes, No.
    /// </summary>
    public static readonly string[] BUTTON_IMG_SPRITENAME = new string[] { "WindowBaseOk", "WindowBaseCancel", "WindowBaseYes", "WindowBaseNo" };

    public enum eButtonImg
    {
        OK = 0,
        Cancel,
        Hai,
        Iie
    }

    public string Title { get; set; }

    public string TopText { get; set; }

    public string BottomText { get; set; }

    public eButtonImg LeftImg { get; set; }

    public eButtonImg RightImg { get; set; }

    public Action CallbackLeftBtn { get; set; }

    public Action CallbackRightBtn { get; set; }

    /// <summary>
    /// The defaults leave the title empty, which Setup treats as hidden, set both texts to a
    /// placeholder, and put No on the left and Yes on the right.
    /// </summary>
    public override void Clear()
    {
        base.Clear();

        Title = string.Empty;
        TopText = "Invalid";
        BottomText = "Invalid";
        CallbackLeftBtn = null;
        CallbackRightBtn = null;
        LeftImg = eButtonImg.Iie;
        RightImg = eButtonImg.Hai;
    }
}

public class DataResetPopup : PopupBase
{
    [SerializeField]
    private UILabel m_uiTitle;
    [SerializeField]
    private UISprite m_uiTitleBG;
    [SerializeField]
    private UILabel m_uiTopText;
    [SerializeField]
    private UILabel m_uiBottomText;
    [SerializeField]
    private UISprite m_uiLeft;
    [SerializeField]
    private UISprite m_uiRight;

    private Action m_callbackLeftBtn;
    private Action m_callbackRightBtn;

    protected override void OnStart()
    {
        Initialize();
    }

    public override void Setup(PopupParamBase param)
    {

        // A param of another type makes p null, and the first property read throws.
        DataResetPopupParam p = param as DataResetPopupParam;
        // An empty title hides both the label and its background; a null title is not equal to
        // string.Empty and takes the else branch.
        if (p.Title == string.Empty)
        {
            m_uiTitle.enabled = false;
            m_uiTitleBG.enabled = false;
        }
        else
        {
            m_uiTitle.text = p.Title;
            m_uiTitleBG.enabled = true;
        }
        m_uiTopText.text = "[454032]" + p.TopText;
        m_uiTopText.color = Color.white;
        m_uiBottomText.text = "[454032]" + p.BottomText;
        m_uiBottomText.color = Color.white;

        m_callbackLeftBtn = p.CallbackLeftBtn;
        m_callbackRightBtn = p.CallbackRightBtn;

        m_uiLeft.spriteName = DataResetPopupParam.BUTTON_IMG_SPRITENAME[(int)p.LeftImg];
        m_uiRight.spriteName = DataResetPopupParam.BUTTON_IMG_SPRITENAME[(int)p.RightImg];
    }

    /// <summary>
    /// Does nothing when no callback was supplied; the same holds for the right button.
    /// </summary>
    public void OnTouchLeft()
    {
        if (m_callbackLeftBtn != null)
        {
            m_callbackLeftBtn();
        }
    }

    public void OnTouchRight()
    {
        if (m_callbackRightBtn != null)
        {
            m_callbackRightBtn();
        }
    }
}
