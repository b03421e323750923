/*
 * Shows the remaining distance to a goal as a gauge, a cat icon bar and a meter counter, then
 * announces arrival if the goal was reached. Setup loads the cat icon in a coroutine and gives up
 * after about three seconds. SetGauge must be called before showing so that the previous, current
 * and maximum distances are seeded. Each ShowContentImpl call advances at most one step, so it
 * must be called repeatedly: it animates, waits for the gauge and counter, and only on arrival
 * waits PopupWaitSec and shows the popup for GoalTerritoryId before marking the content as ended.
 */
using UnityEngine;
using System;
using System.Collections;


public class GoalFrame : FrameBase
{
    public int NyankoSeriesId { get; set; }
    public int GoalTerritoryId
    {
        get { return m_GoalTerritoryId; }
        set { m_GoalTerritoryId = value; }
    }

    [SerializeField]
    UIProgressBar m_NyankoBar = null;

    [SerializeField]
    UISprite m_NyankoIcon = null;

    [SerializeField]
    LabelCounter m_MeterLabel = null;


    [SerializeField]
    ResultGauge m_ResultGauge = null;

    /// <summary>
    /// ゴールする島のID
    /// ゲージが0まで行った場合、この島へを警告するポップアップを表示。
    /// </summary>
    int m_GoalTerritoryId = 11;


    /// <summary>
    /// This is the delay between the end of the gauge animation and the arrival popup; it is read
    /// through PopupWaitSec when the WaitTimer starts.
    /// </summary>
    [SerializeField]
    float m_PopupWaitSec = 0.5f;


    /// <summary>
    /// ラップ前走行距離
    /// </summary>
    private float PrevDistance { get; set; }

    /// <summary>
    /// 今回の走行距離
    /// </summary>
    private float CurrentDistance { get; set; }

    /// <summary>
    /// 最大値
    /// </summary>
    private float MaxDistance { get; set; }


    /// <summary>
    /// 猫アイコン用アイコンローダ
    /// </summary>
    Icon.Icon IconLoader { get; set; }


    /// <summary>
    /// ゲージ
    /// </summary>
    UIProgressBar NyankoBar { get { return m_NyankoBar; } }

    /// <summary>
    /// 猫アイコン
    /// </summary>
    UISprite NyankoIcon { get { return m_NyankoIcon; } }

    /// <summary>
    /// 残りメーター
    /// </summary>
    LabelCounter MeterLabel { get { return m_MeterLabel; } }

    /// <summary>
    /// ゲージ持つ君
    /// </summary>
    ResultGauge Gauge { get { return m_ResultGauge; } }

    /// <summary>
    /// 現在のステップ
    /// </summary>
    Step CurStep { get; set; }

    /// <summary>
    /// ステップを進める
    /// </summary>
    void StepOne()
    {
        // Step is incremented through its int value, so the enum order Begin, WaitAnimationEnd,
        // WaitPopupBegin, ShowArrivalPopup, Final, End is the sequence.
        int tmpStep = (int)CurStep;
        ++tmpStep;
        CurStep = (Step)tmpStep;
    }

    /// <summary>
    /// 指定のステップへ進める
    /// </summary>
    void StepTo(Step to)
    {
        CurStep = to;
    }

    enum Step
    {
        Begin,                  //開始

        WaitAnimationEnd,       //アニメーション終了待ち

        WaitPopupBegin,         //ポップアップ表示の前のインターバル

        ShowArrivalPopup,       //到着ポップアップ表示

        Final,                  //終了した

        End,
    }

    private float AnimationSec { get; set; }

    private bool CanSkip { get; set; }

    /// <summary>
    /// ゲージの初期値を設定する
    /// </summary>
    public void SetGauge(float prevDistance, float curDistance, float maxDistance)
    {
        // Current distance is capped at the raw maximum, and the stored maximum is floored at 1 so
        // divisions never hit zero. Example: prev 30, cur 120, max 100 gives CurrentDistance 100,
        // a gauge of 0.3 and a meter of 70, and counts as arrived. With max 0, current becomes 0
        // against a maximum of 1, so the frame is not arrived.
        PrevDistance = Mathf.Max(prevDistance, 0.0f);
        CurrentDistance = Mathf.Clamp(curDistance, 0.0f, maxDistance);
        MaxDistance = Mathf.Max(maxDistance, 1.0f);

        Gauge.Value = PrevDistance / MaxDistance;
        NyankoBar.value = Gauge.Value;
        // The meter shows whole meters left, rounded down; for example, 100 - 30.6 shows 69.
        MeterLabel.Value = Mathf.FloorToInt(MaxDistance - PrevDistance);
    }

    public override void Setup()
    {
        IsSetupEnd = false;

        StartCoroutine(SetupRoutine());
    }

    /// <summary>
    /// 到着したかどうか
    /// </summary>
    bool IsArrived { get { return CurrentDistance >= MaxDistance; } }

