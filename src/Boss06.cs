/*
 * Configures a BossOnionna variant by returning its own three attack-effect names and four sound
 * ids through the overridden properties. It also adds a step that switches the hagoromo sprite's
 * Animator into its death animation.
 */
using UnityEngine;

public class Boss06 : BossOnionna
{
    // ---------- definition ----------
    // 特殊効果名称
    private static readonly string[] specialEffects = new string[] { "boss06_attack_s", "boss06_attack_m", "boss06_attack_l" };

    // SE番号
    private static readonly int[] soundIds = new int[] { 841, 871, 872, 813 }; // AttackMdCry, AreaCreate, GrandCreate, DeathChangeHagoromo

    public override string[] SpecialEffects { get { return specialEffects; } }
    public override int[] SoundIds { get { return soundIds; } }

	// ---------- function ----------
    private void changeDeathHagoromo()
    {
        // 三枚目の画像
        GameObject boss = transform.FindChild("Sprite_boss_hagoromo").gameObject;
        // 三枚目の羽衣用animator付け替え
        Animator animator = boss.GetComponent<Animator>();
        // The inherited angerAccel value is passed as CrossFade's normalized transition duration,
        // so a larger value blends more slowly into the death state.
        animator.CrossFade("Boss06_anime_death_hagoromo", angerAccel);
    }
}
