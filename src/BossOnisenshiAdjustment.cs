/*
 * Tuning values for this boss's shots. They cover the shared speed and accel; the small shots' yaw
 * ranges, climb, stop and target; the middle shots' spread and steering; and the large shots'
 * speeds and roll.
 */
using UnityEngine;

public class BossOnisenshiAdjustment : BossAdjustmentBase
{
    /// <summary>
    /// Accel for middle shots. At 0 they keep their starting speed of 10, because the speed never
    /// grows toward the limit of 25.
    /// </summary>
    public float mAttackAccel;

    /// <summary>
    /// Shared start speed, limit and accel: starting at 5 and gaining 60 per second, a shot reaches
    /// 25 after about 0.33 s.
    /// </summary>
    public float commonAttackSpeedInit = 5f;

    public float commonAttackSpeedLimit = 25f;

    public float commonAttackAccel = 60f;

    public Vector3 sAttackOffsetPosition = new Vector3(0.6f, 0.6f, -3.5f);

    public BossAdjustmentBase.RangeValue sAttackYawAngleRange = new BossAdjustmentBase.RangeValue(-20f, 20f);

    /// <summary>
    /// Each entry adds one more small shot during an anger attack.
    /// </summary>
    public BossAdjustmentBase.RangeValue[] sAttackAngerYawAngleRanges = new BossAdjustmentBase.RangeValue[]
    {
        new BossAdjustmentBase.RangeValue(10f, 40f),
        new BossAdjustmentBase.RangeValue(-40f, -10f)
    };

    public float sAttackPitchAngle = 45f;

    public float sAttackStopPositonY = 1.5f;

    /// <summary>
    /// Seconds written to DelayTime when a small shot reaches sAttackStopPositonY.
    /// </summary>
    public float sAttackStopTime = 1f;

    public float sAttackTargetDistance = 16f;

    public float sAttackTragetOffsetPositionY = -1f;

    public Vector3 mAttackOffsetPosition = new Vector3(0f, 2f, 0f);

    public float mAttackSpeedInit = 10f;

    public BossAdjustmentBase.RangeValue mAttackAngleRange = new BossAdjustmentBase.RangeValue(-50f, 50f);

    public BossAdjustmentBase.RangeValue mAttackLerpTimeRange = new BossAdjustmentBase.RangeValue(4f, 6f);

    public BossAdjustmentBase.RangeValue mAttackTargetOffsetPositionX = new BossAdjustmentBase.RangeValue(-6f, 6f);

    public float mAttackTargetOffsetPositionY = -1f;

    public float mAttackTargetOffsetPositionZ = -16f;

    public Vector3 lAttackOffsetPosition = new Vector3(0f, 1.5f, 0f);

    public float lAttackInitSpeedNormal = 3.5f;

    public float lAttackInitSpeedAnger = 7f;

    public float lAttackSpeedLimit = 35f;

    /// <summary>
    /// Roll in degrees given to a large shot's parent, with a random sign.
    /// </summary>
    public float lAttackEffectRoll = 20f;
}
