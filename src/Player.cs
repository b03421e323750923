/*
 * Controls a runner character whose root follows a navigation transform, reads touch input events,
 * steers a child model sideways within bounds, and runs jumps along a sampled height curve keyed
 * to the game's distance meter. Awake builds one model per non-null loaded character, wires the
 * input events, and starts a coroutine that places the main model once it has loaded. After that,
 * FixedUpdate runs every physics step: it places the root by follow state, spends lateral power,
 * raycasts for ground in checkGround, then resolves height in moveProc. The jump fields (IsJump,
 * IsFall, jump_start_meter, jump_meter_val, jump_start_y) are shared by setJump,
 * setSpecialAttackJump, jumpHandler and moveProc. isDirect and IsDeath decide whether input is
 * accepted.
 */
using UnityEngine;
using System.Collections;
using System;
using Network.Api.DataModel;

public class Player : CharacterBase
{
	/// <summary>
	/// Normalized heights at evenly spaced points of jump progress. moveProc interpolates linearly
	/// between neighbours and scales the result by 3.7, or 6.66 for big jumps. With six entries,
	/// progress 0.5 maps to index 2.5, halfway between 0.85 and 1.0, giving 0.925.
	/// </summary>
	[SerializeField]
	private float[] jumpPath = {
		0.0f,0.65f,0.85f,1.0f,0.6f,0.0f
	};

	/// <summary>
	/// Per-step lateral caps, multiplied by rungame.CurrentSpeed * 0.01 in
	/// getGrobalControlMaxSpeed. At speed 100, flick input moves the model at most 0.5 units per
	/// FixedUpdate.
	/// </summary>
	private const float flickControllMaxSpeed = 0.5f;
	private const float linerControllMaxSpeed = 0.7f;
	/// <summary>
	/// Starting value for RunDamageToOneSecond. FixedUpdate also uses it as the right-hand x bound
	/// in flick mode.
	/// </summary>
	private const float runDamageToOneSecond = 2.5f;
	/// <summary>
	/// UpdateOneSecondDamage adds this to RunDamageToOneSecond, and AttackProc passes it as the
	/// camera-shake strength.
	/// </summary>
	private const float RunDamageAddValue = 0.2f;

	/// <summary>
	/// Pending movement. x is the lateral distance still to travel, spent over several FixedUpdates
	/// at no more than the speed cap per step. y is the vertical delta that moveProc applies in the
	/// current step.
	/// </summary>
	public Vector2 move_power;

	/// <summary>
	/// Grows by 0.2 per UpdateOneSecondDamage call: 2.5, then 2.7, then 2.9.
	/// </summary>
	public float RunDamageToOneSecond = runDamageToOneSecond;

	/// <summary>
	/// Both callbacks default to empty lambdas, so they can be invoked without a null check.
	/// OnEndStartJump fires on landing from the opening jump.
	/// </summary>
	public Action OnEndStartJump = new Action(() => { });
	public Action OnLockLine = new Action(() => { });

	private PlayerTouchController playerController;

	/// <summary>
	/// Slot 0 is the main model and slot 2 the helper. A slot stays null when the loaded list has
	/// null at that index.
	/// </summary>
	private Nyanko[] nyankos = new Nyanko[3];
	private Nyanko nyanko                            { get { return nyankos[ 0 ]; } }
	private Nyanko helperNyanko                      { get { return nyankos[ 2 ]; } }
	public Nyanko Helper{ get { return helperNyanko; } }

	private Navi navi;

	/// <summary>
	/// FixedUpdate counts this down by fixedDeltaTime, and only values above 0 count as active.
	/// While it is active, checkGround keeps the ground under the navi when no ray hits.
	/// </summary>
	[HideInInspector]
	public float muteki_time;

	private GameObject run_effect;

	/// <summary>
	/// At most one of these two effects is active at a time; normalProc picks it from the health
	/// ratio.
	/// </summary>
	private GameObject[] ase_effect = new GameObject[2];

	/// <summary>
	/// Tilt set from the lateral step in FixedUpdate and multiplied by 20 to give degrees of z
	/// rotation.
	/// </summary>
	float powerKatamuki;
	/// <summary>
	/// Jump progress is (rungame.Meter - jump_start_meter) / jump_meter_val, so moving this value
	/// shifts where on the curve the model is.
	/// </summary>
	float jump_start_meter;
	float jump_start_y;
	public bool is_start_jump;

	/// <summary>
	/// Meters of run distance that one full jump curve spans.
	/// </summary>
	float jump_meter_val;

	/// <summary>
	/// IsDirect already includes IsDeath, so this is false in direct mode, while dead, or while the
	/// controller is locked.
	/// </summary>
	public bool IsPlayerControll                    { get { return !( IsDirect || IsDeath || controller.is_lock ); } }
	private bool isDirect;
	/// <summary>
	/// The getter reports true while dead even if the backing flag is clear. FixedUpdate reads the
	/// raw field to decide whether to rotate the model.
	/// </summary>
	public bool IsDirect       { get { return isDirect || IsDeath; } set { isDirect = value; } }
	/// <summary>
	/// Dead zone of 0.02 on each side, so leftover lateral power counts as stopped. Flick input
	/// only registers while this is false.
	/// </summary>
	public bool IsMove         { get { return !( -0.02f < move_power.x && move_power.x < 0.02f ); } }
	public bool IsAttack       { get { return nyanko.IsAttack; } }
	public Vector3 NyankoPosition     { get { return nyanko.Position;    } }
	public Vector3 NyankoLocalPosition{ get { return nyanko.LocalPosition;  } set { nyanko.LocalPosition = value; } }
	public Vector3 NyankoHeadPosition { get { return nyanko.HeadTransform.position; } }
	public Vector3 NyankoScale        { get { return nyanko.LocalScale;    } }

	private Transform effectTransform;
	public Transform EffectTransform{ get { return effectTransform; } }

	[SerializeField]
	public bool IsAreaChangePrepare;

