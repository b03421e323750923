/*
 * Drops a meteor effect down its own local axis until its local Y reaches zero. On the way it asks
 * Boss09 once to play the impact sound when Y is at 10 or below. On landing it hides the rock,
 * stops particle emission, snaps Y to 0, asks Boss09 to create the impact, detaches its parent and
 * schedules its own destruction.
 */
using UnityEngine;

public class boss09_attack_l : AttackEffect {
    private ParticleSystem[] particleBuffer = null;

    private GameObject rock;

    private bool isImpact = false;

    public float FallSpeed { get; set; } // 落下速度

    public float DestroyTimeAfterImpact { get; set; } // 着陸時から消滅までの時間

    /// <summary>
    /// 呼び出し。
    /// </summary>
    protected override void Awake() {
        base.Awake();

        particleBuffer = gameObject.GetComponentsInChildren<ParticleSystem>();

        rock = transform.FindChild("meteor_effect/Rock").gameObject;
        // Falls at one unit per second unless a caller overrides FallSpeed. DestroyTimeAfterImpact
        // stays 0 unless it is set.
        FallSpeed = 1.0f;
    }

    protected override void init() {
        base.init();

        isImpact = false;
    }

	protected override void preStartNormalProc()
	{
		base.preStartNormalProc();
		foreach( ParticleSystem particle in particleBuffer ){
			particle.enableEmission = true;
		}
	}

	/// <summary>
	/// Ensures the impact sound is requested at most once per object.
	/// </summary>
	bool playSoundTrigger = false;
    protected override void normalProc() {
        base.normalProc();

		if( !isImpact ){
			// Translate works in local space by default, so the effect falls along its own down
			// axis. At FallSpeed 1 and 60 fps, that is about 0.017 units per frame.
			effectTrans.Translate( Vector3.down * FallSpeed * Time.deltaTime );

			Vector3 currentPos = effectTrans.localPosition;
			if( currentPos.y <= 0.0f ){
                LandImpact();
			} else if( !playSoundTrigger ) {
				// The sound needs a frame with Y between 0 and 10. A meteor that reaches zero in
				// the same frame it would cross 10 lands without the sound.
				if (effectTrans.localPosition.y <= 10.0f) {
                    playSoundTrigger = true;
                    ((Boss09)parentBoss).PlayImpactSound();
                }
			}
		}
    }

    // 着陸時に呼び出す処理
    private void LandImpact() {
        rock.SetActive(false);

        foreach (ParticleSystem particle in particleBuffer) {
            particle.enableEmission = false;
        }

        effectTrans.localPosition = new Vector3(effectTrans.localPosition.x, 0.0f, effectTrans.localPosition.z);
        ((Boss09)parentBoss).createImpact(effectTrans.localPosition, effectTrans.localRotation);
        // Clears the grandparent link, so the effect's parent stops following its old parent and
        // stays where it is in the world. Only this object is destroyed later.
        transform.parent.parent = null;
        Destroy(gameObject, DestroyTimeAfterImpact);
        // Setting this flag stops any further falling in normalProc.
        isImpact = true;
    }
}
