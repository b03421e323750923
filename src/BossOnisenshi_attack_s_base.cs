/*
 * Small shot that climbs at a 45 degree pitch along its given yaw. At sAttackStopPositonY its
 * height is pinned and DelayTime is set. Once DelayTime runs out, it heads for a target 16 units
 * out along that yaw and 1 unit lower. Initialize must be called after spawning to set the target
 * and the launch direction.
 */
using UnityEngine;

public class BossOnisenshi_attack_s_base : BossOnisenshi_attack_base
{
    private BossOnisenshi_attack_s_base.Step step;

    private Vector3 targetPosition = Vector3.zero;

    protected override void init()
    {
        base.init();
        base.transform.FindChild("trail").gameObject.SetActive(true);
    }

    public void Initialize(float yaw)
    {
        // Yaw 0 gives (0, 0, -1); with a distance of 16, the target is 16 back from and 1 lower
        // than the current local position.
        Vector3 b = Quaternion.Euler(0f, yaw, 0f) * Vector3.back;
        this.targetPosition = base.transform.localPosition + b * this.Adjust.sAttackTargetDistance;
        this.targetPosition.y = this.targetPosition.y + this.Adjust.sAttackTragetOffsetPositionY;
        // A pitch of 45 turns (0, 0, -1) into about (0, 0.71, -0.71), an upward climb.
        b = Quaternion.Euler(this.Adjust.sAttackPitchAngle, 0f, 0f) * b;
        this.initVelocity(b);
    }

    protected override void normalProc()
    {
        base.normalProc();
        // AfterStop has no case, so from then on the shot keeps the base class's straight
        // movement.
        switch (step)
        {
            case Step.BeforeStop:
                if (this.effectTrans.localPosition.y >= this.Adjust.sAttackStopPositonY)
                {
                    Vector3 localPosition = this.effectTrans.localPosition;
                    localPosition.y = this.Adjust.sAttackStopPositonY;
                    this.effectTrans.localPosition = localPosition;
                    this.DelayTime = this.Adjust.sAttackStopTime;
                    this.step += 1;
                }
                break;
            case Step.StopWait:
                if (this.DelayTime <= 0f)
                {
                    Vector3 v = this.targetPosition - this.effectTrans.localPosition;
                    // The one-argument initVelocity resets speed to commonAttackSpeedInit, so the
                    // shot accelerates again from 5 toward the limit.
                    this.initVelocity(v.normalized);
                    this.step += 1;
                }
                break;
        }
    }

    private enum Step
    {
        BeforeStop,
        StopWait,
        AfterStop
    }
}
