/*
 * Runs boss encounters during a run. setBossAppearance stores the enemy data and starts one load
 * coroutine per boss, each filling the matching slot of bossList and bossObjects, so datas,
 * bossList and bossObjects share indices and currentBossCount selects across all three. Road
 * events start a battle: a ball animation plays, then the boss fades in. Damage passes through one
 * shared formula, a special gauge caps at 200 and fires OnSpecialGaugeMax, and a countdown timer's
 * expiry makes a stray boss escape or kills the player in a boss run. Defeat or escape ends in a
 * fade-out coroutine that raises OnBossBattleEnd.
 */
using System.Collections;
using System;
using System.Collections.Generic;
using Data;
using Network.Api.DataModel;
using UnityEngine;

public class BossManager : GameBase
{
	private RunGame rungame;

	private Run.UIManager uiManager;

	private GameObject bossballObject;

	private BossUI bossUI;

	private List<GameObject> bossObjects = new List<GameObject>();

	private BossRoad road;

	private List<BossBase> bossList = new List<BossBase>();

	private bool isBoss;

	private Network.Api.DataModel.Enemy[] datas;

	private int currentBossCount;

	private ParticleSystem smokeEffect;

	private float specialGauge;

	private float specialPercent;

	private int specialCombo;

	private int SpecialTotalDamage;

	private float timer;

	private float beforeTimer;

	public float BattleTimer;

	public int timeoutWarningSecond = 30;

	public float timeoutWarningBgmPitch = 1.3f;

	public float beforeStartBgmFadeOutSecond = 3f;

	public float afterEndBgmFadeInSecond = 3f;

	public float finishInfoAnimationDelaySecond = 1.5f;

	public float escapeBgmFadeSecond = 2f;

	public float escapeBgmFadeInDelaySecond = 1f;

	public float specialAttackBaseValue = 300f;

	public float weakPointBonus = 2f;

	public float attackRandMin = 0.9f;

	public float attackRandMax = 1.1f;

	private CharacterParameter lastAttackParam;

	public Action OnBossBattleStart = delegate
	{
	};

	public Action OnBossBattleEnd = delegate
	{
	};

	public Action OnTimerEnd = delegate
	{
	};

	public Action OnAllBossBattleEnd = delegate
	{
	};

	public Action OnSpecialGaugeMax = delegate
	{
	};

	public BossRoad Road
	{
		get
		{
			return road;
		}
	}

	public bool IsBoss
	{
		get
		{
			return isBoss;
		}
	}

	public bool IsBossRoad
	{
		get
		{
			return road.IsBossRoad;
		}
	}

	/// <summary>
	/// Null unless a battle is in progress and the current boss reports itself active; damage
	/// calculation and damage numbers rely on this null to skip work.
	/// </summary>
	public BossBase CurrentActiveBoss
	{
		get
		{
			if (currentBossCount >= 0 && isBoss && bossList[currentBossCount].IsActive)
			{
				return bossList[currentBossCount];
			}
			return null;
		}
	}

	public BossBase CurrentBoss
	{
		get
		{
			// Returns the indexed boss even outside battle, for UI and timer code that must reach
			// it before or after it is active.
			return (currentBossCount >= 0 && currentBossCount < bossList.Count) ? bossList[currentBossCount] : null;
		}
	}

	public int CurrentBossCount
	{
		get
		{
			return currentBossCount;
		}
	}

	/// <summary>
	/// Compares against the data count; with two bosses loaded, index 0 gives true and index 1
	/// gives false.
	/// </summary>
	public bool IsNextBossExist
	{
		get
		{
			return currentBossCount + 1 < bossNum;
		}
	}

	private int bossNum
	{
		get
		{
			return datas.Length;
		}
	}

