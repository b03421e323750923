/*
 * Builds, animates and tears down one cat character on top of the inherited Character state (root,
 * model, shadow, animeData, rungame). CreateModel sets the id and instantiates the prefab under
 * this object. init then finds the model, animator, colliders, face parts and a shared material
 * copy, and finally sets isLoad. Each frame normalProc keeps the shadow under the cat and, for the
 * main character, drags a 16-point line trail behind it. SetAnime turns each AnimeState into
 * Animator parameters, iTween moves and face changes. ATTACK schedules ATTACK_WAIT 0.1 s later, so
 * isAttack stays true only briefly.
 */
using UnityEngine;
using System.Collections;

public class Nyanko : Character
{
	// キャラアニメ状態.
	public enum AnimeState
	{
		IDLE,
		START,
		JUMP,
		DOUBLE_JUMP,
		FALL,
		BOUND,
		DEATH_CRASH,
		DEATH_SLIDING,
		TAME_ON,
		TAME_OFF,
		BIGSIZE,
		NORMALSIZE,
		DASH,
		ATTACK_START,	//!< 攻撃開始
		ATTACK,			//!< 攻撃
		ATTACK_WAIT,	//!< 攻撃待ち
		ATTACK_END,		//!< 攻撃終了
		W_ATTACK_HELPER_START,	//!< ダブル攻撃サブキャラバージョン開始
		W_ATTACK_HELPER_END,	//!< ダブル攻撃サブキャラバージョン終了
		W_ATTACK_MAIN_START,	//!< ダブル攻撃メインキャラバージョン開始
		W_ATTACK_MAIN_END,		//!< ダブル攻撃メインキャラバージョン終了
		CASTLE_BATTLE_END,
		MOVE_END,
		GAME_FINISH,
	};
	//! 攻撃中かどうか.
	private bool isAttack;
	public bool IsAttack{ get{ return this.isAttack; } }

	/// <summary>
	/// Refilled by every setFace call and stays null until init's first setFace; OnEnable and
	/// blinkProc iterate it.
	/// </summary>
	SkinnedMeshRenderer[] renderers;

	/// <summary>
	/// Used both as the prefab resource name and as the child name searched under root, so id must
	/// be set before either lookup.
	/// </summary>
	private string modelName { get { return "chara_" + this.id; } }
	/// <summary>
	/// Exactly one eye object and one lip object are active at a time, chosen by setFace.
	/// </summary>
	private GameObject[] face_eyes = new GameObject[3];
	private GameObject[] face_lips = new GameObject[2];
	/// <summary>
	/// Kept so OnEnable can restore the same face after the object is re-enabled.
	/// </summary>
	int currentEye;
	int currentLip;
	public int MaxJumpNum = 1;
	private LineRenderer lineRenderer;
	/// <summary>
	/// Trail history: index 0 is the newest point, index 15 the oldest.
	/// </summary>
	Vector3[] line_pos = new Vector3[16];
	/// <summary>
	/// Alternates 0/1 so consecutive attacks swing in opposite directions.
	/// </summary>
	int attackCnt;
	/// <summary>
	/// Must be set before init runs, because init only fetches the LineRenderer when this is true.
	/// </summary>
	public bool IsMainCharacter;

	public bool IsRun
	{
		// Gates the trail update: only layer 0 playing pl_run or pl_bound counts as running.
		get { return this.IsAnimation( "pl_run", 0 ) == true || this.IsAnimation( "pl_bound", 0 ) == true; }
	}

	private Transform headTransform;
	public Transform HeadTransform
	{
		get
		{
			// Cached on first use; the path is relative to model, so this only works after init
			// has set model.
			if( this.headTransform == null )
			{
				this.headTransform = this.model.FindChild( "BD00/BD01/NK00/HD00" );
			}
			return this.headTransform;
		}
	}

	public void SetParameter( Network.Api.DataModel.MainCharacter mainCharacter )
	{
		this.parameter = new CharacterParameter( mainCharacter.LvData.hp, mainCharacter.LvData.attack, mainCharacter.LvData.defence, 100, ( NKBDefine.ElementType )mainCharacter.BaseData.element );
	}

