/*
 * Result-screen frame that animates the user's level and experience from before-values to
 * after-values through a UserInfo, and shows gained experience and bonus as +N and +N%. SetBefore
 * writes straight into the UserInfo, while SetAfter only stores the targets. ShowContentImpl then
 * moves through the steps one call at a time: it starts the UserInfo animation, waits for its
 * IsAnimationEnd, and finally sets isShowContentEnd.
 */
using System;
using UnityEngine;

/// <summary>
/// 経験値とユーザーレベルの表示を行うクラス
/// </summary>
public class UserLevelFrame : FrameBase
{
	/// <summary>
	/// StepOne adds one to the enum value, so the declaration order here is the run order.
	/// </summary>
	private enum Step {
		Begin,
		WaitForProgressBarAnimationEnd,
		Finalize,
		End,
	}

    #region Properties
    public string UserName
    {
        get { return Info.Name; }
        set { Info.Name = value; }
    }

    public int ExpGain
    {
        get { return ExpGainUI.Value; }
        set { ExpGainUI.Value = value; }
    }

    public int ExpBonus
    {
        get { return ExpBonusUI.Value; }
        set { ExpBonusUI.Value = value; }
    }

    #endregion

    #region Properties For Implements

    private bool CanSkip { get; set; }
    /// <summary>
    /// The before-values live in the UserInfo itself, so they are whatever it currently displays.
    /// </summary>
    private int BeforeLevel
    {
        get { return Info.Level; }
        set { Info.Level = value; }
    }

    private float BeforeExp
    {
        get { return Info.Exp; }
        set { Info.Exp = value; }
    }

    private int AfterLevel { get; set; }
    private float AfterExp { get; set; }


    private Step CurrentStep { get; set; }
    #endregion

    #region Flyweights

    [SerializeField]
    private UserInfo m_UserInfo;
    [SerializeField]
    private CountUpValue m_ExpGain;
    [SerializeField]
    private CountUpValue m_ExpBonus;

    /// <summary>ユーザー情報</summary>
    private UserInfo Info
    {
        get { return m_UserInfo; }
    }
    #endregion

    #region Methods

    public void SetBefore(int userLevel, float expProgress)
    {
        BeforeLevel = userLevel;
        BeforeExp = expProgress;
    }

    public void SetAfter(int userLevel, float expProgress)
    {
        AfterLevel = userLevel;
        AfterExp = expProgress;
    }

    /// <summary>チートアイテム作成画面表示のフラグをセットする。trueでチート作成可能</summary>
    /// <param name="flg">True=チート作成可能表示</param>
    public void SetCheatItem( bool flg ) {
		// Expects a child named CheatItem under this frame.
		transform.FindChild("CheatItem").gameObject.SetActive(flg);
	}

    /// <summary>
    /// Each line assigns the UserInfo's own value back to it, which refreshes its UI through the
    /// property setters.
    /// </summary>
    public override void Setup()
    {
        IsSetupEnd = true;
        Info.Name = UserName;
        Info.Level = BeforeLevel;
        Info.Exp = BeforeExp;
    }
    #endregion

    #region Implements

    protected override void ShowContentImpl(bool skip)
    {
        base.ShowContentImpl(skip);

        this.CanSkip = skip;

        switch (CurrentStep)
        {
            case Step.Begin:
                UpdateBegin();
                break;
            case Step.WaitForProgressBarAnimationEnd:
                UpdateWaitForProgressBarAnimationEnd();
                break;
            case Step.Finalize:
                UpdateFinalize();
                break;
            case Step.End:
                //何もしない
                break;
            default:
                throw new NotImplementedException();
        }
    }

    #region Step Implements

    void UpdateBegin()
    {
        // Cleared at the start, so the frame reads as not done until Finalize.
        isShowContentEnd = false;

        // A skip passes duration 0. UserInfo then removes its delays, makes the bar jump, and
        // skips waiting for the level-up display.
        var duration = 1.0f; 
        if (CanSkip) { duration = 0f; }
        Info.StartAnimation(AfterLevel, AfterExp, duration);

        StepOne();
    }

    void UpdateWaitForProgressBarAnimationEnd()
    {
        if (Info.IsAnimationEnd == false) { return; }

        StepOne();
    }

    void UpdateFinalize()
    {
        isShowContentEnd = true;

        StepOne();
    }

    void SkipAnimation()
    {
    }
    #endregion

    #region UI Setter
    CountUpValue ExpGainUI
    {
        get
        {
            // The formatter is set on first access, so a value of 120 shows as +120.
            if (m_ExpGain.Formatter == null)
            {
                m_ExpGain.Formatter = (value) => { return "+" + value.ToString(); };
            }

            return m_ExpGain;
        }
    }

    CountUpValue ExpBonusUI
    {
        get
        {
            // Likewise, a bonus of 20 shows as +20%.
            if (m_ExpBonus.Formatter == null)
            {
                m_ExpBonus.Formatter = (value) => { return "+" + value.ToString() + "%"; };
            }

            return m_ExpBonus;
        }
    }
    #endregion
    #endregion

    #region Steps
    private void StepOne()
    {
        int nextStepValue = (int)CurrentStep;
        nextStepValue++;
        CurrentStep = (Step)nextStepValue;
    }
    #endregion

    
}