	[HideInInspector]
	public bool IsJump;
	[HideInInspector]
	public bool IsFall;
	[HideInInspector]
	public bool IsDrop;

	public float Attack{ get{ return parameter.Attack; } set{ parameter.Attack = value; } }
	public float Defence{ get{ return parameter.Defence; } set{ parameter.Defence = value; } }
	public float Health{ get{ return parameter.Health; } set{ parameter.Health = value; } }
	public NKBDefine.ElementType Element{ get { return parameter.Element; } }
	public bool IsRun{ get { return nyanko.IsRun; } }

	protected GameObject groundPos;

	/// <summary>
	/// Ray origin offsets as multiples of half-unit left and back navi axes. The first three cover
	/// the centre line; all nine form a 3x3 grid used while gigantic.
	/// </summary>
	Vector2[] checkPosDatas = new Vector2[]{
		new Vector2(0f,0f), new Vector2(0f,0.7f), new Vector2(0f,-0.7f),
		new Vector2(1f,0f), new Vector2(1f,0.7f), new Vector2(1f,-0.7f),
		new Vector2(-1f,0f), new Vector2(-1f,0.7f), new Vector2(-1f,-0.7f),
	};

	/// <summary>
	/// The setter keeps only the height of the given world point. After groundPos is placed there,
	/// its local x and z are replaced by the model's, so the marker sits directly under the model.
	/// </summary>
	public Vector3 GroundPosition
	{
		get{ return groundPos.transform.position; }
		set{
			groundPos.transform.position = value;
			Vector3 pos = NyankoLocalPosition;
			pos.y = groundPos.transform.localPosition.y;
			groundPos.transform.localPosition = pos;
		}
	}
	public Vector3 GroundLocalPosition{ get{ return groundPos.transform.localPosition; } }

	public PlayerTouchController.ControllType ControllType{ get{ return playerController.GetControllType; } }

	private NaviFollowState naviFollowType;
	/// <summary>
	/// Setting a new follow type resets followAnimeCount, so each transition animation starts from
	/// frame zero.
	/// </summary>
	public NaviFollowState NaviFollowType{ get{ return naviFollowType; } set{ naviFollowType = value;followAnimeCount=0;} }
	private int followAnimeCount;

	public AttackState SAttackState;

	public bool IsToriItemSkill{ get { return false; } }

	/// <summary>
	/// Jumps left while airborne. jumpHandler refills it to MaxJumpNum on a ground tap, and setJump
	/// decrements it. The special jump forces it to 0, and the gimmicks set it to 1.
	/// </summary>
	private int jumpCount;
	public int JumpCount{ get { return jumpCount; } }
	public int MaxJumpNum{ get { return nyanko.MaxJumpNum; } }

	public bool IsCanon{ get; set; }

	/// <summary>
	/// When set, the curve scale is 6.66 instead of 3.7 and the height cap of 28 is lifted. It is
	/// cleared on landing.
	/// </summary>
	private bool isBigJump;

	private GameObject throughEnemyCollision;

	// Use this for initialization
	protected override void Awake()
	{
		base.Awake();
		Data.UserData userData = SingletonBase<Data.UserData>.Instance;

		// Every model component is added to the same NyankoPos child, and the index passed to
		// CreateModel tells them apart. The list must not be longer than the three slots.
		MainCharacter[] mainCharacterList = controller.GameData.RunGameLoad.MainCharacterLoadList;
		for( int i=0;i<mainCharacterList.Length;i++ ){
			if( mainCharacterList[ i ] == null ){
				nyankos[ i ] = null;
				continue;
			}

			nyankos[i] = transform.FindChild("NyankoPos").gameObject.AddComponent<Nyanko>();
			nyankos[i].CreateModel(mainCharacterList[ i ],i);
			nyankos[i].SetParameter( mainCharacterList[ i ] );
			nyankos[i].MaxJumpNum = mainCharacterList[ i ].LvData.jump;
		}
		// Slot 0 must be filled: the main flag, the parameter, and the effect parent all read it.
		nyanko.IsMainCharacter = true;
		// The helper stays disabled until setSpecialAttackJump enables it.
		helperNyankoSetDisable();

		// From here on, Attack, Defence and Health go through the main model's parameter.
		parameter = nyanko.Parameter;

		// A bare child object that serves as the ground marker. checkGround writes it and moveProc
		// reads its local height.
		groundPos = new GameObject();
		groundPos.transform.parent = transform;
		groundPos.name = "groundPos";

		run_effect = transform.FindChild("NyankoPos/run_effect").gameObject;

		for( int i=0;i<2;i++ ){
			ase_effect[i] = transform.FindChild("NyankoPos/ase"+(i+1)+"_effect").gameObject;
		}

		playerController = GetComponent<PlayerTouchController>();
		playerController.SetPlayerObject( this );
		playerController.OnJump += onJumpEvent;
		playerController.OnLinerMove += onLinerMoveEvent;
		playerController.OnFlickMove += onFlickMoveEvent;
		playerController.OnSpecialAttack += onSpecialAttackEvent;

		// Reparented without keeping the world pose. SetDash and landing move it again later.
		effectTransform = transform.FindChild("NyankoPos/otherEffect");
		effectTransform.SetParent( nyanko.ParentTransform,false );

		throughEnemyCollision = transform.FindChild("ThroughObjectCollision").gameObject;
		throughEnemyCollision.SetActive( false );

		StartCoroutine("setStartPosition");

	}

	/// <summary>
	/// Polls at the end of each frame until the main model reports loaded. Then it sets the model's
	/// local height to 13.1, resolves the ground, and sets isLoad.
	/// </summary>
	IEnumerator setStartPosition(){

		while( !nyanko.IsLoad ){
			yield return new WaitForEndOfFrame();
		}

		NyankoLocalPosition = Vector3.up * 13.1f;
		checkGround();
		isLoad = true;
	}