    public void CreateModel(Network.Api.DataModel.MainCharacter mainCharacter, int no)
    {
		// Set before CreateModelImpl because modelName is built from id.
		this.id = mainCharacter.BaseData.series_id;
		// The body runs once, creating a single model whose object is named "Root" plus no.
		for( int i = 0; i < 1; i++ )
		{
			this.CreateModelImpl( no );
		}
    }

    private bool CreateModelImpl(int no)
    {
        GameObject res = Instantiate((GameObject)Resources.Load("GamePrefabs/CharaData/" + this.modelName)) as GameObject;
        if (res == null)
        {
            Debug.LogError("PlayerModel instantiate is failed.");
            return false;
        }

        // Parented under this object and tilted 20 degrees about X; tag and layer mark it as the
        // player for collision filtering.
        res.transform.parent = this.transform;
        res.name = "Root" + no;
        res.transform.Rotate(20, 0, 0);

        res.tag = "Player";
        res.layer = LayerMask.NameToLayer("Player");

        // root must be assigned before init, which looks everything up beneath it.
        this.root = res.transform;

        //御座なり
        this.init();

        return true;
    }

	private void OnEnable()
	{
		// isLoad guards against root and shadow still being null when Unity enables the component
		// before the model exists.
		if( isLoad )
		{
			root.gameObject.SetActive( true );
			shadow.gameObject.SetActive( true );
			foreach( SkinnedMeshRenderer rend in renderers ) rend.enabled = true;
			// setFace re-enables all skinned renderers, so a blink coroutine stopped by disabling
			// cannot leave the model hidden.
			setFace( currentEye, currentLip );
		}
	}
	private void OnDisable()
	{
		if( isLoad ) 
		{
			root.gameObject.SetActive( false );
			shadow.gameObject.SetActive( false );
		}
	}

	private void OnDestroy()
	{
		// Detaches the per-instance material from the model and face renderers, then drops
		// references to the cached objects.
		GameObject model = root.FindChild( modelName ).gameObject;
		material = null;

		model.GetComponent<Renderer>().material = material;
		face_eyes[ 0 ].GetComponent<Renderer>().material = material;
		face_eyes[ 1 ].GetComponent<Renderer>().material = material;
		face_eyes[ 2 ].GetComponent<Renderer>().material = material;
		face_lips[ 0 ].GetComponent<Renderer>().material = material;
		face_lips[ 1 ].GetComponent<Renderer>().material = material;

		renderers = null;
		face_eyes = null;
		face_lips = null;
		pos = null;
		root = null;
		this.model = null;
		shadow = null;
	}

	protected override void Awake()
	{
		// Assigned before base.Awake so the value is in place during that call.
		shadowType = RunGameDefine.ShadowAssetIndex.Character;
		base.Awake();
	}

    protected override void init()
    {
		//親クラスinit
		base.init();

		//変形用基点取得
		this.pos = this.transform;

		//ねこ本体モデル
		this.model = root.FindChild( "root" );

		//アニメーター
		this.animeData = root.GetComponent<Animator>();
		
		//collider
		Collider[] col = root.gameObject.GetComponents<Collider>();
		// Prefab colliders are replaced by two triggers: a sphere raised 0.39 and a 0.2 x 0.5 x
		// 0.2 box lowered 0.28.
		foreach( Collider c in col ) Destroy( c );
		SphereCollider s = root.gameObject.AddComponent<SphereCollider>();
		s.center = new Vector3( 0 , 0.39f, 0 );
		s.isTrigger = true;
		BoxCollider b = root.gameObject.AddComponent<BoxCollider>();
		b.center = new Vector3( 0, -0.28f, 0 );
		b.size = new Vector3( 0.2f, 0.5f, 0.2f );
		b.isTrigger = true;

		this.face_eyes[ 0 ] = root.FindChild( "eyes_00" ).gameObject;
		this.face_eyes[ 1 ] = root.FindChild( "eyes_01" ).gameObject;
		this.face_eyes[ 2 ] = root.FindChild( "eyes_02" ).gameObject;
		this.face_lips[ 0 ] = root.FindChild( "lip_00" ).gameObject;
		this.face_lips[ 1 ] = root.FindChild( "lip_01" ).gameObject;

		this.setFace( UnityEngine.Random.Range( 0, face_eyes.Length ), UnityEngine.Random.Range( 0, face_lips.Length ) );

		GameObject model = root.FindChild( modelName ).gameObject;
		// A copy of the material, shared by the body and all five face parts, so changing it
		// affects only this character.
		material = new Material( model.GetComponent<Renderer>().material );

		model.GetComponent<Renderer>().material = material;
		face_eyes[ 0 ].GetComponent<Renderer>().material = material;
		face_eyes[ 1 ].GetComponent<Renderer>().material = material;
		face_eyes[ 2 ].GetComponent<Renderer>().material = material;
		face_lips[ 0 ].GetComponent<Renderer>().material = material;
		face_lips[ 1 ].GetComponent<Renderer>().material = material;
	
		if( this.IsMainCharacter )
		{
			//線用初期化.
			this.lineRenderer = this.pos.GetComponent<LineRenderer>();
			this.lineRenderer.SetVertexCount( this.line_pos.Length );
			for( int i = 0 ; i < this.line_pos.Length ; i++ )
			{
				this.line_pos[ i ] = Vector3.down * 10;
				this.lineRenderer.SetPosition( i , this.line_pos[ i ] );
			}
		}

		this.attackCnt = 0;

		// Set last, so OnEnable and OnDisable only act once every field above is filled.
		isLoad = true;
	}

