/*
 * Configures a BossBird variant with five attack-effect names and six sound ids. It also exposes
 * protected wrappers that forward to the inherited small, middle and large attack-effect methods.
 */
using UnityEngine;

public class Boss09 : BossBird
{
    // ---------- definition ----------
    // 特殊効果名称
    private static readonly string[] specialEffects = new string[] { "boss09_attack_s", "boss09_attack_s_angry", "boss09_attack_m", "boss09_attack_l", "boss09_attack_l_impact" };
    // SE番号
    private static readonly int[] soundIds = new int[] { 832, 861, 831, 814, 860, 851 }; //AttackSmBell_Start_01 , Descent , AttackSmBell_End_01 , FeatherCreate , Impact_Meteor_01 , Rock

    public override string[] SpecialEffects { get { return specialEffects; } }
    public override int[] SoundIds { get { return soundIds; } }

	/// <summary>
	/// Each wrapper only forwards the call and adds no setup of its own.
	/// </summary>
	protected void effectAttackSmall_wrapper()
    {
        effectAttackSmall();
    }

	protected void effectAttackMiddle_wrapper()
    {
        effectAttackMiddle();
    }

	protected void effectAttackLarge_wrapper()
    {
        effectAttackLarge();
    }
}