	/// <summary>
	/// Removes the handlers added in Awake, so the controller no longer calls into this destroyed
	/// object.
	/// </summary>
	void OnDestroy(){

		if( playerController != null ){
			playerController.OnJump -= onJumpEvent;
			playerController.OnLinerMove -= onLinerMoveEvent;
			playerController.OnFlickMove -= onFlickMoveEvent;
			playerController.OnSpecialAttack -= onSpecialAttackEvent;
		}
	}

	protected override void init()
	{
		base.init();
		navi = SingletonMonoBehaviour<Navi>.Instance;

		SAttackState = AttackState.None;

		// Starts in direct mode, so input is ignored until startJumpWait clears it.
		IsDirect = true;

		IsJump = false;
		IsFall = false;
		IsDrop = false;
		IsDeath = false;
		move_power = new Vector2();
		powerKatamuki = 0;
		NaviFollowType = NaviFollowState.RunGameFollow;

		rungame.SpeedValueChanged += onSpeedValueChanged;

	}



	void FixedUpdate()
	{
		if( muteki_time > 0.0f ){
			muteki_time -= Time.fixedDeltaTime;
		}

		Vector3 move_pos = NyankoLocalPosition;

		Transform navi_position = navi.Transform;

		// Dead: only height changes. A dropping model sinks 0.3 and moves 0.1 in z per step until
		// it is below -99. Otherwise it falls 0.3 per step and snaps to the ground once within 0.1
		// of it. The return skips following and ground checks.
		if (IsDeath)
		{
			if( IsDrop ){
				if( move_pos.y > -99f ){
					move_pos.y -= 0.3f;
					move_pos.z += 0.1f;
				}
			}else{
				float ground_y = GroundLocalPosition.y;
				if( move_pos.y + move_power.y <= ground_y + 0.1f ){
					move_pos.y = ground_y;
				}else{
					move_pos.y += -0.3f;
				}
			}
			NyankoLocalPosition = move_pos;
			return;
		}


		switch( NaviFollowType ){
		// followAnimeCount climbs to 30. Dividing by 15 gives segment 0, 1 or 2, and the remainder
		// over 15 gives the fraction within it; for example, count 17 gives segment 1 at 2/15.
		case NaviFollowState.Front:
			if( followAnimeCount < 30 ){
				followAnimeCount++;
			}
			
			float fCount = followAnimeCount%15;
			Transform targetTrans_F = SingletonMonoBehaviour<Navi>.Instance.GetFrontTransform( followAnimeCount/15 , fCount/15f );
			transform.position = targetTrans_F.position;
			transform.rotation = targetTrans_F.rotation;
			break;

		// Counts to 80 across two 40-step segments while lifting along the target's up axis.
		// up_value is 0 at count 0, about 9.66 at 40, and 24 at 80. Returns before lateral
		// movement and ground checks.
		case NaviFollowState.FrontUp:
			if( followAnimeCount < 80 ){
				followAnimeCount++;
			}
			float fCount_FU = (float)followAnimeCount;
			float up_value = ( Mathf.Cos( (80-fCount_FU )/160*Mathf.PI ) * 2 + 1 ) * fCount_FU / 10;
			Transform targetTrans_FU = SingletonMonoBehaviour<Navi>.Instance.GetFrontTransform( followAnimeCount/40 , (fCount_FU%40f)/40f );
			transform.position = targetTrans_FU.position + targetTrans_FU.TransformDirection( Vector3.up )* up_value;
			transform.rotation = targetTrans_FU.rotation;
			return;

		case NaviFollowState.JustPosition:
			transform.position = navi_position.position;
			transform.rotation = navi_position.rotation;
			break;
		// The lerp factor rises by 0.01 per step and reaches 1 at count 100, so position converges
		// on the navi while rotation eases at a fixed 10 percent.
		case NaviFollowState.LerpFollow:
			Debug.Log("followAnimeCount : "+followAnimeCount);
			if( followAnimeCount < 100 ){
				followAnimeCount++;
			}
			transform.position = Vector3.Lerp( transform.position , navi_position.position,followAnimeCount/100f );
			transform.rotation = Quaternion.Lerp( transform.rotation , navi_position.rotation,0.1f );
			break;
		// Returns before any movement, rotation or ground check runs.
		case NaviFollowState.NotFollow:
			return;

		// A one-step snap that puts the root on the navi and the model at height 28, then switches
		// back to RunGameFollow and returns for this step.
		case NaviFollowState.InterrimReportFinish:
			transform.position = navi_position.position;
			transform.rotation = navi_position.rotation;
			nyanko.LocalPosition = new Vector3(0,28f,0);
			rungame.SetCameraAngle();
			NaviFollowType = NaviFollowState.RunGameFollow;
			return;

		case NaviFollowState.RunGameFollow:
			transform.position = navi_position.position;
			transform.rotation = Quaternion.Lerp( transform.rotation, navi_position.rotation, 0.1f );//直線的にやらないとforwardが噛み合わない
			break;
		}

		// Roll correction is the difference of (yaw minus roll) between the navi and the root. It
		// is applied only on a precipice; elsewhere the model's z rotation targets the tilt alone.
		Quaternion localRotation = navi_position.localRotation;
		float navi_rotate = localRotation.eulerAngles.y - navi_position.localRotation.eulerAngles.z;
		float player_model_rotate = transform.localRotation.eulerAngles.y - transform.localRotation.eulerAngles.z;
		float rotate = navi_rotate - player_model_rotate;

		if( ! navi.IsPrecipice ){
			rotate = 0f;
		}

		float minPosX = 0f;
		float maxPosX = 0f;

		// Flick bounds x to [-2.5, 2.5] and liner to [-4, 4]. Any other type leaves both bounds at
		// 0, which pins x to 0.
		switch( ControllType ){
		case PlayerTouchController.ControllType.Flick:
			minPosX = -2.5f;
			maxPosX = runDamageToOneSecond;
			break;
		case PlayerTouchController.ControllType.Liner:
			minPosX = -4f;
			maxPosX = 4f;
			break;
		}

		// Moves at most the cap per step and subtracts what it used. Example: cap 0.35 and power
		// 1.0 give x +0.35, remaining power 0.65, tilt -0.35, which is -7 degrees of z.
		if( IsMove ){
			float grobalMaxSpeed = getGrobalControlMaxSpeed();

			if( move_power.x > grobalMaxSpeed ){
				powerKatamuki = -grobalMaxSpeed;
				move_pos.x += grobalMaxSpeed;
				move_power.x -= grobalMaxSpeed;
			}else if( move_power.x < -grobalMaxSpeed ){
				powerKatamuki = grobalMaxSpeed;
				move_pos.x -= grobalMaxSpeed;
				move_power.x += grobalMaxSpeed;
			}else{
				powerKatamuki = -move_power.x;
				move_pos.x += move_power.x;
				move_power.x -= move_power.x;
			}

			Quaternion rot = Quaternion.Euler(new Vector3(0f,0f,rotate+powerKatamuki*20f ));
			
			if (!isDirect)
			{
				nyanko.LocalRotation = Quaternion.Lerp(nyanko.LocalRotation, rot, 0.5f);
			}
		}else{
			Quaternion rot = Quaternion.Euler(new Vector3(0f,0f,rotate));
			
			if (!isDirect)
			{
				nyanko.LocalRotation = Quaternion.Lerp(nyanko.LocalRotation, rot, 0.5f);
			}
		}
		

		if( move_pos.x < minPosX ){
			move_pos.x = minPosX;
		}else if( move_pos.x > maxPosX ){
			move_pos.x = maxPosX;
		}

		// Height is clamped to [-100, 28]; the upper cap does not apply during big jumps.
		if( move_pos.y < -100f ){
			move_pos.y = -100f;
		}else if( move_pos.y > 28f && !isBigJump ){
			move_pos.y = 28f;
		}
		
		// Order matters here. Position is written first so checkGround's rays start from the new
		// x, and moveProc then reads the refreshed ground height.
		NyankoLocalPosition = move_pos;

		checkGround();

		moveProc();

	}

