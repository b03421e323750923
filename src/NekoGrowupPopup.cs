/*
 * Shows how one character's level and experience changed after a quest. Its param pairs the
 * character as it was before the battle with the data the API returned. Setup fills the current
 * stat labels from the old data, computes start and end gauge positions, and enters
 * GaugeAnimationWait. Update fills the gauge over one second, raising the shown level each time it
 * wraps. If the level rose, it plays the level-up sound and animation, then enables the OK button,
 * whose tap runs the param's callback. OnStart must precede Setup, since it finds the icons Setup
 * initializes.
 */
using System;
using Icon;
using Network.Api.DataModel;
using UnityEngine;

public class NekoGrowupPopupParam : PopupParamBase
{
	private Network.Api.DataModel.MainCharacter oldCharacterData;
	public Network.Api.DataModel.MainCharacter OldCharacterData
	{
		get { return oldCharacterData; }
	}
	private QuestEndMainCharacter newCharacterData;
	public QuestEndMainCharacter NewCharacterData
	{
		get { return newCharacterData; }
	}

	/// <summary>
	/// MakeParam resets this to null, so a caller has to set it after calling MakeParam.
	/// </summary>
	public Action CallbackOKButton{ get; set; }

    /// <summary>
    /// 所持しているメインキャラクタとAPIから返ってきたパラメータを利用したパラメータ作成
    /// </summary>
    /// <param name="id">バトル前のメインキャラクタID</param>
    /// <param name="newData">API叩いて返ってきてきたパラメータ</param>
	public void MakeParam( string id, Network.Api.DataModel.QuestEndMainCharacter newData )
	{
		// Resolves the owned character for id through UserData and delegates to the overload
		// below.
		MakeParam(SingletonBase<Data.UserData>.Instance.GetMainCharacter(id), newData);
	}

    /// <summary>
    /// 使用する前のメインキャラクタのパラメータとAPIから返ってきたパラメータを利用したパラメータ作成
    /// </summary>
    /// <param name="oldData">使用する前のメインキャラクタのパラメータ</param>
    /// <param name="newData">API叩いて返ってきてきたパラメータ</param>
    public void MakeParam(  Network.Api.DataModel.MainCharacter    oldData
							, Network.Api.DataModel.QuestEndMainCharacter newData )
	{
		oldCharacterData = oldData;
		newCharacterData = newData;
		CallbackOKButton = null;
	}
}

public class NekoGrowupPopup : PopupBase
{
	/// <summary>
	/// Setup also multiplies the level difference by this value when building endProgress. Because
	/// it is 1, each gained level adds exactly one gauge unit.
	/// </summary>
	private const float GAUGE_ANIMATION_TIME = 1;
	private const int ICON_DEPTH = 50;

	[SerializeField]
	private UISprite elementIcon;
	[SerializeField]
	private UILabel title;
	[SerializeField]
	private UILabel chracterName;
	[SerializeField]
	private UILabel lvNum;
	[SerializeField]
	private UILabel lvNextNum;
    [SerializeField]
    private UILabel lvNextRightArrow;	//NextNumの前の値
	[SerializeField]
	private UILabel scoreBonusNum;
	[SerializeField]
	private UILabel scoreNextBonusNum;
    [SerializeField]
    private UILabel scoreNextRightArrow;	//NextNumの前の値
	[SerializeField]
	private UILabel attackNum;
	[SerializeField]
	private UILabel attackNextNum;
    [SerializeField]
    private UILabel attackNextRightArrow;	//NextNumの前の値
	[SerializeField]
	private UILabel defenceNum;
	[SerializeField]
	private UILabel defenceNextNum;
    [SerializeField]
    private UILabel defenceNextRightArrow;	//NextNumの前の値
	[SerializeField]
	private UILabel hpNum;
	[SerializeField]
	private UILabel hpNextNum;
    [SerializeField]
    private UILabel hpNextRightArrow;	//NextNumの前の値
	[SerializeField]
	private UIProgressBar lvGauge;
    [SerializeField]
    private GameObject okButton;
    BoxCollider buttonCollider;
    [SerializeField]
    GameObject levelupAnimation;