    protected override void normalProc()
    {
		base.normalProc();

		updateShadow();

		if( this.IsMainCharacter == true )
		{
			setRideLine();
		}
	}

	//騎乗中の線処理.
	private void setRideLine()
	{
		// The trail only advances in PLAY while running; otherwise its points stay frozen.
		RunGame.RUNGAME_STATE state = rungame.State;
		if( state == RunGame.RUNGAME_STATE.PLAY )
		{
			if( IsRun == true ) 
			{
				//前の位置を設定.
				for( int i = line_pos.Length - 1 ; i > 0 ; i-- )
				{
					line_pos[ i ] = line_pos[ i - 1 ];
				}

				//最初の位置を設定.
					Vector3 offset = transform.TransformDirection( Vector3.up * 0.1f );
					// The newest point sits 0.1 units along this object's up direction.
					line_pos[ 0 ] = pos.position + offset;

				//各点と点の間を滑らかにしていく
				for( int i = 1 ; i < 4 ; ++i )
				{
					line_pos[ i ] = ( line_pos[ i - 1 ] + line_pos[ i + 1 ] ) / 2;
				}

				//線を更新
				float ratio = 1.0f;
					// ratio is 1/15, so vertex i is sampled at i/15 along an iTween path through
					// all 16 points, and vertex 15 lands at the path's end.
					ratio /= ( line_pos.Length - 1 );
				for( int i = 1 ; i < line_pos.Length ; ++i )
				{
					lineRenderer.SetPosition( i , iTween.PointOnPath( line_pos , ratio * i ) );
				}

				//キャラ基点に設定する.
				lineRenderer.SetPosition( 0, line_pos[ 0 ] );
			}
		}
	}

    void updateShadow()
    {
        // 御座なり
        if (this.rungame.State == RunGame.RUNGAME_STATE.NEXTAREA)
        {
            this.shadow.localScale = Vector3.zero;
            return;
        }

        // If the player is dead, the shadow keeps its last position and scale.
        if (!rungame.Player.IsDeath)
        {
            shadow.position = controller.rungame.Player.GroundPosition;
            // Snaps to the player's ground point, then zeroes local x and z so only the height
            // offset stays under this object.
            shadow.localPosition = new Vector3(0f, shadow.localPosition.y, 0f);
            // Shrinks with height: a local y of -4 gives scale 1 - 4/16 = 0.75; Y stays flat at
            // 0.01.
            float scale = 1f + shadow.localPosition.y / 16f;
            shadow.localScale = new Vector3(scale, 0.01f, scale);
        }
    }