	protected override void normalProc()
	{
		Quaternion ground_rotate = transform.rotation;

		if( IsDeath ){
			run_effect.SetActive( false );
			for( int i=0;i<ase_effect.Length;i++ ){
				ase_effect[i].SetActive( false );
			}
			return;
		}

		nyanko.SetColor( SingletonMonoBehaviour<RoadMaterialManager>.Instance.RoadColor );

		if( !run_effect.activeSelf && nyanko.IsRun ){
			run_effect.SetActive(true);
		}else if( run_effect.activeSelf && !nyanko.IsRun ){
			run_effect.SetActive(false);
		}

		run_effect.transform.rotation = ground_rotate;

		int effect_count = 0;
		
		if( run_effect.activeSelf ){

			// Only while the run effect is active. A ratio below 0.25 lights the second effect,
			// below 0.45 the first, otherwise neither; for example, 30/100 = 0.3 lights only the
			// first.
			float hp_gauge_num = parameter.Health;

			hp_gauge_num /= parameter.HealthMax;

			if( hp_gauge_num < 0.25f ){
				effect_count = 2;
			}else if( hp_gauge_num < 0.45f ){
				effect_count = 1;
			}
		}

		for( int i=0;i<ase_effect.Length;i++ ){
			if( effect_count == i+1 ){
				ase_effect[i].SetActive( true );
			}else{
				ase_effect[i].SetActive( false );
			}
		}
	}

	protected override void alwaysProc()
	{
				
	}

	public override bool IsAnimation( string str, int layer = 0 )
	{
		// Returns false until the main model exists and has loaded.
		return nyanko != null && nyanko.IsLoad && nyanko.IsAnimation( str,layer );
	}


	/// <summary>
	/// Casts rays along the navi's down axis from just above the model and keeps the nearest hit
	/// tagged ground or object. With no hit, the ground becomes the navi position, or 100 units
	/// below it when the player is not invincible, not gigantic and not on a precipice.
	/// </summary>
	public void checkGround()
	{
		navi = SingletonMonoBehaviour<Navi>.Instance;

		Vector3 myObjPosition = NyankoPosition;
		Transform naviTransform = navi.Transform;
		Vector3 naviDown = naviTransform.TransformDirection(Vector3.down);
		Vector3 naviForward = naviTransform.TransformDirection(Vector3.back) * 0.5f;
		Vector3 naviLeft = naviTransform.TransformDirection(Vector3.left) * 0.5f;


		RaycastHit hit;

		bool isGround = false;
		
		// The mask excludes layers 9 and 2 and hits every other layer.
		int layerMask = ( 1 << 9 ) + ( 1 << 2 );
		layerMask = ~layerMask;
		
		// Ray origins start 0.1 above the model while falling and 0.6 above it otherwise.
		if (IsFall){
			myObjPosition -= naviDown * 0.1f;
		}else{
			myObjPosition -= naviDown * 0.6f;
		}
		
		// レイキャストを飛ばす

		
		float posadj = 0.1f;
		
		// Larger models raise the ground marker: scale 2 gives an offset of 0.1 + 0.7 * 1 = 0.8.
		if( NyankoScale.x > 1f ){
			posadj += linerControllMaxSpeed * ( NyankoScale.x-1f );
		}

		int raycastNum = 3;
		if( rungame.IsGigantic ){
			raycastNum = 9;
		}

		float minDis = 9999f;
		Vector3 tmpHitPoint = Vector3.zero;

		for( int i=0;i<raycastNum;i++ ){
			Vector3 rayVect = myObjPosition + (naviLeft * checkPosDatas[i].x) + (naviForward * checkPosDatas[i].y);

			Debug.DrawRay( rayVect , naviDown*10 , Color.blue );

			// レイキャストがヒットしているか確認する
			if (Physics.Raycast( rayVect , naviDown, out hit, 10 , layerMask ))
			{
				if (hit.transform.tag == "ground" || hit.transform.tag== "object")
				{
					if( minDis > hit.distance ){
						minDis = hit.distance;
						tmpHitPoint = hit.point;
						isGround = true;
					}
				}
			}
		}
		
		if ( ! isGround )
		{
			if( muteki_time > 0f || rungame.IsGigantic ){
				GroundPosition = naviTransform.position;
			}else if( navi.IsPrecipice ){
				GroundPosition = naviTransform.position;
			}else{
				GroundPosition = naviTransform.position - naviDown * -100;
			}
		}
		else
		{
			// The ground is lifted posadj above the nearest hit, along the navi's up axis.
			GroundPosition = tmpHitPoint - naviDown * posadj;
		}
	}

