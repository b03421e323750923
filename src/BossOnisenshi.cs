/*
 * Spawns this boss's attack effects; Awake loads a tuning component from a prefab, and the effects
 * read it through Adjust. A small attack fires one shot at a random yaw, plus one more per extra
 * yaw range during an anger attack. Each shot gets its yaw through Initialize right after loading.
 * Middle attacks spawn in world space, and effectAttackMiddleAdd can repeat them. Large attacks
 * are placed at a fixed local offset.
 */
using System;
using UnityEngine;

public class BossOnisenshi : BossBase
{
    protected bool addAttack;

    public BossOnisenshiAdjustment Adjust { get; private set; }

    protected override void Awake()
    {
        base.Awake();
        GameObject gameObject = UnityEngine.Object.Instantiate(Resources.Load("GamePrefabs/BossAdjustment/BossOnisenshiAdjustment")) as GameObject;
        gameObject.transform.parent = base.transform;
        this.Adjust = gameObject.GetComponent<BossOnisenshiAdjustment>();
    }

    protected override void init()
    {
        base.init();
    }

    protected override void reset()
    {
        base.reset();
        this.addAttack = true;
    }

    protected void effectAttackSmall()
    {
        this.effectAttackSmallImpl(this.Adjust.sAttackYawAngleRange);
        if (this.IsAngerAttack)
        {
            // With the two default ranges, an anger attack fires three small shots: one within ±20
            // degrees, one within 10 to 40 and one within -40 to -10.
            for (int i = 0; i < this.Adjust.sAttackAngerYawAngleRanges.Length; i++)
            {
                this.effectAttackSmallImpl(this.Adjust.sAttackAngerYawAngleRanges[i]);
            }
        }
    }

    private void effectAttackSmallImpl(BossAdjustmentBase.RangeValue range)
    {
        float randomValue = range.GetRandomValue();
        GameObject gameObject = this.loadEffect(0, AttackEffect.ParentType.Boss, this.Adjust.sAttackOffsetPosition, 5f);
        // The attack script sits on the effect_hit child; the cast throws if that script is not a
        // BossOnisenshi_attack_s_base.
        Transform transform = gameObject.transform.FindChild("effect_hit");
        BossOnisenshi_attack_s_base bossOnisenshi_attack_s_base = (BossOnisenshi_attack_s_base)transform.GetComponent<BossAttackEffectGetter>().GetAttackScript();
        bossOnisenshi_attack_s_base.Initialize(randomValue);
    }

    protected void effectAttackMiddle()
    {
        this.loadEffect(1, AttackEffect.ParentType.World, this.Adjust.mAttackOffsetPosition, 5f);
    }

    protected void effectAttackMiddleAdd()
    {
        // Fires an extra middle attack only when both the anger attack and the anger state hold.
        if (this.IsAngerAttack && this.IsAnger)
        {
            this.effectAttackMiddle();
        }
    }

    protected void effectAttackLarge()
    {
        GameObject gameObject = this.loadEffect(2, AttackEffect.ParentType.Boss, Vector3.zero, 5f);
        // Spawned at zero, then placed at the offset in local space, which is (0, 1.5, 0) by
        // default.
        gameObject.transform.localPosition = this.Adjust.lAttackOffsetPosition;
    }

    protected enum EffectID
    {
        AttackS,
        AttackM,
        AttackL,
        Length
    }
}
