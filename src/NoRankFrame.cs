/*
 * Shows a fixed message on a result frame for ShowDuration seconds. Setup copies Message into the
 * label and finishes at once, so Message must be set before Setup. Each ShowContentImpl call
 * starts a timer coroutine that marks the content ended when the timer expires.
 */
using UnityEngine;
using System.Collections;

public class NoRankFrame : FrameBase
{
    [SerializeField]
    UILabel m_MessageUI = null;


    [SerializeField]
    float m_ShowDuration;

    public string Message { get; set; }

    /// <summary>
    /// 表示続ける時間
    /// </summary>
    public float ShowDuration
    {
        get { return m_ShowDuration; }
        set { m_ShowDuration = value; }
    }

    /// <summary>
    /// メッセージUI
    /// </summary>
    private UILabel MessageUI { get { return m_MessageUI; } }

    public override void Setup()
    {
        MessageUI.text = Message;

        IsSetupEnd = true;
    }


    protected override void ShowContentImpl(bool skip)
    {
        base.ShowContentImpl(skip);

        // A new coroutine starts on every call, so if this runs more than once, the earliest timer
        // to expire sets the flag.
        StartCoroutine(ShowRoutine());
    }

    private IEnumerator ShowRoutine()
    {
        yield return new WaitForSeconds(ShowDuration);
        isShowContentEnd = true;
    }


}
