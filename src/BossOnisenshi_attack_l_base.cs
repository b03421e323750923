/*
 * Large shot that tilts its parent by a random positive or negative roll and starts along local
 * back at 3.5, or at 7 during an anger attack. It then accelerates at the shared rate up to
 * lAttackSpeedLimit: from 7 at 60 per second, it reaches 35 in about 0.47 s.
 */
using System;
using UnityEngine;

public class BossOnisenshi_attack_l_base : BossOnisenshi_attack_base
{
    protected override void init()
    {
        base.init();
        float z = this.Adjust.lAttackEffectRoll;
        if (UnityEngine.Random.Range(0, 2) == 1)
        {
            z *= -1f;
        }
        base.transform.parent.localRotation = Quaternion.Euler(0f, 0f, z);
        float speed = (!this.parentBoss.IsAngerAttack) ? this.Adjust.lAttackInitSpeedNormal : this.Adjust.lAttackInitSpeedAnger;
        this.initVelocity(Vector3.back, speed);
    }

    protected override float getSpeedLimit()
    {
        return this.Adjust.lAttackSpeedLimit;
    }
}
