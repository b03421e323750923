/*
 * Small attack effect type for Boss08; all behaviour comes from BossOnisenshi_attack_s_base.
 */
using UnityEngine;

public class Boss08_attack_s : BossOnisenshi_attack_s_base
{
}
