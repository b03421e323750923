/*
 * Configures a BossOnisenshi variant by returning its own three attack-effect names and three
 * sound ids through the overridden SpecialEffects and SoundIds properties.
 */
using UnityEngine;

public class Boss08 : BossOnisenshi
{
    // ---------- definition ----------
    // 特殊効果名称
    private static readonly string[] specialEffects = new string[] { "boss08_attack_s", "boss08_attack_m", "boss08_attack_l" };
    // SE番号
    private static readonly int[] soundIds = new int[] { 831, 812, 860 };   // AttackSmCry, Create, ZigzagMove

    public override string[] SpecialEffects { get { return specialEffects; } }
    public override int[] SoundIds { get { return soundIds; } }
}
