/*
 * Adds three attack routines to the boss that spawn effects and push values from a tuning prefab,
 * loaded in Awake, into each effect's controller. When IsAngerAttack is true, the routines switch
 * effect ids, spacing, spawn counts and delays. Effect ids are relative and resolved through
 * loadEffect.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BossBird : BossBase
{
	/// <summary>
	/// Order matches the relative ids passed to loadEffect: 0 small, 1 small anger, 2 middle, 3
	/// large, 4 large impact.
	/// </summary>
	protected enum EffectID
	{
		AttackS,
		AttackS_Angry,
		AttackM,
		AttackL,
		AttackL_Impact,
		Length
	}

	public BossBirdAdjustment Adjust {
		get;
		private set;
	}

	private const int ImpactSeIndex = 5;

	protected override void Awake ()
	{
		base.Awake ();
		// The tuning object is parented to the boss, so it is destroyed with it.
		GameObject gameObject = UnityEngine.Object.Instantiate (Resources.Load ("GamePrefabs/BossAdjustment/BossBirdAdjustment")) as GameObject;
		gameObject.transform.parent = base.transform;
		this.Adjust = gameObject.GetComponent<BossBirdAdjustment> ();
	}

	protected void effectAttackSmall ()
	{
		Vector3[] array;
		int effectId;
		AttackEffect.ParentType parentType;
		if (this.IsAngerAttack) {
			array = this.Adjust.sAttackVelocitysAnger;
			effectId = 1;
			parentType = this.Adjust.sAttackParentAnger;
		} else {
			array = this.Adjust.sAttackVelocitysNormal;
			effectId = 0;
			parentType = this.Adjust.sAttackParentNormal;
		}
		Vector3 sAttackOffsetPositionAnger = this.Adjust.sAttackOffsetPositionAnger;
		// Anger volleys start every projectile from one configured offset, while normal volleys
		// pick a mirrored random road x for each one; the velocity z is negated before use.
		for (int i = 0; i < array.Length; i++) {
			if (!this.IsAngerAttack) {
				sAttackOffsetPositionAnger = Vector3.left * Road.GetRandomPositionX ();
			}
			Vector3 vector = array [i];
			vector.z = -vector.z;
			this.createEffectAttackSmall (effectId, parentType, sAttackOffsetPositionAnger, vector);
		}
	}

	private void createEffectAttackSmall (int effectId, AttackEffect.ParentType parentType, Vector3 position, Vector3 velocity)
	{
		Transform transform = this.loadEffect (effectId, parentType, position, 5f).transform.FindChild ("effect_hit");
		boss09_attack_s component = transform.GetComponent<boss09_attack_s> ();
		component.Velocity = velocity;
	}

	protected void effectAttackMiddle ()
	{
		Vector3 vector = Vector3.left * Road.GetRandomPositionX ();
		Vector3 mAttackVelocity = this.Adjust.mAttackVelocity;
		// The sideways velocity is flipped for starts at or right of centre on the mirrored x.
		if (vector.x >= 0f) {
			mAttackVelocity.x = -mAttackVelocity.x;
		}
		mAttackVelocity.z = -mAttackVelocity.z;
		// Anger fires two shots, spaced mAttackSpaceRadiusAnger to either side of the chosen
		// point.
		if (this.IsAngerAttack) {
			this.createEffectAttackMiddle (vector + Vector3.right * this.Adjust.mAttackSpaceRadiusAnger, mAttackVelocity);
			this.createEffectAttackMiddle (vector + Vector3.left * this.Adjust.mAttackSpaceRadiusAnger, mAttackVelocity);
		} else {
			this.createEffectAttackMiddle (vector, mAttackVelocity);
		}
	}

	private void createEffectAttackMiddle (Vector3 position, Vector3 velocity)
	{
		GameObject gameObject = this.loadEffect (2, AttackEffect.ParentType.Boss, position, 5f);
		boss09_attack_m componentInChildren = gameObject.transform.FindChild ("effect_hit").GetComponentInChildren<boss09_attack_m> ();
		componentInChildren.EnableMove = true;
		componentInChildren.TurnTime = this.Adjust.mAttackReverseXTime;
		componentInChildren.Velocity = velocity;
	}

	protected void effectAttackLarge ()
	{
		int num = 0;
		float num2 = 0f;
		if (this.IsAngerAttack) {
			num = this.Adjust.lAttackLaunchNumAnger;
			num2 = this.Adjust.lAttackLaunchDelayTimeAnger;
		} else {
			num = this.Adjust.lAttackLaunchNumNormal;
			num2 = this.Adjust.lAttackLaunchDelayTimeNormal;
		}
		// Shots are staggered in time and depth: shot i waits delay * i and appears at z offset *
		// (i + 1). For example, 3 shots with 0.2 s start at 0, 0.2 and 0.4 s.
		for (int i = 0; i < num; i++) {
			base.StartCoroutine (this.createEffectAttackLarge (num2 * (float)i, this.Adjust.lAttackAppearOffsetPositionZ * (float)(i + 1)));
		}
	}

	private IEnumerator createEffectAttackLarge (float delay, float positionZ)
	{
		yield return new WaitForSeconds (delay);
		Vector3 position = new Vector3 (Road.GetRandomPositionX (), this.Adjust.lAttackAppearPositionY, positionZ);
		GameObject effect = this.loadEffect (3, AttackEffect.ParentType.Boss, position, 5f);
		boss09_attack_l controller = effect.transform.FindChild ("effect_hit").GetComponentInChildren<boss09_attack_l> ();
		controller.FallSpeed = this.Adjust.lAttackFallSpeed;
		controller.DestroyTimeAfterImpact = this.Adjust.lAttackDestroyTimeAfterImpact;
		yield break;
	}

	public void createImpact (Vector3 in_pos, Quaternion in_rot)
	{
		this.loadEffect (4, AttackEffect.ParentType.World, in_pos, 5f);
	}

	public void PlayImpactSound ()
	{
		// Uses entry 5 of the sound table.
		SingletonMonoBehaviour<SoundManager>.Instance.Play (this.SoundIds [5], SoundManager.Port.Boss, 0, 100);
	}
}
