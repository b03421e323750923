/*
 * Middle attack effect type for Boss08; all behaviour comes from BossOnisenshi_attack_m_base.
 */
using UnityEngine;

public class Boss08_attack_m : BossOnisenshi_attack_m_base
{
}
