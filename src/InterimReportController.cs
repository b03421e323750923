/*
 * Drives the interim report popup. Activate picks one of six child panels by PlayMode and fills
 * its labels, mostly from AreaManager.BonusArgs. It then starts a phase machine that Update
 * advances frame by frame: Idle, In, Main, Out, then Idle again. In and Out play the panel's enter
 * and exit clips. Main runs the per-mode reveal sequence (values, bonus counter, materials,
 * banner) and then waits for a touch. Handlers on Gesture.onTouchDownE let a first touch skip the
 * reveals and a later touch close the report. phase, step, playMode, isGetBonus and isEndInput are
 * shared by all these methods, and step restarts at zero on every phase change.
 */
using UnityEngine;

public class InterimReportController : MonoBehaviour {

	public enum PlayMode {
		Run,
		Battle,
		EnemyLine,
		Boss,
		Fever,
		CannonEnd,
	}
	
	private enum Phase {
		Idle,
		In,
		Main,
		Out,
	}
	
	private enum StepIn {
		Start,
		Wait,
		End
	}
	
	private enum StepOut {
		Start,
		Wait,
		End
	}
	
	private enum StepMain4Run {
		Start,
		MeterStart,
		MeterWait,
		BonusStart,
		BonusWait,
		GetBonusStart,
		GetBonusWait,
		EndCallWaitStart,
		EndCallWait,
		End,
	}
	
	private enum StepMain4Battle {
		Start,
		TimeStart,
		TimeWait,
		BonusStart,
		BonusWait,
		MaterialStart,
		MaterialWait,
		GetBonusStart,
		GetBonusWait,
		EndCallWaitStart,
		EndCallWait,
		End,
	}

	private enum StepMain4EnemyLine {
		Start,
		CountStart,
		CountWait,
		BonusStart,
		BonusWait,
		GetBonusStart,
		GetBonusWait,
		EndCallWaitStart,
		EndCallWait,
		End,
	}
	
	private enum StepMain4Boss {
		Start,
		TimeStart,
		TimeWait,
		BonusStart,
		BonusWait,
		GetBonusStart,
		GetBonusWait,
		EndCallWaitStart,
		EndCallWait,
		End,
	}

	private enum StepMain4Fever {
		Start,
		CountStart,
		CountWait,
		BonusStart,
		BonusWait,
		EndCallWaitStart,
		EndCallWait,
		End,
	}

	private enum StepMain4CannonEnd {
		Start,
		GetBonusStart,
		GetBonusWait,
		EndCallWaitStart,
		EndCallWait,
		End,
	}

	/// <summary>
	/// Used as an integer index into panels and bonusControllers, so the order of the PlayMode
	/// members must match the panel order set in Awake. It also chooses which UpdateMain4 routine
	/// runs.
	/// </summary>
	private PlayMode playMode;
	
	private Transform[] panels;
	/// <summary>
	/// Taken from the panel chosen in the last Activate. UpdateIn and UpdateOut play its In and Out
	/// clips.
	/// </summary>
	private Animation panelAnimation;
	
	private UILabelCountController[] bonusControllers;
	private InterimReportMaterialController matController;

	// Run
	private Transform meter;

	/// <summary>
	/// Set by OnTouch4End and polled by every EndCallWait step. Nothing but Activate clears it, so
	/// it stays true after a report until the next Activate.
	/// </summary>
	private bool isEndInput;

	private Phase phase;
	/// <summary>
	/// Indexes whichever Step enum the current phase and playMode select. Each of them starts at
	/// Start = 0, which ChangePhase relies on when it resets step.
	/// </summary>
	private int step;

	private Transform CurrentPanel {
		get { return panels[(int)playMode]; }
	}

	private UILabelCountController CurrentBonusController {
		get { return bonusControllers[(int)playMode]; }
	}

	#region Run
	/// <summary>
	/// Banner of the current panel. Activate looks it up again for every mode except Fever, so it
	/// is only touched when playMode is not Fever.
	/// </summary>
	private Transform getBonus;
	#endregion

	#region Battle
	private Transform minute;
	private Transform second;
	#endregion

	#region EnemyLine
	private Transform kill;
	#endregion

	#region Boss
	private Transform bossMinute;
	private Transform bossSecond;
	/// <summary>
	/// When false, EnemyLine and Boss jump over their banner steps, and the skip handler leaves the
	/// banner hidden.
	/// </summary>
	private bool isGetBonus;
	#endregion

