/*
 * Exposes an AttackEffect assigned in the Inspector so other code can fetch it.
 */
using UnityEngine;
using Network.Api.DataModel;

public class BossAttackEffectGetter : MonoBehaviour
{
	[SerializeField]
	private AttackEffect registerScript;

	public AttackEffect GetAttackScript ()
	{
		return this.registerScript;
	}
}
