/*
 * Result-screen frame that counts the score up, then shows the star particles and a
 * squash-and-bounce on the score label, and finally marks its content as shown. Each
 * ShowContentImpl call runs the handler for the current Step. A handler either returns while it
 * waits or advances one step, so progress needs repeated calls. SetScore should come first, since
 * Begin animates toward CurrentScore.
 */
using System;
using UnityEngine;

public class ScoreFrame : FrameBase
{
	/// <summary>
	/// StepOne advances by adding one to the enum value, so the declaration order here is the run
	/// order.
	/// </summary>
	private enum Step {
		Begin,
		WaitForCountUpEnd,
		ScaleUp,
		NotifyEnd,
		End,
	}
	
	
	#region Members
    [SerializeField]
	private ScoreValue m_CurrentScore;
    [SerializeField]
    private CountUpValue m_BonusValue;
    [SerializeField]
	private ParticleSystem m_Stars;
    private Step m_Step;

	
	#endregion
	
	#region Properties
	
    protected bool CanSkip { get; set; }
	protected int CurrentScore { get; set; }
    private ScaleUpdater Scaler { get; set; }
    private Step CurStep
    {
        get { return m_Step; }
        set { m_Step = value; }
    }
	
	#endregion
	
	
	#region Flyweights
	
    /// <summary>現在のスコアを表示するオブジェクト</summary>
    protected ScoreValue CurrentScoreUI
    {
        get { return m_CurrentScore; }
    }
    /// <summary>ボーナスの加算割合を表示するオブジェクト</summary>
    protected CountUpValue BonusValueUI
    {
        get 
        {
            if (m_BonusValue.Formatter == null)
            {
                // The formatter is set on first access, so a value of 15 shows as +15%.
                m_BonusValue.Formatter = (value) => { return "+" + value.ToString() + "%"; };
            }
            return m_BonusValue;
        }
    }
	protected ParticleSystem Stars
	{
		get { return m_Stars; }
	}

	#endregion

	#region Abstracts

	#endregion

	#region Implements

	protected override void OnAwake ()
	{
		CurrentScore = 0;
		
	}

	#endregion


    #region Methods

    

    #endregion

    public void SetScore(int currentScore, int bonusPercent)
    {
        SetBonus(bonusPercent);
        this.CurrentScore = currentScore;
        this.CurrentScoreUI.Value = 0;
        Kayac.Lobi.SDK.LobiRankingAPIBridge.SendRanking(name, "SendRankingCallback", "score_01", currentScore);
    }

    /// <summary>
    /// Lobiに送信したスコアのコールバック
    /// messageというstringが引数で飛んでくる
    /// </summary>
    /// <param name="message"></param>
    void SendRankingCallback(string message)
    {
    }

    private void SetBonus(int bonusValue)
    {
        BonusValueUI.Value = bonusValue;
    }

	protected override void ShowContentImpl (bool skip)
	{
		base.ShowContentImpl (skip);
		
        CanSkip = skip;

		switch (CurStep)
		{
			case Step.Begin:
                UpdateBegin();
                break;
            case Step.WaitForCountUpEnd:
                UpdateWaitForCountUpEnd();
                break;
            case Step.ScaleUp:
                UpdateScaleUp();
                break;
            case Step.NotifyEnd:
                UpdateNotifyEnd();
                break;
            case Step.End:
                // 何もしない
                break;
            default:
                throw new NotImplementedException();
		}
		
	}

    /// <summary>
    /// Starts at 0, so the first CountupSEPlayer call plays sound 208 at once and resets the
    /// countdown to CountupSETimeMax.
    /// </summary>
    float CountupSETime=0.0f;
	float CountupSETimeMax = 0.13f;

	void UpdateBegin()
	{
        float duration = 0.5f;
        if (CanSkip)
        {
            duration = 0.1f;
        }
        CurrentScoreUI.StartAnimation(CurrentScore, duration, 0f);
		CountupSEPlayer ();
        StepOne();
    }
	
	void CountupSEPlayer()
	{
		// The count-up sound plays only for a run that is not skipped and has a positive score.
		if( CanSkip ==false && CurrentScore > 0 )
		{
			CountupSETime -= Time.deltaTime;
			if (CountupSETime <= 0)
			{
				CountupSETime = CountupSETimeMax;
				SingletonMonoBehaviour<SoundManager>.Instance.PlayLoop( 208, SoundManager.Port.Effect, 0, 100 );
			}
		}
	}
	
	void UpdateWaitForCountUpEnd()
	{
		// Stays in this step until the score count-up finishes, then stops the looping sound 208,
		// moves the frame to the effect sorting layer and shows the stars.
		if (!CurrentScoreUI.IsAnimationEnd) { return; }
		
		SingletonMonoBehaviour<SoundManager>.Instance.Stop( 208 );
		LayerModifier.Modify(this, NKBDefine.SortingLayer.Effect);

		Stars.gameObject.SetActive(true);
		SingletonMonoBehaviour<SoundManager>.Instance.Play(216, SoundManager.Port.Effect, 0, 100);	// 216 : SO_CMN_257 = 流れ星 
		
        Scaler = new ScaleUpdater(this);
        float sec = 0.25f;
        if (CanSkip)
        {
            sec = 0.1f;
        }
        // With sec 0.25 the label scales to 0.9 over 0.125 s, to 1.2 over 0.125 s, then back to
        // 1.0 over 0.25 s. A skip uses 0.05, 0.05 and 0.1 s.
        Scaler.AddTween(0.9f, 0.9f, sec * 0.5f).AddTween(1.2f, 1.2f, sec * 0.5f).AddTween(1.0f, 1.0f, sec * 1.0f).Play(CurrentScoreUI.gameObject);
		
		StepOne();
	}

    void UpdateScaleUp()
    {
        // Scaler is created in UpdateWaitForCountUpEnd, the step just before this one.
        if (!Scaler.IsPlayEnd) { return; }

        StepOne();
    }
    

	void UpdateNotifyEnd()
	{
		// Raises the base frame's isShowContentEnd flag, then moves to End, where further calls do
		// nothing.
		isShowContentEnd = true;
		StepOne();
	}

	#region Steps

	
	/// <summary>
	/// 次のステップへ
	/// </summary>
	private void StepOne()
	{
		// End is the last Step, so there is nothing to advance to.
		if (CurStep == Step.End) { throw new Exception("このインスタンスは終了状態に到達しています"); }
		
		int nextStepValue = (int)CurStep;
		nextStepValue++;
		CurStep = (Step)nextStepValue;
	}
    
    private void StepTo(Step to)
    {
        CurStep = to;
    }

	#endregion
}