	#region Fever
	private Transform feverCount;
	/// <summary>
	/// This is the same child named bonus that Awake also takes as the Fever bonus counter.
	/// </summary>
	private Transform feverKoban;
	#endregion

	public bool IsIdle { get { return phase == Phase.Idle; } }

	void Awake () {
		playMode = PlayMode.Run;
		
		// PlayMode has six members, so both arrays get six slots.
		int panelNum = System.Enum.GetNames(typeof(PlayMode)).Length;
		panels = new Transform[panelNum];
		bonusControllers = new UILabelCountController[panelNum];
		
		// Slots follow PlayMode order, Run 0 through CannonEnd 5. CurrentPanel and
		// CurrentBonusController depend on this.
		panels[0] = transform.FindChild("defaultReport");
		panels[1] = transform.FindChild("battleReport");
		panels[2] = transform.FindChild("enemyLineReport");
		panels[3] = transform.FindChild("bossReport");
		panels[4] = transform.FindChild("feverReport");
		panels[5] = transform.FindChild("cannonEndReport");

		for (int i = 0; i < panels.Length; ++i) {
			// Every panel, CannonEnd included, needs a bonus child that carries a
			// UILabelCountController.
			bonusControllers[i] = panels[i].FindChild("bonus").GetComponent<UILabelCountController>();
		}

		matController = panels[(int)PlayMode.Battle].FindChild("bonusBase/material").GetComponent<InterimReportMaterialController>();

		meter = panels[(int)PlayMode.Run].FindChild("meter");

		minute = panels[(int)PlayMode.Battle].FindChild("minute");
		second = panels[(int)PlayMode.Battle].FindChild("second");

		bossMinute = panels[(int)PlayMode.Boss].FindChild("minute");
		bossSecond = panels[(int)PlayMode.Boss].FindChild("second");

		kill = panels[(int)PlayMode.EnemyLine].FindChild("kill");

		feverCount = panels[(int)PlayMode.Fever].FindChild("count");
		feverKoban = panels[(int)PlayMode.Fever].FindChild("bonus");
		
		// This must run after all the lookups above, because it hides the objects they found.
		Initialize();
	}

	// Update is called once per frame
	void Update () {
		// In, Main and Out each read and advance step. Idle does nothing until Activate.
		switch (phase) {
		case Phase.Idle:
			break;
		case Phase.In:
			UpdateIn();
			break;
		case Phase.Main:
			UpdateMain();
			break;
		case Phase.Out:
			UpdateOut();
			break;
		}
	}