	//! アニメーションを設定.
	public bool SetAnime( AnimeState state )
	{
		// An inactive object returns false untouched; coroutines and tweens cannot run on it.
		if( this.gameObject.activeSelf == false ) return false;

		// Every call resets speed to 1, which also overrides the 2x speed set for a double jump.
		animeData.speed = 1.0f;

		switch( state )
		{
		case AnimeState.JUMP:
			animeData.SetBool( "is_jump", true );
			animeData.SetBool( "is_fall", false );
			// Integer Range excludes the upper bound, so jump_type is 0 or 1.
			animeData.SetInteger( "jump_type", UnityEngine.Random.Range( 0, 2 ) );
			SingletonMonoBehaviour<EffectManager>.Instance.Create( 1, this.Position, this.root.rotation );
			//目もを変更する
			setFace( 0, 0 );
		break;
		case AnimeState.DOUBLE_JUMP:
			animeData.SetBool( "is_jump", true );
			animeData.SetBool( "is_fall", false );
			setAnimation( "pl_double_jump" );
			SingletonMonoBehaviour<EffectManager>.Instance.Create( 38, this.Position, this.root.rotation );
			StartCoroutine( setDoubleJumpSpeed() );
			break;
		case AnimeState.FALL:
			animeData.SetBool( "is_jump", true );
			animeData.SetBool( "is_fall", true );
			//目もを変更する
			setFace( 0, 0 );
		break;
		case AnimeState.BOUND:
			animeData.SetBool( "is_jump", false );
			animeData.SetBool( "is_fall", false );
			setAnimation( "pl_bound" );
			SingletonMonoBehaviour<EffectManager>.Instance.Create( 2, this.Position, this.root.rotation );
			//目もを変更する
			setFace( 1, 1 );

			//ポインタ変更
			 if( this.IsMainCharacter == true )
			  {
				//線逆再生エフェクト(考え中).
					Vector3 offset = transform.TransformDirection( Vector3.down ) * 0.1f;
					Vector3 loop_pos = Position + offset;
					for( int i = 0 ; i < this.line_pos.Length ; ++i )
					{
						line_pos[ i ] = loop_pos;
						lineRenderer.SetPosition( i, loop_pos );
					}
			}
		break;
		case AnimeState.START:
			animeData.SetTrigger( "trigger_start" );
			setFace( UnityEngine.Random.Range( 0, face_eyes.Length ), UnityEngine.Random.Range( 0, face_lips.Length ) );
		break;
		case AnimeState.TAME_ON:
			//テイム前のアニメ
			iTween.ScaleTo( this.model.gameObject , iTween.Hash( "x" , 1.3f , "y" , 0.8f , "time" , 1 , "easetype" , iTween.EaseType.easeOutElastic ) );
		break;
		case AnimeState.TAME_OFF:
			//テイム後のアニメ
			iTween.ScaleTo( this.model.gameObject , new Vector3( 1 ,  1 , 1 ) , 0.2f );
        break;
        case AnimeState.BIGSIZE:
            {
                // Doubles root scale over 0.5 s; NORMALSIZE shrinks it back to 1 over 0.3 s.
                float size = 2;
                iTween.ScaleTo(this.root.gameObject, new Vector3(size, size, size), 0.5f);
            }
            break;
        case AnimeState.NORMALSIZE:
            iTween.ScaleTo(this.root.gameObject, new Vector3(1, 1, 1), 0.3f);
            break;
        case AnimeState.DASH:
            animeData.SetBool("is_jump", true);
            animeData.SetBool("is_fall", false);
            setAnimation("pl_dash_start");
            break;
        case AnimeState.DEATH_CRASH:
            setAnimation("pl_death_clash");
            // Root and shadow move the same local z distance so the shadow stays under the body.
            iTween.MoveTo(this.root.gameObject, iTween.Hash("islocal", true, "z", -1.0f, "time", 1.0f, "easetype", iTween.EaseType.easeOutCubic));
            iTween.MoveTo(this.shadow.gameObject, iTween.Hash("islocal", true, "z", -1.0f, "time", 1.0f, "easetype", iTween.EaseType.easeOutCubic));
		break;
		case AnimeState.DEATH_SLIDING:
			setAnimation( "pl_death_sliding" );
			iTween.MoveTo( this.root.gameObject , iTween.Hash( "islocal" , true , "z" , 1.5f , "time" , 1.0f , "easetype" , iTween.EaseType.easeInOutCubic ) );
			iTween.MoveTo( this.shadow.gameObject , iTween.Hash( "islocal" , true , "z" , 1.5f , "time" , 1.0f , "easetype" , iTween.EaseType.easeInOutCubic ) );

		break;
		case AnimeState.ATTACK_START:
		case AnimeState.W_ATTACK_HELPER_START:
		case AnimeState.W_ATTACK_MAIN_START:
			this.isAttack = false;
			// Random start so the first ATTACK, which increments first, faces a random side: 0
			// becomes 1 and gives -30, 1 becomes 0 and gives +30.
			this.attackCnt = UnityEngine.Random.Range( 0,2 );
			animeData.SetTrigger( "trigger_attack_start" );
			if( state == AnimeState.W_ATTACK_HELPER_START )
			{
				// The helper starts at x -3 to 2 (integer range), y 0 to 2, z -3, then flies to x
				// 0.7 to 1.0 tilted 10 to 24 degrees; the main character mirrors to negative x and
				// tilt.
				root.localPosition = new Vector3( UnityEngine.Random.Range( -3, 3 ), UnityEngine.Random.Range( 0.0f, 2.0f ), -3 );
				iTween.MoveTo( root.gameObject, iTween.Hash( "islocal" , true , "x" , UnityEngine.Random.Range( 0.7f, 1.0f ),"y" , 0.2f, "z" , 0 , "time", 0.3f ) );
				iTween.RotateTo( root.gameObject, iTween.Hash( "islocal" , true , "z" , UnityEngine.Random.Range( 10, 25 ) , "time", 0.3f ) );
			}
			else if( state == AnimeState.W_ATTACK_MAIN_START )
			{
				iTween.MoveTo( root.gameObject, iTween.Hash( "islocal" , true , "x" , -UnityEngine.Random.Range( 0.7f, 1.0f ), "time", 0.3f ) );
				iTween.RotateTo( root.gameObject, iTween.Hash( "islocal" , true , "z" , -UnityEngine.Random.Range( 10, 25 ) , "time", 0.3f ) );
			}
        break;
		case AnimeState.ATTACK:
			this.isAttack = true;
			this.attackCnt = ( this.attackCnt + 1 ) % 2;

			int dir = 30 * ( 1 - 2 * this.attackCnt );
			// This object yaws by dir while root tweens to the opposite yaw and 15 pitch, giving a
			// quick snapping swing.
			this.LocalRotation = Quaternion.Euler( -15.0f, dir, 0 );

			iTween.RotateTo( this.root.gameObject, iTween.Hash( "islocal" , true , "x" , 15 , "y" , -dir , "time", 0.1f , "easetype" , iTween.EaseType.easeOutBack ) );

			// Fires after the same 0.1 s as the tween and clears isAttack through ATTACK_WAIT.
			base.Invoke( "setAnimeAttackWait" , 0.1f );
		break;
	 	case AnimeState.ATTACK_WAIT:
			this.isAttack = false;
        break;
		case AnimeState.ATTACK_END:
		case AnimeState.W_ATTACK_HELPER_END:
		case AnimeState.W_ATTACK_MAIN_END:
			LocalRotation = Quaternion.Euler( 0, 0, 0 );
			animeData.SetTrigger( "trigger_attack_end" );
			if( state == AnimeState.W_ATTACK_HELPER_END )
			{
				// The helper leaves up and back to y 3, z -3; the main character only returns x to
				// 0.
				iTween.MoveTo( root.gameObject, iTween.Hash( "islocal" , true , "y" , 3 , "z" , -3, "time", 0.5f ) );
			}
			else if( state == AnimeState.W_ATTACK_MAIN_END )
			{
				iTween.MoveTo( root.gameObject, iTween.Hash( "islocal" , true , "x" , 0, "time", 0.3f ) );
			}
		break;
		
		case AnimeState.CASTLE_BATTLE_END:
			// CASTLE_BATTLE_END and MOVE_END differ only in the final rotation; both move this
			// whole object, not root, forward 1.5.
			animeData.SetBool( "is_castle_battle_end", true );
			
			iTween.MoveTo( gameObject, iTween.Hash( "islocal" , true , "z" , 1.5f, "time", 0.7f , "easetype" , iTween.EaseType.easeInOutCubic ) );
			setFace( UnityEngine.Random.Range( 0, face_eyes.Length ), UnityEngine.Random.Range( 0, face_lips.Length ) );
			iTween.RotateTo( this.root.gameObject, iTween.Hash( "islocal" , true , "x" , -22 , "y" , -160 , "z" , -5 , "time", 0.5f  , "delay",0.1f , "easetype" , iTween.EaseType.easeOutCubic ) );
          break;
		case AnimeState.MOVE_END:
			animeData.SetBool( "is_castle_battle_end", true );
			
			iTween.MoveTo( gameObject, iTween.Hash( "islocal" , true , "z" , 1.5f, "time", 0.7f , "easetype" , iTween.EaseType.easeInOutCubic ) );
			setFace( UnityEngine.Random.Range( 0, face_eyes.Length ), UnityEngine.Random.Range( 0, face_lips.Length ) );
			iTween.RotateTo( this.root.gameObject, iTween.Hash( "islocal" , true , "x" , -10 , "y" , -170 , "z" , 0 , "time", 0.5f , "delay",0.1f , "easetype" , iTween.EaseType.easeOutCubic ) );
        break;
		case AnimeState.GAME_FINISH:
			animeData.SetTrigger( "trigger_finish" );
			setFace( 0, 1 );
			iTween.RotateTo( this.root.gameObject, iTween.Hash( "islocal" , true , "x" , -35 ,  "y" , 180 , "z" , 0 , "time", 0.5f , "delay",0.1f , "easetype" , iTween.EaseType.easeOutCubic ) );
		break;
		}


		return true;
	}
	