	public float SpecialGauge
	{
		get
		{
			return specialGauge;
		}
		// The gauge is clamped to 0–200. Between the ends, the shown fraction is gauge / 200 +
		// 0.01 capped at 0.99 (100 gives 0.51, 199 gives 0.99), so a fraction of exactly 1 occurs
		// only at the cap. IsSpecialMax tests that exact value, and reaching the cap also clears
		// the combo and total special damage.
		set
		{
			if (value >= 200f)
			{
				SpecialTotalDamage = 0;
				specialCombo = 0;
				specialGauge = 200f;
				specialPercent = 1f;
				OnSpecialGaugeMax();
			}
			else if (value <= 0f)
			{
				specialGauge = 0f;
				specialPercent = 0f;
			}
			else
			{
				specialGauge = value;
				specialPercent = specialGauge / 200f + 0.01f;
				if (specialPercent >= 1f)
				{
					specialPercent = 0.99f;
				}
			}
			bossUI.SetSpecialGauge(specialPercent);
		}
	}

	public bool IsSpecialMax
	{
		get
		{
			return CurrentActiveBoss != null && CurrentActiveBoss.IsActive && specialPercent == 1f;
		}
	}

	public bool IsStrayBoss
	{
		get
		{
			return !controller.GameData.RunGame.IsBossRun;
		}
	}

	public bool IsStrayBossCrushing { get; private set; }

	public int Timer
	{
		get
		{
			// Rounded up, so 0.2 s left still reads as 1.
			return (int)Mathf.Ceil(timer);
		}
	}

	protected override void Awake()
	{
		base.Awake();
		rungame = controller.rungame;
		road = GameObject.Find("BossRoad").GetComponent<BossRoad>();
		// These road events drive battle entry and exit; OnBossBattleEnd also tells the road the
		// battle is over.
		road.OnEnterBossRoad += setEnterBoss;
		road.OnExitBossRoad += setExitBoss;
		OnBossBattleEnd += road.SetEnd;
		bossUI = GameObject.Find("BossUI").GetComponent<BossUI>();
		isBoss = false;
		currentBossCount = 0;
	}

	private void loadBossObject()
	{
		if (datas != null)
		{
			foreach (BossBase boss in bossList)
			{
				// Destroying a component removes only that script; the boss GameObjects are
				// destroyed in the next loop.
				UnityEngine.Object.Destroy(boss);
			}
			bossList.Clear();
			foreach (GameObject bossObject in bossObjects)
			{
				UnityEngine.Object.Destroy(bossObject);
			}
			bossObjects.Clear();
			int num = 0;
			Network.Api.DataModel.Enemy[] array = datas;
			foreach (Network.Api.DataModel.Enemy i in array)
			{
				// The loads run as parallel coroutines and fill their own slot in bossList when
				// they finish, so the list order matches datas order even if the loads complete
				// out of sequence.
				bossList.Add(null);
				bossObjects.Add(null);
				StartCoroutine(BossLoadCoroutine(num));
				num++;
			}
		}
	}

	protected override void init()
	{
		base.init();
		if (smokeEffect == null)
		{
			// Created once and kept under this object, then reused by every battle start and
			// escape.
			GameObject gameObject = SingletonMonoBehaviour<EffectManager>.Instance.Create(35);
			gameObject.name = "BossAdventSmoke";
			gameObject.transform.parent = base.transform;
			gameObject.transform.localPosition = Vector3.up * 1.5f;
			gameObject.transform.localRotation = Quaternion.identity;
			smokeEffect = gameObject.GetComponent<ParticleSystem>();
		}
		// Going through the property also pushes the zero fraction to the UI.
		SpecialGauge = 0f;
		SpecialTotalDamage = 0;
		initializeTimer();
	}

	protected override void normalProc()
	{
		base.normalProc();
		if (isBoss)
		{
			// The manager follows a transform taken from Navi, lifted 0.05 along that transform's
			// up, so the boss rides along the road.
			Transform frontTransform = SingletonMonoBehaviour<Navi>.Instance.GetFrontTransform(3);
			base.transform.position = frontTransform.position + frontTransform.TransformDirection(Vector3.up) * 0.05f;
			base.transform.rotation = frontTransform.rotation;
			// Both values are floats, so the result is a fraction rather than an integer division.
			bossUI.SetHpRatio(CurrentBoss.Parameter.Health / CurrentBoss.Parameter.HealthMax);
		}
		updateTimer();
	}