	/// <summary>
	/// Resolves vertical motion for one step. An item dash holds the model near height 3.5, an
	/// active jump samples jumpPath by progress, and the landing block snaps to the ground.
	/// </summary>
	void moveProc(){
		Vector3 p = NyankoLocalPosition;
		float ground_y = GroundLocalPosition.y;

		// While dashing, the model rises 0.5 per step below 3.5. The jump window is reset each
		// step so that, when the dash ends, progress sits at 12.5 / 25 = 0.5.
		if (rungame.is_item_dash)
		{
			if (p.y < 3.5f)
				move_power.y = 0.5f;
			else
				move_power.y = 0f;

			jump_meter_val = 25;
			jump_start_meter = rungame.Meter - jump_meter_val/2;
			jump_start_y = ground_y;
			if( jump_start_y < 0 ) jump_start_y = 0;

		}else if (IsJump)
		{

			// Example: meter 112, start 100 and span 25 give progress 0.48.
			float dMeter = rungame.Meter - jump_start_meter;
			float dRate = dMeter / jump_meter_val;


			//攻撃中は、つまり、そうして欲しいみたい
			if( SAttackState == AttackState.Start || SAttackState == AttackState.Attack ){
				if( dRate >= 0.4f ){//0.3付近になると、終わりが近いで出しちゃう
					dRate = 0.4f;
					jump_start_meter = rungame.Meter -  jump_meter_val * 0.4f;
				}
			}

			// Past the end of the curve the model free-falls: move_power.y drops by 0.08 per step
			// down to -1. Reaching local y of -1 or lower triggers a fall death.
			if ( dRate >= 1f )
			{
				if (p.y <= -1f)
				{
					rungame.Skill.SetDeath( RunGame.DeathType.Fall );
				}
				move_power.y -= 0.08f;

				if (move_power.y < -1f)
				{
					move_power.y = -1f;
				}
				IsJump = true;
				IsFall = true;

			}
			else
			{

				// Progress 0.48 gives move_rate 2.4, index 2 and fraction 0.4, so jump_y = 0.85 +
				// 0.15 * 0.4 = 0.91. Here dRate is below 1, so index + 1 stays within the array.
				float move_rate = dRate * ( jumpPath.Length-1 );
				int before_count = (int)Mathf.Floor( move_rate );

				float count_amount = move_rate - before_count;

				float jump_y = jumpPath[before_count] + ( jumpPath[before_count+1]-jumpPath[before_count] ) * count_amount;
				//lerp使うとスタイルが損なわれる挙動になるので。

				//移動時間がMAX4秒、高さ25だから、、位置計算でいーや

				if( isBigJump ){
					// This is the delta needed to reach the target height this step, not a
					// velocity. Start 0, jump_y 0.91 and p.y 2 give 3.367 - 2 = 1.367.
					move_power.y = jump_start_y + jump_y*6.66f - p.y;
				}else{
					move_power.y = jump_start_y + jump_y*3.7f - p.y;
				}

				// From progress 0.5 onward the jump counts as falling, which allows landing.
				if( dRate >= 0.5f ){
					IsJump = true;
					IsFall = true;
					nyanko.SetAnime(Nyanko.AnimeState.FALL);
				}

			}
		}if (p.y + move_power.y <= ground_y + 0.1f)
		{
			// This check follows the dash and jump branches as a separate if, not an else. Landing
			// needs both IsJump and IsFall. While rising near the ground, p.y is left as it is,
			// and in the Attack state the model does not land.
			if (IsJump)
			{
				if (IsFall)
				{
					if( SAttackState != AttackState.Attack ){
						p.y = ground_y;
						
						// Jump flags reset only when the BOUND animation is accepted; otherwise
						// landing is retried on the next step.
						if( nyanko.SetAnime(Nyanko.AnimeState.BOUND) ){
							
							IsJump = false;
							IsFall = false;
							isBigJump = false;
							
							effectTransform.SetParent(nyanko.ParentTransform,true);
							effectTransform.localPosition = Vector3.zero;
							effectTransform.localRotation = Quaternion.identity;
							effectTransform.localScale = Vector3.one;
							
							rungame.UI.SetJumpCountNum( nyanko.MaxJumpNum );
							
							if( is_start_jump ){
								is_start_jump = false;
								rungame.IsCameraLock = false;
								OnEndStartJump();
							}
						}
					}
				}
			}
			else
			{
				p.y = ground_y;
			}
		}
		
		else if (!IsFall && !IsJump)
		{
			// Walking off an edge: a drop of up to 0.3 is snapped. A larger drop starts a fall
			// half-way through a 15-meter window. Its first target is about 0.925 * 3.7 - 3.3,
			// roughly 0.12 above the current height, and it then descends.
			if (p.y + move_power.y <= ground_y + 0.3f)
			{
				p.y = ground_y;
			}
			else
			{
				IsJump = true;
				IsFall = true;
				nyanko.SetAnime(Nyanko.AnimeState.FALL);
				move_power.y = 0;
				jump_meter_val = 15;
				jump_start_meter = rungame.Meter - jump_meter_val/2;
				jump_start_y = NyankoLocalPosition.y - 3.3f;
			}
		}
		else
		{
			// Airborne: the vertical delta is applied directly.
			p.y = p.y + move_power.y;
		}

		NyankoLocalPosition = p;
	}


	public void UpdateOneSecondDamage()
	{
		RunDamageToOneSecond += RunDamageAddValue;
	}

