/*
 * Spawns this boss's three attack effects through loadEffect, using indices 0, 1 and 2 for small,
 * middle and large. The small attack drops effects at random road positions in world space. The
 * middle one picks one of three lanes and sets its delay and speed from the anger flags. The large
 * one hits either a single centre point or, during an anger attack, both sides in random order.
 * Follow-up shots are queued with Invoke by method name, so renaming createEffectAttackSmall,
 * createAttackLargeLeft or createAttackLargeRight makes those delayed calls fail with no compile
 * error.
 */
using System;
using UnityEngine;

public class BossNekoguruma : BossBase
{
    protected const float NormalMiddleWait = 0.5f;

    protected const float AngerMiddleWait = 0.4f;

    private GameObject chargeObject;

    /// <summary>
    /// Distance along local back (negative z) where large attacks land; 5.5 gives the centre point
    /// (0, 0, -5.5).
    /// </summary>
    private float BaseAttackLargePosBias = 5.5f;

    protected override void init()
    {
        base.init();
    }

    protected override void reset()
    {
        base.reset();
    }

    /// <summary>
    /// Removes the charge object if one exists; Unity's bool check on an Object is false both for
    /// null and for an object already destroyed.
    /// </summary>
    protected override void faintProc()
    {
        if (this.chargeObject)
        {
            UnityEngine.Object.Destroy(this.chargeObject);
        }
    }

    protected virtual void effectAttackSmall()
    {
        this.createEffectAttackSmall();
        // During an anger attack a second small effect follows 0.15 seconds later, at its own
        // random road position.
        if (this.IsAngerAttack)
        {
            base.Invoke("createEffectAttackSmall", 0.15f);
        }
    }

    protected virtual void effectAttackMiddle()
    {
        // Random.Range(-1, 2) on ints returns -1, 0 or 1, so the lane x is -2.5, 0 or 2.5, at
        // height 1.
        Vector3 in_outPos = new Vector3((float)UnityEngine.Random.Range(-1, 2) * 2.5f, 1f, 0f);
        GameObject effect = this.loadEffect(1, AttackEffect.ParentType.Boss, in_outPos, 5f);
        AttackEffect componentInChildren = effect.GetComponentInChildren<BossAttackEffectGetter>().GetAttackScript();
        // Delay is 0.4 s when angry and 0.5 s otherwise. The speed-up needs both IsAnger and
        // IsAngerAttack; IsAngerAttack alone keeps the normal speed.
        if (this.IsAnger)
        {
            componentInChildren.DelayTime = 0.4f;
            if (this.IsAngerAttack)
            {
                componentInChildren.ChangeAngryEffectSpeed();
            }
        }
        else
        {
            componentInChildren.DelayTime = 0.5f;
        }
    }

    protected virtual void effectAttackLarge()
    {
        if (this.IsAngerAttack)
        {
            this.createAngerAttackLarge();
        }
        else
        {
            this.createNormalAttackLarge();
        }
    }

    private void createEffectAttackSmall()
    {
        // Vector3.left times x gives (-x, 0, 0), so the sign of the road position is flipped.
        Vector3 in_outPos = Vector3.left * (float)Road.GetRandomPositionX();
        this.loadEffect(0, AttackEffect.ParentType.World, in_outPos, 5f);
    }

    private void createAngerAttackLarge()
    {
        // A coin flip picks which side fires first, and the other side follows 0.1 seconds later:
        // one hit at (-3, 0, -5.5) and one at (3, 0, -5.5).
        if (UnityEngine.Random.Range(0, 2) == 0)
        {
            this.createAttackLargeLeft();
            base.Invoke("createAttackLargeRight", 0.1f);
        }
        else
        {
            this.createAttackLargeRight();
            base.Invoke("createAttackLargeLeft", 0.1f);
        }
    }

    private void createNormalAttackLarge()
    {
        this.loadEffect(2, AttackEffect.ParentType.Boss, Vector3.back * this.BaseAttackLargePosBias, 5f);
    }

    private void createAttackLargeLeft()
    {
        Vector3 in_outPos = Vector3.back * this.BaseAttackLargePosBias + Vector3.left * 3f;
        this.loadEffect(2, AttackEffect.ParentType.Boss, in_outPos, 5f);
    }

    private void createAttackLargeRight()
    {
        Vector3 in_outPos = Vector3.back * this.BaseAttackLargePosBias + Vector3.right * 3f;
        this.loadEffect(2, AttackEffect.ParentType.Boss, in_outPos, 5f);
    }

    protected enum EffectID
    {
        AttackS,
        AttackM,
        AttackL,
        Length
    }
}