	/// <summary>
	/// Fills the panel for mode from areaData.BonusArgs, whose layout differs per mode as read
	/// below, then enters the In phase. While a report is still running it returns false and
	/// changes nothing.
	/// </summary>
	public bool Activate(PlayMode mode, AreaManager areaData) {
		if (!IsIdle) { return false; }

		playMode = mode;
		isEndInput = false;
		
		Transform panel = CurrentPanel;
		panelAnimation = panel.GetComponent<Animation>();
		panel.gameObject.SetActive(true);

		switch (playMode) {
		case PlayMode.Run:
		{
			// This local shadows the meter field. Both come from the same meter child, read here
			// as a UILabel so the distance text can be set.
			UILabel meter = panel.FindChild("meter").GetComponent<UILabel>();
			meter.text = areaData.CurrentDistance.ToString();
			// BonusArgs[0] is the counter's value for Run, Battle, EnemyLine and Boss. Fever uses
			// BonusArgs[1] instead.
			CurrentBonusController.ResetParameter(areaData.BonusArgs[0], 0f);
		}
			break;
		case PlayMode.Battle:
		{
			// 時間
			int time = areaData.BonusArgs[1];
			// Splits the seconds into minutes and seconds. For example, 125 gives min 2 and sec 5,
			// shown as 02 and 05.
			int min = time / 60;
			int sec = time - min * 60;
			UILabel mcLabel = panel.FindChild("minute").GetComponent<UILabel>();
			mcLabel.text = min.ToString("00");
			mcLabel = panel.FindChild("second").GetComponent<UILabel>();
			mcLabel.text = sec.ToString("00");
			CurrentBonusController.ResetParameter(areaData.BonusArgs[0], 0f);

			// 素材
			int matNum = areaData.BonusArgs[3];
			// BonusArgs[3] is the material count. It must not exceed the number of slots under
			// bonusBase/material, because the material controller indexes its children by
			// position.
			matController.ResetParameter(matNum);
			int mLoop = 0;
			const int mRecord = 3;
			// Each material takes three ints starting at index 4: id, type and count. Material 0
			// reads indices 4, 5, 6 and material 1 reads 7, 8, 9. The child slots are named 01, 02
			// and so on.
			for (mLoop = 0; mLoop < matNum; ++mLoop) {
				int mId = areaData.BonusArgs [4 + mLoop * mRecord];
				int mType = areaData.BonusArgs [5 + mLoop * mRecord];
				int mNum = areaData.BonusArgs [6 + mLoop * mRecord];

				string mBase = "bonusBase/material/" + (mLoop + 1).ToString("00");
				Icon.Icon mIcon = panel.FindChild(mBase + "/Icon").GetComponent<Icon.Icon>();
				// Depths step by two so each count label sits just above its icon. Material 0 gets
				// icon 20 and label 21; material 1 gets 22 and 23.
				int mIconDepth = 20 + mLoop * 2;
				mIcon.Initialize(mId, mType, Icon.Size.S, mIconDepth, 0);
				mIcon.ReleaseOnDestroy = true;

				mcLabel = panel.FindChild(mBase + "/num").GetComponent<UILabel>();
				// A count of 3 shows as x03.
				mcLabel.text = "x" + mNum.ToString("00");
				mcLabel.depth = mIconDepth + 1;
			}
		}
			break;
		case PlayMode.EnemyLine:
		{
			UILabel kill = panel.FindChild("kill").GetComponent<UILabel>();
			kill.text = areaData.BonusArgs[1].ToString();

			kill = panel.FindChild("killBase").GetComponent<UILabel>();
			kill.text = areaData.BonusArgs[2].ToString();
			
			CurrentBonusController.ResetParameter(areaData.BonusArgs[0], 0f);
			
			// ボーナス対象外。
			if (areaData.BonusArgs[0] <= 0) {
				// Initialize runs in Awake and at the end of every Out, so the flag is true on
				// entry to each Activate. Only EnemyLine and Boss can clear it, here.
				isGetBonus = false;
			}
		}
			break;
		case PlayMode.Boss:
		{
			// 時間
			int time = areaData.BonusArgs[1];
			int min = time / 60;
			int sec = time - min * 60;
			UILabel bossTime = panel.FindChild("minute").GetComponent<UILabel>();
			bossTime.text = min.ToString("00");
			bossTime = panel.FindChild("second").GetComponent<UILabel>();
			bossTime.text = sec.ToString("00");
			
			CurrentBonusController.ResetParameter(areaData.BonusArgs[0], 0f);

			// ボーナス対象外。
			if (areaData.BonusArgs[0] <= 0) {
				isGetBonus = false;
			}
		}
			break;
		case PlayMode.Fever:
		{
			UILabel label = panel.FindChild("count").GetComponent<UILabel>();
			label.text = areaData.BonusArgs[0].ToString();
			
			label = panel.FindChild("bonus").GetComponent<UILabel>();
			label.text = areaData.BonusArgs[1].ToString();

			label = panel.FindChild("bonusBase/score").GetComponent<UILabel>();
			label.text = areaData.BonusArgs[2].ToString();

			// Fever counts up to BonusArgs[1], the value also written into the bonus label just
			// above.
			CurrentBonusController.ResetParameter(areaData.BonusArgs[1], 0f);
		}
			break;
		case PlayMode.CannonEnd:
		{
			UILabel label = panel.FindChild("bonusBase/bonus").GetComponent<UILabel>();
			// The format repeats argument 0, so the label reads x2   x2.
			label.text = string.Format("x{0}   x{0}", 2);
		}
			break;
		default:
			Debug.LogError("UnKnown PlayMode = " + playMode);
			break;
		}


		// Every mode but Fever has a getBonus banner. It is hidden here and shown later by its
		// mode's GetBonusStart step or by the skip handler.
		if (playMode != PlayMode.Fever) {
			getBonus = panels[(int)playMode].FindChild("getBonus");
			getBonus.gameObject.SetActive(false);
		}

		// step becomes 0, so UpdateIn begins at StepIn.Start on the next Update.
		ChangePhase(Phase.In);

		return true;
	}

