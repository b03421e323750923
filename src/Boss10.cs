/*
 * Configures a BossDragon variant with four effect names and four sound ids, and adjusts each
 * attack after the base spawns it. The middle wrapper lowers the particle quad by the offset the
 * base reports, sets a shorter delay when angry and enlarges anger attacks. The large wrapper
 * fires a pair of effects at x = -2 and x = 2 and aims both at the same randomly chosen entry of
 * the RandomAtk target tables.
 */
using System;
using UnityEngine;

public class Boss10 : BossDragon
{
    // ---------- definition ----------
    // 特殊効果名称
    private static readonly string[] specialEffects = new string[] { "boss10_attack_s", "boss10_attack_m", "boss10_attack_l", "boss10_attack_l_splash" };

    // SE番号
    private static readonly int[] soundIds = new int[] { 841, 861, 843, 811 }; // AttackMdCry 20S1-0121_Spit 20S1-0119_DragonBall 20S1-20S1-0180_CannonBang

    public override string[] SpecialEffects { get { return specialEffects; } }
    public override int[] SoundIds { get { return soundIds; } }

	protected void effectAttackSmall_wrapper()
    {
        effectAttackSmall();
    }

	protected void effectAttackMiddle_wrapper()
    {
        float offset = 0.0f;
        // effectAttackMiddle returns the spawned object and passes back a height offset through
        // out. The offset is then subtracted from the Quad child's local Y; for example, offset
        // 0.5 with the Quad at y 1.0 leaves it at 0.5.
        GameObject effect = effectAttackMiddle( out offset );

        boss10_attack_m script = effect.GetComponentInChildren<boss10_attack_m>();
        // パーティクルのY座標を調整
        Transform eff = effect.transform.FindChild("Effect/Quad").transform;
        eff.localPosition = new Vector3( eff.localPosition.x, eff.localPosition.y - offset, eff.localPosition.z );

        // The projectile waits 0.1 s when the boss is angry and 0.5 s otherwise.
        script.DelayTime = IsAnger ? 0.1f : 0.5f;

        if (IsAngerAttack) {
            script.ChangeAngryEffectSize();
        }
    }

	protected void effectAttackLarge_wrapper()
    {
        // Both projectiles start one unit forward on Z, mirrored two units to each side.
        GameObject effectLeft = effectAttackLarge( new Vector3( -2.0f, 0.0f, 1.0f ) );
        GameObject effectRight = effectAttackLarge( new Vector3( 2.0f, 0.0f, 1.0f ) );

        boss10_attack_l leftScript = effectLeft.GetComponentInChildren<boss10_attack_l>();
        boss10_attack_l rightScript = effectRight.GetComponentInChildren<boss10_attack_l>();

        // Random.Range with ints excludes the maximum, so anger attacks pick index 0 to 4 and
        // normal attacks pick 0 to 2. Only anger attacks can reach the last two target entries,
        // and they also speed up both projectiles.
        int index = 0;
        if (IsAngerAttack) {
            index = UnityEngine.Random.Range(0, 5);
            leftScript.ChangeAngryEffectSpeed();
            rightScript.ChangeAngryEffectSpeed();
        }
        else {
            index = UnityEngine.Random.Range(0, 3);
        }

        // Both sides share one index, so the left and right targets are always a matching pair.
        leftScript.SetTargetPosition( BossDragon.RandomAtk.TargetLeftPos[index] );
        rightScript.SetTargetPosition( BossDragon.RandomAtk.TargetRightPos[index] );
    }
}
