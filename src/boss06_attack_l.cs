/*
 * Large attack effect type for Boss06; all behaviour comes from BossOnionna_attack_l_base.
 */
using UnityEngine;

public class boss06_attack_l : BossOnionna_attack_l_base
{
}
