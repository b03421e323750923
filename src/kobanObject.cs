/*
 * Coin pickup that belongs to a group. init registers it with the run game's group tracking. A hit
 * reports the coin and a group attack, while deletion without a hit reports a group miss. The coin
 * spins until it is hit or pulled by the magnet.
 */
using UnityEngine;

public class kobanObject : Itembase, IGroupBonus {
	
	public enum Type
	{
		Copper,
		Silver,
		Gold,
		Oban,
		
		Num
	}
	[SerializeField] private Type type = Type.Copper;
	
	public int GroupId		{ get; set; }
	public int GroupNo		{ get; set; }
	public int GroupBonus	{ get { return groupBonus; } set { groupBonus = value; } }
	
	[SerializeField] private int groupBonus = 10;
	
	protected override void Awake() {
		hit_effect_id = CommonEffectID.GetKoban;
		// A zero or negative bonus is raised to 1.
		if (GroupBonus <= 0) GroupBonus = 1;
		base.Awake();
	}
	
	protected override void init() {
		base.init();
		rungame.setKobanGroup(this);
	}
	
	protected override void normalProc() {
		base.normalProc();
	}
	
	protected override void procDistance() {
		if (!onHit && !onMagnet) {
			// Turns 180 degrees per second, wrapped to 0–360.
			transform.localRotation = Quaternion.Euler(new Vector3(0, Time.time*180%360, 0));
		}
		base.procDistance();
	}
	
	protected override void hit() {
		base.hit();
		SingletonMonoBehaviour<SoundManager>.Instance.Play(101, SoundManager.Port.Item, 30, 100);
		rungame.Skill.HitKoban(add_koban, add_score, type);
		rungame.kobanGroupAttack(this);
	}
	
	public override void Delete() {
		// Only a coin leaving without being collected counts as a miss for its group.
		if (!onHit) {
			rungame.kobanGroupMiss(this);
		}
		base.Delete();
	}
}
