/*
 * Boss05's large attack effect, with all behaviour inherited from BossOnionna_attack_l_base.
 */
using UnityEngine;

	public class boss05_attack_l : BossOnionna_attack_l_base
	{
	}