	/// <summary>
	/// Returns every panel and animated element to hidden so the next Activate reveals them from
	/// scratch. It also restores isGetBonus to true.
	/// </summary>
	private void Initialize() {
		foreach (Transform panel in panels) {
			panel.gameObject.SetActive(false);
		}

		foreach (UILabelCountController uc in bonusControllers) {
			uc.gameObject.SetActive(false);
		}

		// panels[0] is the Run panel, so this hides the same object the meter field holds.
		panels[0].FindChild("meter").gameObject.SetActive(false);
		
		// Hides every material slot of the Battle panel and sets their count to zero.
		matController.ResetParameter(0);
		
		minute.gameObject.SetActive(false);
		second.gameObject.SetActive(false);

		kill.gameObject.SetActive(false);

		bossMinute.gameObject.SetActive(false);
		bossSecond.gameObject.SetActive(false);

		feverCount.gameObject.SetActive(false);
		feverKoban.gameObject.SetActive(false);

		isGetBonus = true;
	}

	#region State::In　実行

	/// <summary>
	/// Plays the panel's In clip, waits until it stops, then switches to Main. Each case takes its
	/// own frame.
	/// </summary>
	private void UpdateIn() {
		switch (step) {
		case (int)StepIn.Start:
			panelAnimation.Play("InterimReport_In");
			++step;
			break;
		case (int)StepIn.Wait:
			if (panelAnimation.isPlaying) { break; }
			++step;
			break;
		case (int)StepIn.End:
			ChangePhase(Phase.Main);
			break;
		}
	}

	/// <summary>
	/// Works like UpdateIn but with the Out clip. Initialize runs before the phase turns Idle, so
	/// IsIdle only reports true once the panel has been cleared.
	/// </summary>
	private void UpdateOut() {
		switch (step) {
		case (int)StepOut.Start:
			panelAnimation.Play("InterimReport_Out");
			++step;
			break;
		case (int)StepOut.Wait:
			if (panelAnimation.isPlaying) { break; }
			++step;
			break;
		case (int)StepOut.End:
			Initialize();
			ChangePhase(Phase.Idle);
			break;
		}
	}
	#endregion


	#region State::Main

	/// <summary>
	/// A true result, which only a routine's End step gives, moves the report to Out.
	/// </summary>
	private void UpdateMain() {

		bool isEnd = false;
		switch (playMode) {
		case PlayMode.Run:
			isEnd = UpdateMain4Run();
			break;
		case PlayMode.Battle:
			isEnd = UpdateMain4Battle();
			break;
		case PlayMode.EnemyLine:
			isEnd = UpdateMain4EnemyLine();
			break;
		case PlayMode.Boss:
			isEnd = UpdateMain4Boss();
			break;
		case PlayMode.Fever:
			isEnd = UpdateMain4Fever();
			break;
		case PlayMode.CannonEnd:
			isEnd = UpdateMain4CannonEnd();
			break;
		default:
			break;
		}

		if (isEnd == true) {
			ChangePhase(Phase.Out);
		}
	}

	/// <summary>
	/// Runs the Run sequence: register the skip touch, reveal the distance with its clip and sound,
	/// count the bonus, show the banner, then register the end touch and wait for it. Each Wait
	/// case repeats every frame until its clip or controller finishes.
	/// </summary>
	private bool UpdateMain4Run() {
		bool isEnd = false;

		switch (step) {
		case (int)StepMain4Run.Start:
			EntryTouchEvent(true);
			++step;
			break;
			
			#region Run Time
		case (int)StepMain4Run.MeterStart:
			meter.gameObject.SetActive(true);
			Animation tmeterAnimation = meter.GetComponent<Animation>();
			tmeterAnimation.Play();
			
			AudioSource tmeterSource = meter.GetComponent<AudioSource>();
			tmeterSource.Play();
			
			++step;
			break;
		case (int)StepMain4Run.MeterWait:
			Animation meterAnimation = meter.GetComponent<Animation>();
			
			if (meterAnimation.isPlaying) { break; }
			++step;
			break;
		case (int)StepMain4Run.BonusStart:
			// Initialize left the counter hidden, so it is shown before Activate.
			CurrentBonusController.gameObject.SetActive(true);
			CurrentBonusController.Activate();
			++step;
			break;
		case (int)StepMain4Run.BonusWait:
			if (!CurrentBonusController.IsIdle) { break; }
			++step;
			break;
		case (int)StepMain4Run.GetBonusStart:
			getBonus.gameObject.SetActive(true);
			Animation gbAnimation = getBonus.GetComponent<Animation>();
			gbAnimation.Play();
			
			AudioSource gbSource = getBonus.GetComponent<AudioSource>();
			gbSource.Play();
			
			++step;
			break;
		case (int)StepMain4Run.GetBonusWait:
			Animation getBonusAnimation = getBonus.GetComponent<Animation>();
			
			if (getBonusAnimation.isPlaying) { break; }
			++step;
			break;
		case (int)StepMain4Run.EndCallWaitStart:
			// The skip handler removes itself on its first touch; without an earlier touch it is
			// still registered, so the end touch runs it too, and it leaves the step alone.
			EntryTouchEvent(false);
			++step;
			break;
		case (int)StepMain4Run.EndCallWait:
			if (!isEndInput) { break; }
			++step;
			break;
		case (int)StepMain4Run.End:
			isEnd = true;
			break;
			#endregion
		}

		return isEnd;
	}

