/*
 * Drives a boss enemy. SetData builds a BossParameter from enemy data, and OnEnable then activates
 * and initialises the boss. Each frame, normalProc positions the boss from Navi front points,
 * applies shake, tracks anger and feeds the animator from a queue of "name:seconds" action
 * strings. AddDamage is the damage entry point: it raises the anger and faint gauges, starts
 * anger, and on death fires callbacks, plays sounds and runs coroutines that flash and then report
 * the end of the death animation. Death and timer expiry are held back while a special attack
 * runs, and subclasses hook in through reset, faintProc, the anger hooks and their effect and
 * sound tables.
 */
using System;
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Data;

public class BossBase : CharacterBase
{
	/// <summary>
	/// Where addAction puts an action: First inserts at the head of the queue, Last appends, and
	/// Interrupt inserts at the head and immediately tries to start it.
	/// </summary>
	public enum AddType
	{
		First,
		Last,
		Interrupt
	}

	private const float CameraViewAngle = 35f;

	private const float AmountWaitTime = 4f;

	private const float AngerDefaultTime = 15f;

	private const float AnimationShakeSpeed = 7f;

	private const float AnimationShakeWidth = 0.3f;

	/// <summary>
	/// The callbacks default to empty delegates, so they can be invoked without a null check while
	/// nobody has subscribed.
	/// </summary>
	public Action<BossBase> OnDeath = delegate(BossBase a)
	{
	};

	public Action OnDeathAnimationEnd = delegate()
	{
	};

	public Action OnTimerEnd = delegate()
	{
	};

	public Action<int> OnDamage = delegate(int a)
	{
	};

	public Action OnEffectDelete = delegate()
	{
	};

	private Uni2DSprite[] sprites;

	private bool isActive;

	private bool isDeathReserve;

	/// <summary>
	/// Seconds to hold the current action before the next queued one is taken; IsWait counts zero
	/// as waiting, so the value must drop below zero to release the queue.
	/// </summary>
	private float waitTimer;

	protected Transform baseTransform;

	/// <summary>
	/// Queue of action strings, each an animator state name optionally followed by ':' and a wait
	/// in seconds, for example "idle:4".
	/// </summary>
	protected List<string> actionList;

	protected string actionName;

	/// <summary>
	/// When set, updateTimer counts timer down each frame and finishes the boss once it runs out.
	/// </summary>
	protected bool isEnebledTimer;

	protected float timer;

	/// <summary>
	/// Seconds left in the anger state; onAngerStart sets it to 15, and normalProc counts it down
	/// only while it is positive.
	/// </summary>
	private float angerTimer;

	/// <summary>
	/// Amplitude of the random hit shake; AddDamage only ever raises it.
	/// </summary>
	private Vector2 damageShakePower;

	private float damageShakeTimer;

	/// <summary>
	/// Phase of the side-to-side shake; null means no shake, and this shake takes priority over the
	/// hit shake in normalProc.
	/// </summary>
	private float? animationShake;

	/// <summary>
	/// Set while a special attack runs and cleared once the faint sound has played after it ends.
	/// </summary>
	private bool onPlayFaintSe;

	public bool IsActive {
		get {
			return this.isActive;
		}
	}

	public bool IsEscape {
		get;
		set;
	}

	public bool IsAnger {
		get {
			return this.Parameter.IsAnger;
		}
	}

	/// <summary>
	/// True only while angry and when the grade's anger type is at or above Anger30PerLow in enum
	/// order.
	/// </summary>
	public bool IsAngerAttack {
		get {
			if (this.IsAnger) {
				if (this.Data.GradeData.AngerType >= AngerLevel.Anger30PerLow) {
					return true;
				}
				return false;
			}
			return false;
		}
	}

	public bool IsWait {
		get {
			return this.waitTimer >= 0f;
		}
	}

	public Network.Api.DataModel.Enemy Data {
		get;
		private set;
	}

	public virtual string[] SpecialEffects {
		get {
			return new string[0];
		}
	}

	public virtual int[] SoundIds {
		get {
			return new int[0];
		}
	}