	public void setBossAppearance(Network.Api.DataModel.Enemy[] setDatas)
	{
		// Must run before any battle, because bossNum, the load coroutines and the UI all read
		// datas.
		datas = setDatas;
		loadBossObject();
	}

	public void checkCastleBoss()
	{
	}

	private void checkStrayBoss()
	{
		// The guard keeps a repeated call from restarting the timer, BGM fade and road start
		// mid-battle.
		if (!isBoss)
		{
			isBoss = true;
			IsStrayBossCrushing = false;
			initializeTimer();
			SingletonMonoBehaviour<SoundManager>.Instance.StopBGM(beforeStartBgmFadeOutSecond);
			bossUI.StartViewEffect();
			road.SetStart();
		}
	}

	public void CheckBoss()
	{
		if (IsStrayBoss)
		{
			checkStrayBoss();
		}
		else
		{
			checkCastleBoss();
		}
		// BattleTimer restarts at 120 even though the countdown itself may include a skill bonus.
		BattleTimer = 120f;
	}

	public void SetUIManager(Run.UIManager ui)
	{
		uiManager = ui;
	}

	public void AddDamage(float baseDamage)
	{
		float damage = calculateDamage(baseDamage, rungame.Player.Parameter);
		bossList[currentBossCount].AddDamage(damage);
	}

	public void AddSpecialDamage()
	{
		specialCombo++;
		// The bonus is added only for this calculation and then removed, so the player's attack is
		// unchanged afterwards.
		rungame.Player.Parameter.Attack += rungame.Skill.SPAttackBonus;
		// The combo is incremented before the call, so the first hit divides by 1, the second by
		// 2, and so on.
		float damage = calculateDamage(specialAttackBaseValue, rungame.Player.Parameter, specialCombo);
		rungame.Player.Parameter.Attack -= rungame.Skill.SPAttackBonus;
		int damageValue = bossList[currentBossCount].AddDamage(damage);
		SpecialTotalDamage += damageValue;
		bossUI.SpecialDamage(SpecialTotalDamage);
	}

	public void AddHelperSpecialDamage(CharacterParameter helperParam)
	{
		// Helpers hit at half the base value and share the player's current combo divisor without
		// advancing it.
		float damage = calculateDamage(specialAttackBaseValue / 2f, helperParam, specialCombo);
		int damageValue = bossList[currentBossCount].AddDamage(damage);
		SpecialTotalDamage += damageValue;
		bossUI.SpecialDamage(SpecialTotalDamage);
	}

	/// <summary>
	/// Damage is base × attack factor / combo / defence × weak-point multiplier × random 0.9–1.1.
	/// For example, base 300, factor 2, combo 2, defence 5, weak point 2 and random 1.0 give 300 ×
	/// 2 / 2 / 5 × 2 = 120.
	/// </summary>
	private float calculateDamage(float baseDamage, CharacterParameter param, int combo = 1)
	{
		if (CurrentActiveBoss == null)
		{
			return 0f;
		}
		float nyankoDamaAfterAttack = SingletonBase<MasterData>.Instance.GetNyankoDamaAfterAttack((int)param.Attack);
		float defence = CurrentActiveBoss.Parameter.Defence;
		float num = ((!CurrentActiveBoss.IsWeakPoint(param.Element)) ? 1f : weakPointBonus);
		float num2 = UnityEngine.Random.Range(attackRandMin, attackRandMax);
		// Stored so that drawDamage, raised later by the boss, can style the number for the
		// element that caused it.
		lastAttackParam = param;
		// A zero defence or combo is treated as 1 so the divisions stay finite.
		if (defence == 0f)
		{
			defence = 1f;
		}
		if (combo == 0)
		{
			combo = 1;
		}
		float num3 = baseDamage * nyankoDamaAfterAttack / (float)combo / defence * num * num2;
		return num3;
	}