	/// <summary>
	/// Works like Run, but reveals minute and second together and, after the bonus, reveals the
	/// materials one by one through matController.
	/// </summary>
	private bool UpdateMain4Battle() {
		bool isEnd = false;
		
		switch (step) {
		case (int)StepMain4Battle.Start:
			EntryTouchEvent(true);
			++step;
			break;
			
			#region Battle Time
		case (int)StepMain4Battle.TimeStart:
			minute.gameObject.SetActive(true);
			second.gameObject.SetActive(true);
			
			Animation aMin = minute.GetComponent<Animation>();
			aMin.Play();
			
			Animation aSec = second.GetComponent<Animation>();
			aSec.Play();
			
			++step;
			break;
		case (int)StepMain4Battle.TimeWait:
			Animation aMinWait = minute.GetComponent<Animation>();
			Animation aSecWait = second.GetComponent<Animation>();
			
			// Waits until both clips have stopped, since the two labels animate separately.
			if (aMinWait.isPlaying || aSecWait.isPlaying) { break; }
			++step;
			break;
		case (int)StepMain4Battle.BonusStart:
			CurrentBonusController.gameObject.SetActive(true);
			CurrentBonusController.Activate();
			++step;
			break;
		case (int)StepMain4Battle.BonusWait:
			if (!CurrentBonusController.IsIdle) { break; }
			++step;
			break;
		// Starts only after the bonus counter reports idle.
		case (int)StepMain4Battle.MaterialStart:
			matController.Activate();
			++step;
			break;
		case (int)StepMain4Battle.MaterialWait:
			if (!matController.IsIdle) { break; }
			++step;
			break;
		case (int)StepMain4Battle.GetBonusStart:
			getBonus.gameObject.SetActive(true);
			Animation gbAnimation = getBonus.GetComponent<Animation>();
			gbAnimation.Play();
			
			AudioSource gbSource = getBonus.GetComponent<AudioSource>();
			gbSource.Play();
			
			++step;
			break;
		case (int)StepMain4Battle.GetBonusWait:
			Animation getBonusAnimation = getBonus.GetComponent<Animation>();
			
			if (getBonusAnimation.isPlaying) { break; }
			++step;
			break;
		case (int)StepMain4Battle.EndCallWaitStart:
			EntryTouchEvent(false);
			++step;
			break;
		case (int)StepMain4Battle.EndCallWait:
			if (!isEndInput) { break; }
			++step;
			break;
		case (int)StepMain4Battle.End:
			isEnd = true;
			break;
			#endregion
		}
		
		return isEnd;
	}