	private Action onTapOkButton;

	/// <summary>
	/// Gauge positions are in units where 1 is a full level. The integer part of endProgress is the
	/// number of levels gained, and its fraction is the final fill.
	/// </summary>
	private float currentProgress = 0;
	private float endProgress = 0;

	private State status;
	/// <summary>
	/// Seconds spent in GaugeAnimationWait. The gauge phase ends once this reaches
	/// GAUGE_ANIMATION_TIME.
	/// </summary>
	private float timer;
	private bool isLevelUp;
	private string characterID;

	/// <summary>
	/// Level shown so far during the animation. It starts at the old level and is raised each time
	/// the gauge wraps.
	/// </summary>
	private int currentLv;

	private Icon.Icon icon;
	private Icon.Icon characterNameLabel;

	private enum State
	{
		None = 0,
		GaugeAnimationWait,
		LvUpWait,
		LvUpAnimationWait,
		Wait,
		Num,
	}

	protected override void OnStart()
	{
		Initialize();
		icon = this.transform.FindChild( "Icon" ).gameObject.GetComponent<Icon.Icon>();
		characterNameLabel = this.transform.FindChild( "char_name_base/CharacterName" ).gameObject.GetComponent<Icon.Icon>();
	}

	// Update is called once per frame
	private void Update()
	{
		switch( status )
		{
		case State.GaugeAnimationWait:
			//変なパラメータが来ていた場合はWaitステートにする
			if (float.IsInfinity( endProgress ) || float.IsNaN(endProgress))
			{
				// Infinity or NaN comes from getProgress dividing by a zero experience span. In
				// that case the animation is skipped and the OK button is enabled at once.
				Debug.Log("GaugeAnimationWait endProgress = Infinity or Nan");
				okButtonSetActive( true );
				status = State.Wait;
				break;
			}

			// The rate is constant, so the whole distance from currentProgress to endProgress is
			// covered in GAUGE_ANIMATION_TIME seconds. For example, going from 0.4 to 2.25 moves
			// the bar 1.85 units per second.
			lvGauge.value += (endProgress - currentProgress) / GAUGE_ANIMATION_TIME * Time.deltaTime;
            if (isLevelUp)
            {
	            // Each time the bar fills, the shown level rises by one, the bar restarts from
	            // empty and the next-level labels appear for that level. From 0.4 to 2.25 starting
	            // at level 3, this happens twice, reaching level 5.
	            if( lvGauge.value >= 1 )
	            {
                    currentLv += 1;
	                lvGauge.value = 0;
	                lvupLabelsSetActive( true );
					setLvupLabel( currentLv );
	            }
            }
            else
            {
            	// Without a level-up, a bar that reaches full is set back to endProgress.
            	if ( lvGauge.value >= 1 )
	            {
					lvGauge.value = endProgress;
				}
            }

			timer += Time.deltaTime;
			if( timer >= GAUGE_ANIMATION_TIME )
			{
				// When the time is up, the bar snaps to the fractional part of endProgress, for
				// example 0.25 for 2.25, so frame timing cannot leave it off target.
				float @decimal = endProgress - (int)endProgress;
				lvGauge.value = @decimal;

                if (isLevelUp)
                {
					status = State.LvUpWait;
				}
				else
				{
					okButtonSetActive( true );
					status = State.Wait;
				}
			}
			break;
		case State.LvUpWait:
			// This state lasts one frame. It plays the sound and starts the animation, then moves
			// on so that neither repeats.
			SoundManager.Instance.Play( 304, SoundManager.Port.Effect, 0, 100);
			status = State.LvUpAnimationWait;

			levelupAnimation.SetActive( true );
			levelupAnimation.GetComponent<Animation>().Play();
			break;
		case State.LvUpAnimationWait:
			// OK stays disabled until the level-up animation has stopped playing.
			if ( !levelupAnimation.GetComponent<Animation>().isPlaying )
			{
				status = State.Wait;
				okButtonSetActive( true );
			}
			break;
		case State.Wait:
			break;
		}
	}

