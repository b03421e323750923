/*
 * Scales the effect to 1.4 on wake and to 2.1 when switched to its angry size, and gives the rock
 * child a random tilt and yaw on each init.
 */
using UnityEngine;

public class boss12_attack_m : AttackEffect
{
	protected const float normalScale = 1.4f;

	protected const float angryScale = 2.1f;

	protected override void Awake ()
	{
		base.Awake ();
		this.effectTrans.localScale = Vector3.one * 1.4f;
	}

	protected override void init ()
	{
		base.init ();
		Transform transform_ = base.transform.FindChild ("rock_block");
		Quaternion quaternion = Quaternion.AngleAxis ((float)Random.Range (10, 0), Vector3.right);
		transform_.localRotation = quaternion * Quaternion.AngleAxis ((float)Random.Range (0, 360), Vector3.up);
	}

	public override void ChangeAngryEffectSize ()
	{
		this.effectTrans.localScale = Vector3.one * 2.1f;
	}
}
