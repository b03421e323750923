/*
 * Configures a BossOnisenshi variant by returning its own three attack-effect names and three
 * sound ids through the overridden SpecialEffects and SoundIds properties.
 */
using UnityEngine;

public class Boss07 : BossOnisenshi
{
    // ---------- definition ----------
    // 特殊効果名称
    private static readonly string[] specialEffects = new string[] { "boss07_attack_s", "boss07_attack_m", "boss07_attack_l" };
    // SE番号
    private static readonly int[] soundIds = new int[] { 851, 812, 860 };   // CutterShot, Create, ZigzagMove

    public override string[] SpecialEffects { get { return specialEffects; } }
    public override int[] SoundIds { get { return soundIds; } }
}
