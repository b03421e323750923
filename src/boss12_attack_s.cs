/*
 * Moves the effect backward along its own z at 25 units per second, or at 35 after
 * ChangeAngryEffectSpeed. Awake starts five fireball particle systems and shortens delayTime to
 * 0.4 s when the current boss is angry; preStartNormalProc turns on their trail emission.
 */
using UnityEngine;
using rungame;

public class boss12_attack_s : AttackEffect
{
	protected const int NormalSpeed = 25;

	protected const int AngerySpeed = 35;

	private float speed;

	protected override void Awake ()
	{
		base.Awake ();
		this.speed = 25f;
		if (rungame.BossManager.CurrentActiveBoss != null && rungame.BossManager.CurrentActiveBoss.IsAnger) {
			this.delayTime = 0.4f;
		} else {
			this.delayTime = 0.5f;
		}
		for (int i = 0; i < 5; i++) {
			base.transform.FindChild ("FrontEffect/CFXM3_Fireball_A" + i).GetComponent<ParticleSystem> ().Play ();
		}
	}

	protected override void preStartNormalProc ()
	{
		base.preStartNormalProc ();
		for (int i = 0; i < 5; i++) {
			base.transform.FindChild ("FrontEffect/CFXM3_Fireball_A" + i + "/CFXM3 Fire Trail").GetComponent<ParticleSystem> ().enableEmission = true;
			base.transform.FindChild ("FrontEffect/CFXM3_Fireball_A" + i + "/CFXM3 Sparkles Trail").GetComponent<ParticleSystem> ().enableEmission = true;
		}
	}

	protected override void normalProc ()
	{
		base.normalProc ();
		// Translate works in local space, so the effect's rotation sets the travel direction.
		base.transform.Translate (Vector3.back * this.speed * Time.deltaTime);
	}

	public override void ChangeAngryEffectSpeed ()
	{
		this.speed = 35f;
	}
}
