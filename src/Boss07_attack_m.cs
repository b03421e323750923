/*
 * Middle attack effect type for Boss07; all behaviour comes from BossOnisenshi_attack_m_base.
 */
using UnityEngine;

public class Boss07_attack_m : BossOnisenshi_attack_m_base
{
}
