/*
 * Drives the run game's on-screen HUD: score, koban, distance meter, combo, perfect bonus pop-ups,
 * hearts, jump count, speed gauge, skill cool time, the special attack and boss effects, the
 * tutorial guide, wipe transitions and death animations. Awake resolves every widget once through
 * fixed hierarchy paths. Start binds the Controller and sizes the hearts and jump display from the
 * player. Each Update then copies score, koban and meter from RunGame unless the controller is
 * locked. The other public methods are event hooks that RunGame and the player call, several of
 * them running coroutines that share flags such as viewFadeFlg and tutorialFadeCoroutine.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using System.Collections;

namespace Run
{
	public class UIManager : MonoBehaviour
	{
		#region ConstValue
		/// <summary>
		/// Clip on the speed gauge that is frozen at speed 0 and scrubbed by time to show a grade.
		/// </summary>
		private const string SPEED_GRADE_ANIMATION_NAME = "SpeedGauge";
		
		#endregion
		private Controller controller;

		#region UI
		private RunGame runGame;

		private Transform top_ui;
		private Transform center_ui;
		private Transform bottom_ui;
		private Transform bottom_left_ui;

		private UILabel score_label; //	スコアラベル(左上)
		private UILabel koban_label; //	小判
		private UILabel perfect_label;//パーフェクト時表示ラベル(中央)
		private HealthHeartController healthHeartController;//HPメーターゲージ
		private JumpCountController jumpCountController;//ジャンプ残回数表示コントローラー
		private UISprite speedup; //	集中線メモリゲージ(中央）
		private GameObject dashline; //	ダッシュ時表示の集中線(中央)
		private UILabel meter_label;
		private GameObject meterObject;

		/// <summary>
		/// Child names under each label's "up_effect" node, in the same order as the stars array
		/// they fill.
		/// </summary>
		private readonly string[] starNames = { "topStar1", "topStar2", "bottomStar1", "bottomStar2" };
		/// <summary>
		/// Cached star transforms shared by every PlayEffectLabel call, whichever label was last
		/// looked up.
		/// </summary>
		private Transform[] stars = new Transform[4];

		/// <summary>
		/// Pool of three labels (the scene label plus two clones made in Awake), used in turn by
		/// SetPerfect so pop-ups can overlap.
		/// </summary>
		private List<UILabel> perfectLabels; //	パーフェクトバリエーション用(中央)
		/// <summary>
		/// Index into perfectLabels of the next label to use; wraps back to 0.
		/// </summary>
		private int currentPerfectID; 
		private UIPanel comboPanel; //コンボ
		private UILabel comboLabel;
		private UILabel comboWhiteLabel;
		private Animation speedGrade;//移動速度表示
		private Animation timeoutWarningAnimation;
		private UILabel timeoutWarningLabel;//TimeOver警告数字
		private Renderer warningViewEffect;//画面フチの危険エフェクト
		
		private GameObject skillRoot;
		private UISprite coolTimeSkillGauge;//必殺技クールタイムゲージ
		private UILabel coolTimeSkillCount;//必殺技クールタイム数値表示
		private GameObject skillIcon;//必殺技アイコンの表示
		private BossUI bossUI;//ボスUI
		private GameObject specialAnimeObject;//必殺技発動演出
		private GameObject specialReady;
		private GameObject specialRush;
		private GameObject wipePanel;
		#endregion

		private Animator TutorialAnimator; //	チュートリアル用
		private Coroutine tutorialFadeCoroutine = null;

		private Animation deathAnimeHealth; //	死亡アニメ
		private Animation deathAnimeTimeUp; //	死亡アニメ

		/// <summary>
		/// Set by EnableSpecialArrival.
		/// </summary>
		private bool IsSpecialGoal; //	必殺技がとどめ？

		#region UI表示用定数etc
		/// <summary>
		/// Handle of the running viewFadeIn coroutine; null when none runs, which SetHealth uses to
		/// avoid starting a second one.
		/// </summary>
		private Coroutine viewFadeCoroutine = null; //ダメージ時エフェクト用コルーチン

		/// <summary>
		/// Keeps viewFadeIn blinking while true; SetHealth clears it to make the coroutine fade out
		/// and end.
		/// </summary>
		private bool viewFadeFlg = false;
		/// <summary>
		/// Multiplier on the blink timer; at 0.5 one full 0→1→0 PingPong cycle takes about 4
		/// seconds.
		/// </summary>
		private float waringViewSpeed = 0.5f; //ダメージ時エフェクトのスピードを調整
		
		#endregion

		/// <summary>
		/// 距離表示非表示フラグ
		/// </summary>
		private bool isMeterHidden = false;

		void Awake()
		{
			// Each Find and FindChild path below must exist in the scene, because the results are
			// used without null checks.
			runGame = GameObject.Find("RunGameController").GetComponent<RunGame>();

			//親オブジェクト取得
			top_ui = GameObject.Find("Top").transform;
			center_ui = GameObject.Find("Center").transform;
			bottom_ui = GameObject.Find("Bottom").transform;
			bottom_left_ui = GameObject.Find("BottomLeft").transform;

			Transform param = top_ui.FindChild("Param");
			score_label = param.FindChild("Score").GetComponentInChildren<UILabel>();
			koban_label = param.FindChild("koban").GetComponent<UILabel>();
			perfect_label = param.FindChild("perfect").GetComponent<UILabel>();

			Transform leftPanel = param.FindChild("LeftPanel");
			healthHeartController = leftPanel.FindChild("Hearts").GetComponent<HealthHeartController>();

			speedup = center_ui.FindChild("SpeedUp").gameObject.GetComponent<UISprite>();
			dashline = center_ui.FindChild("Line").gameObject;
			meterObject = bottom_ui.FindChild("Meter").gameObject;
			meter_label = bottom_ui.FindChild("Meter/value").GetComponent<UILabel>();
			jumpCountController = bottom_ui.FindChild("JumpCount").GetComponent<JumpCountController>();
			
			perfectLabels = new List<UILabel>();
			perfectLabels.Add(perfect_label);
			comboPanel = leftPanel.transform.FindChild("Combo").GetComponent<UIPanel>();
			comboLabel = comboPanel.transform.FindChild("value").GetComponent<UILabel>();
			comboWhiteLabel = comboPanel.transform.FindChild("white/value_white").GetComponent<UILabel>();
	
			// Two clones plus the original make the three-label pool; each clone copies the
			// original's position and scale under the same parent.
			for (int i = 0; i < 2; i++)
			{
				UILabel label = Instantiate(perfect_label);
				label.name = "perfect" + i;
				label.transform.parent = param.transform;
				label.transform.position = perfect_label.transform.position;
				label.transform.localScale = perfect_label.transform.localScale;
				perfectLabels.Add(label);
			}
			currentPerfectID = 0;
			speedGrade = leftPanel.FindChild("Speed").GetComponent<Animation>();
			// Starts the gauge clip and freezes it at once so SetSpeedGrade can scrub it.
			SetEnableSpeedGrade(true);
			
			Transform msg = center_ui.transform.FindChild("BossAnimPanel/TimeOverWarning");
			timeoutWarningAnimation = msg.GetComponent<Animation>();
			timeoutWarningLabel = msg.GetComponentInChildren<UILabel>();
				
			// A copy of the material is made and given to every Renderer under "Warning", so one
			// SetColor on warningViewEffect.material tints them all without changing the shared
			// asset.
			warningViewEffect = center_ui.FindChild("Warning").GetComponentInChildren<Renderer>();
			warningViewEffect.material = new Material(warningViewEffect.material);
			Renderer[] renderers = center_ui.FindChild("Warning").GetComponentsInChildren<Renderer>();
			foreach (Renderer renderer in renderers)
			{
				renderer.material = this.warningViewEffect.material;
			}
			specialAnimeObject = center_ui.transform.FindChild("specialAnime").gameObject;
			specialReady = specialAnimeObject.transform.FindChild("ready").gameObject;
			specialRush = specialAnimeObject.transform.FindChild("rush").gameObject;
			specialAnimeObject.SetActive(false);
			skillRoot = GameObject.Find("Skill");
			coolTimeSkillGauge = bottom_ui.FindChild("Skill/Gauge").gameObject.GetComponent<UISprite>();
			coolTimeSkillCount = bottom_ui.FindChild("Skill/NumLabel").gameObject.GetComponent<UILabel>();
			skillIcon = skillRoot.transform.FindChild("IconBase/Icon").gameObject;
			// The skill UI starts hidden until SetSkillIcon is given a non-empty image id.
			skillRoot.SetActive(false);
			bossUI = GameObject.Find("BossUI").GetComponent<BossUI>();
			wipePanel = center_ui.FindChild("FadePanel").gameObject;	
			#region //チュートリアルオブジェクトの呼び出しと紐づけ
			// The guide is created only while the tutorial is unfinished; otherwise
			// TutorialAnimator stays null and the tutorial methods do nothing.
			if (!Data.UserData.Instance.IsTutorialEnd)
			{

				//チュートリアルガイドの準備
				GameObject obj = Resources.Load("GamePrefabs/UIs/Tutorial/UserGuidePanel") as GameObject;
				obj = Instantiate(obj, Vector3.one, Quaternion.identity) as GameObject;
				obj.transform.SetParent(center_ui, false);

				TutorialAnimator = obj.GetComponent<Animator>();
			}	
			#endregion
			deathAnimeHealth = center_ui.FindChild("deathlAnime/death_health").GetComponent<Animation>();
			deathAnimeTimeUp = center_ui.FindChild("deathlAnime/death_timeup").GetComponent<Animation>();
		}

		void Start()
		{
			// Controller is bound here, and Unity runs Start before the first Update, so Update
			// can read controller.is_lock.
			controller = Controller.getInstance();
			setLabel();
			// HealthMax is truncated to an int heart count.
			healthHeartController.Initialize((int)runGame.Player.HealthMax);
			jumpCountController.Initialize(runGame.Player.MaxJumpNum);
		}

		void Update()
		{
			alwaysProc();//常にやる
			// While the controller is locked, labels and the speed gauge stop refreshing.
			if (!controller.is_lock)
			{
				normalProc();
			}
		}
		
		private void alwaysProc()
		{

		}

		/// <summary>
		/// 通常ゲーム処理
		/// </summary>
		private void normalProc()
		{
			setLabel();
			SetSpeedGrade(runGame.CurrentSpeedGrade);
		}

		private void PlayEffectLabel(UILabel effectLabel)
		{			
			// Star transforms are looked up only when LastEffectStep is 0; on other calls the
			// transforms found for an earlier label are moved instead.
			if (runGame.LastEffectStep == 0)
			{
				for (int i = 0; i < stars.Length; i++)
				{
					stars[i] = effectLabel.transform.FindChild("up_effect/" + starNames[i]);
				}
			}

			var width = effectLabel.localSize.x;
			for (int i = 0; i < stars.Length; i++)
			{
				var localPosition = stars[i].localPosition;
				// Each star gets a random x between 10 and the label width plus 20 and a random
				// scale between 0.8 and 1.2, so repeats look different.
				localPosition.x = UnityEngine.Random.Range(10f, width + 20f);
				stars[i].localPosition = localPosition;
				stars[i].localScale = (Vector3.one * UnityEngine.Random.Range(0.8f, 1.2f));
			}

			// Rewinding ScoreUp to 0 restarts the effect even if it is still playing.
			effectLabel.GetComponent<Animation>()["ScoreUp"].time = 0;
			effectLabel.GetComponent<Animation>().Play();
		}

		/// <summary>
		/// 集計画面が消え始める瞬間が呼ばれる
		/// </summary>
		public void PlayEndMoveEffect()
		{
			// Text is refreshed before the effect so the animation shows the final totals.
			score_label.text = runGame.Score.ToString("N0");
			koban_label.text = runGame.Koban.ToString("N0");		
			
			PlayEffectLabel(score_label);
			PlayEffectLabel(koban_label);
		}

		/// <summary>
		/// 各プレイス毎の計算結果を採点UIに反映
		/// </summary>
		private void setLabel()
		{
			score_label.text = runGame.Score.ToString("N0");
			koban_label.text = runGame.Koban.ToString("N0");
			// ViewMeter is shown with thousands separators and an "m" suffix, e.g. 12345 →
			// "12,345m" in a culture that uses commas.
			meter_label.text = runGame.ViewMeter.ToString("N0") + "m";

			UpdateMeterUI();
		}

		/// <summary>
		/// 距離飛びチェックで次のところへ進む際に得点を変化させる
		/// </summary>
		public void PlayClearStepLabel()
		{
			UILabel targetLabel = null;

			// A normal run animates the distance meter; a boss run has the score label animated
			// instead.
			if (!runGame.Data.IsBossRun)
			{
				targetLabel = meter_label;
			}
			else
			{
				targetLabel = score_label;
			}

			PlayEffectLabel(targetLabel);
		}

		private bool IsArrival
		{
			get;
			set;
		}

		private void UpdateMeterUI()
		{
			// Nothing is done once hideMeter has run or while IsArrival is set.
			if (isMeterHidden)
			{
				return;
			}
			if (IsArrival)
			{
				return;
			}

			int viewMeter = runGame.ViewMeterToCastle;
		}

		public void EnableSpecialArrival()
		{
			IsSpecialGoal = true;
		}
		#region UI表示設定
		/// <summary>
		/// パーフェクト文字を表示
		/// </summary>
		/// <param name="bonus">パフェボーナス点数</param>
		public void SetPerfect(int bonus)
		{
			// The label is filled, its clip rewound and replayed, and the index moved on: with
			// three labels the calls use 0, 1, 2, 0, …
			perfectLabels[currentPerfectID].text = "bonus +" + bonus;
			Animation anime = perfectLabels[currentPerfectID].gameObject.GetComponent<Animation>();
			anime["perfect_bonus"].time = 0;
			anime.Play("perfect_bonus");
			++currentPerfectID;
			if (currentPerfectID >= perfectLabels.Count)
			{
				currentPerfectID = 0;
			}
		}
		/// <summary>
		/// コンボ数表示
		/// </summary>
		/// <param name="num">コンボ数</param>
		/// <param name="isFlash">敵から攻撃を受けた時フラグ</param>
		public void SetCombo(int num, bool isFlash)
		{
			// Zero or a negative count hides the panel by alpha only; the object stays active.
			if (num <= 0)
			{
				comboPanel.alpha = 0;
			}
			else
			{
				// The panel is made visible on the first combo, and stays visible for later counts
				// until num drops to 0 or below.
				if (num == 1)
				{
					comboPanel.alpha = 1;
				}
				comboLabel.text = num.ToString();
				// The white label mirrors the main text so both layers show the same number.
				comboWhiteLabel.text = comboLabel.text;
				if (isFlash)
				{
					comboPanel.GetComponent<Animation>().Play();
				}
				else
				{
					// Without a flash the number pops: it is set to 1.2 scale and iTween shrinks
					// it back to 1 over 0.15 seconds.
					comboLabel.transform.localScale = Vector3.one * 1.2f;
					iTween.ScaleTo(comboLabel.gameObject, Vector3.one, 0.15f);
				}
			}
		}

		/// <summary>
		/// ボス出現時、各UIの表示切り替え
		/// </summary>
		/// <param name="active"></param>
		public void SetBossActiveUI(bool active)
		{
			SetComboActive(active);

			if(active)
			{
				// On entering a boss the speed gauge fades in over 0.1 seconds; on leaving it is
				// deactivated with no tween.
				SetEnableSpeedGrade(active, 0.1f);
			}
			else
			{
				SetEnableSpeedGrade(active, 0f);
			}
		}
		public void SetComboActive(bool active)
		{
			comboPanel.gameObject.SetActive(active);
		}

		/// <summary>
		/// HP減少
		/// </summary>
		/// <param name="health"></param>
		public void SetHealth(float health)
		{
			// The warning blink starts when SetHealthRatio returns 2; any other return lets a
			// running blink fade out.
			if (healthHeartController.SetHealthRatio(health) == 2)
			{
				if (viewFadeCoroutine == null)
				{
					// Only one blink coroutine runs at a time; viewFadeIn clears this handle when
					// it ends, allowing a later restart.
					viewFadeCoroutine = StartCoroutine(viewFadeIn());
				}

			}
			else
			{
				if (viewFadeCoroutine != null)
				{
					viewFadeFlg = false;   //ダメージエフェクト表示セット
				}
			}
		}

		/// <summary>
		/// ジャンプ回数の更新処理
		/// </summary>
		/// <param name="jumpCount">残ジャンプ回数</param>
		public void SetJumpCountNum(int jumpCount)
		{
			jumpCountController.SetJumpCount(jumpCount);
		}

		public void SetFever(int index, string spriteName = "")
		{
			if (String.IsNullOrEmpty(spriteName))
			{
				spriteName = "game_fever_" + (index + 1);
			}
		}

		public void SetSpeedUp(float value)
		{
			// value is cast to byte and used as alpha in the 0–255 range, e.g. 128 gives about
			// half opacity.
			speedup.color = new Color32(255, 255, 255, (byte)value);
		}

		public void SetSpeedGrade(int grade)
		{
			// Grade 1 maps to time 0 of the frozen clip, grade 3 to time 2, so each grade is one
			// second of the clip.
			speedGrade[SPEED_GRADE_ANIMATION_NAME].time = grade - 1;
		}

		public void SetEnableSpeedGrade(bool enable, float alphaTweenDuration = 0)
		{
			// Disabling only deactivates the object; enabling restarts the clip and refreezes it.
			speedGrade.gameObject.SetActive(enable);
			if (enable)
			{
				speedGrade.Play();
				speedGrade[SPEED_GRADE_ANIMATION_NAME].speed = 0;
				// With a positive duration the panel starts transparent and TweenAlpha fades it to
				// 1.
				if(alphaTweenDuration > 0)
				{
					speedGrade.GetComponent<UIPanel>().alpha = 0;
					TweenAlpha.Begin(speedGrade.gameObject, alphaTweenDuration, 1);
				}
			}
		}

		/// <summary>
		/// 集中ラインの表示、非表示
		/// ダッシュ時に呼ばれる
		/// </summary>
		/// <param name="active"></param>
		public void SetDashLine(bool active)
		{
			dashline.SetActive(active);
		}

		/// <summary>
		/// ダメージエフェクトの色を指定
		/// </summary>
		/// <param name="color"></param>
		public void SetEffectColor(Color color)
		{
		}

		/// <summary>
		/// 距離表示を移動終了位置まで移動する。
		/// </summary>
		/// <param name="time">移動にかける時間】</param>
		public void SetMoveOutMeter(float time)
		{
			// Started by name so the coroutine receives time as its argument.
			StartCoroutine("MoveOutMeter", time);
		}

		private IEnumerator MoveOutMeter(float time)
		{
			float timer = 0.0f;
			while (timer < time)
			{
				float flom = -79f;
				float to = -280;
				// Per frame the label moves by (-280 - -79) / time * deltaTime; with time 0.5 that
				// is -402 units per second, about 201 units in all, and any overshoot past -280 is
				// clamped.
				float move = (to - flom) / time * Time.deltaTime;
				Vector3 vector = this.meter_label.transform.localPosition;
				this.meter_label.transform.localPosition = new Vector3(vector.x + move, vector.y, vector.z);
				if (this.meter_label.transform.localPosition.x < to)
				{
					this.meter_label.transform.localPosition = new Vector3(to, vector.y, vector.z);
				}

				timer += Time.deltaTime;
				// The loop ends on elapsed time, so the final x can stop short of -280 if frames
				// do not add up exactly.
				yield return 0;
			}
		}
		/// <summary>
		/// 距離表示を移動終了位置まで移動する。
		/// </summary>
		/// <param name="time">移動にかける時間】</param>
		public void SetMoveInMeter(float time)
		{
			StartCoroutine("MoveInMeter", time);
		}

		private IEnumerator MoveInMeter(float time)
		{
			float timer = 0.0f;
			while (timer < time)
			{
				float flom = -280;
				float to = -79f;
				// The mirror of MoveOutMeter: the label moves +201 / time units per second toward
				// -79, and any overshoot past -79 is clamped.
				float move = (to - flom) / time * Time.deltaTime;
				Vector3 vector = this.meter_label.transform.localPosition;
				this.meter_label.transform.localPosition = new Vector3(vector.x + move, vector.y, vector.z);
				if (this.meter_label.transform.localPosition.x > to)
				{
					this.meter_label.transform.localPosition = new Vector3(to, vector.y, vector.z);
				}

				timer += Time.deltaTime;
				yield return 0;
			}
		}

		/// <summary>
		/// ダメージエフェクト点滅表示のコルーチン
		/// </summary>
		private IEnumerator viewFadeIn() {
			// Tint starts fully transparent; only alpha changes below.
			Color color =new Color32(250,200,1,0);

			float timer = 0;
			float alpha = 0;

			viewFadeFlg = true;

			//時間指定で繰り返す
			while (viewFadeFlg) {
				timer += Time.deltaTime * waringViewSpeed;
				// PingPong makes alpha rise and fall between 0 and 1, scaled to at most 0.4 so the
				// edge effect stays faint.
				alpha = Mathf.PingPong (timer, 1);
				color.a = alpha * 0.4f;
				warningViewEffect.material.SetColor ("_TintColor", color);
				yield return new WaitForEndOfFrame ();
			}
			// Once viewFadeFlg is cleared the tint fades from its current alpha by deltaTime per
			// frame, so from 0.4 it takes about 0.4 seconds.
			color.a -= Time.deltaTime * waringViewSpeed;

			while (color.a > 0) {
				warningViewEffect.material.SetColor ("_TintColor", color);
				yield return new WaitForEndOfFrame ();
				color.a -= Time.deltaTime;
			}
			// The tint is reset to fully transparent white before the handle is cleared.
			warningViewEffect.material.SetColor ("_TintColor", new Color (1, 1, 1, 0));

			viewFadeCoroutine = null;
		}

		/// <summary>
		/// ダメージエフェクトの点滅スピードを調整
		/// </summary>
		/// <param name="speed"></param>
		public void SetWaringViewSpeed(float speed)
		{
			this.waringViewSpeed = speed;
		}

		/// <summary>
		/// スキルアイコン画像を設定
		/// </summary>
		/// <param name="imageID"></param>
		public void SetSkillIcon(string imageID, bool isCoolTime = false)
		{
			if (string.IsNullOrEmpty(imageID))
			{
				skillRoot.SetActive(false);
				return;
			}
			skillRoot.SetActive(true);
			UISprite icon = skillIcon.GetComponent<UISprite>();
			UIButton button = skillRoot.transform.FindChild("IconBase").GetComponent<UIButton>();
			// The cool time gauge is shown only when isCoolTime is true.
			coolTimeSkillGauge.gameObject.SetActive(isCoolTime);
			icon.spriteName = imageID;
			// The button's normal sprite is set too, so it shows the same icon as the sprite.
			button.normalSprite = imageID;
		}

		/// <summary>
		/// クールタイムの更新処理
		/// </summary>
		/// <param name="current"> 現在値 </param>
		/// <param name="total">  全体数 </param>
		public void SetSkillCoolTime(float current, float total, bool isButton = false)
		{
			// fillAmount is the remaining fraction, e.g. 3 of 10 seconds gives 0.3; the startup
			// effect runs only once it reaches 0 and isButton is true.
			coolTimeSkillGauge.fillAmount = current / total;
			SetSkillCount(current);
			if (coolTimeSkillGauge.fillAmount <= 0)
			{
				if (isButton) { 
					// 連発しないのでこのSE直接叩く。
					SingletonMonoBehaviour<SoundManager>.Instance.Play(111,SoundManager.Port.Effect); 
				
					Debug.Log("Startup!!");
					skillIcon.GetComponent<Animation>().Play();
					// Started by name so ResetSkillIcon can stop it with
					// StopCoroutine("waitSkillIconAnimation").
					StartCoroutine("waitSkillIconAnimation");
				}
			}
		}

		public void SetSkillCount(float current)
		{
			if (current <= 0)
			{
				coolTimeSkillCount.text = String.Empty;
			}
			else
			{
				// Remaining time is rounded up, so 2.3 shows "3" and the label only becomes empty
				// once current reaches 0.
				coolTimeSkillCount.text = ((int)Math.Ceiling(current)).ToString();
			}
		}

		/// <summary>
		/// スキルアイコンのステータスを初期化
		/// </summary>
		public void ResetSkillIcon()
		{
		    GameObject icon = skillRoot.transform.FindChild("IconBase/Icon").gameObject;
			Animation iconAnime = skillIcon.gameObject.GetComponent<Animation>();
			iconAnime.Stop();
			StopCoroutine("waitSkillIconAnimation");
			// Scale is restored because the stopped animation may leave the icon part-scaled.
			icon.transform.localScale = Vector3.one;
		}

		/// <summary>
		/// アイコンレディFG。アニメーション待ち用
		/// </summary>
		/// <returns></returns>
		private IEnumerator waitSkillIconAnimation()
		{
			// Waits for the startup clip to finish, then loops "WaitSkillIcon" until
			// ResetSkillIcon stops it.
			while (skillIcon.GetComponent<Animation>().isPlaying)
			{
				yield return 0;
			}

			string name = "WaitSkillIcon";

			Animation anime = skillIcon.gameObject.GetComponent<Animation>();
			anime[name].wrapMode = WrapMode.Loop;
			anime.Play(name);
		}
		#endregion
		#region ボスステージ用UI表示

		/// <summary>
		/// ボスダメージ演出（必殺技のとどめ時）
		/// </summary>
		public void BossSpecialDamageFinal()
		{
		    bossUI.SpecialDamageFinal();			
		}

		/// <summary>
		/// 必殺技演出要素を消す
		/// </summary>
		public void ResetSpecialAttack()
		{
			StartCoroutine(fadeSpecialAttack());
		}

		private IEnumerator fadeSpecialAttack()
		{
			float timer = 1.0f;
			var panel = specialAnimeObject.GetComponent<UIPanel>();
			while (timer > 0)
			{
				panel.alpha = timer;
				// Alpha drops by twice deltaTime per frame, so the fade takes about half a second.
				timer -= Time.deltaTime * 2;
				yield return new WaitForEndOfFrame();
			}
			// Alpha is restored to 1 before the objects are deactivated, so the next
			// ShowSpecialAttack call appears fully opaque.
			panel.alpha = 1;
			specialAnimeObject.SetActive(false);
			specialReady.SetActive(false);
			specialRush.SetActive(false);
		}

		/// <summary>
		/// 必殺技演出要素を次ぎの表示
		/// </summary>
		public void ShowSpecialAttackReady()
		{
			specialAnimeObject.SetActive(true);
			specialReady.SetActive(true);
			specialRush.SetActive(false);
		}

		public void ShowSpecialAttackRush()
		{
			specialAnimeObject.SetActive(true);
			specialReady.SetActive(false);
			specialRush.SetActive(true);
		}

		/// <summary>
		/// Time Over 警告
		/// </summary>
		public void SetTimeOverWarning(int time)
		{
			// Each call rewinds the warning clip to the start at normal speed, so repeated
			// countdown numbers each replay it.
			timeoutWarningLabel.text = time.ToString();

			Animation anim = timeoutWarningAnimation;
			anim[anim.clip.name].speed = 1.0f;
			anim[anim.clip.name].time = 0.0f;
			anim.Play();
		}
		#endregion

		public void SetWipe(Camera camera, Vector3 pos)
		{
			Vector2 screenPos = camera.WorldToViewportPoint(pos);
			// Viewport coordinates are centred on 0 and scaled to a 480×854 panel; e.g. viewport
			// (0.7, 0.1) becomes (0.2, -0.4), y is clamped to -0.35, giving local position (96,
			// -298.9).
			screenPos.x -= 0.5f; screenPos.y -= 0.5f;
			if (screenPos.y < -0.35f) screenPos.y = -0.35f;
			screenPos.x *= 480f; screenPos.y *= 854f;
			wipePanel.transform.localPosition = new Vector3(screenPos.x, screenPos.y, 0);
			// The mask turns by a random whole angle from -45 to 45 degrees, because the int
			// overload of Random.Range excludes 46.
			wipePanel.transform.FindChild("mask").Rotate(0, 0, UnityEngine.Random.Range(-45, 46));
			wipePanel.SetActive(true);
			wipePanel.GetComponent<Animation>().Play();
		}

		/// <summary>
		/// Lets callers poll for the end of the wipe started by SetWipe.
		/// </summary>
		public bool IsWipeAnimation
		{
			get
			{
				return wipePanel.GetComponent<Animation>().isPlaying;
			}
		}
		#region //チュートリアル用演出制御
		public void showTutorialGuid(int id)
		{
			if (TutorialAnimator != null)
			{
				//現在値とは別のアニメーションをする前に透過度を上げておく
				if (tutorialFadeCoroutine != null)
				{
					StopCoroutine(tutorialFadeCoroutine);
					tutorialFadeCoroutine = null;
				}
				UIPanel panel = TutorialAnimator.GetComponent<UIPanel>();
				panel.alpha = 1;
				// The id is formatted with two digits, so id 3 plays the "guid03" state.
				TutorialAnimator.Play("guid" + id.ToString("00"));
				// Player.IsDirect stays true until fadeoutTutorialGuid finishes.
				runGame.Player.IsDirect = true;
			}
		}
		
		public void hideTutorialGuid()
		{
			if (TutorialAnimator != null)
			{
				if (tutorialFadeCoroutine != null)
				{
					StopCoroutine(tutorialFadeCoroutine);
				}
				// Starting a new fade stops the old one, so only one fade drives the panel alpha
				// at a time.
				tutorialFadeCoroutine = StartCoroutine(fadeoutTutorialGuid());
			}
		}

		private IEnumerator fadeoutTutorialGuid()
		{

			float timer = 1.0f;
			UIPanel panel = TutorialAnimator.GetComponent<UIPanel>();

			while (timer > 0)
			{
				
				panel.alpha = timer;
				timer -= Time.deltaTime * 2.0f;
				yield return new WaitForEndOfFrame();
			}

			// Only after the roughly half-second fade is IsDirect cleared and the animator
			// returned to "Idle".
			runGame.Player.IsDirect = false;
			TutorialAnimator.Play("Idle");
		}
		#endregion

		public Animation getDeathAnimation(RunGame.DeathType type, bool isPlay = false)
		{
			Animation retAnimation = null;
			switch (type) {
				// GiveUp and Damage share the health death animation; TimeUp has its own, and any
				// other type gets null.
				case RunGame.DeathType.GiveUp:
				case RunGame.DeathType.Damage:
					retAnimation = deathAnimeHealth;
					break;
				case RunGame.DeathType.TimeUp: 
					retAnimation = deathAnimeTimeUp;
					break;
				default:
					break;
			}

			// The object is activated before Play, since Play has no visible effect on an inactive
			// object.
			if (isPlay && retAnimation != null)
			{
				retAnimation.gameObject.SetActive(true);
				retAnimation.Play();
			}

			return retAnimation;
		}

		/// <summary>
		/// 距離表示を非表示にする。
		/// </summary>
		internal void hideMeter()
		{
			// The flag also stops UpdateMeterUI's work from then on; the object is deactivated
			// only if it is still active in the hierarchy.
			isMeterHidden = true;
			if (meterObject.activeInHierarchy)
			{
				meterObject.SetActive(false);
			}
		}
	}
}