	private void lvupLabelsSetActive( bool active )
	{
		lvNextNum.gameObject.SetActive( active );
		lvNextRightArrow.gameObject.SetActive( active );
		scoreNextBonusNum.gameObject.SetActive( active );
		scoreNextRightArrow.gameObject.SetActive( active );
		attackNextNum.gameObject.SetActive( active );
		attackNextRightArrow.gameObject.SetActive( active );
		defenceNextNum.gameObject.SetActive( active );
		defenceNextRightArrow.gameObject.SetActive( active );
		hpNextNum.gameObject.SetActive( active );
		hpNextRightArrow.gameObject.SetActive( active );
	}

	/// <summary>
	/// Fills the next-level labels from master data for characterID at level lv. All five arrow
	/// labels get the same master message.
	/// </summary>
	private void setLvupLabel( int lv )
	{
		lvNextNum.text = lv.ToString();

		Data.NyankoDamaLvData lvData = SingletonBase<Data.MasterData>.Instance.GetNyankoDamaLvData( characterID, lv );
		scoreNextBonusNum.text = lvData.score_bonus.ToString() + "%";
		attackNextNum.text = lvData.attack.ToString();
		defenceNextNum.text = lvData.defence.ToString();
		hpNextNum.text = lvData.hp.ToString();

		foreach( var label in new UILabel[]{ lvNextRightArrow, scoreNextRightArrow, attackNextRightArrow, defenceNextRightArrow, hpNextRightArrow } )
		{
			label.text = SingletonBase<Data.MasterData>.Instance.GetMessagText( 247 );
		}
	}

