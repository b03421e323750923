/*
 * When a collider tagged Player touches it, it starts the run game's jump guide and destroys its
 * own GameObject.
 */
using UnityEngine;

public class JumpGuideObject : TriggerObjectBase {

	protected override void init()
	{
		base.init();
		this.triggerType = triggerTypeState.ColliderHit;
	}
	
	protected override void OnTrigger()
	{
		base.OnTrigger();
		controller.rungame.StartJumpGuide();
		Destroy(this.gameObject);
	}
}
