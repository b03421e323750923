using UnityEngine;
using Data;

public class NoticeController : MonoBehaviour {

	public enum NoticeType{
		Boss,
		LinearMove,
		LinearFever,
		Tap,
		FlickMove,
		Num,
	}

	/// <summary>
	/// Indexed by (int)NoticeType, so this order must match Boss, LinearMove, LinearFever, Tap in
	/// the enum.
	/// </summary>
	private readonly string[] spriteNames = new string[]{
		"game_linear_boss",
		"game_linear_idou",
		"game_linear_fever",
		"game_tap",
	};

	private UISprite detail;
	public System.Action BossNoticeCallback = () => { };

	enum State{
		None,
		WaitAnimation,

		Num,
	};

	private State status;
	private NoticeType type;

	void Awake () {
		var center   = GameObject.Find( "Center" );
		detail       = center.transform.FindChild("NoticePanel/Detail").GetComponent<UISprite>();

		status       = State.None;
	}

	// Use this for initialization
	void Start ()
	{
	}

	// Update is called once per frame
	void Update ()
	{
		switch( status ){
		case State.None:
			break;

		case State.WaitAnimation: // アニメーションが終わったら終わったという
			if( detail.gameObject.GetComponent<Animation>().isPlaying != true ){
				detail.gameObject.SetActive( false );
				status = State.None;

				// Only a Boss notice fires the callback, and only once its animation has finished
				// playing.
				if( this.BossNoticeCallback != null && this.type == NoticeType.Boss ){
					this.BossNoticeCallback();
				}
			}
			break;
		}
	}

	#region GameDaySupport

	/**
	 * 開始
	 */
	public void SetStart( AreaData.Type areaType ){

		NoticeType nextType;
		switch( areaType ){
		case AreaData.Type.Normal:		nextType = NoticeType.FlickMove;	break;
		case AreaData.Type.Fever:		nextType = NoticeType.LinearFever;	break;
		case AreaData.Type.EnemyLine:	nextType = NoticeType.LinearMove;	break;
		case AreaData.Type.Boss:		nextType = NoticeType.Boss;			break;
		default: nextType = NoticeType.FlickMove;							break;
		}

		SetStart( nextType );
	}

	public void SetStart( NoticeType noticeType ){
		// The type is stored only once no animation is playing, so a refused request does not
		// change whether the running notice ends with the boss callback.
		if( detail.gameObject.GetComponent<Animation>().isPlaying == true ){ // もしアニメーションが再生中であったら、もどる
			return;
		}

		type = noticeType;

		// FlickMove has no banner, so Normal areas play neither a sprite nor a sound.
		if( type == NoticeType.FlickMove ){ // もしフリックだったら、もどる
			return;
		}

		detail.gameObject.SetActive( true );
		detail.spriteName = spriteNames[(int)type];

		if( type == NoticeType.Tap ){ // Tapは特別時間操作
			// Tap rewinds the clip to the start at normal speed before playing.
			AnimationState state = detail.gameObject.GetComponent<Animation>()[detail.gameObject.GetComponent<Animation>().clip.name];
			state.speed = 1f;
			state.time = 0f;
		}
		detail.gameObject.GetComponent<Animation>().Play();
		status = State.WaitAnimation;

		this.playAreaChangeSe();
	}

	private void playAreaChangeSe(){
		SingletonMonoBehaviour<SoundManager>.Instance.Play( 125, SoundManager.Port.Item , 0, 100);
	}
	#endregion GameDaySupport
}
