/*
 * Middle bullet that grows once when the boss raises OnStare. It subscribes in Awake and removes
 * the same handler in OnDestroy, so the boss stops calling into a destroyed effect. Delegate
 * removal matches by target and method, so a new Action still unsubscribes.
 */
using System;
using UnityEngine;

public class BossOnionna_attack_m_base : BossOnionna_attack_base
{
    private bool bIsBig;

    protected override void Awake()
    {
        base.Awake();
        BossOnionna bossOnionna = (BossOnionna)this.parentBoss;
        bossOnionna.OnStare += new Action(this.onStare);
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        BossOnionna bossOnionna = (BossOnionna)this.parentBoss;
        bossOnionna.OnStare -= new Action(this.onStare);
    }

    private void onStare()
    {
        // bIsBig limits the enlargement to once, because ChangeEffectScale multiplies collider and
        // particle sizes and would compound on repeated stares.
        if (!this.bIsBig)
        {
            base.transform.FindChild("ring").gameObject.SetActive(true);
            this.ChangeEffectScale(this.Adjust.mAttackEffectExtensionScale, this.Adjust.mAttackColiderExtensionScale);
            this.bIsBig = true;
        }
    }
}
