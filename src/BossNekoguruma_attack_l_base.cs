/*
 * Large attack effect whose 20 by 20 box collider is on only during a short window of its wave
 * explosion particle playback, and is then removed.
 */
using System;
using UnityEngine;

public class BossNekoguruma_attack_l_base : AttackEffect
{
    private BoxCollider box;

    private ParticleSystem particle;

    protected override void Awake()
    {
        base.Awake();
        this.box = base.GetComponent<BoxCollider>();
        this.particle = base.transform.FindChild("CFXM4 Wave Explosion").GetComponent<ParticleSystem>();
    }

    protected override void init()
    {
        base.init();
        this.box.size = new Vector3(20f, 1f, 20f);
        this.box.enabled = false;
    }

    protected override void normalProc()
    {
        base.normalProc();
        if (this.box != null)
        {
            // The box is enabled once particle time passes 0.25 s, then disabled and destroyed
            // after 0.35 s. After Destroy, Unity's null comparison makes the outer check false.
            if (!this.box.enabled && this.particle.time > 0.25f)
            {
                this.box.enabled = true;
            }
            else if (this.box.enabled && this.particle.time > 0.35f)
            {
                this.box.enabled = false;
                UnityEngine.Object.Destroy(this.box);
            }
        }
    }
}
