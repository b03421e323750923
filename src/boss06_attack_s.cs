/*
 * Small attack effect type for Boss06; all behaviour comes from BossOnionna_attack_s_base.
 */
using UnityEngine;

public class boss06_attack_s : BossOnionna_attack_s_base
{
}
