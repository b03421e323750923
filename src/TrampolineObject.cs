/*
 * Trampoline that launches the player once per init. When touched by the Player-tagged collider,
 * it plays its animation and requests a big jump.
 */
using UnityEngine;

public class TrampolineObject : Objectbase {

	public float jump_cel = 10;

	public string jump_effect_str;	//エフェクトの名前

	bool is_hit;

	protected override void Awake()
	{
		base.Awake();
	}

	protected override void init()
	{
		if( jump_effect_str == string.Empty ) jump_effect_str = "jump";
		is_hit = false;
	}

	protected override void normalProc()
	{

	}
	protected override void alwaysProc()
	{
		
	}

	void OnTriggerEnter(Collider other) {
		if (!is_hit) {
			if (other.gameObject.tag == "Player") {
				// A player falling outside a jump is ignored, and is_hit stays false, so a later
				// contact can still fire.
				if ( !player.IsJump && player.IsFall ) return;
				is_hit = true;
				GetComponent<Animation>().Play();
				// The player's height is read in the parent's local z by moving this object to the
				// player and back. The jump shrinks by that height: jump_cel 10 with the player 2
				// above gives 8.
				Vector3 locPos = transform.localPosition;
				float height = locPos.z;
				transform.position = other.transform.position;
				height = transform.localPosition.z - height;
				transform.localPosition = locPos;
				player.SetBigJumpGimmick (jump_cel - height);
			}
		}
	}
}
