using UnityEngine;

/// <summary>
/// Middle attack projectile that plays its first three particle systems in Awake. When normal
/// processing starts it enables their emission and plays the dragon shot sound, then it moves
/// backward at 25 units per second. ChangeAngryEffectSize doubles particle start size and collider
/// size.
/// </summary>
public class boss10_attack_m : AttackEffect {
    private ParticleSystem[] particleBuffer = null;

    private float sizeRate = 1.0f;

    public override void ChangeAngryEffectSize() {
        sizeRate = 2.0f;
        foreach (var particle in particleBuffer) {
            // Sizes are multiplied from their current values, so a second call would quadruple
            // them; for example, a collider of 1,1,1 becomes 2,2,2 after one call.
            particle.startSize *= sizeRate;
        }
        Vector3 colilderSize = GetComponent<BoxCollider>().size;
        colilderSize *= sizeRate;
        GetComponent<BoxCollider>().size = colilderSize;
    }

    /// <summary>
    /// 呼び出し。
    /// </summary>
    protected override void Awake() {
        base.Awake();
        particleBuffer = GetComponentsInChildren<ParticleSystem>();

		// Assumes at least three ParticleSystems among this object and its children; only the
		// first three are driven.
		for( int i = 0 ; i < 3 ; i++ ){
			particleBuffer[i].Play();
		}
    }

    protected override void preStartNormalProc()
    {
        base.preStartNormalProc();
        
        // パーティクルの再生
		for( int i = 0 ; i < 3 ; i++ ){
			particleBuffer[i].enableEmission = true;
		}

        ((BossDragon)parentBoss).PlayShotSe();
    }

    /// <summary>
    /// 毎フレーム呼ばれる定常処理。
    /// </summary>
    protected override void normalProc() {
        base.normalProc();
		effectTrans.Translate( Vector3.back * 25.0f * Time.deltaTime );
    }
}
