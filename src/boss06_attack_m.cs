/*
 * Middle attack effect type for Boss06; all behaviour comes from BossOnionna_attack_m_base.
 */
using UnityEngine;

public class boss06_attack_m : BossOnionna_attack_m_base
{
}
