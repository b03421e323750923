using System;
using UnityEngine;

/// <summary>
/// Flies a large attack in a straight line toward a target given to SetTargetPosition, at 20 units
/// per second or 25 after ChangeAngryEffectSpeed. It keeps asking Boss10 to spawn splash effects
/// two units behind it. Particles stay off from Awake until normal processing begins, when the
/// stored start rotation is also applied.
/// </summary>
public class boss10_attack_l : AttackEffect {
    private ParticleSystem[] particleBuffer = null;

    private int emissionRate = 2;

    private int emissionTime;

	private float speed = 20.0f;

    private Vector3 dir;

    private Quaternion startRot;

    public override void ChangeAngryEffectSpeed() {
        base.ChangeAngryEffectSpeed();
        speed = 25.0f;
    }

    public void SetTargetPosition(Vector3 in_pos) {
        // The direction is measured from the current local position, so this must be called after
        // the effect is placed. It must also come before preStartNormalProc, which applies
        // startRot.
        dir = in_pos - effectTrans.localPosition;
        dir.Normalize();
        startRot = Quaternion.LookRotation( dir );
    }

    /// <summary>
    /// 呼び出し。
    /// </summary>
    protected override void Awake() {
        base.Awake();
        particleBuffer = gameObject.GetComponentsInChildren<ParticleSystem>();
        foreach (var p in particleBuffer) {
            p.enableEmission = false;
        }
    }

    protected override void init() {
		base.init();
    }

    protected override void preStartNormalProc()
    {
        base.preStartNormalProc();
        effectTrans.localRotation = startRot;
        foreach (var p in particleBuffer) {
            p.enableEmission = true;
        }
    }

    protected override void normalProc() {
        base.normalProc();

        // Moves along the local forward axis, which points at the target once startRot has been
        // applied.
        effectTrans.Translate( Vector3.forward * speed * Time.deltaTime );

        // emissionTime cycles 0 to 99, and odd counts trigger a splash, so one splash spawns every
        // other frame. The wrap from 99 to 0 keeps that alternation.
        if( emissionTime % emissionRate == 1 ){
            ((Boss10)parentBoss).CreateEffectAttackLarge_Splash( effectTrans.localPosition - Vector3.forward * 2 );
        }
        emissionTime = (emissionTime + 1) % 100;
    }
}
