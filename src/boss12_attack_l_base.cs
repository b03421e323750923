/*
 * Base class for the boss12 large attack. Awake caches the BoxCollider and eight child
 * ParticleSystems, moving their renderers to the Default sorting layer at order 100.
 * StopEffectAttack turns emission off and schedules this component's removal after one second, and
 * the two virtual hooks do nothing here.
 */
using UnityEngine;

public class boss12_attack_l_base : AttackEffect
{
    protected BoxCollider box;
    protected ParticleSystem[] effectArray = new ParticleSystem[8];
    string effectAttackPath = "effect";


    public virtual void SetEffectAngle() { }
    public virtual void SwitchEffectAttackLarge() { }
    public void StopEffectAttack() {
        for (int i = 0; i < effectArray.Length; ++i) {
            effectArray[i].enableEmission = false;
            // Destroy on a component removes only this script, not its GameObject.
            Destroy(this, 1.0f);
        }
    }

    protected override void Awake() {
        base.Awake();

        box = GetComponent<BoxCollider>();
        for (int i = 0; i < effectArray.Length; ++i) {
            // Children must be named effect0 to effect7 for these lookups to succeed.
            effectArray[i] = transform.FindChild( effectAttackPath + i ).GetComponent<ParticleSystem>();
            effectArray[i].GetComponent<Renderer>().sortingLayerName = "Default";
            effectArray[i].GetComponent<Renderer>().sortingOrder = 100;
        }
    }
}
