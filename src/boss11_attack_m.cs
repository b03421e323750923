using UnityEngine;

/// <summary>
/// Thunder strike state machine. After its delay it asks Boss11 to play the thunder sound and waits
/// seTime, then enables the BoxCollider for mAttackHitDisableTime seconds. Finally it disables the
/// collider and detaches from its parent.
/// </summary>
public class boss11_attack_m : BossTigerAttackBase
{
  
    private enum State
    {
        PlaySe,     // SE
        ActiveWait, // 有効に
        DisableWait, // 無効に
        End
    }
    private const float seTime = 0.4f; //効果音時間
  
    private float waitTime;
    private State state;


    protected override void Awake()
    {
        base.Awake();
        state = State.PlaySe;
        // seTime is subtracted so that delayTime plus the sound wait adds up to
        // mAttackLaunchAfterWaitTime; for example, 1.0 gives 0.6 plus 0.4.
        delayTime = Adjust.mAttackLaunchAfterWaitTime - seTime;
    }

    protected override void normalProc()
    {
        // waitTime starts at zero, so the first frame that reaches this method plays the sound at
        // once.
        if (waitTime > 0f) {
            waitTime -= Time.deltaTime;
            return;
        }

        switch (state) {
            case State.PlaySe:
                ((Boss11)parentBoss).PlayThunderSe();
                waitTime = seTime;
                state = State.ActiveWait;
                break;
            case State.ActiveWait:
                GetComponent<BoxCollider>().enabled = true;
                waitTime = Adjust.mAttackHitDisableTime;
                state = State.DisableWait;
                break;
            case State.DisableWait:
                // End has no case, so once the collider is off every later frame does nothing.
                GetComponent<BoxCollider>().enabled = false;
                state = State.End;
                // 親解除
                effectTrans.parent = null;
                break;
        }
    }
}