    private IEnumerator SetupRoutine()
    {
        //アイコンロード
        IconLoader = gameObject.AddComponent<Icon.Icon>();
        // The component is initialized one frame after it is added.
        yield return null;
        IconLoader.Initialize(Icon.Category.Character, NyankoSeriesId, Icon.Size.S);
        // If loading takes longer than about three seconds, setup is still reported as finished
        // and the icon sprite is left unchanged.
        float timer = 3.0f;
        while( IconLoader.Loading )
        {
            timer -= Time.deltaTime;
            if( timer < 0.0f )
            {
                IsSetupEnd = true;
                yield break;
            }
            yield return null;
        }
        NyankoIcon.atlas = IconLoader.IconSprite.atlas;
        NyankoIcon.spriteName = IconLoader.IconSprite.spriteName;

        IsSetupEnd = true;
    }

    protected override void ShowContentImpl(bool skip)
    {
        base.ShowContentImpl(skip);
        CanSkip = skip;
        switch (CurStep)
        {
        //----------------------------------------------------
        case Step.Begin:
            UpdateBegin();
        break;

        //----------------------------------------------------
        case Step.WaitAnimationEnd:
            UpdateWaitAnimationEnd();
        break;

        //----------------------------------------------------
        case Step.WaitPopupBegin:
            UpdateWaitPopupBegin();
        break;

        //----------------------------------------------------
        case Step.ShowArrivalPopup:
            UpdateShowArrivalPopup();
        break;

        //----------------------------------------------------
        case Step.Final:
            // Final marks the content ended and moves to End, where further calls do nothing.
            isShowContentEnd = true;
            StepOne();//Endへ
        break;


        //----------------------------------------------------
        case Step.End:
        break;
        }
    }

    void UpdateBegin()
    {
        AnimationSec = 0.5f;
        // Skipping shortens all three animations from 0.5 to 0.1 seconds.
        if (CanSkip) { AnimationSec = 0.1f; }

        float gauge = CurrentDistance / MaxDistance;
        Gauge.StartAnimation(gauge, AnimationSec);
        MeterLabel.StartAnimation(Mathf.FloorToInt(MaxDistance - CurrentDistance), AnimationSec );

        // iTween animates the bar from its current value and calls UpdateHandler and
        // CompleteHandler on this game object by name, so renaming those methods silently stops
        // the bar updates and the arrival sound.
        Hashtable hash = iTween.Hash("from", NyankoBar.value
                                    , "to", gauge
                                    , "time", AnimationSec
                                    , "onupdate", "UpdateHandler"
                                    , "oncomplete", "CompleteHandler");

        iTween.ValueTo(this.gameObject, hash);

        StepOne();
    }

    void UpdateWaitAnimationEnd()
    {
        // Only the gauge and counter are awaited here; the iTween bar animation is not checked.
        if( !Gauge.isAnimationEnd ) return;
        if( !MeterLabel.IsAnimationEnd ) return;
        
        // When not arrived, no popup is shown and the frame ends straight away.
        if( !IsArrived )
        {
            StepTo(Step.Final);
            return;
        }

        WaitTimer = new WaitTimer(this);
        WaitTimer.Wait(PopupWaitSec);

        StepOne();
    }

    private WaitTimer WaitTimer { get; set; }

    private float PopupWaitSec { get { return m_PopupWaitSec; } }

    void UpdateWaitPopupBegin()
    {
        if( !WaitTimer.IsWaitEnd ) return;

        // The flag is cleared before the popup opens; its OK callback sets it again and hides the
        // popup, which releases UpdateShowArrivalPopup.
        IsArrivalPopEnd = false;
        System.Action callBack = ()=>
        {
            IsArrivalPopEnd = true;
            PopupManager.Instance.Hide();
        };

        ShowArrivalPopup(this.GoalTerritoryId, callBack);

        StepOne();
    }

    void UpdateShowArrivalPopup()
    {
        if (!IsArrivalPopEnd) return;

        StepOne();
    }

    /// <summary>
    /// 到着ポップアップが終わったかどうか
    /// </summary>
    private bool IsArrivalPopEnd { get; set; }

    void UpdateHandler(float value)
    {
        NyankoBar.value = value;
    }

    void CompleteHandler()
    {
        // The arrival sound plays only when the current distance reached the maximum.
        if (IsArrived)
        {
            SoundManager.Instance.Play(111, SoundManager.Port.Boss);
        }
    }

    static void ShowArrivalPopup( int territoryId, System.Action func )
    {
        ArriveCastlePopupParam param = PopupManager.Instance.GetParam<ArriveCastlePopupParam>();
        param.MakeParam(territoryId);
        param.CallbackOKButton = func;

        PopupManager.Instance.Show<ArriveCastlePopup>(param, true);
    }
}
