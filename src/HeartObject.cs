/*
 * Recovery item that joins a heart group on each init. When collected, it plays a sound, passes
 * its effect, val and add_score to the skill system and reports a group hit. If it is deleted
 * without being hit, it reports a group miss instead.
 */
using UnityEngine;

//----------------------------------------
/// 回復アイテム
//----------------------------------------
public class HeartObject : Itembase , IGroupBonus {

	public int GroupId { get; set; }
	public int GroupNo { get; set; }

	[SerializeField]
	int groupBonus = 10;

	public int GroupBonus {
		get { return groupBonus; }
		set { groupBonus = value; }
	}



	public float	val;

	protected override void Awake () {
		
		hit_effect_id = CommonEffectID.HeartS;

		// A zero or negative bonus is raised to 1 before base Awake runs.
		if ( GroupBonus <= 0 ){
			GroupBonus = 1;
		}
		base.Awake();
	}
	protected override void init () {
		base.init();
		rungame.SetHeartGroup (this);
	}
	
	// Update is called once per frame
	protected override void normalProc () {
		base.normalProc();
	}
	
	protected override void hit () {
		base.hit();
		SingletonMonoBehaviour<SoundManager>.Instance.Play((int)SoundDefine.ADX_SE.SE_RE_OPG, SoundManager.Port.Item, 0, 100);
		rungame.Skill.SetHeart (effect, val, add_score);
		rungame.HeartGroupAttack(this);
	}

	public override void Delete() {
		if ( ! onHit ){
			rungame.HeartGroupMiss (this);
		}
		base.Delete();
	}
}