	/// <summary>
	/// Runs the EnemyLine sequence: kill count with sound, bonus count, then the banner only if
	/// isGetBonus is set.
	/// </summary>
	private bool UpdateMain4EnemyLine() {
		bool isEnd = false;
		
		switch (step) {
		case (int)StepMain4EnemyLine.Start:
			EntryTouchEvent(true);
			++step;
			break;
			
			#region Enemy Line Count(kill)
		case (int)StepMain4EnemyLine.CountStart:
			kill.gameObject.SetActive(true);
			Animation aKill = kill.GetComponent<Animation>();
			aKill.Play();
			
			AudioSource aSrcKill = kill.GetComponent<AudioSource>();
			aSrcKill.Play();
			
			++step;
			break;
		case (int)StepMain4EnemyLine.CountWait:
			Animation aKillWait = kill.GetComponent<Animation>();
			
			if (aKillWait.isPlaying) { break; }
			++step;
			break;
		case (int)StepMain4EnemyLine.BonusStart:
			CurrentBonusController.gameObject.SetActive(true);
			CurrentBonusController.Activate();
			++step;
			break;
		case (int)StepMain4EnemyLine.BonusWait:
			if (!CurrentBonusController.IsIdle) { break; }
			++step;
			break;
		case (int)StepMain4EnemyLine.GetBonusStart:
			// ボーナス対象外。演出飛ばす。
			if (!isGetBonus) {
				// Lands on EndCallWaitStart and returns without ++step, so a result with no bonus
				// never shows the banner.
				step = (int)StepMain4EnemyLine.GetBonusWait + 1;
				return isEnd;
			}
			
			getBonus.gameObject.SetActive(true);
			Animation gbAnimation = getBonus.GetComponent<Animation>();
			gbAnimation.Play();
			
			AudioSource gbSource = getBonus.GetComponent<AudioSource>();
			gbSource.Play();
			
			++step;
			break;
		case (int)StepMain4EnemyLine.GetBonusWait:
			Animation getBonusAnimation = getBonus.GetComponent<Animation>();
			
			if (getBonusAnimation.isPlaying) { break; }
			++step;
			break;
		case (int)StepMain4EnemyLine.EndCallWaitStart:
			EntryTouchEvent(false);
			++step;
			break;
		case (int)StepMain4EnemyLine.EndCallWait:
			if (!isEndInput) { break; }
			++step;
			break;
		case (int)StepMain4EnemyLine.End:
			isEnd = true;
			break;
			#endregion
		}
		
		return isEnd;
	}

	/// <summary>
	/// Works like EnemyLine, but reveals minute and second and plays a sound effect through
	/// SoundManager.
	/// </summary>
	private bool UpdateMain4Boss() {
		bool isEnd = false;
		
		switch (step) {
		case (int)StepMain4Boss.Start:
			EntryTouchEvent(true);
			++step;
			break;
			
			#region Boss Time
		case (int)StepMain4Boss.TimeStart:
			bossMinute.gameObject.SetActive(true);
			bossSecond.gameObject.SetActive(true);
			
			Animation aMin = bossMinute.GetComponent<Animation>();
			aMin.Play();
			
			Animation aSec = bossSecond.GetComponent<Animation>();
			aSec.Play();
			
			SoundManager.Instance.Play(201, SoundManager.Port.Effect, 0, 100);
			++step;
			break;
		case (int)StepMain4Boss.TimeWait:
			Animation aMinWait = bossMinute.GetComponent<Animation>();
			Animation aSecWait = bossSecond.GetComponent<Animation>();
			
			if (aMinWait.isPlaying || aSecWait.isPlaying) { break; }
			++step;
			break;
		case (int)StepMain4Boss.BonusStart:
			CurrentBonusController.gameObject.SetActive(true);
			CurrentBonusController.Activate();
			++step;
			break;
		case (int)StepMain4Boss.BonusWait:
			if (!CurrentBonusController.IsIdle) { break; }
			++step;
			break;
		case (int)StepMain4Boss.GetBonusStart:
			
			// ボーナス対象外。演出飛ばす。
			if (!isGetBonus) {
				// This is the same jump as in EnemyLine; it lands on EndCallWaitStart.
				step = (int)StepMain4Boss.GetBonusWait + 1;
				return isEnd;
			}
			
			getBonus.gameObject.SetActive(true);
			Animation gbAnimation = getBonus.GetComponent<Animation>();
			gbAnimation.Play();
			
			AudioSource gbSource = getBonus.GetComponent<AudioSource>();
			gbSource.Play();
			
			++step;
			break;
		case (int)StepMain4Boss.GetBonusWait:
			Animation getBonusAnimation = getBonus.GetComponent<Animation>();
			
			if (getBonusAnimation.isPlaying) { break; }
			++step;
			break;
		case (int)StepMain4Boss.EndCallWaitStart:
			EntryTouchEvent(false);
			++step;
			break;
		case (int)StepMain4Boss.EndCallWait:
			if (!isEndInput) { break; }
			++step;
			break;
		case (int)StepMain4Boss.End:
			isEnd = true;
			break;
			#endregion
		}
		
		return isEnd;
	}

