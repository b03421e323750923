/*
 * Holds a runner player's skill state. Server skill records become percentage scales, additive
 * bonuses and attached skill behaviour objects. Gameplay scripts report damage, pickups, kills and
 * deaths through its public methods, which apply those scales and then raise the matching Action
 * fields that skill behaviours react to. Timed power-ups (magnet, dash, gigantic) are kept as
 * CheckData countdowns in a dictionary that Update ticks each frame while play is not locked;
 * removals are queued and applied after the loop. Awake sets the scales to 100 and the bonuses to
 * 0, SetPlayer must come before AddSkillData, and Start wires rungame events to death handling,
 * boss-battle and start-jump callbacks.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public partial class SkillManager : SkillManagerBase
{
	#region constMember
	/// <summary>
	/// Skills with fractional bonuses store Skill_value1 in thousandths, so dividing by this turns
	/// 150 into 0.15, kept as decimal so the sum stays exact.
	/// </summary>
	private const int denominator = 1000;
	#endregion //constMember

	#region method

	/// <summary>
	/// Wraps the id and level in a Network.Api.DataModel.Skill and goes through the override below,
	/// so the same refPlayer precondition applies.
	/// </summary>
	public void AddSkillData(int skillId, int lv, bool isRunGame = true)
	{
		AddSkillData(new Network.Api.DataModel.Skill(skillId, lv), isRunGame);
	}

	/// <summary>
	/// Must be called before any AddSkillData; otherwise that method logs an error and applies
	/// nothing.
	/// </summary>
	public void SetPlayer(Player player)
	{
		refPlayer = player;
	}
	#endregion

	#region  variable
	private Player refPlayer;
	/// <summary>
	/// Read by IsUpdate, so that property can only be used after Start has assigned it.
	/// </summary>
	private Controller controller;
	/// <summary>
	/// Assigned in Start and again at the top of AddSkillData, because skills can be added before
	/// Start runs and setHealthMax needs rungame.UI.
	/// </summary>
	private RunGame rungame;

	/// <summary>
	/// Keyed by power-up type, so there is at most one countdown per type; a second pickup extends
	/// it through checkDuplication.
	/// </summary>
	private Dictionary<CheckType, CheckData> checkDataList; //設定してあるスキルのデータ
	/// <summary>
	/// Each list holds callbacks that take their own index; they are run from the last index down
	/// because a callback such as checkShield removes its entry.
	/// </summary>
	private Dictionary<HitData.HitType, List<HitData>> hitDataList;
	/// <summary>
	/// Filled by deleteCheckData; Update removes these keys only after it finishes iterating
	/// checkDataList, since removing during the foreach would invalidate the enumerator.
	/// </summary>
	private List<CheckType> requestDeleteList; //リストから削除するスキルの情報

	private bool isResurrection = false; //復活スキルを持っているか
	/// <summary>
	/// Sized in Awake to the number of Skill.Resurrection.CheckType values; skill 23 adds its value
	/// to each slot.
	/// </summary>
	private int[] resurrectionBonuses; //復活スキルの条件別ボーナス

	#endregion

	#region public method
	/// <summary>
	/// Fails early with an error log if SetPlayer has not been called. Otherwise the base class is
	/// updated first, always with isRunGame true, and then the unique id picks the effect. Plain
	/// stat skills apply whatever isRunGame is, while skills that need a behaviour object attach
	/// one under this transform only when isRunGame is true. Ids not listed here, and 28, change
	/// nothing in this method.
	/// </summary>
	public override void AddSkillData(Network.Api.DataModel.Skill data, bool isRunGame = true)
	{
		rungame = Controller.getInstance().rungame;
		if (refPlayer == null)
		{
			Debug.LogError("refPlayer is Null");
			return;
		}

		base.AddSkillData(data, true);

		int skillUniqueId = data.SkillData.skill_unique_id;
		// The id is matched as a string. Repeated skills of the same id stack because most cases
		// add; 38 and 51 assign instead, and 35 resets GutsNum.
		switch (skillUniqueId.ToString())
		{
			case "5":
				RecoveryBonus += data.Skill_value1;
				break;

			case "6":
				// Mul raises the helper's attack and defence each by Skill_value1 percent of their
				// defaults; see calcHelperParameter.
				calcHelperParameter(CalcType.Mul, CalcParameterType.Defence, data.Skill_value1);
				calcHelperParameter(CalcType.Mul, CalcParameterType.Attack, data.Skill_value1);
				break;

			case "7":
				GetKobanScoreScale += data.Skill_value1;
				break;

			case "8":
				PawnKillScoreScale += data.Skill_value1;
				break;

			case "9":
				NinjyaKillScoreScale += data.Skill_value1;
				break;

			case "10":
				EnemyKillScoreScale += data.Skill_value1;
				break;

			case "11":
				ObjectDestroyScoreScale += data.Skill_value1;
				break;

			case "12":
				LocalScoreScale += data.Skill_value1;
				break;

			case "13":
				GutsNum += data.Skill_value1;
				break;

			case "14":
				// Example: Skill_value1 250 adds 0.25 to the bonus.
				EnemyKillCountDashTimerBonus += (decimal)data.Skill_value1 / denominator;
				break;

			case "15":
				RandomDashBonus += (decimal)data.Skill_value1 / denominator;
				break;

			case "16":
				RandomGiganticBonus += (decimal)data.Skill_value1 / denominator;
				break;

			case "17":
				MagnetItemBonus += (decimal)data.Skill_value1 / denominator;
				break;

			case "18":
				DashItemBonus += (decimal)data.Skill_value1 / denominator;
				break;

			case "19":
				GiganticItemBonus += (decimal)data.Skill_value1 / denominator;
				break;

			// Raises all three item bonuses by the same amount, the same as applying cases 17, 18
			// and 19 together.
			case "20":
				MagnetItemBonus += (decimal)data.Skill_value1 / denominator;
				DashItemBonus += (decimal)data.Skill_value1 / denominator;
				GiganticItemBonus += (decimal)data.Skill_value1 / denominator;
				break;

			case "21":
				// Raises max health, refills health to it and updates the UI, using the rungame
				// fetched at the top of this method.
				setHealthMax(data.Skill_value1);
				refPlayer.Attack += data.Skill_value1;
				refPlayer.Defence += data.Skill_value1;
				TotalScoreScale += data.Skill_value1;
				break;

			case "23":
				// Relies on resurrectionBonuses having been allocated in Awake; every condition
				// slot gets the same increment.
				for (int i = 0; i < resurrectionBonuses.Length; i++)
				{
					resurrectionBonuses[i] += data.Skill_value1;
				}
				break;

			case "24":
				SPAttackGaugeScale += data.Skill_value1;
				break;

			case "25":
				SPAttackBonus += data.Skill_value1;
				break;

			case "26":
				BossTimerBonus += data.Skill_value1;
				break;

			case "27":
				PlayerExpScale += data.Skill_value1;
				// Once the scale exceeds 1099 it is set to 999; e.g. 100 plus a stacked 1000 gives
				// 1100, which becomes 999. Cases 29 to 33 follow the same rule.
				if (PlayerExpScale - 100 > 999)
				{
					PlayerExpScale = 999;
				}
				break;

			case "28":
				break;

			case "29":
				GatMaterialScale += data.Skill_value1;
				if (GatMaterialScale - 100 > 999)
				{
					GatMaterialScale = 999;
				}
				break;

			case "30":
				TotalKobanScale += data.Skill_value1;
				if (TotalKobanScale - 100 > 999)
				{
					TotalKobanScale = 999;
				}
				break;

			case "31":
				MovementDistanceScale += data.Skill_value1;
				if (MovementDistanceScale - 100 > 999)
				{
					MovementDistanceScale = 999;
				}
				break;

			case "32":
				NekoExpScale += data.Skill_value1;
				if (NekoExpScale - 100 > 999)
				{
					NekoExpScale = 999;
				}
				break;

			case "33":
				GetScrollScale += data.Skill_value1;
				if (GetScrollScale - 100 > 999)
				{
					GetScrollScale = 999;
				}
				break;

			case "34":
				if (isRunGame == true)
				{
					var latentEnergy = attachSkillGameObject<Skill.LatentEnergy>("LatentEnergy");
					latentEnergy.SetSkill(this, data);
				}
				break;

			case "35":
				if (isRunGame == true)
				{
					var guts = attachSkillGameObject<Skill.Guts>("Guts");
					// Overwrites any count stacked by skill 13 with 1.
					GutsNum = 1;
					guts.SetSkill(this, data);
				}
				break;

			case "36":
				if (isRunGame == true)
				{
					// When the flag is already set, the existing object named Resurrection is
					// found by name and given the new data instead of attaching a second one, so
					// the name passed to attachSkillGameObject must stay in step with this lookup.
					if (isResurrection != true)
					{
						var resurrection = attachSkillGameObject<Skill.Resurrection>("Resurrection");
						resurrection.SetSkill(this, data);
					}
					else
					{
						Skill.Resurrection resurrection = GameObject.Find("Resurrection").GetComponent<Skill.Resurrection>();
						resurrection.SetSkill(this, data);
					}
				}
				break;

			case "38":
				// Assigned, not added, so the last skill 38 applied wins.
				RecoverResurrectionHealth = data.Skill_value1;
				break;

			case "39":
				if (isRunGame == true)
				{
					var enemyCount = attachSkillGameObject<Skill.EnemyCount>("EnemyCount");
					enemyCount.SetSkill(this, data);
				}
				break;

			case "40":
				if (isRunGame == true)
				{
					var moneyCount = attachSkillGameObject<Skill.MoneyCount>("MoneyCount");
					moneyCount.SetSkill(this, data);
				}
				break;

			case "41":
				if (isRunGame == true)
				{
					var invalidDamage = attachSkillGameObject<Skill.InvalidDamage>("InvalidDamage");
					invalidDamage.SetSkill(this, data);
				}
				break;

			case "42":
				if (isRunGame == true)
				{
					var timeCountLimit = attachSkillGameObject<Skill.TimeCountLimit>("TimeCountLimit");
					timeCountLimit.SetSkill(this, data);
				}
				break;

			case "43":
				if (isRunGame == true)
				{
					var timeCountLimitButton = attachSkillGameObject<Skill.TimeCountLimitButton>("TimeCountLimitButton");
					timeCountLimitButton.SetSkill(this, data);
				}
				break;

			case "44":
				if (isRunGame == true)
				{
					var timeCount = attachSkillGameObject<Skill.TimeCount>("TimeCount");
					timeCount.SetSkill(this, data);
				}
				break;

			case "45":
				if (isRunGame == true)
				{
					var timeCountButton = attachSkillGameObject<Skill.TimeCountButton>("TimeCountButton");
					timeCountButton.SetSkill(this, data);
				}
				break;

			case "46":
				BurningKillScoreBonus += data.Skill_value1;
				break;

			case "47":
				if (isRunGame == true)
				{
					var bossWeakPoint = attachSkillGameObject<Skill.BossWeakPoint>("BossWeakPoint");
					bossWeakPoint.SetSkill(this, data);
				}
				break;

			case "48":
				if (isRunGame == true)
				{
					var toriItemTimeCount = attachSkillGameObject<Skill.ToriItemTimeCount>("ToriTimeCount");
					toriItemTimeCount.SetSkill(this, data);
				}
				break;

			case "50":
				if (isRunGame == true)
				{
					var kobanExchangeScore = attachSkillGameObject<Skill.KobanExchangeScore>("KobanExchangeScore");
					kobanExchangeScore.SetSkill(this, data);
				}
				break;

			case "51":
				// Assigned, so it replaces the default of 100 rather than adding to it.
				KobanExchangeScoreScale = data.Skill_value1;
				break;

			case "53":
				if (isRunGame == true)
				{
					var starCount = attachSkillGameObject<Skill.StarCount>("StarCount");
					starCount.SetSkill(this, data);
				}
				break;
		}
	}

	/// <summary>
	/// Add changes attack or defence by a flat amount. Mul adds value percent of the default stat
	/// using integer division: default attack 205 with value 10 adds 2050 / 100 = 20. Any paramType
	/// other than Attack is treated as Defence.
	/// </summary>
	protected override void calcPlayerParameter(CalcType type, CalcParameterType paramType, int value)
	{
		switch (type)
		{
			case CalcType.Add:
				if (paramType == CalcParameterType.Attack)
				{
					refPlayer.Attack += value;
				}
				else
				{
					refPlayer.Defence += value;
				}
				break;

			case CalcType.Mul:
				if (paramType == CalcParameterType.Attack)
				{
					refPlayer.Attack += ((int)refPlayer.Parameter.DefaultAttack) * value / 100;
				}
				else
				{
					refPlayer.Defence += ((int)refPlayer.Parameter.DefaultDefence) * value / 100;
				}
				break;
		}
	}

	/// <summary>
	/// Same arithmetic as calcPlayerParameter, but on the helper's parameters; returns without
	/// change when the player has no helper.
	/// </summary>
	private void calcHelperParameter(CalcType type, CalcParameterType paramType, int value)
	{
		if (refPlayer.Helper == null)
		{
			return;
		}

		switch (type)
		{
			case CalcType.Add:
				if (paramType == CalcParameterType.Attack)
				{
					refPlayer.Helper.Parameter.Attack += value;
				}
				else
				{
					refPlayer.Helper.Parameter.Defence += value;
				}
				break;

			case CalcType.Mul:
				if (paramType == CalcParameterType.Attack)
				{
					refPlayer.Helper.Parameter.Attack += ((int)refPlayer.Helper.Parameter.DefaultAttack) * value / 100;
				}
				else
				{
					refPlayer.Helper.Parameter.Defence += ((int)refPlayer.Helper.Parameter.DefaultDefence) * value / 100;
				}
				break;
		}
	}

	/// <summary>
	/// Applies a start item by id. Ids 6 and 8 create a StartCheatSkill object under this transform
	/// for Dash or Shield, 7 adds 100 to the experience scale, 9 adds 0.15 to each item bonus (the
	/// same as skill 20 with value 150), and 10 raises max health by 1. Other ids do nothing.
	/// </summary>
	public void SetCheatSkill(int itemId)
    {
		switch (itemId)
		{
			case 6:
				var gameObjectDash = new GameObject();
				var startCheatSkillDash = gameObjectDash.AddComponent<Skill.StartCheatSkill>();
				gameObjectDash.name = "StartCheatSkillDash";
				gameObjectDash.transform.parent = transform;
				startCheatSkillDash.SetCheatSkill(this, CheckType.Dash);
				break;

			case 7:
                PlayerExpScale += 100;
				break;

			case 8:
				var gameObjectShield = new GameObject();
				var startCheatSkillShield = gameObjectShield.AddComponent<Skill.StartCheatSkill>();
				gameObjectShield.name = "StartCheatSkillShield";
				gameObjectShield.transform.parent = transform;
				startCheatSkillShield.SetCheatSkill(this, CheckType.Shield);
				break;

			case 9:
				MagnetItemBonus += (decimal)0.15;
				DashItemBonus += (decimal)0.15;
				GiganticItemBonus += (decimal)0.15;
				break;

			case 10:
				setHealthMax(1);
				break;
		}
    }

	/// <summary>
	/// Creates an empty GameObject, adds the T component, names it and parents it under this
	/// manager so it is destroyed along with the manager's hierarchy; callers then pass this
	/// manager and the skill data to SetSkill.
	/// </summary>
	private T attachSkillGameObject<T>(string objectName) where T : Skill.SkillBehaviourBase
	{
		var gameObject = new GameObject();
		var skillBehaviourBase = gameObject.AddComponent<T>();
		gameObject.name = objectName;
		gameObject.transform.parent = transform;

		return skillBehaviourBase;
	}

	/// <summary>
	/// Raises max health by value and fills health to the new max before pushing it to the UI; e.g.
	/// max 5 with value 1 gives health 6 even if health was 2.
	/// </summary>
	protected override void setHealthMax(int value)
	{
		refPlayer.HealthMax += value;
		refPlayer.Health = refPlayer.HealthMax;
		rungame.UI.SetHealth(refPlayer.Health);
	}

	/// <summary>
	/// Adds to the total score percentage under the same cap rule as the experience scales: above
	/// 1099 it becomes 999.
	/// </summary>
	protected override void setScoreScale(int value)
	{
		TotalScoreScale += value;
        if (TotalScoreScale - 100 > 999)
        {
            TotalScoreScale = 999;
        }
	}

    public bool IsInvalidDamage
    {
        get;
        set;
    }

    public bool IsGuts
    {
        get;
        set;
    }

    public int GutsNum
    {
        get;
        set;
    }

    /// <summary>
    /// A percentage where 100 means no change, like the other Scale properties set in Awake.
    /// </summary>
    public int LocalScoreScale
    {
        get;
        set;
    }

    public int TotalScoreScale
    {
        get;
        set;
    }

	public bool IsResurrection
	{
		get { return isResurrection; }
		set { isResurrection = value; }
	}

    /// <summary>
    /// Comes from skill 38 and is reset to 0 in Awake.
    /// </summary>
    public float RecoverResurrectionHealth
    {
        get;
        set;
    }

    public int[] ResurrectionBonuses
    {
		get { return resurrectionBonuses; }
		set { resurrectionBonuses = value; }
    }

    /// <summary>
    /// Written by HitKoban before its callbacks run, so listeners can also read the last pickup
    /// from here and from AddKobanScore.
    /// </summary>
    public int AddKobanNum
    {
        get;
        set;
    }

    public int AddKobanScore
    {
        get;
        set;
    }

	public int KobanExchangeScoreScale
	{
		get;
		set;
	}

    public int RecoveryBonus
    {
        get;
        set;
    }

    /// <summary>
    /// Added to the picked-up item's own value in HitItemObject; the Dash and Gigantic bonuses
    /// below work the same way.
    /// </summary>
    public decimal MagnetItemBonus
    {
        get;
        set;
    }

    public decimal DashItemBonus
    {
        get;
        set;
    }

    public decimal GiganticItemBonus
    {
        get;
        set;
    }

    public int GetKobanScoreScale
    {
        get;
        set;
    }

    public int PawnKillScoreScale
    {
        get;
        set;
    }

    public int NinjyaKillScoreScale
    {
        get;
        set;
    }

    public int EnemyKillScoreScale
    {
        get;
        set;
    }

    public int ObjectDestroyScoreScale
    {
        get;
        set;
    }

    public decimal EnemyKillCountDashTimerBonus
    {
        get;
        set;
    }

    public decimal RandomDashBonus
    {
        get;
        set;
    }

    public decimal RandomGiganticBonus
    {
        get;
        set;
    }

    public int SPAttackGaugeScale
    {
        get;
        set;
    }

    public int SPAttackBonus
    {
        get;
        set;
    }

    public int BossTimerBonus
    {
        get;
        set;
    }

    public int PlayerExpScale
    {
        get;
        set;
    }

    public int GatMaterialScale
    {
	    get;
	    set;
    }

    public int TotalKobanScale
    {
	    get;
	    set;
    }

    public int MovementDistanceScale
    {
	    get;
	    set;
    }

    public int NekoExpScale
    {
	    get;
	    set;
    }

    public int GetScrollScale
    {
	    get;
	    set;
    }

	public int BurningKillScoreBonus
	{
		get;
		set;
	}

    /// <summary>
    /// False while the controller is locked, the player is in IsDirect, or an area change is being
    /// prepared; gates Update and timed item pickups. It reads controller and rungame, so it is
    /// valid only after Start.
    /// </summary>
    public bool IsUpdate
    {
        get { return !controller.is_lock && !rungame.Player.IsDirect && !rungame.Player.IsAreaChangePrepare; }
    }


	/// <summary>
	/// Num follows the real values; SetDefaultSkill leaves None and Num at value 0 and
	/// setDefaultSkill ignores them.
	/// </summary>
	public enum CheckType{
		None,
		Dash,
		Magnet,
		Gigantic,
		Shield,
		Burning,
		Num,
	}
	
	/// <summary>
	/// Countdown for one active timed item. Time starts at DefaultTime and is lowered each frame by
	/// Func, which ends the item at zero; RefObject is the effect removed when it ends.
	/// </summary>
	private class CheckData
	{
		public CheckData()
		{
		}
		
		public CheckData(checkEndFunc func, float time, GameObject gameObject)
		{
			Func = func;
			DefaultTime = time;
			Time = DefaultTime;
			RefObject = gameObject;
		}
		
		public float Time{ get; set; }
		public float DefaultTime{ get; set; }
		public GameObject RefObject { get; set; }
		
		public delegate void checkEndFunc(CheckType type);
		public checkEndFunc Func{ get; set; }
	}
	

	/// <summary>
	/// Allocates the collections and sets defaults before any skill is added; AddSkillData relies
	/// on resurrectionBonuses existing.
	/// </summary>
	private void Awake()
	{
		checkDataList = new Dictionary<CheckType, CheckData>();
		hitDataList = new Dictionary<HitData.HitType, List<HitData>>();
		requestDeleteList = new List<CheckType>();
		isResurrection = false;

        IsInvalidDamage = false;
        IsGuts = false;
        GutsNum = 0;
        TotalScoreScale = 100;
        LocalScoreScale = 100;
        RecoverResurrectionHealth = 0.0f;
		var length = Enum.GetValues(typeof(Skill.Resurrection.CheckType)).Length;
		resurrectionBonuses = new int[length];
        KobanExchangeScoreScale = 100;
        RecoveryBonus = 0;
        MagnetItemBonus = 0;
        DashItemBonus = 0;
        GiganticItemBonus = 0;
        GetKobanScoreScale = 100;
        PawnKillScoreScale = 100;
        NinjyaKillScoreScale = 100;
        EnemyKillScoreScale = 100;
        ObjectDestroyScoreScale = 100;
        EnemyKillCountDashTimerBonus = 0;
        RandomDashBonus = 0;
        RandomGiganticBonus = 0;
        SPAttackGaugeScale = 100;
        SPAttackBonus = 0;
        BossTimerBonus = 0;
        PlayerExpScale = 100;
        GatMaterialScale = 100;
        TotalKobanScale = 100;
        MovementDistanceScale = 100;
        NekoExpScale = 100;
        GetScrollScale = 100;
		BurningKillScoreBonus = 0;
	}

	/// <summary>
	/// Caches controller and rungame, then routes death, boss-battle start and end, and the end of
	/// the player's start jump into the handlers below, which raise the skill Actions.
	/// </summary>
	private void Start()
	{
		controller = Controller.getInstance();
		rungame = controller.rungame;
		rungame.EndDeath += checkDeath;
		rungame.BossManager.OnBossBattleStart += onBossBattleStart;
		rungame.BossManager.OnBossBattleEnd += onBossBattleEnd;
		rungame.Player.OnEndStartJump += onEndStartJump;
	}

	private void onBossBattleStart()
	{
		OnCheckBossWeakPointIn();
	}

	private void onBossBattleEnd()
	{
		OnCheckBossWeakPointOut();
	}

	private void onEndStartJump()
	{
		OnCheckStartCheatSkill();
	}
	
	/// <summary>
	/// Skips the frame while IsUpdate is false, so countdowns pause rather than run. Each entry's
	/// Func may queue its own deletion, which is applied after the loop.
	/// </summary>
	private void Update()
	{
		if (IsUpdate == false || checkDataList.Count <= 0)
			return;
		
		foreach(var key in checkDataList.Keys)
		{
			checkDataList[key].Func(key);
		}
		
		if (requestDeleteList.Count > 0)
		{
			for (var i = 0; i < requestDeleteList.Count; ++i)
			{
				checkDataList.Remove(requestDeleteList[i]);
			}
			requestDeleteList.Clear();
		}
	}
	
	
	
	//called by Player
	//無敵スキル、根性スキル、緊急エネルギースキルで使用
	public Action<float, bool> OnDamage = (float a, bool b) =>{};
	/// <summary>
	/// Order matters: the invalid-damage and guts checks run before the OnDamage listeners, then
	/// the damage hit data (shields) fire, IsGuts is cleared, and latent energy is checked last
	/// against the resulting state.
	/// </summary>
	public void AddDamage(float value, bool is_obj)
	{
		//無敵スキルを持っているとダメージを受けない
		OnCheckInvalidDamage();

		//根性処理
		OnCheckGuts(value);

		OnDamage(value,is_obj);

		//ヒットデータ表示(今は盾のみ)
		if (hitDataList.ContainsKey(HitData.HitType.Damage))
		{
			var hitData = hitDataList[HitData.HitType.Damage];
			
			// Runs back to front, so a callback that removes its own index leaves the earlier
			// indices valid.
			for (var i = hitData.Count - 1; i >= 0; --i)
			{
				hitData[i].Func(i);
			}
		}
		
		// Cleared after the damage pass so a guts trigger applies to this hit only.
		IsGuts = false;
		
		OnCheckLatentEnergy(); //緊急エネルギースキルを持っているか確認
	}
	
	//Koban.cs 
	//コイン取得時 コイン取得スキル,情熱スキルで使用
	public Action<int, int, kobanObject.Type> OnHitKoban = (int a , int b, kobanObject.Type c) =>{};
	/// <summary>
	/// Stores the count and score, then adds each percentage bonus as a separate delta from the
	/// base score, so bonuses add rather than multiply: score 100 with koban scale 150 and speed
	/// bonus 120 gives 100 + 50 + 20 = 170. Integer division truncates each delta.
	/// </summary>
	public void HitKoban(int num, int score, kobanObject.Type type)
	{
		AddKobanNum = num;
		AddKobanScore = score;
		AddKobanScore = ((score * GetKobanScoreScale / 100) - score) + AddKobanScore;
		AddKobanScore = ((score * rungame.SpeedBonus / 100) - score) + AddKobanScore;

		// Exchange listeners run before OnHitKoban; both receive the scaled values.
		OnCheckKobanExchange(AddKobanNum,AddKobanScore);

		OnHitKoban(AddKobanNum, AddKobanScore, type);
	}
	
	
	//Obstacle.cs, Gargoyle.cs,  
	//アイテムにヒットしてスコア増加時 スコア獲得スキルで使用
	public Action<int, hitObject.Type> OnDestroyObject = (int a , hitObject.Type b) =>{};
	/// <summary>
	/// Uses the same additive scheme as HitKoban, with the object-destroy scale and the speed
	/// bonus.
	/// </summary>
	public void DestroyObject(int value, hitObject.Type type)
	{
		var result = value;
		// Listeners receive the scaled result.
		result = ((value * ObjectDestroyScoreScale / 100) - value) + result;
		result = ((value * rungame.SpeedBonus / 100) - value) + result;

		OnDestroyObject(result,type);
	}
	//Score.cs
	public Action<int, ScoreObject.Type> OnHitScore = (int a , ScoreObject.Type b) =>{};
	public void HitScore(int value, ScoreObject.Type type)
	{
		// Only the speed bonus applies here, as a direct multiply: 40 at bonus 125 gives 50.
		value = value * rungame.SpeedBonus / 100; //情熱スキルの加算
		OnHitScore(value,type);
	}

	//Kougekidama.cs
	//スコア獲得スキルで使用
	public Action<int, kougekidamaObject.Type> OnHitKougekidama = (int a , kougekidamaObject.Type b) =>{};
	public void HitKougekidama(int value, kougekidamaObject.Type type)
	{
		OnHitKougekidama(value,type);
	}

	//Enemy.cs
	//スコア獲得スキル,Boss Soulで使用
	public Action<int, EnemyBase.EnemyType> OnHitEnemy = (int a , EnemyBase.EnemyType b) =>{};
	/// <summary>
	/// Clears enemy-type hit data first. It then adds the type delta (Pawn or Ninjya only; other
	/// types log and get none), the general enemy delta and the speed delta, each taken from the
	/// original value: value 50, pawn 120, enemy 110 and speed 100 give 50 + 10 + 5 + 0 = 65.
	/// </summary>
	public void HitEnemy(int value, EnemyBase.EnemyType type)
	{
		checkHitDataList(HitData.HitType.Enemy); //ヒットデータがあれば消す

		var result = value;
		switch (type)
		{
			case EnemyBase.EnemyType.Pawn:
				result = ((value * PawnKillScoreScale / 100) - value) + result;
				break;
			
			case EnemyBase.EnemyType.Ninjya:
				result = ((value * NinjyaKillScoreScale / 100) - value) + result;
				break;

			default:
				Debug.Log ("UnKnown Enemy Type = " + type.ToString ());
				break;
		}		

		result = ((value * EnemyKillScoreScale / 100) - value) + result;
		result = ((value * rungame.SpeedBonus / 100) - value) + result;
		OnHitEnemy(result,type);
	}

	//ItemHeart,BlueBoss など
	//緊急エネルギースキルで使用
	public void AddHealth(float value, bool isCheckLatentEnergy = true)
	{
		rungame.addHealth(value);
		// Passing false lets SetHeart add health without triggering the latent energy check.
		if (isCheckLatentEnergy == true)
		{
			OnCheckLatentEnergy(); //緊急エネルギースキルを持っていたら加算する
		}
	}

	
	//ボス
	//ボス食べる用
	public void AddSpecialPower(float value)
	{
		// Float arithmetic, so a scale of 150 turns 10 into 15 without truncation.
		OnAddSpecialPower(value * SPAttackGaugeScale / 100);
	}
	public Action<float> OnAddSpecialPower = (float a) =>{};
	
	
	//ボス倒したとき
	//ボス食べる用
	public void SetHealth(float value)
	{
		// Always checks latent energy afterwards, unlike AddHealth, which can skip it.
		rungame.SetHealth(value);
		OnCheckLatentEnergy(); //緊急エネルギースキルを持っていたら加算する
	}

	//アイテム取得時
	public Action<itemObject.Type> OnHitItemObject = (itemObject.Type a) =>{};
	public void HitItemObject(GameObject effect, float val, itemObject.Type type)
	{
		// Counted before the IsUpdate gate, so pickups discarded during a lock still count.
		rungame.Data.ItemGetCounts[(int)type]++;

		// Timed items picked up while locked are dropped and their effect destroyed; hearts and
		// shields still apply.
		if ((type == itemObject.Type.Dash || type == itemObject.Type.Gigantic || type == itemObject.Type.Magnet) && IsUpdate == false)
		{
			Destroy(effect);
			return;
		}

		switch (type)
		{
			case itemObject.Type.Dash:
				// The decimal bonus from skills is added to the item's own duration.
				SetDash(effect, val + (float)DashItemBonus);
				break;

			case itemObject.Type.HeartS:
			case itemObject.Type.Heart:
				SetHeart(effect, val, 0);
				break;

			case itemObject.Type.Magnet:
				SetMagnet(effect, val + (float)MagnetItemBonus);
				break;

			case itemObject.Type.Gigantic:
				SetGigantic(effect, val + (float)GiganticItemBonus);
				break;

			case itemObject.Type.Shield:
				SetShield(effect, (int)val);
				break;
		}

		OnHitItemObject(type);
	}

	//ハート取得
	public void SetHeart(GameObject effect, float value, int score)
	{
		effect.transform.parent = rungame.Player.EffectTransform;
		effect.transform.localPosition = Vector3.zero;
		effect.transform.localRotation = Quaternion.identity;
		effect.name = "heart";
		// RecoveryBonus is added to every heart, and the false argument skips the latent energy
		// check here.
		AddHealth(value + RecoveryBonus, false);
		OnHitMiniHeart(score);
	}
	
	
	//ミニハート
	//緊急エネルギースキルで使用
	public Action<int> OnHitMiniHeart = (int a) =>{};
	
	
	//ダメージ食らったとき
	//無敵・根性スキルで使用
	public Action OnCheckInvalidDamage = () =>{};
	/// <summary>
	/// These Actions start as empty lambdas so callers can invoke them without null checks; skill
	/// behaviours attach their handlers.
	/// </summary>
	public Action<float> OnCheckGuts = (float a) =>{};
	
	
	//ダメージ食らったとき, ミニハートゲットしたとき
	//情熱スキルで使用
	public Action OnCheckLatentEnergy = () =>{};
	
	//死んだとき
	//緊急エネルギーで使用
	public Action<RunGame.DeathType> OnCheckResurrection = (RunGame.DeathType a) =>{};
	public Action<int, int> OnCheckKobanExchange = (int a, int b) =>{}; //コイン射出スキルで使用
	public Action OnCheckBossWeakPointIn = () => { }; //弱点スキル用
	public Action OnCheckBossWeakPointOut = () => { }; //弱点スキル用
	public Action OnCheckStartCheatSkill = () => { };


	/// <summary>
	/// Runs every callback registered for the type from last to first, so a callback may remove
	/// itself.
	/// </summary>
	private void checkHitDataList(HitData.HitType type)
	{
		if (hitDataList.ContainsKey(type) == false)
			return;
		
		if (hitDataList[type].Count > 0)
		{
			for (var i = hitDataList[type].Count - 1; i >= 0; --i)
			{
				hitDataList[type][i].Func(i);
			}
		}
	}
	#endregion
	
	#region special item
	
	public Action OnEndDash = () => {};
	public Action OnEndGigantic = () => {};
	public Action OnEndMagnet = () => {};
	public Action OnEndShield = () => {};
	public Action OnEndBurning = () => { };
	
	//マグネットスキル
	public void SetMagnet(float time)
	{
		GameObject gameObject = SingletonMonoBehaviour<EffectManager>.Instance.Create(12);
		SetMagnet(gameObject, time);
	}

	/// <summary>
	/// If a magnet is already active, its remaining time grows by time and the new effect is
	/// destroyed; e.g. 3 remaining plus a pickup of 5 leaves 8. Otherwise it plays a sound, spawns
	/// a green flash, parents the effect to the player and registers a countdown of time, since
	/// timerCounter is 1.
	/// </summary>
	public void SetMagnet(GameObject gameObject, float time)
	{
		float timerCounter = 1.0f;
		
		//重複しているか確認
		if (checkDuplication(CheckType.Magnet, time, timerCounter))
		{
			Destroy (gameObject);
			return;
		}
		
		SingletonMonoBehaviour<SoundManager>.Instance.Play( 108, SoundManager.Port.Item, 0, 100 );
		
		Transform trans = gameObject.transform;
		GameObject getEffectObject = SingletonMonoBehaviour<EffectManager>.Instance.Create(18, trans.position, trans.rotation);
		getEffectObject.gameObject.transform.parent = rungame.Player.EffectTransform;
		getEffectObject.GetComponent<EffectBase>().Color = Color.green;
		
		gameObject.name = "magnet";
		trans.parent = rungame.Player.EffectTransform;
		trans.localPosition = Vector3.zero;
		trans.localRotation = Quaternion.identity;
		trans.localScale = Vector3.one;
		
		// Cleared again in endMagnet.
		rungame.is_item_magnet = true;
		
		//データ取得
		float result = time * timerCounter;
		
		//情報を取得して一時保存
		setCheckData(CheckType.Magnet, checkEndMagnet, gameObject, result);
	}
	
	//マグネット終了を監視
	private void checkEndMagnet(CheckType type)
	{
		// Time.deltaTime is scaled time, so the countdown follows Time.timeScale.
		checkDataList[type].Time -= Time.deltaTime;
		
		if (checkDataList[type].Time <= 0.0f)
		{
			endMagnet(type);
		}
	}
	
	//マグネット終了
	public void EndMagnet()
	{
		// Needs an active magnet entry; deleteCheckData indexes checkDataList and throws
		// KeyNotFoundException otherwise.
		endMagnet(CheckType.Magnet);
	}

	//マグネット終了
	private void endMagnet(CheckType type)
	{
		// Listeners run while is_item_magnet is still true.
		OnEndMagnet();
		rungame.is_item_magnet = false;
		// Only queues the removal; the entry stays in checkDataList until an Update gets past its
		// early return.
		deleteCheckData(type);
	}
	
	//ダッシュスキル
	public void SetDash(float time)
	{
		GameObject gameObject = SingletonMonoBehaviour<EffectManager>.Instance.Create(13);
		SetDash(gameObject, time);
	}

	//ダッシュスキル
	public void SetDash(GameObject gameObject, float time)
	{
		float timerCounter = 1.0f;
		
		//重複しているか確認
		if (checkDuplication(CheckType.Dash, time, timerCounter))
		{
			Destroy (gameObject);
			return;
		}
		
		SingletonMonoBehaviour<SoundManager>.Instance.Play( 106, SoundManager.Port.Item, 0, 100 );
		
		Transform trans = gameObject.transform;
		GameObject getEffectObject = SingletonMonoBehaviour<EffectManager>.Instance.Create(18, trans.position, trans.rotation);
		getEffectObject.gameObject.transform.parent = rungame.Player.EffectTransform;
		getEffectObject.GetComponent<EffectBase>().Color = Color.yellow;
		
		gameObject.name = "dash";
		trans.parent = rungame.Player.EffectTransform;
		trans.localPosition = Vector3.zero;
		trans.localRotation = Quaternion.identity;
		//トランスフォームも入れることで表示もちゃんとしている感じ。

		trans.localScale = Vector3.one;

		rungame.is_item_dash = true;
		rungame.Player.setJump(1.0f);

		//データ取得
		float result = time * timerCounter;

		//情報を取得して一時保存
		setCheckData(CheckType.Dash, checkEndDash, gameObject, result);
		
		rungame.SetDash ();
	}
	
	//ダッシュスキル終了を監視
	private void checkEndDash(CheckType type)
	{
		checkDataList[type].Time -= Time.deltaTime;
		
		if (checkDataList[type].Time <= 0.0f)
		{
			endDash(type);
		}
	}

	//ダッシュスキル終了
	public void EndDash()
	{
		endDash(CheckType.Dash);
	}

	//ダッシュスキル終了
	private void endDash(CheckType type)
    {
        // The flag is cleared before OnEndDash, whereas endMagnet raises its event first.
        rungame.is_item_dash = false;
        OnEndDash ();
		deleteCheckData(type);
	}
	
	//盾スキル
	//Damage()関数で値をマイナスに設定する
	public void SetShield(int num){
		GameObject gameObject = SingletonMonoBehaviour<EffectManager>.Instance.Create(14);
		SetShield(gameObject, num);
	}

	//盾スキルが機能するか確認
	private void checkShield(int index)
	{
        SingletonMonoBehaviour<SoundManager>.Instance.Play( 121, SoundManager.Port.Item, 0, 100 );
        OnEndShield();

		var hitData = hitDataList[HitData.HitType.Damage];
		Destroy(hitData[index].RefObject);
		hitData.RemoveAt(index);
		rungame.IsShield = false;
	}

	//ギガンティックスキル
	public void SetGigantic(float time)
	{
		GameObject gameObject = SingletonMonoBehaviour<EffectManager>.Instance.Create(15);
		SetGigantic(gameObject, time);
	}

	/// <summary>
	/// Same duplicate handling as SetMagnet. The flash is parented with worldPositionStays false,
	/// so it keeps its local offset under the player rather than its world pose.
	/// </summary>
	public void SetGigantic(GameObject gameObject, float time)
	{
		float timerCounter = 1.0f;
		
		//重複しているか確認
		if (checkDuplication(CheckType.Gigantic, time, timerCounter))
		{
			Destroy (gameObject);
			return;
		}
		
		SingletonMonoBehaviour<SoundManager>.Instance.Play( 107, SoundManager.Port.Item, 0, 100 );

		Transform trans = gameObject.transform;
		GameObject effectObject = SingletonMonoBehaviour<EffectManager>.Instance.Create(18, trans.position, trans.rotation);
		effectObject.gameObject.transform.SetParent (rungame.Player.EffectTransform, false);
		effectObject.GetComponent<EffectBase>().Color = Color.red;
		
		//情報を取得して一時保存
		
		float result = time * timerCounter;
		
		setCheckData(CheckType.Gigantic, checkEndGigantic, gameObject, result);
		rungame.Player.SetGigantic();
		
		gameObject.name = "gigantic";
		trans.parent = rungame.Player.EffectTransform;
		trans.localPosition = Vector3.zero;
		trans.localRotation = Quaternion.identity;
	}
	
	private void checkEndGigantic(CheckType type)
	{
		checkDataList[type].Time -= Time.deltaTime;
		if (checkDataList[type].Time <= 0.0f)
		{
			endGigantic(type);
		}
	}

	public void EndGigantic()
	{
		endGigantic(CheckType.Gigantic);
	}

	private void endGigantic(CheckType type)
	{
		OnEndGigantic();
		deleteCheckData(type);
	}
	
	//情報の前準備
	//重複しているか確認
	private bool checkDuplication(CheckType type, float time, float scale)
	{
		if (checkDataList.ContainsKey(type))
		{
			checkDataList[type].Time += (float)time * scale;
			return true;
		}
		
		return false;
	}
	
	/// <summary>
	/// Ignores a type that is already present, so the first registration's Func and object stay.
	/// </summary>
	private void setCheckData(CheckType type, CheckData.checkEndFunc func, GameObject gameObject, float time)
	{
		if (checkDataList.ContainsKey(type))
		{
			return;
		}
		
		checkDataList.Add(type, new CheckData(func, time, gameObject));
	}
	
	//情報を削除する
	private void deleteCheckData(CheckType type)
	{
		if (checkDataList[type].RefObject != null)
		{
			EffectBase baseEffect = checkDataList[type].RefObject.GetComponent<EffectBase>();
			if(baseEffect != null)
			{
				baseEffect.Delete();
			}
			else
			{
				Destroy (checkDataList[type].RefObject);
			}
		}

		requestDeleteList.Add(type);
	}
	#endregion
	
	#region death,resurrection,escape
	public void SetDeath(RunGame.DeathType type)
	{	
		rungame.SetDeath (type);
	}
	
	/// <summary>
	/// When resurrection is set, the listeners handle the death and the result screen does not
	/// start.
	/// </summary>
	private void checkDeath(RunGame.DeathType type)
	{
		if (isResurrection)
		{
			OnCheckResurrection (type);
			return;
		}
		rungame.StartResult();
	}
	#endregion

	/// <summary>
	/// Plays the burning sound and spawns its effect under the Navi transform, keeping the effect's
	/// local placement.
	/// </summary>
	public void SetBurning(float value)
	{
        SingletonMonoBehaviour<SoundManager>.Instance.Play(113, SoundManager.Port.Item, 0, 100);
		GameObject obj = SingletonMonoBehaviour<EffectManager>.Instance.Create(21, Vector3.zero, Quaternion.identity);
		obj.gameObject.transform.SetParent (SingletonMonoBehaviour<Navi>.Instance.Transform, false);
	}

	/// <summary>
	/// Dispatches to the matching Set method; None and Num do nothing.
	/// </summary>
	private void setDefaultSkill(CheckType type, decimal value)
	{
		switch (type)
		{
			case CheckType.Dash:
				SetDash((float)value);
				break;

			case CheckType.Magnet:
				SetMagnet((float)value);
				break;

			case CheckType.Gigantic:
				SetGigantic((float)value);
				break;

			case CheckType.Shield:
				SetShield((int)value);
				break;

			case CheckType.Burning:
				SetBurning((float)value);
				break;
		}
    }
    /// <summary>
    /// Chooses the value per type: Dash, Magnet and Gigantic take time, Shield is always 1 and
    /// Burning always 4.0. Other types keep 0, which setDefaultSkill ignores, and setDefaultSkill
    /// casts the decimal to float or int.
    /// </summary>
    public void SetDefaultSkill(CheckType type, decimal time)
    {
		decimal value = 0;

		switch (type)
		{
			case CheckType.Dash:
			case CheckType.Magnet:
			case CheckType.Gigantic:
				value = time;
				break;

			case CheckType.Shield:
				value = 1;
				break;

			case CheckType.Burning:
				value = (decimal)4.0;
				break;
		}

        Debug.Log("Skill" + type.ToString()+"Time = "+time.ToString());
		setDefaultSkill(type, value);
	}
}
