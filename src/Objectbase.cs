/*
 * Base for road objects. Awake captures the parent, run game and player, and init restores the
 * spawn pose. Each frame, normalProc measures the distance from the parent to the player and keeps
 * the smallest distance seen. procDistance deletes the object only after the player has moved away
 * past that closest point. Delete either unlinks the parent from its road and returns it to the
 * pool, or destroys it.
 */
using UnityEngine;

//----------------------------------------
/// ゲームのオブジェクト用基底クラス
//----------------------------------------
public class Objectbase : GameBase {
	public bool IsCache;
	public bool IsOutOfDistanceDelete = true;
	public float DistansDeleteValue = 6.0f;
	
	protected GameObject parentObject;
	protected RunGame rungame;
	protected Player player;

	Vector3 defaultPos;
	Quaternion defaultAngle;

	float min_distance;
	protected float distance;

	public Road ParentRoad { get; set; }

	public void setParentRoad(Road road){
		this.ParentRoad = road;
	}

	public virtual void onTap(){}

	protected override void Awake () {
		base.Awake();

		if ( transform.parent == null ){
			Debug.LogError ( gameObject.name + "に親が設定されていません。" );
			Destroy ( this );
			return;
		}

		parentObject = transform.parent.gameObject;
		controller = Controller.getInstance ();
		rungame = controller.rungame;
		player = rungame.Player;
		defaultPos = transform.localPosition;
		defaultAngle = transform.localRotation;
	}

	protected override void init()
	{
		base.init();
		transform.localPosition = defaultPos;
		transform.localRotation = defaultAngle;
		min_distance = 999999f;
		distance = min_distance;
		AnimationTriger anim = GetComponent<AnimationTriger>();		//アニメーションの方も初期化
		if( anim != null ) anim.init();
	}

	public void Init()
	{
		init();
	}

	protected override void normalProc () {
		base.normalProc();
		// The minimum is updated from the previous frame's distance before the new one is
		// measured, so it lags one frame.
		if ( min_distance > distance ){
			min_distance = distance;
		}
		distance = Vector3.Distance (parentObject.transform.position, rungame.Player.transform.position );
		procDistance ();
	}
	protected virtual void procDistance() {
		// Example: with a closest approach of 2 and a current distance of 7.5, 2 < 6.5 and 7.5 > 6
		// (the default), so the object is deleted. The 1-unit margin requires the distance to grow
		// by more than 1 from the minimum.
		if ( IsOutOfDistanceDelete && min_distance < (distance-1) && distance > DistansDeleteValue ){
			Delete ();
		}
	}
	
	public virtual void Delete() {
		if ( IsCache ){
			if (ParentRoad != null)
				ParentRoad.removeItemObject (parentObject);
			// Distances are reset so a pooled object starts from a fresh minimum when reused.
			min_distance = 999999f;
			distance = min_distance;
			rungame.pool.setPool(transform.parent.gameObject, string.Empty);
		}else{
			// When the parent holds other children, only this object is destroyed and the siblings
			// stay; when this object is the sole child, the whole parent goes.
			if ( parentObject.transform.childCount > 1 ){
				Destroy (this.gameObject);
			}else{
				Destroy (parentObject);
			}
		}
	}
}