	public void setStart()
	{

		nyanko.SetAnime(Nyanko.AnimeState.START);
		StartCoroutine( startJumpWait() );
	}

	public void setCastleBattleEnd()
	{
		nyanko.SetAnime(Nyanko.AnimeState.CASTLE_BATTLE_END);
	}

	public void setMoveEnd()
	{
		nyanko.SetAnime(Nyanko.AnimeState.MOVE_END);
	}

	/// <summary>
	/// Waits 0.4 s and plays a sound, then polls every 0.1 s until pl_start is playing before
	/// handing control over and firing the opening jump.
	/// </summary>
	IEnumerator startJumpWait()
	{

		yield return new WaitForSeconds(0.4f);

		playGutsSe();

		while ( !nyanko.IsAnimation("pl_start",0) )
		{
			yield return new WaitForSeconds(0.1f);
		}

		is_start_jump = true;
		IsDirect = false;
		// IsDirect must be cleared first, because setJump returns early in direct mode.
		setJump(15f);

		rungame.is_start = true;
		rungame.State = RunGame.RUNGAME_STATE.PLAY;
	}

	private void playGutsSe(){
		SingletonMonoBehaviour<SoundManager>.Instance.Play(217,SoundManager.Port.Effect,0,100);//ガツ!必殺技
	}

	/// <summary>
	/// Jumping but not falling, so moveProc never snaps to the ground. The effect anchor moves to
	/// the head and is restored on landing.
	/// </summary>
	public void SetDash()
	{

		IsJump = true;
		IsFall = false;


		nyanko.SetAnime(Nyanko.AnimeState.DASH);
		effectTransform.SetParent(nyanko.HeadTransform,true);
		effectTransform.localPosition = new Vector3(0.3f,0,-0.2f);
		effectTransform.localRotation = Quaternion.Euler(new Vector3(0,0,90));
		effectTransform.localScale = Vector3.one;
	}

	public void FinishToriDash()
	{
	}

	/// <summary>
	/// Invoked 0.5 s after setSpecialAttackJump. The Attack state pins jump progress at 0.4 and
	/// blocks both landing and jump taps. It also grants 2 s of invincibility without blinking.
	/// </summary>
	public void SetAttackStart()
	{
		SAttackState = AttackState.Attack;
		AttackProc();
		setMuteki(2.0f, false);
		onSpeedValueChanged();
	}

	/// <summary>
	/// With a helper, each model plays its end animation and the helper is disabled one second
	/// later through Invoke by name.
	/// </summary>
	public void SetAttackEnd(){
		SAttackState = AttackState.End;
		rungame.SetCameraFocus( RunGame.FocusType.Player );
		rungame.CameraLeaf.GetComponent<Animation>().Play( "cam_specialAttackEnd" );
		rungame.IsCameraLock = false;

		rungame.UI.BossSpecialDamageFinal();

		if( rungame.BossManager.CurrentActiveBoss != null ){
			rungame.BossManager.CurrentActiveBoss.SetAnimationFaint();
		}
		if( helperNyanko == null ){
			nyanko.SetAnime(Nyanko.AnimeState.ATTACK_END);
		}else{
			helperNyanko.SetAnime(Nyanko.AnimeState.W_ATTACK_HELPER_END);
			nyanko.SetAnime(Nyanko.AnimeState.W_ATTACK_MAIN_END);
			Invoke("helperNyankoSetDisable",1f);
		}

		IsDirect = false;
	}

	private void helperNyankoSetDisable(){
		if( helperNyanko != null ){
			helperNyanko.enabled = false;
		}
	}

	public void AttackProc()
	{
		// Does nothing while the main model is already attacking. Otherwise it spawns an effect
		// with a random z roll, adds boss special damage (plus the helper's when present), and
		// shakes the camera at 0.2 for 0.3.
		if (!IsAttack)
		{
			nyanko.SetAnime(Nyanko.AnimeState.ATTACK);
			if( helperNyanko != null ){
				helperNyanko.SetAnime(Nyanko.AnimeState.ATTACK);
			}
			
			GameObject hitEffect = SingletonMonoBehaviour<EffectManager>.Instance.Create( 34 );
			Transform effectTrans = hitEffect.transform;
			effectTrans.parent = nyanko.transform;
			effectTrans.localPosition = Vector3.forward;
			effectTrans.localRotation = Quaternion.Euler(0,0,(float)UnityEngine.Random.Range(0,360));
			effectTrans.FindChild("clawFlash").gameObject.SetActive(true);

			rungame.BossManager.AddSpecialDamage();

			if( helperNyanko != null ){
				rungame.BossManager.AddHelperSpecialDamage( helperNyanko.Parameter );
			}

			rungame.SetCameraShake( RunDamageAddValue , 0.3f );
		}
	}

	public override int AddDamage( float damage )
	{
		// Every hit passes a flat 1 to the base, whatever damage is given.
		return base.AddDamage( 1.0f );
	}

	/// <summary>
	/// Against a boss, damage is scaled by a random 0.9 to 1.1 and divided by Defence, so 10 with
	/// Defence 2 gives 4.5 to 5.5. Any attack state other than None returns 0.
	/// </summary>
	private float getBaseDamageValue( float damage )
	{
		float baseDamage = damage;

		if( rungame.IsBoss ){
			baseDamage *= UnityEngine.Random.Range( 0.9f,1.1f );
			baseDamage /= parameter.Defence;
		}

		if( SAttackState != AttackState.None ){
			return 0;
		}else{
			return baseDamage;
		}
	}

	public int GetDamage( float baseDamage )
	{
		return 1;
	}

	protected override void setDeath()
	{
		base.setDeath();

		IsDirect = true;
	}

	public void SetDeathCrash()
	{
		nyanko.SetAnime(Nyanko.AnimeState.DEATH_CRASH);
		setDeath();
	}

	public void SetDeathSliding()
	{
		nyanko.SetAnime(Nyanko.AnimeState.DEATH_SLIDING);
		setDeath();
	}

	public void SetGameFinish()
	{
		nyanko.SetAnime(Nyanko.AnimeState.GAME_FINISH);
	}

