/*
 * Destroys the object when it is tapped; an empty del_effect_str falls back to "tapObjHit".
 */
using UnityEngine;

public class tapObject : Objectbase {

	public string del_effect_str;

	protected override void Awake() {
		base.Awake();
	}

	protected override void init() {
		if (del_effect_str == string.Empty) { del_effect_str = "tapObjHit"; }
	}

	protected override void normalProc() {
	}

	protected override void alwaysProc() {
	}
	
	public override void onTap() {
		Destroy(this.gameObject);
	}
}
