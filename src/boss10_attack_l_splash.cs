using UnityEngine;

/// <summary>
/// Splash effect that destroys its effect object one second after Awake.
/// </summary>
public class boss10_attack_l_splash : AttackEffect
{
    protected override void Awake() {
        base.Awake();
        Destroy( effectTrans.gameObject, 1.0f );
    }
}