	public override void Setup(PopupParamBase param)
	{
		NekoGrowupPopupParam wk = (param as NekoGrowupPopupParam);

		title.text = SingletonBase<Data.MasterData>.Instance.GetMessagText( 123 );
		chracterName.text = wk.OldCharacterData.BaseData.name;

		lvNum.text = wk.OldCharacterData.level.ToString();
		scoreBonusNum.text = wk.OldCharacterData.LvData.score_bonus.ToString() + "%";
		attackNum.text = wk.OldCharacterData.LvData.attack.ToString();
		defenceNum.text = wk.OldCharacterData.LvData.defence.ToString();
		hpNum.text = wk.OldCharacterData.LvData.hp.ToString();
		isLevelUp = false;
		// A level-up counts only when the returned level is strictly above the old one.
		if( wk.NewCharacterData.level > wk.OldCharacterData.level )
		{
			isLevelUp = true;
		}
		// The collider is cached here, before okButtonSetActive first uses it.
		buttonCollider = okButton.GetComponent<BoxCollider>();
		okButtonSetActive( false );

		onTapOkButton = wk.CallbackOKButton;

        if (isLevelUp)
        {
			
			// These labels are filled from the returned data now but stay hidden until the gauge
			// wraps. At that point setLvupLabel overwrites them with the level reached so far.
			lvNextNum.text = wk.NewCharacterData.level.ToString();
			scoreNextBonusNum.text = wk.NewCharacterData.LvData.score_bonus.ToString() + "%";
			attackNextNum.text = wk.NewCharacterData.LvData.attack.ToString();
			defenceNextNum.text = wk.NewCharacterData.LvData.defence.ToString();
			hpNextNum.text = wk.NewCharacterData.LvData.hp.ToString();
		}
        lvupLabelsSetActive(false);
		levelupAnimation.SetActive( false );

		// The gauge starts where kickoff_exp.start lies between the old level's threshold and the
		// new level's threshold, or the next level's when no level was gained. With thresholds 100
		// at level 3 and 300 at level 5 and a start of 150, this gives 0.25.
		currentProgress = getProgress( wk.OldCharacterData.level, wk.NewCharacterData.level, wk.NewCharacterData.kickoff_exp.start, wk.NewCharacterData.ID );
		lvGauge.value = currentProgress;
		int levelDif = wk.NewCharacterData.level - wk.OldCharacterData.level;
		endProgress = 0;
		// With no level gained, the end is where the current exp lies within the current level.
		if( levelDif == 0 )
		{
			endProgress = getProgress( wk.OldCharacterData.level, wk.NewCharacterData.level, wk.NewCharacterData.exp, wk.NewCharacterData.ID );
		}
		else
		{
			// With levels gained, the end is one unit per level plus the fill within the new
			// level. For example, two levels and a 0.25 fill give 2.25.
			endProgress += levelDif * GAUGE_ANIMATION_TIME;
			endProgress += getProgress( wk.NewCharacterData.level, wk.NewCharacterData.level, wk.NewCharacterData.exp, wk.NewCharacterData.ID );
		}

		currentLv = wk.OldCharacterData.level;
		characterID = wk.NewCharacterData.ID;
		timer = 0;
		status = State.GaugeAnimationWait;

		// series_id and ID are numeric strings here; int.Parse throws if either is not a number.
		int iconType = int.Parse( wk.NewCharacterData.BaseData.series_id );
		icon.Initialize( Category.Character,
			 	 		 iconType,
			 	 		 Size.L,
			 	 		 ICON_DEPTH,
			 	 		 0 );
		characterNameLabel.Initialize( Category.Character,
				 	 		 		  iconType,
				 	 		 		  Size.Label,
				 	 		 		  ICON_DEPTH,
				 	 		 		  int.Parse(wk.NewCharacterData.ID) );

		if (float.IsInfinity( endProgress ) || float.IsNaN(endProgress))
		{
			Debug.Log("Setup endProgress = Infinity or Nan");
		}
			
		
		UIUtil.SetElement( ref elementIcon, wk.NewCharacterData.BaseData.element );

		// Both values are truncated to two decimals after the gauge was already set, so this only
		// changes the animation rate. For example, 0.456 becomes 0.45, while a positive start that
		// would truncate to 0, such as 0.004, becomes 0.01 so that it stays visible.
		float curWk = (int)( currentProgress * 100 ) / 100f;
		if( curWk <= 0 && currentProgress > 0 )
		{
			currentProgress = 0.01f;
		}
		else
		{
			currentProgress = curWk;
		}
		endProgress = (int)( endProgress * 100 ) / 100f;

		Debug.Log( "currentProgress = " + currentProgress.ToString() );
		Debug.Log( "endProgress = " + endProgress.ToString() );
	}

	private float getProgress( int oldLv, int newLv, int exp, string id )
	{
		int start = 0;
		// start is the experience threshold of oldLv. end is the threshold of newLv, or of newLv +
		// 1 when the level did not change and is still below max_level.
		start = SingletonBase<Data.MasterData>.Instance.GetNyankoDamaLvData( id, oldLv ).exp;

		int end = SingletonBase<Data.MasterData>.Instance.GetNyankoDamaLvData( id, newLv ).exp;
		if( oldLv == newLv && SingletonBase<Data.MasterData>.Instance.NyankoDamaBaseDatas[id].max_level > newLv )
		{
			end = SingletonBase<Data.MasterData>.Instance.GetNyankoDamaLvData( id, newLv + 1 ).exp;
		}
		
		int num = exp - start;
		// Experience at or below the start threshold gives an empty bar instead of a negative
		// fill.
		if( num <= 0 )
		{
			return 0;
		}

		// A zero span, as at max_level where end stays equal to start, makes this Infinity. Setup
		// logs that case and Update treats it as finished.
		return (float)num / (float)(end - start);
	}
	
	public void OnTapOkButton()
	{
		// The popup is not hidden here; only the callback from the param runs, and only if it is
		// set.
		if( onTapOkButton != null )
		{
			onTapOkButton();
		}
	}

	private void okButtonSetActive( bool active )
	{
		// Toggles visibility and the collider together. buttonCollider must already have been
		// cached by Setup.
		okButton.SetActive( active );
		buttonCollider.enabled = active;
	}
}