	public BossParameter Parameter {
		get {
			return this.parameter as BossParameter;
		}
	}

	public Grade Grade {
		get {
			return this.Data.Grade;
		}
	}

	protected Vector3 localPosition {
		get {
			return base.transform.localPosition;
		}
		set {
			base.transform.localPosition = value;
		}
	}

	/// <summary>
	/// isLoad is cleared by Awake and set only by dataLoad, so SetData must succeed before the
	/// object is enabled for the boss to become active and initialised.
	/// </summary>
	private void OnEnable ()
	{
		if (this.isLoad) {
			this.isActive = true;
			this.init ();
		} else {
			this.isActive = false;
		}
	}

	/// <summary>
	/// Unsubscribes from BossManager.OnTimerEnd so no callback reaches the destroyed boss.
	/// </summary>
	private void OnDestroy ()
	{
		rungame.BossManager.OnTimerEnd -= new Action (this.finish);
		this.sprites = null;
	}

	/// <summary>
	/// Without an animator the component removes itself. Otherwise it creates effect 36 as a hidden
	/// child named "AngerEffect", which init and the anger hooks look up by that name. The effect
	/// is tilted by -35 degrees against the root's 35-degree tilt, and every child sprite is cached
	/// for SetColor.
	/// </summary>
	protected override void Awake ()
	{
		base.Awake ();
		if (this.animeData == null) {
			Debug.LogError ("Boss Animetor Not Found !!");
			UnityEngine.Object.Destroy (this);
			return;
		}
		GameObject gameObject = SingletonMonoBehaviour<EffectManager>.Instance.Create (36);
		gameObject.name = "AngerEffect";
		gameObject.transform.parent = base.transform;
		gameObject.transform.localPosition = Vector3.zero;
		gameObject.transform.localRotation = Quaternion.Euler (-35f, 0f, 0f);
		gameObject.SetActive (false);
		this.sprites = base.GetComponentsInChildren<Uni2DSprite> ();
		this.actionList = new List<string> ();
		this.isLoad = false;
		this.isActive = false;
		this.isDeathReserve = false;
	}

	/// <summary>
	/// Resets the queue to a single 4-second idle, tints the anger particles by element (other
	/// elements stay white), and syncs animator speed with the Speed parameter. It then tilts the
	/// boss root 35 degrees and re-subscribes the timer handler.
	/// </summary>
	protected override void init ()
	{
		// The parent is the boss root; all positioning and shaking move the root, not this object.
		this.baseTransform = base.transform.parent;
		if (this.isActive) {
			base.init ();
			this.actionList.Clear ();
		} else {
			base.gameObject.SetActive (false);
		}
		this.baseTransform.position = Vector3.forward * 14f;
		// Produces "idle:4", an idle held for 4 seconds before the first pattern is queued.
		this.addAction (ActionPatternName.idle.ToString () + ":" + 4f, BossBase.AddType.Last);
		Transform transform = base.transform.FindChild ("AngerEffect");
		ParticleSystem component = transform.FindChild ("effect").GetComponent<ParticleSystem> ();
		ParticleSystem component2 = transform.FindChild ("effect/Sparkles").GetComponent<ParticleSystem> ();
		Color startColor = Color.white;
		switch (this.Parameter.Element) {
		case NKBDefine.ElementType.Fire:
			startColor = new Color (1f, 0.3f, 0f);
			break;
		case NKBDefine.ElementType.Water:
			startColor = new Color (0f, 0.3f, 1f);
			break;
		case NKBDefine.ElementType.Thunder:
			startColor = new Color (1f, 1f, 0.3f);
			break;
		case NKBDefine.ElementType.Tree:
			startColor = new Color (0.3f, 1f, 0f);
			break;
		}
		component.startColor = startColor;
		component2.startColor = startColor;
		// A Speed of 100 plays at normal rate; for example, 150 gives 1.5x.
		this.animeData.speed = this.parameter.Speed / 100f;
		this.baseTransform.localRotation = Quaternion.Euler (35f, 0f, 0f);
		// Subscribed on every init after removing any earlier subscription; removed again on
		// destroy.
		rungame.BossManager.OnTimerEnd -= new Action (this.finish);
		rungame.BossManager.OnTimerEnd += new Action (this.finish);
		this.isEnebledTimer = false;
		this.timer = 0f;
		this.onPlayFaintSe = false;
	}