	/// <summary>
	/// Fever has no banner steps. After the count and bonus it goes straight to the end touch.
	/// </summary>
	private bool UpdateMain4Fever() {
		bool isEnd = false;
		
		switch (step) {
		case (int)StepMain4Fever.Start:
			EntryTouchEvent(true);
			++step;
			break;
			
			#region Fever Count
		case (int)StepMain4Fever.CountStart:
			feverCount.gameObject.SetActive(true);
			Animation anCnt = feverCount.GetComponent<Animation>();
			anCnt.Play();
			++step;
			break;
		case (int)StepMain4Fever.CountWait:
			Animation anCntWait = feverCount.GetComponent<Animation>();
			
			if (anCntWait.isPlaying) { break; }
			++step;
			break;
		case (int)StepMain4Fever.BonusStart:
			CurrentBonusController.gameObject.SetActive(true);
			CurrentBonusController.Activate();
			++step;
			break;
		case (int)StepMain4Fever.BonusWait:
			if (!CurrentBonusController.IsIdle) { break; }
			++step;
			break;
		case (int)StepMain4Fever.EndCallWaitStart:
			EntryTouchEvent(false);
			++step;
			break;
		case (int)StepMain4Fever.EndCallWait:
			if (!isEndInput) { break; }
			++step;
			break;
		case (int)StepMain4Fever.End:
			isEnd = true;
			break;
			#endregion
		}
		
		return isEnd;
	}
	
	/// <summary>
	/// Starts the counter and registers the skip touch in the same step, and plays the banner next
	/// without waiting for the counter.
	/// </summary>
	private bool UpdateMain4CannonEnd() {
		bool isEnd = false;
		
		switch (step) {
		case (int)StepMain4CannonEnd.Start:
			CurrentBonusController.gameObject.SetActive(true);
			CurrentBonusController.Activate();
			EntryTouchEvent(true);
			++step;
			break;
		case (int)StepMain4CannonEnd.GetBonusStart:
			getBonus.gameObject.SetActive(true);
			Animation gbAnimation = getBonus.GetComponent<Animation>();
			gbAnimation.Play();
			
			AudioSource gbSource = getBonus.GetComponent<AudioSource>();
			gbSource.Play();
			
			++step;
			break;
		case (int)StepMain4CannonEnd.GetBonusWait:
			Animation getBonusAnimation = getBonus.GetComponent<Animation>();
			
			if (getBonusAnimation.isPlaying) { break; }
			++step;
			break;
		case (int)StepMain4CannonEnd.EndCallWaitStart:
			EntryTouchEvent(false);
			++step;
			break;
		case (int)StepMain4CannonEnd.EndCallWait:
			if (!isEndInput) { break; }
			++step;
			break;
		case (int)StepMain4CannonEnd.End:
			isEnd = true;
			break;
		}
		
		return isEnd;
	}


