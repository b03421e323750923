/*
 * Middle shot that starts at speed 10 along a random yaw within ±50 degrees. In Lerp state it
 * steers over 4 to 6 seconds toward a point offset from its start by x within ±6, y -1 and z -16.
 * Its accel comes from mAttackAccel instead of the shared value.
 */
using UnityEngine;

public class BossOnisenshi_attack_m_base : BossOnisenshi_attack_base
{
    protected override void init()
    {
        base.init();
        float num = this.Adjust.mAttackAngleRange.GetRandomValue();
        Vector3 direction = Quaternion.Euler(0f, num, 0f) * Vector3.back;
        this.initVelocity(direction, this.Adjust.mAttackSpeedInit);
        base.CurrentMoveState = BossOnisenshi_attack_base.MoveState.Lerp;
        float randomValue = this.Adjust.mAttackLerpTimeRange.GetRandomValue();
        Vector3 vector = new Vector3(this.Adjust.mAttackTargetOffsetPositionX.GetRandomValue(), this.Adjust.mAttackTargetOffsetPositionY, this.Adjust.mAttackTargetOffsetPositionZ);
        this.initLerpParameter(base.transform.localPosition + vector, randomValue);
    }

    protected override float getAccel()
    {
        return this.Adjust.mAttackAccel;
    }
}
