/*
 * Boss05's medium attack effect, with all behaviour inherited from BossOnionna_attack_m_base.
 */
using UnityEngine;

	public class boss05_attack_m : BossOnionna_attack_m_base
	{
	}