	public void setMuteki( float time , bool is_blink )
	{
		// Ignored once dead. A new time replaces any time remaining rather than adding to it.
		if( !IsDeath ){
			muteki_time = time;

			if( is_blink ){
				nyanko.SetBlink( time );

			}

		}
	}

	/// <param name="meter">ジャンプの高さ</param>
	public void setJump( float meter )
	{
		// Returns without jumping in direct mode, which includes death.
		if( isDirect ) return;

		// Span examples: a height of 8 gives 25 meters, 9.6 gives 33, and 15 gives 60.
		jump_meter_val = ( meter - 3 ) * 5;//高さ3ごとに、15メーターになります。それでいいかな。ジャンプの開始位置調整に使います。

		// An air jump (not a big jump) enters the curve a third of the way in, with its start
		// height 2.2 below the current one. jump_y is about 0.783, times 3.7 is about 2.9, so the
		// model rises from about current + 0.7.
		if( IsJump && !isBigJump ){
			nyanko.SetAnime(Nyanko.AnimeState.DOUBLE_JUMP);
			jump_start_meter = rungame.Meter - jump_meter_val/3;
			jump_start_y = NyankoLocalPosition.y - 3.7f + 1.5f;
			playJump2Se();
		}else{
			nyanko.SetAnime(Nyanko.AnimeState.JUMP);
			jump_start_meter = rungame.Meter;
			jump_start_y = NyankoLocalPosition.y;
			playJumpSe();
		}
		IsJump = true;
		IsFall = false;

		rungame.Data.JumpCount += 1;

		// Decremented on every jump, including gimmick and opening jumps; the display shows the
		// new value.
		jumpCount--;
		rungame.UI.SetJumpCountNum( jumpCount );
	}

	/// <summary>
	/// Starts the special hop: a 20-meter span starting 1 below the current height, the model
	/// recentred through move_power.x, direct mode on, the camera locked, and SetAttackStart
	/// scheduled for 0.5 s later.
	/// </summary>
	public void setSpecialAttackJump()
	{
		IsJump = true;
		IsFall = false;
		rungame.Data.SpecialAttackCount += 1;
		
		//必殺技用ジャンプ開始。連続ジャンプは出来ないが、キャラを変えたときに、
		//その判定になって欲しくないので、ここで0にしてあげる。
		jumpCount = 0;
		
		SAttackState = AttackState.Start;
		
		rungame.CameraLeaf.GetComponent<Animation>().Play( "cam_specialAttack" );
		rungame.IsCameraLock = true;

		Invoke("SetAttackStart",0.5f);

		// Cancels the current lateral offset; FixedUpdate still applies movement in direct mode,
		// so the model drifts back to x = 0.
		move_power.x = -NyankoLocalPosition.x;
		IsDirect = true;

		if( helperNyanko == null ){
			nyanko.SetAnime(Nyanko.AnimeState.ATTACK_START);
		}else{
			helperNyanko.enabled = true;
			helperNyanko.SetAnime(Nyanko.AnimeState.W_ATTACK_HELPER_START);
			nyanko.SetAnime(Nyanko.AnimeState.W_ATTACK_MAIN_START);
		}

		rungame.SetCameraFocus(RunGame.FocusType.NaviSpecialAttack);

		jump_meter_val = 20;

		jump_start_y = NyankoLocalPosition.y - 1.0f;
		jump_start_meter = rungame.Meter;

		playJumpSe();
		playSpecialAttackSe();
	}

	public void SetJumpGimmick( float _meter )
	{
		// With jumpCount set to 1, setJump counts down to 0, so jumpHandler refuses air jumps
		// until landing.
		jumpCount = 1;
		setJump(_meter);
	}

	public void SetBigJumpGimmick( float _meter )
	{
		// Setting isBigJump first makes setJump take the fresh-jump branch even when already
		// airborne.
		isBigJump = true;
		jumpCount = 1;
		setJump(_meter);
	}

	/// <summary>
	/// Hides the model and parks the root 1.5 forward and 1 up from the cannon. Sets the raw
	/// isDirect field.
	/// </summary>
	public void SetCannon( GameObject cannon )
	{
		IsCanon = true;
		isDirect = true;
		IsAreaChangePrepare = false;
		SetNyankoActive( false );
		transform.position = cannon.transform.position;
		transform.position +=  transform.TransformDirection(Vector3.forward) * 1.5f+ transform.TransformDirection(Vector3.up) * 1f;
		UpdateOneSecondDamage();

	}

	public void SetNyankoActive( bool active ){

		nyanko.gameObject.SetActive( active );

	}

	public void SetToriActive( bool active ){

	}

	public void SetActive( bool active ){
		gameObject.SetActive( active );
		SetNyankoActive( active );
	}


	public void AreaChangePrepare()
	{
		IsAreaChangePrepare = true;
	}



	public void LockLine()
	{
		// The Vector3-to-Vector2 conversion drops z, so this recentres only x and y through
		// pending movement before switching to Front follow.
		move_power = -nyanko.LocalPosition;
		isDirect = true;
		NaviFollowType = NaviFollowState.Front;
		followAnimeCount = 0;
		rungame.SetCameraFocus( RunGame.FocusType.Navi );
		OnLockLine();
	}

	public void StartEnemyLine()
	{
		throughEnemyCollision.SetActive(true);
	}

	public void FinishEnemyLine()
	{
		throughEnemyCollision.SetActive(false);
	}

	public void SetGigantic()
	{
		nyanko.SetAnime(Nyanko.AnimeState.BIGSIZE);
		// While gigantic, checkGround casts nine rays and keeps the ground under the navi when
		// they miss.
		rungame.IsGigantic = true;
	}

	public void EndGigantic()
	{
		nyanko.SetAnime(Nyanko.AnimeState.NORMALSIZE);
		rungame.IsGigantic = false;
	}

	public void SetToriItemSkill( string name )
	{
	}

	private void onSpeedValueChanged()
	{
	}

