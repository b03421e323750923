/*
 * Wall that shoves the player sideways on collider contact. Contacts with the wall's children
 * count, and the root of its hierarchy serves as the wall's position. Each new wall touched raises
 * a shared hit count. Once that count passes MaxHitCount, or in gigantic mode, the player is
 * lifted and dropped onto the ground instead. Otherwise displacement moves the player to one side
 * of the wall and, under flick control, resets the lateral move power.
 */
using UnityEngine;

public class wallObject : TriggerObjectBase {
	
	public float hit_movepower;
	
	private int count; // 連続で当たってたらカウントする
	
	private const  int 	 MaxHitCount = 3;
	private const  float WaitTIme = 0.1f;
	private         float wait;
	
	private float beforePlayerPos;
	
	/// <summary>
	/// Static, so it is shared by every wall and a new wall is counted only when the player
	/// switches walls.
	/// </summary>
	private static GameObject lastHitObj; // 最後に当たったオブジェクト
	
	protected override void Awake() {
		triggerTagNames = new string[]{"Player"};
		triggerType     = triggerTypeState.ColliderHit;
		isChildTrigger  = true;
		
		
		// For example, 2 becomes 1.6.
		hit_movepower = hit_movepower / 2f + 0.6f;
		
		Transform tmpTransform = transform.parent;
		// Climbs to the root transform; the wall must have a parent for this to work.
		while( tmpTransform.parent != null )
		{
			tmpTransform = tmpTransform.parent;
		}
		parentObject = tmpTransform.gameObject;
		
		gameObject.layer = LayerMask.NameToLayer ("Ignore Raycast");
		
		base.Awake();
	}
	
	void FixedUpdate ()
	{
		// Records the player's x each physics step, so displacement can tell which way the player
		// has just moved.
		beforePlayerPos = player.NyankoLocalPosition.x;
	}
	
	protected override void normalProc() {
		base.normalProc();
		isHit = false;
	}
	
	protected override void OnTrigger() {
		// Within 0.1s of the last push the same wall is not counted again; after that, lastHitObj
		// is cleared.
		if (wait > 0) { wait -= Time.deltaTime; } else { lastHitObj = null; }
		
		if( lastHitObj != this.gameObject ) {
			lastHitObj = this.gameObject;
			++count;
		}
		
		if(rungame.IsGigantic || count > MaxHitCount){
			// Lifts the player 5 units, checks the ground, then sets y to the ground height.
			Vector3 localpos = player.NyankoLocalPosition + Vector3.up * 5f;
			player.NyankoLocalPosition = localpos;
			player.checkGround();
			localpos.y = player.GroundLocalPosition.y;
			player.NyankoLocalPosition = localpos;
		}
		else {
			displacement();
			wait = WaitTIme;
		}
		
		base.OnTrigger();
	}
	
	private void displacement()
	{
		Vector3 localpos = parentObject.transform.localPosition;
		float wallpos = localpos.x;
		float playerpos = player.NyankoLocalPosition.x;
		float disps = 0;
		
		// Near the ±4 lane edges the push goes inward, then toward the side the player is moving,
		// then toward the side the player is on, and at random on a tie. For example, with the
		// wall at 3 and push 1.6, 4.6 > 4, so the player is placed at 1.4.
		if(wallpos - hit_movepower < -4)         { disps = wallpos + hit_movepower - playerpos; }
		else if(wallpos + hit_movepower > 4)     { disps = wallpos - hit_movepower - playerpos; }
		else if(player.move_power.x < 0 && beforePlayerPos > playerpos)	{ disps = wallpos + hit_movepower - playerpos; }
		else if(player.move_power.x > 0 && beforePlayerPos < playerpos)	{ disps = wallpos - hit_movepower - playerpos; }
		else if(wallpos < playerpos)             { disps = wallpos + hit_movepower - playerpos; }
		else if(wallpos > playerpos)             { disps = wallpos - hit_movepower - playerpos; }
		else if(Random.Range(0,2) == 0)          { disps = wallpos + hit_movepower - playerpos; }
		else                                     { disps = wallpos - hit_movepower - playerpos; }
		
		Vector3 pLocalpos = player.NyankoLocalPosition;
		pLocalpos.x = playerpos + disps;
		player.NyankoLocalPosition = pLocalpos;
		if( player.ControllType == PlayerTouchController.ControllType.Flick ) {
			if( disps < 0 ) {
				// For the player at 1.4 after a leftward push, move power becomes -1.4.
				if( pLocalpos.x > 0 ) {
					player.move_power.x = -pLocalpos.x;
				}
				else {
					player.move_power.x = -2.5f - pLocalpos.x;
				}
			}
			else {
				if( pLocalpos.x > 0 ) {
					player.move_power.x = 2.5f - pLocalpos.x;
				}
				else {
					player.move_power.x = -pLocalpos.x;
				}
			}
		}
		Debug.Log("## movePoweeeeeer!!! " + disps );
	}
}
