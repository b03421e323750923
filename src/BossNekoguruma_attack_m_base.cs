/*
 * Middle attack effect that slides along its local back axis at 25 units per second, or at 35
 * after the angry speed change.
 */
using UnityEngine;

public class BossNekoguruma_attack_m_base : AttackEffect
{
    protected const int NormalMiddleSpeed = 25;

    protected const int AngerMiddleSpeed = 35;

    protected float speed = 25f;

    public override void ChangeAngryEffectSpeed()
    {
        base.ChangeAngryEffectSpeed();
        this.speed = 35f;
    }

    protected override void init()
    {
        base.init();
        // init puts the speed back to 25, so ChangeAngryEffectSpeed must come after init for 35 to
        // hold.
        this.speed = 25f;
    }

    protected override void normalProc()
    {
        base.normalProc();
        this.effectTrans.Translate(Vector3.back * this.speed * Time.deltaTime);
    }
}