	protected virtual void reset ()
	{
	}

	/// <summary>
	/// An invalid id destroys the whole game object and leaves isLoad false, so the boss is never
	/// activated.
	/// </summary>
	private void dataLoad ()
	{
		this.parameter = new BossParameter (this.Data);
		if (!this.parameter.IsLoad) {
			Debug.LogError ("ボスのＩＤが無効なのでロードできませんでした。id = " + this.Data.ID);
			UnityEngine.Object.Destroy (base.gameObject);
			return;
		}
		this.isLoad = true;
	}

	public void SetData (Network.Api.DataModel.Enemy setData)
	{
		this.Data = setData;
		this.dataLoad ();
	}

	/// <summary>
	/// There are three placement modes. Outside a special attack, the root sits at front point (3,
	/// 0.5) raised 4 units along its up axis. During the attack, it eases toward (0, 0.4) at 10%
	/// per frame and clears attack effects. After the attack ends, it eases toward (0, 3) at 30%
	/// per frame and plays the faint sound once when its local z reaches -4.
	/// </summary>
	protected override void normalProc ()
	{
		base.normalProc ();
		if (!rungame.IsSpecialAttack) {
			Transform frontTransform = SingletonMonoBehaviour<Navi>.Instance.GetFrontTransform (3, 0.5f);
			this.baseTransform.position = frontTransform.position + frontTransform.TransformDirection (Vector3.up) * 4f;
		} else if (rungame.Player.SAttackState == Player.AttackState.End) {
			Transform frontTransform2 = SingletonMonoBehaviour<Navi>.Instance.GetFrontTransform (0, 3f);
			Vector3 b = frontTransform2.position + frontTransform2.TransformDirection (Vector3.up) * 4f;
			this.baseTransform.position = Vector3.Lerp (this.baseTransform.position, b, 0.3f);
			if (this.onPlayFaintSe && this.baseTransform.localPosition.z >= -4f) {
				SingletonMonoBehaviour<SoundManager>.Instance.Play (823, SoundManager.Port.Boss, 0, 100);
				this.onPlayFaintSe = false;
			}
		} else {
			Transform frontTransform3 = SingletonMonoBehaviour<Navi>.Instance.GetFrontTransform (0, 0.4f);
			Vector3 b2 = frontTransform3.position + frontTransform3.TransformDirection (Vector3.up) * 4f;
			this.baseTransform.position = Vector3.Lerp (this.baseTransform.position, b2, 0.1f);
			this.onPlayFaintSe = true;
			this.OnEffectDelete ();
		}
		// A death postponed during a special attack is completed here once the attack is over.
		if (this.isDeathReserve) {
			this.checkDeatReserve ();
		}
		// The phase advances by 7 per second, and PingPong over 1 sweeps the x offset between -0.3
		// and +0.3; for example, phase 1.5 gives PingPong 0.5 and an offset of 0.
		if (this.animationShake != null) {
			Vector3 vector = Vector3.right * 0.3f;
			this.animationShake = ((this.animationShake != null) ? new float?(this.animationShake.Value + 7f * Time.deltaTime) : null);
			this.baseTransform.Translate (Vector3.Lerp (-vector, vector, Mathf.PingPong (this.animationShake.Value, 1f)));
		} else if (this.damageShakeTimer > 0f) {
			this.damageShakeTimer -= Time.deltaTime;
			this.baseTransform.Translate (UnityEngine.Random.Range (-this.damageShakePower.x, this.damageShakePower.x), UnityEngine.Random.Range (-this.damageShakePower.y, this.damageShakePower.y), 0f);
		}
		if (!this.IsDeath) {
			base.normalProc ();
			// For Anger30PerLow at or below 30% health, the timer is refilled to 15 every frame,
			// so anger cannot expire there.
			if (this.angerTimer > 0f) {
				float num = this.parameter.Health / this.parameter.HealthMax;
				if (this.Data.GradeData.AngerType == AngerLevel.Anger30PerLow && num <= 0.3f) {
					this.angerTimer = 15f;
				}
				this.angerTimer -= Time.deltaTime;
				if (this.angerTimer <= 0f) {
					this.onAngerEnd ();
				}
			}
			this.setNextAction ();
		}
		// Runs even after death, so a timer can still finish a dead boss.
		this.updateTimer ();
	}

