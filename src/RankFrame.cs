/*
 * Shows a rank and a score still needed for a territory as a result-screen frame. ShowContentImpl
 * advances a small state machine. status moves from Rank to Score to End, and animationStep counts
 * steps within each status; nextAnimationStep moves on to the next status once the step reaches 2.
 * The rank label fades and shrinks into place, Score passes straight through, and End marks the
 * content finished.
 */
using System;
using UnityEngine;

public class RankFrame : FrameBase
{
  public ScoreValue ScoreUI;
  private UISprite castleName;
  private UILabel rankLabel;
  private UILabel scoreLabel;
  private int m_TerritoryId = 11;
  private int m_ScoreToConqer = -1;
  private int status;
  private int animationStep;

  public int TerritoryId
  {
    get
    {
      return this.m_TerritoryId;
    }
    set
    {
      this.m_TerritoryId = value;
      // Before OnAwake the sprite reference is still null, so an early assignment only stores the
      // id.
      if (!((UnityEngine.Object) this.castleName != (UnityEngine.Object) null))
        return;
      this.castleName.spriteName = UIDef.GetCastleSpriteName(this.m_TerritoryId);
    }
  }

  private int CurrentRank { get; set; }

  private int ScoreToConqer
  {
    get
    {
      return this.m_ScoreToConqer;
    }
    set
    {
      this.m_ScoreToConqer = value;
      this.SetScoreLabel(value);
    }
  }

  private void SetScoreLabel(int value)
  {
    this.scoreLabel.text = this.Format(value);
    this.ScoreUI.Value = value;
  }

  private string Format(int value)
  {
    // Zero and negative values, including the initial -1, are shown as a dash.
    if (value <= 0)
      return "-";
    return value.ToString();
  }

  public void SetParameter(int rank, int scoreToConqer)
  {
    this.CurrentRank = rank;
    this.ScoreToConqer = scoreToConqer;
  }

  protected override void OnAwake()
  {
    this.castleName = this.transform.FindChild("CurrentRecord/Icon/RecordTitle").GetComponent<UISprite>();
    this.rankLabel = this.transform.FindChild("CurrentRecord/Label").GetComponent<UILabel>();
    // The rank label starts invisible so that rankUpdate can fade it in.
    this.rankLabel.alpha = 0.0f;
    this.rankLabel.text = "-1";
    this.scoreLabel = this.transform.FindChild("Shihaimade/Ato/Score/Label").GetComponent<UILabel>();
    this.scoreLabel.text = "-1";
  }

  protected override void OnStart()
  {
    this.castleName.spriteName = UIUtil.GetCastleSpriteName(this.TerritoryId, UIDef.CastleNameType.Small);
    this.castleName.MakePixelPerfect();
  }

  private bool CanSkip { get; set; }

  protected override void ShowContentImpl(bool skip)
  {
    base.ShowContentImpl(skip);
    switch ((RankFrame.Status) this.status)
    {
      case RankFrame.Status.Rank:
        this.rankUpdate();
        break;
      case RankFrame.Status.Score:
        this.scoreUpdate();
        break;
      case RankFrame.Status.End:
        this.isShowContentEnd = true;
        break;
    }
  }

  private void rankUpdate()
  {
    switch ((RankFrame.AnimationStep) this.animationStep)
    {
      case RankFrame.AnimationStep.Begin:
        // The tween lasts 0.2 seconds, or 0.1 when CanSkip is set. During it the label scales from
        // three times its size to normal while alpha goes from 0 to 1.
        float target = 0.2f;
        if (this.CanSkip)
          target = 0.1f;
        this.rankLabel.text = this.CurrentRank.ToString();
        TweenScale component1 = TweenScale.Begin(this.rankLabel.gameObject, target, Vector3.one);
        component1.from = Vector3.one * 3f;
        TweenAlpha component2 = TweenAlpha.Begin(this.rankLabel.gameObject, target, 1f);
        component2.from = 0.0f;
        // The step moves to Play at once, and the alpha tween's finish moves it to 2, which hands
        // over to Score. Play has no case, so calls made in between do nothing.
        EventDelegate.Set(component2.onFinished, new EventDelegate.Callback(this.nextAnimationStep));
        this.nextAnimationStep();
        break;
    }
  }

  private void scoreUpdate()
  {
    switch ((RankFrame.AnimationStep) this.animationStep)
    {
      case RankFrame.AnimationStep.Begin:
        // Together these move straight to End: the step becomes 1, then nextStatus advances the
        // status and resets the step.
        this.nextAnimationStep();
        this.nextStatus();
        break;
    }
  }

  private void setScore(float value)
  {
    this.scoreLabel.text = ((int) value).ToString();
    this.ScoreUI.Value = (int) value;
  }

  private void nextStatus()
  {
    ++this.status;
    this.animationStep = 0;
  }

  private void nextAnimationStep()
  {
    ++this.animationStep;
    if (this.animationStep < 2)
      return;
    this.nextStatus();
  }

  private enum Status
  {
    Rank,
    Score,
    End,
  }

  private enum AnimationStep
  {
    Begin,
    Play,
    End,
  }
}
