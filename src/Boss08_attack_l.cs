/*
 * Large attack effect type for Boss08; all behaviour comes from BossOnisenshi_attack_l_base.
 */
using UnityEngine;

public class Boss08_attack_l : BossOnisenshi_attack_l_base
{
}