	protected void addAction (string action, BossBase.AddType type = BossBase.AddType.Last)
	{
		switch (type) {
		case BossBase.AddType.First:
			this.firstAddAction (action);
			break;
		case BossBase.AddType.Last:
			this.actionList.Add (action);
			break;
		case BossBase.AddType.Interrupt:
			this.firstAddAction (action);
			this.setNextAction ();
			break;
		}
	}

	private void firstAddAction (string action)
	{
		this.actionList.Insert (0, action);
	}

	/// <summary>
	/// Nothing advances while the player is dead, a special attack runs, or the animator is outside
	/// idle, so each action plays out and returns to idle before its wait counts down. An empty
	/// queue loads a pattern. If that still yields nothing, one of the first four ActionPatternName
	/// values is picked at random with a 1-second wait.
	/// </summary>
	protected void setNextAction ()
	{
		if (rungame.Player.IsDeath || rungame.IsSpecialAttack) {
			return;
		}
		if (!this.IsAnimation ("idle", 0)) {
			return;
		}
		if (this.IsWait) {
			this.waitTimer -= Time.deltaTime;
		} else {
			if (this.actionList.Count <= 0) {
				this.setActionPattern ();
			}
			if (this.actionList.Count == 0) {
				this.actionName = ((ActionPatternName)UnityEngine.Random.Range (0, 4)).ToString () + ":1";
			} else {
				this.actionName = this.actionList [0];
				this.actionList.RemoveAt (0);
			}
			// Splits "name:2.5" into state "name" and a 2.5 s wait, and an unparsable wait becomes
			// 0. A string without a colon, or starting with one, leaves waitTimer negative, so the
			// next action is taken at the next idle.
			if (this.actionName.IndexOf (':') > 0) {
				float num = 0f;
				if (!float.TryParse (this.actionName.Split (new char[] {
					':'
				}) [1], out num)) {
					num = 0f;
				}
				this.waitTimer = num;
				this.actionName = this.actionName.Split (new char[] {
					':'
				}) [0];
			}
			this.animeData.CrossFade (this.actionName, 0.05f);
			// Gives subclasses a hook each time a new action starts.
			this.reset ();
		}
	}

	/// <summary>
	/// Queues up to four attack-interval actions for the current anger state, skipping nulls, and
	/// then the after-interval action; a null pattern queues nothing.
	/// </summary>
	private void setActionPattern ()
	{
		BossPatternData patternData = this.Data.GradeData.GetPatternData (this.IsAnger);
		if (patternData == null) {
			return;
		}
		for (int i = 0; i < 4; i++) {
			string attackIntervalActionName = patternData.GetAttackIntervalActionName (i);
			if (attackIntervalActionName != null) {
				this.addAction (attackIntervalActionName, BossBase.AddType.Last);
			}
		}
		this.addAction (patternData.GetAfterAttackIntervalActionName (), BossBase.AddType.Last);
	}

	/// <summary>
	/// Leaves waitTimer at 0, which still counts as waiting, so the next action starts only after
	/// one more frame of countdown.
	/// </summary>
	public void resetActionList ()
	{
		this.actionList.Clear ();
		this.waitTimer = 0f;
		this.animeData.CrossFade ("idle", 0.05f);
	}

