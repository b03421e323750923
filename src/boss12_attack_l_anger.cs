using System;
using UnityEngine;

/// <summary>
/// Anger variant of the large attack that sweeps its rotation around Y from one side to the other.
/// It picks at random whether to turn from 240 to 120 degrees or from 120 to 240, ending with an
/// 8-degree tilt about X.
/// </summary>
public class boss12_attack_l_anger : boss12_attack_l_base
{

    private Quaternion startRotate;
    private Quaternion endRotate;
    private float timer = 0.0f;

    public override void SetEffectAngle() {
		int index = UnityEngine.Random.Range( 0, 2 );

		float[,] eulerAngle = new float[,] {
            { 240.0f, 120.0f },
            { 120.0f, 240.0f }
		};

        startRotate = Quaternion.Euler( Vector3.up * eulerAngle[index, 0] );
        endRotate = Quaternion.Euler( Vector3.up * eulerAngle[index, 1] + Vector3.right * 8.0f );
        transform.localRotation = startRotate;
    }

    protected override void init() {
        base.init();
        box.enabled = true;
        timer = 0.0f;
        // Each init re-enables the collider, restarts the sweep and sets a 0.2 s delay.
        delayTime = 0.2f;
        gameObject.SetActive(true);
    }

    protected override void normalProc() {
        base.normalProc();
        // Lerp clamps its t at 1, so with the 0.8 factor the sweep finishes after 1.25 s of normal
        // frames and then holds.
        transform.localRotation = Quaternion.Lerp( startRotate, endRotate, timer * 0.8f);
        timer += Time.deltaTime;
    }   
}
