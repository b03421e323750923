/*
 * Tuning values for this boss's bullets: the launch arc, the landing height, the ground speed for
 * normal and anger shots, and the enlarge factors for middle and large attacks.
 */
using UnityEngine;

public class BossOnionnaAdjustment : BossAdjustmentBase
{
    public float bulletLandY;

    /// <summary>
    /// Yaw and pitch are in degrees; a pitch of 50 to 80 tilts the launch upward from local back.
    /// </summary>
    public BossAdjustmentBase.RangeValue bulletLaunchRangeYaw = new BossAdjustmentBase.RangeValue(-35f, 35f);

    public BossAdjustmentBase.RangeValue bulletLaunchRangePitch = new BossAdjustmentBase.RangeValue(50f, 80f);

    public float gravityAccel = 50f;

    public float bulletLaunchSpeed = 18f;

    /// <summary>
    /// With init and max both 15, the ground speed is clamped to 15 from the first frame, so accel
    /// has no effect at these defaults.
    /// </summary>
    public float bulletLandSpeedInitNormal = 15f;

    public float bulletLandSpeedMaxNormal = 15f;

    public float bulletLandAccelNormal = 30f;

    public float bulletLandSpeedInitAnger = 15f;

    public float bulletLandSpeedMaxAnger = 15f;

    public float bulletLandAccelAnger = 30f;

    public float mAttackEffectExtensionScale = 3f;

    public float mAttackColiderExtensionScale = 2f;

    /// <summary>
    /// Percent chance, drawn with Random.Range(0, 100), that an anger large attack is enlarged.
    /// </summary>
    public int lAttackExtentionRate = 40;

    public float lAttackEffectExtensionScale = 2.5f;

    public float lAttackColiderExtensionScale = 1.5f;
}
