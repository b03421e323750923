/*
 * Tuning values read through BossTigerAttackBase.Adjust, grouped by small, middle and large
 * attacks. Each group has separate normal and anger values for timings, counts and speeds. Large
 * attacks also have a third set with an AngerAttack suffix. Each RangeValue is built from a
 * minimum and a maximum.
 */
using UnityEngine;

public class BossTigerAdjustment : BossAdjustmentBase
{
    public Vector3 sAttackRightOffsetPosition = new Vector3(3f, 0f, 0f);

    public float sAttackSpeed = 28f;

    public float sAttackSmoothTimeMin = 0.9f;

    public float sAttackSmoothTimeMax = 1.3f;

    /// <summary>
    /// The appear delays are equal at 0.2 in both sets, while the move wait drops from 0.4 to 0.2
    /// in the anger set.
    /// </summary>
    public float sAttackAppearDelayTimeNormal = 0.2f;

    public float sAttackAppearDelayTimeAnger = 0.2f;

    public float sAttackMoveWaitTimeNormal = 0.4f;

    public float sAttackMoveWaitTimeAnger = 0.2f;

    /// <summary>
    /// Shots per small attack: 2 in the normal set and 3 in the anger set.
    /// </summary>
    public int sAttackLaunchNumNormal = 2;

    public int sAttackLaunchNumAnger = 3;

    public BossAdjustmentBase.RangeValue mAttackPositionXRange = new BossAdjustmentBase.RangeValue(-3.5f, 3.5f);

    public float mAttackLaunchDelayTime = 0.6f;

    public float mAttackLaunchAfterWaitTime = 1f;

    public float mAttackHitDisableTime = 0.2f;

    public int mAttackLaunchNumNormal = 1;

    /// <summary>
    /// Shots per middle attack: 1 in the normal set and 2 in the anger set.
    /// </summary>
    public int mAttackLaunchNumAnger = 2;

    public BossAdjustmentBase.RangeValue lAttackOffsetPositionX = new BossAdjustmentBase.RangeValue(-3.5f, 3.5f);

    public float lAttackOffsetPositionZ = -2f;

    public float lAttackAddVelocityDelayTime = 0.1f;

    public BossAdjustmentBase.RangeValue lAttackSpeedXRangeNormal = new BossAdjustmentBase.RangeValue(0f, 4f);

    public float lAttackSpeedZNormal = 30f;

    public float lAttackMoveWaitTimeNormal = 0.5f;

    public BossAdjustmentBase.RangeValue lAttackAddSpeedXRangeNormal = new BossAdjustmentBase.RangeValue(-8f, 8f);

    /// <summary>
    /// The anger set widens the base x speed range from 0 to 4 up to 0 to 6, and the added x range
    /// from ±8 to ±16.
    /// </summary>
    public BossAdjustmentBase.RangeValue lAttackSpeedXRangeAnger = new BossAdjustmentBase.RangeValue(0f, 6f);

    public float lAttackSpeedZAnger = 30f;

    public float lAttackMoveWaitTimeAnger = 0.3f;

    public BossAdjustmentBase.RangeValue lAttackAddSpeedXRangeAnger = new BossAdjustmentBase.RangeValue(-16f, 16f);

    /// <summary>
    /// The anger-attack set uses a 0 to 0 base x speed range and raises z speed from 30 to 35.
    /// </summary>
    public BossAdjustmentBase.RangeValue lAttackSpeedXRangeAngerAttack = new BossAdjustmentBase.RangeValue(0f, 0f);

    public float lAttackSpeedZAngerAttack = 35f;

    public float lAttackMoveWaitTimeAngerAttack = 0.3f;

    public BossAdjustmentBase.RangeValue lAttackAddSpeedXRangeAngerAttack = new BossAdjustmentBase.RangeValue(-16f, 16f);
}
