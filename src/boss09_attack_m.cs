using UnityEngine;

/// <summary>
/// Moves a middle attack by Velocity while EnableMove is set. It flips the X component every
/// TurnTime seconds and eases toward the new velocity by moving 30 percent of the way from the
/// previous frame's velocity.
/// </summary>
public class boss09_attack_m : AttackEffect {
	/// <summary>
	/// 移動を行うか
	/// </summary>
	public bool EnableMove { get; set; }

    /// <summary>
    /// 移動速度
    /// </summary>
    public Vector3 Velocity { get; set; }

    /// <summary>
    /// 呼び出し。
    /// </summary>
    protected override void Awake() {
        base.Awake();
        Velocity = Vector3.zero;

        turnTimer = 0.0f;
    }

    private float turnTimer; //!< フレーム毎に加算される移動方向転換用タイマー

    public float TurnTime { get; set; } //!< 移動方向を転換にかかる時間

    private Vector3 beforeVelocity; //!< 前フレームの保存

    protected override void preStartNormalProc()
    {
        base.preStartNormalProc();
        // Seeding from Velocity makes the first moving frame start at full speed instead of
        // ramping up from zero.
        beforeVelocity = Velocity;
    }

    /// <summary>
    /// 毎フレーム呼ばれる定常処理。
    /// </summary>
    protected override void normalProc() {
        base.normalProc();

		if( EnableMove ){
			turnTimer += Time.deltaTime;
			if( turnTimer > TurnTime ){
				Vector3 vel = Velocity;
				vel.x = -vel.x;
				Velocity = vel;
				// The remainder is kept rather than zeroed, so turns stay on a steady rhythm
				// despite uneven frame times.
				turnTimer -= TurnTime;
			}
			// Example: the previous x is 2 and the target flips to -2. The first frame moves at
			// 0.8, the next at -0.04, and so on until it settles near -2.
			Vector3 lerpV = Vector3.Lerp( beforeVelocity, Velocity, 0.3f );
			effectTrans.Translate( lerpV * Time.deltaTime );
            beforeVelocity = lerpV;
		}
    }
}