	/// <summary>
	/// Element cycle: Fire beats Tree, Water beats Fire, Thunder beats Water, and Tree beats
	/// Thunder. Returns true when the attacking type beats the boss's element; None and unknown
	/// types return false, and only unknown types are logged.
	/// </summary>
	public bool IsWeakPoint (NKBDefine.ElementType type)
	{
		bool result = false;
		NKBDefine.ElementType element = this.parameter.Element;
		switch (type) {
		case NKBDefine.ElementType.Fire:
			if (element == NKBDefine.ElementType.Tree) {
				result = true;
			}
			break;
		case NKBDefine.ElementType.Water:
			if (element == NKBDefine.ElementType.Fire) {
				result = true;
			}
			break;
		case NKBDefine.ElementType.Thunder:
			if (element == NKBDefine.ElementType.Water) {
				result = true;
			}
			break;
		case NKBDefine.ElementType.Tree:
			if (element == NKBDefine.ElementType.Thunder) {
				result = true;
			}
			break;
		default:
			if (type != NKBDefine.ElementType.None) {
				Debug.Log ("UnKown Element Type");
			}
			break;
		}
		return result;
	}

	/// <summary>
	/// Reacts only when the base class dealt more than zero. Anger gain is damage times (0.5 +
	/// fraction of health lost), capped at a twentieth of max health. For example, 40 damage at 60%
	/// health with 1000 max gives 40 * 0.9 = 36, under the cap of 50.
	/// </summary>
	public override int AddDamage (float baseDamage)
	{
		int num = base.AddDamage (baseDamage);
		if (num > 0) {
			this.OnDamage (num);
			if (this.Data.GradeData.AngerType != AngerLevel.None) {
				float num2 = (float)num;
				float num3 = this.parameter.Health / this.parameter.HealthMax;
				num2 *= 0.5f + (1f - num3);
				if (num2 <= 0f) {
					num2 = 1f;
				} else if (num2 > (float)this.parameter.HealthMax / 20f) {
					num2 = (float)this.parameter.HealthMax / 20f;
				}
				if (this.Data.GradeData.AngerType == AngerLevel.Anger30PerLow && num3 <= 0.3f) {
					num2 = (float)((int)this.Parameter.HealthMax + 1);
				}
				this.Parameter.Anger += (int)num2;
			}
			// A hit that leaves the boss angry while no anger timer runs starts anger; every other
			// hit adds to the faint gauge, using the damage capped at a twentieth of max health.
			if (this.IsAnger && this.angerTimer <= 0f) {
				this.onAngerStart ();
			} else {
				int num4 = (num <= 0) ? 1 : ((num <= (int)(this.parameter.HealthMax / 20f)) ? num : ((int)(this.parameter.HealthMax / 20f)));
				this.Parameter.Faint += num4;
				if (this.Parameter.IsFaint) {
					this.SetAnimationFaint ();
				} else if (rungame.IsSpecialAttack) {
					this.Parameter.Faint = 0;
				} else {
					// Shake strength by damage: under 20 gives 0.1, under 100 gives 0.2, otherwise
					// 0.4; a weaker hit never lowers a stronger pending shake.
					Vector2 a = Vector2.zero;
					if (num < 20) {
						a = Vector2.one * 0.1f;
					} else if (num < 100) {
						a = Vector2.one * 0.2f;
					} else {
						a = Vector2.one * 0.4f;
					}
					if (this.damageShakePower.x < a.x) {
						this.damageShakePower = a;
					}
					this.damageShakeTimer = 0.1f;
				}
			}
			if (this.IsDeath) {
				this.angerTimer = 0f;
				this.onAngerEnd ();
				// During a special attack, death is postponed: IsDeath is cleared and
				// isDeathReserve makes normalProc complete it later through checkDeatReserve.
				if (rungame.IsSpecialAttack) {
					this.IsDeath = false;
					this.isDeathReserve = true;
				} else {
					this.OnDeath (this);
					SingletonMonoBehaviour<SoundManager>.Instance.Play (820, SoundManager.Port.Boss, 0, 100);
					this.finish ();
					this.animeData.SetTrigger ("trigger_death");
					base.StartCoroutine ("finishFlash");
				}
			}
		}
		return num;
	}

