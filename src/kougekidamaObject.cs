/*
 * Attack orb pickup whose power, damage and effects are chosen by size through index-matched
 * arrays. A hit always adds special power and reports the pickup. Only while a boss is active does
 * it go through the normal hit and arm the spawned effect to damage the boss; otherwise it is just
 * deleted.
 */
using UnityEngine;

public class kougekidamaObject : Itembase {
	
	public enum Type
	{
		Small,
		Middle,
		Large
	}
	[SerializeField] private kougekidamaObject.Type type = kougekidamaObject.Type.Middle;
	
	private int specialPower;

	/// <summary>
	/// Indexed by (int)type, so Small gives power 2 and base damage 5, and Large gives 20 and 80.
	/// </summary>
	private int[] addPower = { 2, 10, 20 };
	private int[] baseDamage = { 5, 30, 80 };
	private CommonEffectID[] getEffect = { CommonEffectID.KougekidamaS, CommonEffectID.KougekidamaM, CommonEffectID.KougekidamaL };
	private CommonEffectID[] hitEffect = { CommonEffectID.KougekidamaSHit, CommonEffectID.KougekidamaMHit, CommonEffectID.KougekidamaLHit };
	
	protected override void Awake() {
		specialPower = addPower[(int)type];
		hit_effect_id = getEffect[(int)type];
		base.Awake();
	}
	
	protected override void init() {
		base.init();
	}
	
	protected override void normalProc() {
		base.normalProc();
	}
	
	protected override void hit() {
		rungame.Skill.AddSpecialPower(specialPower);
		rungame.Skill.HitKougekidama(add_score, type);
		
		SingletonMonoBehaviour<SoundManager>.Instance.Play(207, SoundManager.Port.Item, 0, 100);
		if (rungame.BossManager.CurrentActiveBoss != null) {
			base.hit();
			effect.GetComponent<Kougekidama>().SetParameter(baseDamage[(int)type], rungame.Player.Element, hitEffect[(int)type]);
		}
		else {
			// Marked as hit before Delete so the removal counts as collected.
			onHit = true;
			Delete();
		}
	}
	
	void OnDestroy()
	{
		// Cleared before Delete when the object is being destroyed.
		IsCache = false;
		Delete();
	}

	public override void Delete() {
		base.Delete();
	}
}