	private void setEnterBoss()
	{
		// The ball is built once and hooked to SetStartBossBattle; each later entry only recolours
		// it and replays the emission.
		if (bossballObject == null)
		{
			string path = "GamePrefabs/BossData/BossBall/Bossball_Base";
			bossballObject = UnityEngine.Object.Instantiate(Resources.Load<GameObject>(path), Vector3.zero, Quaternion.identity) as GameObject;
			bossballObject.transform.parent = base.transform.FindChild("BossBallPos");
			bossballObject.SetActive(false);
			bossballObject.GetComponent<Bossball>().FinishAnimation += SetStartBossBattle;
		}
		bossballObject.GetComponent<Bossball>().SetElement(bossList[currentBossCount].Element);
		bossballObject.SetActive(true);
		bossballObject.GetComponent<Animation>().Play("BallEmission");
		bossUI.SetUI(CurrentBoss.Data.LevelData.grade);
		SingletonMonoBehaviour<SoundManager>.Instance.PlayBGM(4, 0f, 0f, 1f);
	}

	public IEnumerator BossLoadCoroutine(int count)
	{
		float startTime = Time.realtimeSinceStartup;
		Debug.Log(count + " boss Load Start :" + (Time.realtimeSinceStartup - startTime));
		startTime = Time.realtimeSinceStartup;
		string bossName = datas[count].ResourceName;
		// For a resource name N the path is GamePrefabs/BossData/N/N.
		string bossPath = string.Format("GamePrefabs/BossData/{0}/{0}", bossName);
		ResourceHandle<AssetResource> asset = SingletonMonoBehaviour<ResourceManager>.Instance.LoadAssetFromResources(bossPath, typeof(GameObject), ResourceLoadMode.Async);
		while (!asset.IsReady)
		{
			yield return null;
		}
		Debug.Log(count + " boss Load End :" + (Time.realtimeSinceStartup - startTime));
		startTime = Time.realtimeSinceStartup;
		GameObject bossObject = SingletonMonoBehaviour<ResourceManager>.Instance.Instantiate(bossName) as GameObject;
		bossObject.name = bossName + "_" + count;
		bossObject.transform.SetParent(base.transform.FindChild("BossPos"), false);
		bossObjects[count] = bossObject;
		// The component is looked up by the same name string, so the boss script's type name must
		// equal its resource name.
		BossBase bossbase = bossObject.GetComponent(bossName) as BossBase;
		bossbase.SetData(datas[count]);
		// These subscriptions connect the boss's damage, death-animation end, timeout and death
		// back to this manager.
		bossbase.OnDamage += drawDamage;
		bossbase.OnDeathAnimationEnd += SetEndBossBattle;
		bossbase.OnTimerEnd += escapeBoss;
		bossbase.OnDeath += onBossDeath;
		// Filling this slot is the point at which the boss becomes reachable through bossList.
		bossList[count] = bossbase;
		Debug.Log(count + " boss Load instance 1 :" + (Time.realtimeSinceStartup - startTime));
		startTime = Time.realtimeSinceStartup;
		EffectManager effectManager = SingletonMonoBehaviour<EffectManager>.Instance;
		effectManager.LoadSpecialEffect(bossName, bossbase.SpecialEffects, datas[count].SpecialEffectTopId);
		while (!effectManager.IsReady())
		{
			yield return null;
		}
		Debug.Log(count + " boss Load instance 2 :" + (Time.realtimeSinceStartup - startTime));
		startTime = Time.realtimeSinceStartup;
		SoundManager soundManager = SingletonMonoBehaviour<SoundManager>.Instance;
		// Sound effects are requested only after the sound manager reports ready.
		while (!soundManager.IsReady())
		{
			yield return null;
		}
		int[] array = bossbase.SoundIds;
		foreach (int num in array)
		{
			soundManager.LoadSE(num);
		}
		Debug.Log(count + " boss Load instance 3 :" + (Time.realtimeSinceStartup - startTime));
		startTime = Time.realtimeSinceStartup;
		yield return null;
		// The Animator is enabled one frame after all loading has finished.
		bossObject.GetComponent<Animator>().enabled = true;
	}

