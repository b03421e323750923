/*
 * Boss05's small attack effect, with all behaviour inherited from BossOnionna_attack_s_base.
 */
using UnityEngine;

	public class boss05_attack_s : BossOnionna_attack_s_base
	{
	}
