/*
 * Large attack effect type for Boss07; all behaviour comes from BossOnisenshi_attack_l_base.
 */
using UnityEngine;

public class Boss07_attack_l : BossOnisenshi_attack_l_base
{
}
