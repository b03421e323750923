/*
 * Collectible that bobs up and down while active and, when hit, turns on a fever flag.
 */
using UnityEngine;

public class fiverObject : Itembase {
	
	public int fever_type;
	
	protected override void Awake() {
		hit_effect_id = CommonEffectID.GetKoban;
		base.Awake();
	}
	
	protected override void init() {
		base.init();
	}
	
	protected override void normalProc() {
		base.normalProc();
		// The offset follows a sine of time, so the motion swings in both directions.
		float y = Mathf.Sin(Time.time*10) * .02f;
		this.transform.Translate(0, y, 0);
	}
	
	protected override void hit() {
		base.hit();
		// fever_type counts from 1, so a value of 1 sets flag index 0.
		rungame.SetFeverFlg(fever_type-1);
	}
}
