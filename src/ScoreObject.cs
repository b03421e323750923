/*
 * Score coin item that joins a score group on each init. When collected, it plays the pickup
 * sound, passes add_score and its type to the skill system and reports a group hit. If it is
 * deleted without being hit, it reports a group miss instead.
 */
using UnityEngine;

//----------------------------------------
/// スコアアイテム
//----------------------------------------
public class ScoreObject : Itembase , IGroupBonus {

	/// <summary>
	/// Num counts the entries and is not a coin type.
	/// </summary>
	public enum Type {
		Copper,
		Silver,
		Gold,
		BigCopper ,
		BigSilver ,
		BigGold ,
		Num ,
	}

	[SerializeField]
	Type type;

	public int GroupId { get; set; }
	public int GroupNo { get; set; }

	[SerializeField]
	int groupBonus = 10;

	public int GroupBonus {
		get { return groupBonus; }
		set { groupBonus = value; }
	}

	protected override void Awake () {
		
		hit_effect_id = CommonEffectID.GetScore;

		// A zero or negative bonus is raised to 1 before base Awake runs.
		if ( GroupBonus <= 0 ){
			GroupBonus = 1;
		}
		base.Awake();
	}
	protected override void init () {
		base.init();
		rungame.SetScoreGroup (this);
	}
	
	// Update is called once per frame
	protected override void normalProc () {
		base.normalProc();
	}
	
	protected override void hit () {
		base.hit();
		SingletonMonoBehaviour<SoundManager>.Instance.Play((int)SoundDefine.ADX_SE.SE_RE_GET, SoundManager.Port.Item, 30, 100);
		rungame.Skill.HitScore (add_score, type);
		rungame.ScoreGroupAttack(this);
	}

	public override void Delete() {
		if ( ! onHit ){
			rungame.ScoreGroupMiss (this);
		}
		base.Delete();
	}
}