	/// <summary>
	/// Runs when the ball animation ends: the ball is hidden, the boss object is shown and faded
	/// in, and then the UI label and a ready-special prompt appear if the gauge is already full.
	/// </summary>
	public void SetStartBossBattle()
	{
		bossballObject.SetActive(false);
		bossObjects[currentBossCount].SetActive(true);
		StartCoroutine(bossStart());
		smokeEffect.Play();
		SingletonMonoBehaviour<SoundManager>.Instance.Play(112, SoundManager.Port.Boss);
		OnBossBattleStart();
		bossUI.InBossLabel(datas[currentBossCount].ImageDirectoryName, datas[currentBossCount].BaseData.series_id, datas[CurrentBossCount].level);
		if (IsSpecialMax)
		{
			uiManager.ShowSpecialAttackReady();
		}
	}

	private IEnumerator bossStart()
	{
		controller.SetFlash(1, 255, 0, 0.1f, Color.white);
		bossList[currentBossCount].SetColor(Color.clear);
		yield return new WaitForSeconds(0.4f);
		int step = 16;
		for (int n = 0; n < step; n++)
		{
			// Brightness steps through 0, 1/16 … 15/16, one step per frame.
			float val = 1f * (float)n / (float)step;
			bossList[currentBossCount].SetColor(Color.white * val);
			yield return new WaitForEndOfFrame();
		}
	}

	private void drawDamage(int damage)
	{
		bossUI.Damage(damage, lastAttackParam);
	}

	public void SetEndBossBattle()
	{
		bossUI.EndViewEffect();
		bossUI.ResetUI();
		StartCoroutine(finishCoroutine());
		if (IsStrayBoss)
		{
			IsStrayBossCrushing = true;
		}
	}

	private IEnumerator finishCoroutine()
	{
		GameObject gameObject = SingletonMonoBehaviour<EffectManager>.Instance.Create(37);
		gameObject.name = CommonEffectID.BossEnd.ToString();
		gameObject.transform.parent = base.transform;
		gameObject.transform.localPosition = Vector3.zero;
		gameObject.transform.localRotation = Quaternion.identity;
		// Counts down from 15/16 to 0, one step per frame, mirroring the fade-in.
		for (int step = 16; step-- > 0; )
		{
			float val = 1f * (float)step / 16f;
			bossList[currentBossCount].SetColor(Color.white * val);
			yield return new WaitForEndOfFrame();
		}
		bossObjects[currentBossCount].SetActive(false);
		OnBossBattleEnd();
		int seId = 303;
		int bgmId = 0;
		// In a boss run with more bosses left, both sound ids stay 0 and the BGM is not stopped.
		// The last boss of a boss run uses BGM 4, and a stray boss uses BGM 2.
		if (controller.GameData.RunGame.IsBossRun)
		{
			if (!IsNextBossExist)
			{
				bgmId = 4;
			}
			else
			{
				seId = 0;
			}
		}
		else
		{
			bgmId = 2;
		}
		if (seId != 0)
		{
			SingletonMonoBehaviour<SoundManager>.Instance.StopBGM(0f);
		}
		bossUI.InBossEnd(finishInfoAnimationDelaySecond, seId, bgmId, afterEndBgmFadeInSecond);
		rungame.UI.ResetSpecialAttack();
	}