	//! 二段ジャンプのアニメーション.
	IEnumerator setDoubleJumpSpeed()
	{
		// Doubles speed only until layer 0 reports pl_double_jump, then restores normal speed.
		animeData.speed = 2.0f;

		while( this.IsAnimation( "pl_double_jump", 0 ) == false ) yield return null;

		animeData.speed = 1.0f;

		yield break;
	}

	//! 攻撃アニメーションをウェイトに変更する.
	void setAnimeAttackWait()
	{
		this.SetAnime( AnimeState.ATTACK_WAIT );
	}


	//! 顔アニメーション
	void setFace( int eye, int lip )
	{
		// An index outside the array hides every part of that group.
		for( int i = 0 ; i < face_eyes.Length ; i++ )
		{
			if( i == eye )
				face_eyes[ i ].SetActive( true );
			else
				face_eyes[ i ].SetActive( false );
		}
		for( int i = 0 ; i < face_lips.Length ; i++ )
		{
			if( i == lip )
				face_lips[ i ].SetActive( true );
			else
				face_lips[ i ].SetActive( false );
		}
        this.currentEye = eye;
        this.currentLip = lip;
        renderers = null;
        // Re-fetched on each call and all shown, which also briefly re-shows a model hidden by a
        // running blink.
        renderers = root.GetComponentsInChildren<SkinnedMeshRenderer>();
        foreach (SkinnedMeshRenderer rend in renderers) rend.enabled = true;
	}

	//! 点滅させる.
	public void SetBlink( float time )
	{
		// Each call starts another coroutine by name; overlapping blinks each toggle the same
		// renderers.
		StartCoroutine( "blinkProc", time );
	}
	
	//! 点滅させる.
	IEnumerator blinkProc( float time )
	{
		bool enable = false;
		
		// Toggles every frame, starting hidden, until time runs out: 0.5 s at 60 fps is about 30
		// alternating frames.
		while( time > 0 )
		{
			time -= Time.deltaTime;
			
			foreach( SkinnedMeshRenderer renderer in renderers )
			{
				renderer.enabled = enable;
			}
			
			enable = !enable;
			yield return new WaitForEndOfFrame();
		}
		//非表示で終わるのは嫌だから強制的に表示にしておく
		foreach( SkinnedMeshRenderer renderer in renderers )
		{
			renderer.enabled = true;
		}
	}
	
	/**
	 ルート位置の初期化
         **/
	public void ClearRootPos()
	{
		// Undoes root offsets left by attack and death tweens by zeroing its local position.
		root.transform.localPosition = Vector3.zero;
	}
}
