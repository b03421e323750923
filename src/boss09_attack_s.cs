using UnityEngine;

/// <summary>
/// Small attack effect that starts all child particle systems when normal processing begins and
/// then moves by Velocity each frame.
/// </summary>
public class boss09_attack_s : AttackEffect {
    /// <summary>
    /// 移動速度
    /// </summary>
    public Vector3 Velocity { get; set; }

    private ParticleSystem[] particleBuffer = null;

    /// <summary>
    /// 呼び出し。
    /// </summary>
    protected override void Awake() {
        base.Awake();

        particleBuffer = gameObject.GetComponentsInChildren<ParticleSystem>();

        // With a zero default velocity, the effect stays in place unless a caller assigns a
        // velocity.
        Velocity = Vector3.zero;
    }

    protected override void preStartNormalProc()
    {
        base.preStartNormalProc();

		foreach( ParticleSystem particle in particleBuffer ){
			particle.Play();
		}
    }

    /// <summary>
    /// 毎フレーム呼ばれる定常処理。
    /// </summary>
    protected override void normalProc() {
        base.normalProc();
        effectTrans.Translate( Velocity * Time.deltaTime );
    }
}