	private IEnumerator escapeCoroutine()
	{
		controller.SetFlash(1, 255, 0, 0.1f, Color.white);
		smokeEffect.Play();
		SingletonMonoBehaviour<SoundManager>.Instance.Play(822, SoundManager.Port.Boss);
		int step = 16;
		for (int n = step - 1; n >= 0; n--)
		{
			float val = 1f * (float)n / (float)step;
			bossList[currentBossCount].SetColor(Color.white * val);
			// Over 16 frames the boss sinks 1.6 units while fading out.
			bossList[currentBossCount].transform.Translate(Vector3.down * 0.1f);
			yield return new WaitForEndOfFrame();
		}
		yield return new WaitForSeconds(0.2f);
		// The ball reappears to play its escape animation in place of the boss.
		bossballObject.SetActive(true);
		bossballObject.GetComponent<Animation>().Play("BallEscape");
		bossObjects[currentBossCount].SetActive(false);
		OnBossBattleEnd();
		rungame.UI.ResetSpecialAttack();
	}

	private void setExitBoss()
	{
		isBoss = false;
		road.SetActive(false);
	}

	public void SetActive(bool active)
	{
		base.gameObject.SetActive(active);
		road.SetActive(active);
	}

	private void escapeBoss()
	{
		// Marks the boss before the coroutine and the OnTimerEnd listeners run.
		CurrentBoss.IsEscape = true;
		bossUI.EndViewEffect();
		bossUI.ResetUI();
		StartCoroutine("escapeCoroutine");
		OnTimerEnd();
		SingletonMonoBehaviour<SoundManager>.Instance.PlayBGM(2, escapeBgmFadeSecond, escapeBgmFadeInDelaySecond);
	}

	private void onBossDeath(BossBase sender)
	{
		controller.GameData.RunGame.KillBossSequenceIds.Add(sender.Data.stage_enemy_sequence_id);
	}

	private void updateTimer()
	{
		// The countdown runs only in play, outside special attacks, during a battle with a living
		// active boss after the start, while the player lives and time remains.
		if (rungame.State == RunGame.RUNGAME_STATE.PLAY && !rungame.IsSpecialAttack && (controller.GameData.RunGame.IsBossRun || IsBoss) && !(CurrentActiveBoss == null) && !CurrentActiveBoss.IsDeath && rungame.is_start && !rungame.Player.IsDeath && timer > 0f)
		{
			float num = Time.deltaTime;
			AddTimer(0f - num);
			if (timer <= 0f)
			{
				// Timeout lets a stray boss escape, but in a boss run it ends the player with a
				// time-up death.
				if (!controller.GameData.RunGame.IsBossRun)
				{
					escapeBoss();
				}
				else
				{
					rungame.Skill.SetDeath(RunGame.DeathType.TimeUp);
				}
			}
		}
	}

	public void SetRecoverTimer()
	{
		SetTimer(120f);
	}

	public void AddTimer(float time)
	{
		// BattleTimer moves by the same amount, so both clocks stay in step.
		SetTimer(time + timer);
		BattleTimer += time;
	}

	public void SetTimer(float time)
	{
		beforeTimer = timer;
		timer = time;
		bossUI.SetTimer(time);
		// The warning fires only when a change crosses the threshold downward, for example from
		// 30.5 to 29.9; further ticks below 30 do not repeat it. Any value above the threshold
		// resets the BGM pitch.
		if (beforeTimer > (float)timeoutWarningSecond && timer <= (float)timeoutWarningSecond)
		{
			uiManager.SetTimeOverWarning(timeoutWarningSecond);
			SingletonMonoBehaviour<SoundManager>.Instance.SetBGMPitch(timeoutWarningBgmPitch);
		}
		else if (timer > (float)timeoutWarningSecond)
		{
			SingletonMonoBehaviour<SoundManager>.Instance.ResetBGMPitch();
		}
	}

	private void initializeTimer()
	{
		float num = 120f;
		// A skill bonus of 15, for example, starts the countdown at 135.
		num += rungame.Skill.BossTimerBonus;
		SetTimer(num);
		beforeTimer = timer;
	}

	public void onEndStartJump()
	{
		SingletonMonoBehaviour<SoundManager>.Instance.StopBGM(beforeStartBgmFadeOutSecond);
	}
}
