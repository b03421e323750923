/*
 * Makes the effect's particle start sizes flicker each frame: 30–40% of their authored size until
 * SwitchEffectAttackLarge enables the collider, then 80–130%. Awake records the authored sizes
 * before shrinking them, with room for eight particle systems.
 */
using UnityEngine;

public class boss12_attack_l_normal : boss12_attack_l_base
{
	private bool bOnCollision = false;

	private float[] defaultEffectScaleArray = new float[8];

	public override void SwitchEffectAttackLarge ()
	{
		this.bOnCollision = true;
		this.box.enabled = true;
	}

	public override void SetEffectAngle ()
	{
		// Flips the effect upside down with a random yaw from -200 to -161 degrees.
		this.effectTrans.localRotation = Quaternion.Euler(180f, (float)Random.Range(-200, -160), 0f);
	}

	protected override void Awake ()
	{
		base.Awake ();
		this.box.enabled = false;
		this.bOnCollision = false;
		for (int i = 0; i < this.effectArray.Length; i++) {
			this.defaultEffectScaleArray [i] = this.effectArray [i].startSize;
			this.effectArray [i].startSize = this.defaultEffectScaleArray [i] * Random.Range (0.3f, 0.4f);
		}
	}

	protected override void normalProc ()
	{
		base.normalProc ();
		if (this.bOnCollision) {
			for (int i = 0; i < this.effectArray.Length; i++) {
				this.effectArray [i].startSize = this.defaultEffectScaleArray [i] * Random.Range (0.8f, 1.3f);
			}
		} else {
			for (int j = 0; j < this.effectArray.Length; j++) {
				this.effectArray [j].startSize = this.defaultEffectScaleArray [j] * Random.Range (0.3f, 0.4f);
			}
		}
	}
}
