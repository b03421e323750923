/*
 * Obstacle hit by collider contact. When fever, item dash or gigantic mode is on, the player
 * smashes it: a sound plays, an effect picked by type appears, the score is reported and the
 * parent is destroyed after 0.1s. Otherwise, if the player is not invincible, it does damage.
 */
using UnityEngine;

public class hitObject : TriggerObjectBase {
	
	public enum Type
	{
		Effect,
		Obstacle,
		LargeObstacle,
		
		Num
	}
	[SerializeField] private hitObject.Type type = hitObject.Type.Obstacle;
	
	/// <summary>
	/// Indexed by (int)type, so Effect, Obstacle and LargeObstacle each have an entry and Num has
	/// none.
	/// </summary>
	private readonly int[] effectIdList = {8, 6, 7};
	
	public int add_damage;
	public int add_score;
	
	protected override void Awake() {
		base.Awake();
	}
	
	protected override void init() {
		// Set before base.init runs.
		triggerType = triggerTypeState.ColliderHit;
		base.init();
		// Damage is at least 1, and the score is never negative.
		if (add_damage <= 0) add_damage = 1;
		if (add_score  < 0 ) add_score  = 0;
	}
	
	protected override void normalProc() {
		base.normalProc();
	}
	
	protected override void OnTrigger() {
		base.OnTrigger();
		if (rungame.IsFever || rungame.is_item_dash || rungame.IsGigantic)
		{
			hitDestroy();
		}
		else if(player.muteki_time <= 0)
		{
			hitDamage();
		}
	}
	
	protected virtual void hitDestroy() {
		SingletonMonoBehaviour<SoundManager>.Instance.Play(104, SoundManager.Port.Hit, 0, 100);
		Quaternion rotate = rungame.Player.transform.rotation;
		SingletonMonoBehaviour<EffectManager>.Instance.Create(effectIdList[(int)type], rungame.Player.NyankoPosition, rotate);
		rungame.Skill.DestroyObject(add_score, type);
		Destroy(parentObject, .1f);
	}
	
	protected void hitDamage(int effectId) {
		SingletonMonoBehaviour<SoundManager>.Instance.Play(105, SoundManager.Port.Hit, 0, 100);
		GameObject effectObj = SingletonMonoBehaviour<EffectManager>.Instance.Create(effectId);
		// Attached to the player's effect transform at zero offset and rotation, so it follows the
		// player.
		effectObj.transform.parent        = rungame.Player.EffectTransform;
		effectObj.transform.localPosition = Vector3.zero;
		effectObj.transform.localRotation = Quaternion.identity;
		rungame.Skill.AddDamage(add_damage, true);
	}
	
	/// <summary>
	/// Subclasses can override this to choose another effect id.
	/// </summary>
	protected virtual void hitDamage() {
		hitDamage(5);
	}
}
