/*
 * Runs a boss-road phase as a per-frame state machine: SetStart shows the object and records a
 * target map id, AppearBoss waits until runGame reaches it and fires OnEnterBossRoad, and Update
 * watches the meter. SetEnd switches to WaitEnd, which brings the meter back in, fires
 * OnExitBossRoad and hides the object.
 */
using UnityEngine;

public class BossRoad : SPEffectBase
{
    enum State
    {
        None,
        AppearBoss,
        Update,
        WaitEnd,
        Num,
    }

    State procState;
    int startPos;
    public System.Action OnEnterBossRoad = () => { };
    public System.Action OnExitBossRoad = () => { };
    public bool IsBossRoad { get { return procState != State.None && procState != State.WaitEnd; } }
    /// <summary>
    /// False only while the object is active and in Update, so in WaitEnd it reads true on the next
    /// frame.
    /// </summary>
    public bool IsAddMeter { get { return !(gameObject.activeSelf == true && procState == State.Update); } }

    /// <summary>
    /// Last frame's IsAddMeter, so SetMoveOutMeter runs once on the true-to-false edge rather than
    /// every frame.
    /// </summary>
    bool prevIsAddMeter = false;

    protected override void Awake()
    {
        base.Awake();

        procState = State.None;
        // Hidden until SetStart, so Unity calls no Update before then.
        SetActive(false);
    }
    protected override void Start()
    {
        base.Start();
    }

    protected override void Update()
    {
        base.Update();

        procBossRoad();
    }

    public void SetStart()
    {
        SetActive(true);
        procState = State.AppearBoss;
        // Example: with Road.NextId at 5, the boss road begins once CurrentMapID reaches 6.
        startPos = Road.NextId + 1;
    }

    public void SetEnd()
    {
        procState = State.WaitEnd;
    }

    public void SetActive(bool active)
    {
        gameObject.SetActive(active);
    }

    void procBossRoad()
    {
        switch (procState)
        {
            case State.AppearBoss:
                if (prevIsAddMeter == true && IsAddMeter == false)
                {
                    runGame.SetMoveOutMeter();
                }
                prevIsAddMeter = IsAddMeter;

                if (startPos == runGame.CurrentMapID)
                {
                    procState = State.Update;

                    OnEnterBossRoad();
                }
                break;

            case State.Update:
                if (prevIsAddMeter == true && IsAddMeter == false)
                {
                    runGame.SetMoveOutMeter();
                }
                prevIsAddMeter = IsAddMeter;
                break;

            case State.WaitEnd:
                if (IsAddMeter == true)
                {
                    procState = State.None;
                    runGame.SetMoveInMeter();

                    Debug.Log("BossRoad End");
                    OnExitBossRoad();
                    SetActive(false);
                }
                break;
        }
    }

}