	/// <summary>
	/// Plays the damage trigger, runs the subclass faint hook and empties the faint gauge.
	/// </summary>
	public void SetAnimationFaint ()
	{
		this.animeData.SetTrigger ("trigger_damage");
		this.faintProc ();
		this.Parameter.Faint = 0;
	}

	protected virtual void faintProc ()
	{
	}

	private void checkDeatReserve ()
	{
		if (!rungame.IsSpecialAttack) {
			this.IsDeath = true;
			this.isDeathReserve = false;
			this.OnDeath (this);
			SingletonMonoBehaviour<SoundManager>.Instance.Play (820, SoundManager.Port.Boss, 0, 100);
			this.finish ();
			this.animeData.SetTrigger ("trigger_death");
			base.StartCoroutine ("finishFlash");
		}
	}

	private IEnumerator finishFlash ()
	{
		this.controller.SetFlash (1, 255, 0, 0.2f, Color.white);
		yield return new WaitForSeconds (0.5f);
		this.controller.SetFlash (2, 255, 0, 0.2f, Color.white);
		yield break;
	}

	/// <summary>
	/// While a special attack runs, expiry is retried every 0.1 s; after the attack it fires
	/// OnTimerEnd and finishes the boss.
	/// </summary>
	private void updateTimer ()
	{
		if (!this.isEnebledTimer) {
			return;
		}
		this.timer -= Time.deltaTime;
		if (this.timer <= 0f) {
			if (rungame.IsSpecialAttack) {
				this.timer = 0.1f;
			} else {
				this.OnTimerEnd ();
				this.finish ();
			}
		}
	}

	/// <summary>
	/// Also subscribed to BossManager.OnTimerEnd, so it runs on death, on this boss's own timer and
	/// on the manager's timer; only a dead boss goes on to wait for its death animation.
	/// </summary>
	private void finish ()
	{
		this.OnEffectDelete ();
		this.isActive = false;
		this.isEnebledTimer = false;
		if (this.IsDeath) {
			base.StartCoroutine ("finishAnimationWait");
		}
	}

	/// <summary>
	/// Reads the clip playing one second after the death trigger and waits out the rest of its
	/// length; for example, a 3 s clip gives 2 s more.
	/// </summary>
	private IEnumerator finishAnimationWait ()
	{
		float startWait = 1f;
		yield return new WaitForSeconds (startWait);
		AnimatorClipInfo[] animeInfo = this.animeData.GetCurrentAnimatorClipInfo (0);
		float waitTime = animeInfo [0].clip.length - startWait;
		yield return new WaitForSeconds (waitTime);
		SingletonMonoBehaviour<SoundManager>.Instance.Play (821, SoundManager.Port.Boss, 0, 100);
		this.OnDeathAnimationEnd ();
		yield break;
	}

	public void SetColor (Color col)
	{
		Uni2DSprite[] array = this.sprites;
		for (int i = 0; i < array.Length; i++) {
			Uni2DSprite uni2DSprite = array [i];
			uni2DSprite.VertexColor = col;
		}
	}

	/// <summary>
	/// Fades the sprites from white to the element's base tint over 12 steps of 0.1 s, then pulses
	/// between base and max tint while angry, swapping ends each cycle. It finally fades from the
	/// first sprite's current colour back to white.
	/// </summary>
	private IEnumerator angerColor ()
	{
		yield return new WaitForEndOfFrame ();
		Color colorMax = Color.white;
		Color colorBase = Color.white;
		switch (this.Parameter.Element) {
		case NKBDefine.ElementType.Fire:
			colorMax = new Color (1f, 0.7f, 0.7f);
			colorBase = new Color (0.7f, 0.2f, 0f);
			break;
		case NKBDefine.ElementType.Water:
			colorMax = new Color (0.7f, 0.7f, 1f);
			colorBase = new Color (0f, 0.2f, 0.7f);
			break;
		case NKBDefine.ElementType.Thunder:
			colorMax = new Color (1f, 1f, 0.7f);
			colorBase = new Color (0.7f, 0.7f, 0.2f);
			break;
		case NKBDefine.ElementType.Tree:
			colorMax = new Color (0.7f, 1f, 0.7f);
			colorBase = new Color (0.2f, 0.7f, 0f);
			break;
		}
		int stepLength = 12;
		int step = 0;
		while (step < stepLength) {
			float per = (float)step;
			this.SetColor (Color.Lerp (Color.white, colorBase, per / (float)stepLength));
			yield return new WaitForSeconds (0.1f);
			step++;
		}
		while (this.IsAnger) {
			step = 0;
			while (step < stepLength) {
				float per = (float)step;
				this.SetColor (Color.Lerp (colorBase, colorMax, per / (float)stepLength));
				yield return new WaitForSeconds (0.1f);
				step++;
			}
			Color swap = colorBase;
			colorBase = colorMax;
			colorMax = swap;
		}
		colorBase = this.sprites [0].VertexColor;
		step = 0;
		while (step < stepLength) {
			float per = (float)step;
			this.SetColor (Color.Lerp (colorBase, Color.white, per / (float)stepLength));
			yield return new WaitForSeconds (0.1f);
			step++;
		}
		yield return null;
	}

