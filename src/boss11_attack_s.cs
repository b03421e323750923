using System;
using UnityEngine;

/// <summary>
/// Small projectile that Initialize places at the right-side offset from the adjustment data,
/// mirrored on X for the left side. It then steers from moving backward to moving sideways across
/// the screen, blending the direction over a random smoothing time.
/// </summary>
public class boss11_attack_s : BossTigerAttackBase
{
    public void Initialize(float delayTime, bool right)
    {
        DelayTime = delayTime;
        smoothTime = UnityEngine.Random.Range(Adjust.sAttackSmoothTimeMin, Adjust.sAttackSmoothTimeMax);

        // A non-positive time would break the division in normalProc, so it falls back to one
        // second.
        if (smoothTime <= 0f) {
            smoothTime = 1f;
        }

        smoothTimer = 0f;

        startDirection = Vector3.back;

        // 登場位置
        Vector3 pos = Adjust.sAttackRightOffsetPosition;
        if (!right) {
            pos.x *= -1f;
        }
        effectTrans.localPosition = pos;

        // 終了位置
            endDirection = right ? Vector3.left : Vector3.right;
    }

    private Vector3 startDirection;
    private Vector3 endDirection;
    private float smoothTime;
    private float smoothTimer;

    protected override void normalProc()
    {
        base.normalProc();
        smoothTimer += Time.deltaTime;
        // Example: smoothTime 2 and 1 s elapsed give a rate of 0.5, so a right shot heads (-0.5,
        // 0, -0.5). That vector's length is about 0.71, so the shot moves slower mid-turn than at
        // either end.
        var progressRate = Mathf.Clamp( smoothTimer / smoothTime, 0f, 1f );

        var toDirection = Vector3.Lerp( startDirection, endDirection, progressRate );

        var move = toDirection * (Adjust.sAttackSpeed * Time.deltaTime ) ;

		effectTrans.Translate(move);
    }
}
