/*
 * Defines the parameters and the popup controller for a message window that shows a master-data
 * message with one icon and forwards its button click. OnAwake collects the icon sprites and the
 * tween endpoints once. Setup then fills the text, chooses the icon and stores the callback.
 * ShowStart and HideStart reset the position tween to the stored endpoints.
 */
using UnityEngine;
using Data;

public class ToriTeachWindowParam : PopupParamBase
{
    // アイコンの種類.
    public enum IconType
    {
        /// <summary>
        /// Icon values are used as indexes into the collected icon array, so A selects the first
        /// icon found.
        /// </summary>
        A,
        B,
    }
    // メッセージのmasterid.
    public int MessageID { get; set; }
    // アイコンの種類.
    public IconType Icon { get; set; }

    public System.Action CallbackButton { get; set; }
}

public class ToriTeachWindowController : PopupBase
{
    private UILabel message;
    private UISprite[] icons;
    private System.Action onClickButton = () => { };

    protected override void OnAwake()
    {
        base.OnAwake();

        message = transform.FindChild("Text").GetComponent<UILabel>();

        // アイコンを探す(Iconという名前を含むとする)
        UISprite[] temp = transform.GetComponentsInChildren<UISprite>();
        // Two passes over the same child list, one counting and one filling, give an array exactly
        // as long as the number of sprites whose name contains Icon, kept in
        // GetComponentsInChildren order.
        int iconCount = 0;
        foreach (UISprite list in temp)
        {
            if (list.name.Contains("Icon"))
            {
                iconCount++;
            }
        }
        icons = new UISprite[iconCount];
        iconCount = 0;
        foreach (UISprite list in temp)
        {
            if (list.name.Contains("Icon"))
            {
                icons[iconCount] = list;
                iconCount++;
            }
        }

        TweenPosition tp = GetComponent<TweenPosition>();
        // The prefab's tween endpoints are kept so TweenForceInitialize can restore them.
        tweenFrom = tp.from;
        tweenTo = tp.to;
       
        AddButtonAction("Button", CallbackButtonClick);
    }

    protected override void OnStart()
    {

    }

    public override void Setup(PopupParamBase param)
    {
        ToriTeachWindowParam data = param as ToriTeachWindowParam;
        // The prefix is an NGUI colour tag placed before the message text.
        message.text = "[000000]" + MasterData.GetInstance().GetMessagText(data.MessageID);
        // アイコンを判定
        for (int i = 0; i < icons.Length; ++i)
        {
            // Only the sprite whose index equals the Icon value stays active; a value outside the
            // array hides every icon.
            icons[i].gameObject.SetActive((int)data.Icon == i);
        }

        // A null callback leaves the previous one, or the no-op default, in place.
        if (data.CallbackButton != null)
        {
            onClickButton = data.CallbackButton;
        }
    }

    private void CallbackButtonClick()
    {
        onClickButton();
    }

    Vector3 tweenFrom = Vector3.zero;
    Vector3 tweenTo = Vector3.zero;
    /// <summary>
    /// Changes only the stored destination, which reaches the tween at the next ShowStart or
    /// HideStart.
    /// </summary>
    public Vector3 SetTweenTo
    {
        set { tweenTo = value; }
    }
    public void ShowStart()
    {
        Translate();
        TweenForceInitialize();
    }

    public void HideStart()
    {
        Translate();
        TweenForceInitialize();
    }

    private void TweenForceInitialize()
    {
        TweenPosition tp = GetComponent<TweenPosition>();
        tp.from = tweenFrom;
        tp.to = tweenTo;
        // Snaps the window to the start point so the tween runs from there.
        transform.localPosition = tweenFrom;
    }

}  // class end
