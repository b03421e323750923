/*
 * Pickup that, on hit, plays a sound and passes its spawned effect, val and item_type to the skill
 * system.
 */
using UnityEngine;


public class itemObject : Itembase {
	
	public enum Type
	{
		Dash,
		HeartS,
		Magnet,
		Gigantic,
		Shield,
		
		Heart,
		
		Num
	}
	
	public Type      item_type;
	
	public float     val;
	
	CommonEffectID[] getEffect = { CommonEffectID.Dash, CommonEffectID.Heart, CommonEffectID.Magnet, CommonEffectID.Gigant, CommonEffectID.Shield, CommonEffectID.HeartS };

	protected override void Awake() {
		// The effect is picked by item_type index before base.Awake runs; the array's six entries
		// cover each type except Num.
		hit_effect_id = getEffect[(int)item_type];
		base.Awake();
	}
	
	protected override void init() {
		base.init();
	}
	
	protected override void normalProc() {
		base.normalProc();
	}
	
	protected override void hit() {
		base.hit();
			
		SingletonMonoBehaviour<SoundManager>.Instance.Play(102, SoundManager.Port.Item, 0, 100);
		rungame.Skill.HitItemObject(effect, val, item_type);
	}
}
