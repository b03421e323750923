/*
 * Small attack effect type for Boss07; all behaviour comes from BossOnisenshi_attack_s_base.
 */
using UnityEngine;

public class Boss07_attack_s : BossOnisenshi_attack_s_base
{
}
