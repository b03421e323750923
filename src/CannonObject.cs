/*
 * Cannon gimmick that reacts first to distance and then to contact. Each frame, procDistance runs
 * through the base class and advances a one-way state: within 50 units it calls AreaChangePrepare
 * on the player, and within 20 units it calls LockLine and then waits. OnTrigger plays the
 * object's animation at 0.7 speed and registers the object with the run game. PlayFire attaches
 * the fire effect at the muzzle bone, plays the sound and shakes the camera.
 */
using UnityEngine;

public class CannonObject : TriggerObjectBase {

	enum State
	{
		CheckPrepareDistance,
		CheckEventStartDistance,
		WaitInCannon,
	}
	public string cannon_effect_str;	//エフェクトの名前

	private const string firePosName = "root/00/main_00/main_02";

	public float value = 4f;
	
	State state;

	protected override void Awake()
	{
		base.Awake();
	}

	protected override void init()
	{
		// An empty name falls back to "jump"; a null name is left unchanged because the check
		// compares against string.Empty.
		if( cannon_effect_str == string.Empty ) cannon_effect_str = "jump";
		// Distance deletion is turned off, so the base procDistance never removes the cannon as
		// the player moves past it.
		this.IsOutOfDistanceDelete = false;
		this.triggerType = triggerTypeState.ColliderHit;
		state = State.CheckPrepareDistance;
	}

	protected override void normalProc()
	{
		base.normalProc();
	}

	protected override void alwaysProc()
	{

	}

	protected override void procDistance()
	{
		base.procDistance();
		switch( state )
		{
		case State.CheckPrepareDistance:
			if( distance <= 50 )
			{
				player.AreaChangePrepare();
				state = State.CheckEventStartDistance;
			}
			break;

		case State.CheckEventStartDistance:
			if( distance <= 20 )
			{
				player.LockLine();
				state = State.WaitInCannon;
			}
			break;
		}
	}

	protected override void OnTrigger()
	{
		base.OnTrigger();
		GetComponent<Animation>()[GetComponent<Animation>().clip.name].speed = 0.7f;
		GetComponent<Animation>().Play();
		rungame.SetCannon( this.gameObject );
	}

	void PlayFire()
	{
		GameObject gm = SingletonMonoBehaviour<EffectManager>.Instance.Create((int)CommonEffectID.cannonFire, Vector3.zero, Quaternion.identity);
		gm.transform.SetParent(transform.FindChild(firePosName), false);
		Destroy(gm, 5f);

		SingletonMonoBehaviour<SoundManager>.Instance.Play((int)SoundDefine.ADX_SE.SE_RE_CANNON, SoundManager.Port.Effect, 255, 100);
		rungame.SetCameraShake(0.1f,0.3f);
	}
}
