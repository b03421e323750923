/*
 * Large bullet that, under an anger attack, is enlarged with the large-attack scales. The chance
 * is lAttackExtentionRate percent: with 40, the values 0 to 39 out of 0 to 99 qualify.
 */
using System;
using UnityEngine;

public class BossOnionna_attack_l_base : BossOnionna_attack_base
{
    protected override void Awake()
    {
        base.Awake();
        if (this.IsAnger && UnityEngine.Random.Range(0, 100) < this.Adjust.lAttackExtentionRate)
        {
            this.ChangeEffectScale(this.Adjust.lAttackEffectExtensionScale, this.Adjust.lAttackColiderExtensionScale);
        }
    }
}