	// スキップ
	private void OnTouch4Skip(Vector2 pos) {
		// ボーナス静止絵。
		CurrentBonusController.gameObject.SetActive(true);
		// Ending the counter here is what lets the step jumps below pass over BonusStart and
		// BonusWait in Run, Battle, EnemyLine and Boss.
		CurrentBonusController.ForceEnd();
		CurrentBonusController.Activate();

		// ボーナスバナー。
		if (isGetBonus && playMode != PlayMode.Fever) {
			// This also covers CannonEnd. EnemyLine and Boss results without a bonus keep the
			// banner hidden.
			Animation bannerGBAnimation = getBonus.GetComponent<Animation>();

			getBonus.gameObject.SetActive(true);
			bannerGBAnimation = getBonus.GetComponent<Animation>();
			// Setting the state time to the clip length moves a playing clip to its end, so
			// GetBonusWait can pass. The banner is made visible even if GetBonusStart never ran.
			bannerGBAnimation[bannerGBAnimation.clip.name].time = bannerGBAnimation[bannerGBAnimation.clip.name].length;
		}

		switch (playMode) {
		case PlayMode.Run:
			meter.gameObject.SetActive(true);
			Animation bannerMeterAnimation = meter.GetComponent<Animation>();
			if (bannerMeterAnimation.isPlaying) {
				bannerMeterAnimation[bannerMeterAnimation.clip.name].time = bannerMeterAnimation[bannerMeterAnimation.clip.name].length;
			}
			
			// Only a touch that lands while step is still MeterStart jumps ahead. From MeterWait
			// onward the meter clip is only cut short and the normal steps continue.
			if (step == (int)StepMain4Run.MeterStart) {
				// The jump targets GetBonusWait rather than GetBonusStart, so the banner clip is
				// not started again; the wait passes once it is not playing.
				step = (int)StepMain4Run.GetBonusWait;
			}
			break;
		case PlayMode.Battle:
			minute.gameObject.SetActive(true);
			second.gameObject.SetActive(true);
			bannerMeterAnimation = minute.GetComponent<Animation>();
			bannerMeterAnimation[bannerMeterAnimation.clip.name].time = bannerMeterAnimation[bannerMeterAnimation.clip.name].length;
			bannerMeterAnimation = second.GetComponent<Animation>();
			bannerMeterAnimation[bannerMeterAnimation.clip.name].time = bannerMeterAnimation[bannerMeterAnimation.clip.name].length;
			// Battle jumps to GetBonusWait unless the sequence has already got past it.
			if (step < (int)StepMain4Battle.GetBonusWait) {
				step = (int)StepMain4Battle.GetBonusWait;
			}
			// Shows every counted material at once, since the jump above can pass over
			// MaterialStart and MaterialWait.
			matController.ForceEnd();
			break;
		case PlayMode.EnemyLine:
			kill.gameObject.SetActive(true);
			bannerMeterAnimation = kill.GetComponent<Animation>();
			if (bannerMeterAnimation.isPlaying) {
				bannerMeterAnimation[bannerMeterAnimation.clip.name].time = bannerMeterAnimation[bannerMeterAnimation.clip.name].length;
			}

			// As in Run, only a touch before the kill clip starts jumps ahead.
			if (step == (int)StepMain4EnemyLine.CountStart) {
				step = (int)StepMain4EnemyLine.GetBonusWait;
			}
			break;
		case PlayMode.Boss:
			bossMinute.gameObject.SetActive(true);
			bossSecond.gameObject.SetActive(true);
			bannerMeterAnimation = bossMinute.GetComponent<Animation>();
			bannerMeterAnimation[bannerMeterAnimation.clip.name].time = bannerMeterAnimation[bannerMeterAnimation.clip.name].length;
			bannerMeterAnimation = bossSecond.GetComponent<Animation>();
			bannerMeterAnimation[bannerMeterAnimation.clip.name].time = bannerMeterAnimation[bannerMeterAnimation.clip.name].length;

			// As in Battle, any earlier step jumps to GetBonusWait and later steps are kept.
			if (step < (int)StepMain4Boss.GetBonusWait) {
				step = (int)StepMain4Boss.GetBonusWait;
			}
			break;
		case PlayMode.Fever:
			feverCount.gameObject.SetActive(true);
			bannerMeterAnimation = feverCount.GetComponent<Animation>();
			bannerMeterAnimation[bannerMeterAnimation.clip.name].time = bannerMeterAnimation[bannerMeterAnimation.clip.name].length;

			// Fever has no banner, so the skip lands on BonusWait, which waits until the bonus
			// counter reports Idle, unless the sequence has already got past it.
			if (step < (int)StepMain4Fever.BonusWait) {
				step = (int)StepMain4Fever.BonusWait;
			}
			break;
		default:
			break;
		}

		// The skip handler unsubscribes itself, so only the first touch after registration skips.
		ResetTouchEvent(true);
	}

	/// <summary>
	/// Records the end touch and unsubscribes. The EndCallWait step then lets the sequence reach
	/// End.
	/// </summary>
	private void OnTouch4End(Vector2 pos) {
		isEndInput = true;
		ResetTouchEvent(false);
	}

	/// <summary>
	/// Each call adds one subscription. Every mode calls this once with true and once with false
	/// per report, and each handler removes itself when it fires.
	/// </summary>
	private void EntryTouchEvent(bool skip) {
		if (skip) {
			Gesture.onTouchDownE += OnTouch4Skip;
		}
		else {
			Gesture.onTouchDownE += OnTouch4End;
		}
	}

	private void ResetTouchEvent(bool skip) {
		if (skip) {
			Gesture.onTouchDownE -= OnTouch4Skip;
		}
		else {
			Gesture.onTouchDownE -= OnTouch4End;
		}
	}
	#endregion

	/// <summary>
	/// Restarts step at 0, the Start value of every step enum.
	/// </summary>
	private void ChangePhase(Phase setPhase) {
		phase = setPhase;
		step = 0;
	}
}
