/*
 * Base for collectable items, adding an optional ground shadow, magnet pull and hit handling to
 * Objectbase's distance tracking. During a pull, procDistance moves the item toward the player
 * over ON_MAGNET_COUNT frames. Otherwise it starts a pull when a dash or magnet item is active and
 * the item is within MAGNET_START_SIZE, or else falls back to base deletion. A hit comes from a
 * player trigger, from coming within 2 units or from the end of the pull. It creates the effect,
 * sets onHit, raises OnHit and deletes the item.
 */
using UnityEngine;

//----------------------------------------
/// ゲームのアイテム用基底クラス
//----------------------------------------
public class Itembase : Objectbase {

	protected const int MAGNET_START_SIZE = 10;
	protected const int ON_MAGNET_COUNT = 10;
	protected const int HIT_SE_PRIORITY = 30;


	public bool IsMagnet;
	public bool UseShadow;

	protected CommonEffectID hit_effect_id;

	public int add_score;
	public int add_koban;

	protected GameObject shadow;
	protected GameObject effect;
	protected bool onHit;
	protected bool onMagnet;

	public System.Action<GameObject> OnHit = (a) => {};

	int magnetCnt;
	Vector3 defaultShadowPosition;

	protected override void Awake () {
		base.Awake();
		if( UseShadow )
		{
			shadow = Instantiate( Resources.Load( "GamePrefabs/Stages/Shadow/Shadow" ) ) as GameObject;
			if( shadow != null)
			{
			shadow.transform.parent = this.transform;
			defaultShadowPosition = new Vector3(0,shadow.transform.localPosition.y,0);
			shadow.transform.localPosition = defaultShadowPosition;
			shadow.transform.localScale = new Vector3(0.5f,0.01f,0.5f);
			}
		}

		// Zero or negative rewards are raised to 1.
		if ( add_score <= 0 ){
			add_score = 1;
		}

		if ( add_koban <= 0 ){
			add_koban = 1;
		}

		// Magnet attraction is forced on here, overriding any inspector value.
		IsMagnet = true;
	}
	
	protected override void init (){
		base.init();
		onHit = false;
		onMagnet = false;
		magnetCnt = ON_MAGNET_COUNT;
	}

	public void SetShadowPosition(bool isGround){

		if( !UseShadow || shadow == null) return;

		RaycastHit hit;
		bool isHit = false;
		float closeDistance = 9999f;
		Vector3 hitPosition = Vector3.zero;
		Vector3 direction = transform.TransformDirection(Vector3.down);
		// The ray origin is moved one unit against the down direction, that is, above the item in
		// its own frame, and the cast reaches 10 units.
		Vector3 ray = transform.position - direction;
		int layerMask = (1 << 0) + (1 << 2) + (1 << 9);
		// Inverting the sum excludes layers 0, 2 and 9 and tests every other layer.
		layerMask = ~layerMask;
		if (Physics.Raycast(ray, direction, out hit, 10f, layerMask))
		{
			if( hit.transform.tag == "ground" || hit.transform.tag == "object" )
			{
				if( closeDistance > hit.distance )
				{
					closeDistance = hit.distance;
					hitPosition = hit.point;
					isHit = true;
				}
			}

		}
		
		if(isHit)
		{	
			Debug.DrawRay(ray, direction* closeDistance, Color.red);
			shadow.transform.position = hitPosition;
		}else{
			Debug.DrawRay(ray, direction*10, Color.blue);

			// With no ground or object below, the shadow goes back to its spawn offset when
			// isGround is set; otherwise it is pushed 100 units down.
			if (isGround) {
				shadow.transform.localPosition = defaultShadowPosition;
			} else {
				shadow.transform.localPosition = new Vector3( 0 , -100 ,0 );
			}
		}
	}
	
	// Update is called once per frame
	protected override void normalProc () {
		base.normalProc();
	}
	protected override void procDistance () {
		if ( ! onHit ){
			if ( onMagnet ){
				// Within 2 units, the item is collected at once.
				if ( distance < 2 ){
					hit ();
					return;
				}
				magnetCnt--;
				if ( magnetCnt > 0 ){
					// Lerp from the player toward the current position with weight per shrinks the
					// remaining gap to per of itself. At magnetCnt 9, the item covers 10% of the
					// gap; at 1, it covers 90%; at 0, it is hit.
					float per = magnetCnt;
					per /= ON_MAGNET_COUNT;
					transform.position = Vector3.Lerp ( rungame.Player.NyankoPosition , transform.position, per );
				}else{
					hit ();
				}
			}else{
				if ( rungame.is_item_dash || rungame.is_item_magnet ){
					if ( IsMagnet && distance < MAGNET_START_SIZE  ){
						onMagnet = true;
					}
				}
				// Out-of-range deletion is skipped from the frame the pull begins.
				if ( ! onMagnet ){
					base.procDistance();
				}
			}
		}
	}

	void OnTriggerEnter (Collider other) {
		if ( ! onHit ){
			if ( other.gameObject.tag == "Player" ){
				hit();
			}
		} 
	}
	protected virtual void hit () {

		effect = createHitEffect ();
		onHit = true;
		OnHit(gameObject);
		Delete ();
	}

	protected GameObject createHitEffect() {
		return createHitEffect (transform.position, transform.rotation);
	}
	protected GameObject createHitEffect(Vector3 position , Quaternion rotation ) {
		return SingletonMonoBehaviour<EffectManager>.Instance.Create ((int)hit_effect_id, position, rotation);
	}
	
	/// <summary>
	/// Clearing IsCache sends Delete down the destroy path instead of returning the parent to the
	/// pool.
	/// </summary>
	void OnDestroy() {
		IsCache = false;
		Delete ();
	}

	public override void Delete() {
		base.Delete ();
	}
}