	/// <summary>
	/// Effect ids from subclasses are relative to this enemy's SpecialEffectTopId; for example, 2
	/// with top id 100 creates effect 102.
	/// </summary>
	protected GameObject createSpecialEffect (int effectId)
	{
		effectId += this.Data.SpecialEffectTopId;
		return SingletonMonoBehaviour<EffectManager>.Instance.Create (effectId);
	}

	/// <summary>
	/// Opens a 15-second anger window, shows the anger particles, starts the colour coroutine and
	/// refreshes animator speed from the Speed parameter.
	/// </summary>
	protected virtual void onAngerStart ()
	{
		this.angerTimer = 15f;
		base.transform.FindChild ("AngerEffect").gameObject.SetActive (true);
		base.StartCoroutine ("angerColor");
		this.animeData.speed = this.parameter.Speed / 100f;
	}

	/// <summary>
	/// Clears the anger gauge and the action queue, so the next pattern is looked up again with the
	/// current anger state.
	/// </summary>
	protected virtual void onAngerEnd ()
	{
		this.Parameter.Anger = 0;
		base.transform.FindChild ("AngerEffect").gameObject.SetActive (false);
		this.resetActionList ();
		this.animeData.speed = this.parameter.Speed / 100f;
	}

	/// <summary>
	/// World places the effect without a parent at the pose of the boss root's parent, offset by
	/// pos in that frame; Boss and Navi parent it and use pos as a local offset. Every effect is
	/// destroyed after lifeTime seconds.
	/// </summary>
	protected GameObject loadEffect (int effectId, AttackEffect.ParentType type, Vector3 pos = default(Vector3), float lifeTime = 5f)
	{
		Transform transform = this.createSpecialEffect (effectId).transform;
		switch (type) {
		case AttackEffect.ParentType.World:
			transform.rotation = this.baseTransform.parent.rotation;
			transform.position = this.baseTransform.parent.position;
			transform.Translate (pos);
			break;
		case AttackEffect.ParentType.Boss:
			transform.parent = this.baseTransform.parent;
			transform.localPosition = pos;
			transform.localRotation = Quaternion.identity;
			break;
		case AttackEffect.ParentType.Navi:
			transform.parent = SingletonMonoBehaviour<Navi>.Instance.Transform;
			transform.localPosition = pos;
			transform.localRotation = Quaternion.identity;
			break;
		}
		UnityEngine.Object.Destroy (transform.gameObject, lifeTime);
		return transform.gameObject;
	}

	private void setShakeAnimationStart ()
	{
		// Phase 0 starts the sweep at the -0.3 end.
		this.animationShake = new float?(0f);
	}

	private void removeShakeAnimation ()
	{
		this.animationShake = null;
	}

	/// <summary>
	/// index selects from the subclass's SoundIds table; the base table is empty.
	/// </summary>
	private void playSe (int index)
	{
		SingletonMonoBehaviour<SoundManager>.Instance.Play (this.SoundIds [index], SoundManager.Port.Boss, 0, 100);
	}
}
