/*
 * Jump pad that, on its first player contact, plays its animation and launches the player with
 * jump_cel minus the player's forward offset.
 */
using UnityEngine;

public class jumpObject : Objectbase {
	
	public float jump_cel = 7;
	public string jump_effect_str;
	bool is_hit;
	
	protected override void Awake() {
		base.Awake();
	}
	
	protected override void init() {
		base.init();
		// An empty effect name falls back to "jump".
		if (jump_effect_str == string.Empty) { jump_effect_str = "jump"; }
		is_hit = false;
	}
	
	protected override void normalProc() {
		base.normalProc();
	}

	private void OnTriggerEnter (Collider other) {
		if( (!is_hit) && (other.gameObject.tag == "Player")){
			is_hit = true;
			GetComponent<Animation>().Play();
			Vector3 buf = this.transform.localPosition;
			float z = buf.z;
			// Moves this object onto the player just to read the player's local z, then the next
			// lines restore it.
			this.transform.position = other.transform.position;
			z = this.transform.localPosition.z - z;
			this.transform.localPosition = buf;
			// For example, with jump_cel 7 and the player 1.5 units further along z, the launch
			// value is 5.5.
			player.SetJumpGimmick(jump_cel - z);
		}
	}
}