	public void SetControllType( PlayerTouchController.ControllType type )
	{
		playerController.SetControllType( type );
	}

	private void onJumpEvent()
	{
		if( IsPlayerControll && SAttackState != AttackState.Attack ){
			// Instead of jumping directly, runs a 0.1 s value tween that calls jumpHandler on each
			// update. jumpHandler stops the tween once a jump fires, so a tap keeps retrying for
			// up to 0.1 s.
			iTween.ValueTo(gameObject, iTween.Hash( "from", 0 , "to", 1 , "time", 0.1f , "onupdate", "jumpHandler" ));
		}
	}

	private void jumpHandler( float value )
	{
		if( IsPlayerControll ){
			if( !IsJump ){
				// A ground tap refills the air-jump count before anything else; in the air with no
				// jumps left, the tap is ignored.
				jumpCount = nyanko.MaxJumpNum;
			}else if( jumpCount <= 0 ){
				return;
			}

			// With the special gauge maxed and a boss active, only a ground tap acts, and it
			// becomes the special jump.
			if( rungame.BossManager.IsSpecialMax && rungame.BossManager.CurrentActiveBoss != null)
			{
				if( !IsJump ){
					setSpecialAttackJump();
				}
			}else if( !IsJump ){
				setJump( 8f );
				iTween.Stop(gameObject);
			}else{
				float dMeter = rungame.Meter - jump_start_meter;
				float dRate = dMeter / jump_meter_val;

				// Air jumps are accepted only between progress 0.35 and 2. With span 25 started at
				// meter 100, that is meters 108.75 to 150.
				if( 0.35f <= dRate && dRate <= 2f ){
					setJump( 9.6f );
					iTween.Stop(gameObject);
				}
			}
		}
	}


	/// <summary>
	/// Controlls the liner move event.
	/// </summary>
	/// <param name="power">Power.</param>
	private void onLinerMoveEvent( float power )
	{
		// Liner input always overwrites any pending lateral movement.
		if( IsPlayerControll ){
			move_power.x = power;
		}
	}
	
	/// <summary>
	/// Controlls the flick move event.
	/// </summary>
	/// <param name="power">Power.</param>
	private void onFlickMoveEvent( float power )
	{
		// Flick input is accepted only while the model is not already moving.
		if( IsPlayerControll && ! IsMove ){
			move_power.x = power;
		}
	}

	private void onSpecialAttackEvent()
	{
		// Does not check IsDirect, so it can repeat during the special attack as long as the gauge
		// is above zero.
		if( ! IsDeath && !controller.is_lock && rungame.BossManager.SpecialGauge > 0f ){
			AttackProc();
		}
	}


	private float getGrobalControlMaxSpeed()
	{
		// Speed 70 gives a factor of 0.7, so flick is capped at 0.35 and liner at 0.49 per step.
		// Unknown types fall back to the flick cap.
		float baseSpeed = rungame.CurrentSpeed * 0.01f;

		switch( ControllType ){
		case PlayerTouchController.ControllType.Flick:
			return flickControllMaxSpeed * baseSpeed;

		case PlayerTouchController.ControllType.Liner:
			return linerControllMaxSpeed * baseSpeed;
		}

		return flickControllMaxSpeed * baseSpeed;
	}
	

	public void ClearNekoRootPos()
	{
		nyanko.ClearRootPos();
	}

	private void playJumpSe(){
		SingletonMonoBehaviour<SoundManager>.Instance.Play(109,SoundManager.Port.Effect,0,100);
	}
	private void playJump2Se(){
		
		float rand = UnityEngine.Random.Range(0f,1f);
		// Picks between two sound ids with a 30 percent chance for the first.
		if( rand < 0.3f ){
			SingletonMonoBehaviour<SoundManager>.Instance.Play(129,SoundManager.Port.Effect,0,100);//掛け声2ジャンプ(EUでの音割れのため音を下げてます)
		}else{
			SingletonMonoBehaviour<SoundManager>.Instance.Play(126,SoundManager.Port.Effect,0,100);//掛け声2ジャンプ(EUでの音割れのため音を下げてます)
		}
		
	}
	
	private void playSpecialAttackSe(){
		SingletonMonoBehaviour<SoundManager>.Instance.Play(127,SoundManager.Port.Item,0,100);//必殺技
	}


	public void SetLinerAnimation(){
		
		StartCoroutine( linerAnimeCoroutine() );
	}
	
	/// <summary>
	/// After 1.5 s in direct mode, sets move_power.x each frame so the model tracks one full sine
	/// period of amplitude 1.8 over 2 s. FixedUpdate still enforces the speed cap and bounds.
	/// Finally it recentres and restores control.
	/// </summary>
	private IEnumerator linerAnimeCoroutine(){
		
		rungame.SetCameraFocus(RunGame.FocusType.Navi);
		isDirect = true;
		yield return new WaitForSeconds(1.5f);
		
		float animeTime = 2f;
		float animeSize = 1.8f;
		
		float timer = 0f;
		
		while( timer < animeTime ){
			yield return null;
			timer += Time.deltaTime;
			float sin_x = Mathf.Sin( timer/animeTime * Mathf.PI * 2 )*animeSize;
			
			Vector3 pos = NyankoLocalPosition;
			float player_x = pos.x;
			
			Debug.Log( timer +" : "+sin_x );
			
			move_power.x = sin_x - NyankoLocalPosition.x;
		}
		
		rungame.SetCameraFocus(RunGame.FocusType.Player);
		move_power.x = -NyankoLocalPosition.x;
		isDirect = false;
	}

	/// <summary>
	/// Advances None, then Start (setSpecialAttackJump), then Attack (SetAttackStart), then End
	/// (SetAttackEnd).
	/// </summary>
	public enum AttackState{
		None,
		Start,
		Attack,
		End
	}
	
	public enum NaviFollowState{
		RunGameFollow,
		NotFollow,
		LerpFollow,
		JustPosition,
		Front,
		FrontUp,
		InterrimReportFinish,
	}
}
