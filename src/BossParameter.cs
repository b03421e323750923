using Data;

/// <summary>
/// Battle values of a boss, read from its level and base master rows. Anger and faint gauges
/// fill with the damage taken; while angry, attack and defence rise by the boss's anger rates
/// and it moves faster.
/// </summary>
public class BossParameter : CharacterParameter
{
	/// <summary>Animation speed while angry, against 100 normally.</summary>
	private const int ANGER_SPEED = 120;

	private int angerAttackRate;
	private int angerDefenceRate;

	public BossParameter(Network.Api.DataModel.Enemy enemy)
	{
		BossLevelData level = (enemy != null) ? enemy.LevelData : null;
		BossData baseData = (enemy != null) ? enemy.BaseData : null;
		if (level == null || baseData == null)
		{
			// IsLoad stays false; the boss destroys itself.
			this.Element = NKBDefine.ElementType.None;
			return;
		}

		set(level.hp, level.attack, level.defence, 100, elementFromWeakPoint(baseData.weak_element));

		this.AngerMax = (level.anger_gauge > 0) ? level.anger_gauge : baseData.anger_gauge;
		this.FaintMax = (level.faint_gauge > 0) ? level.faint_gauge : baseData.faint_gauge;
		this.Score = level.score;
		this.Distance = level.distance;
		this.angerAttackRate = baseData.anger_attack_increase_rate;
		this.angerDefenceRate = baseData.anger_defence_increase_rate;
		this.Anger = 0;
		this.Faint = 0;
	}

	/// <summary>怒りゲージ</summary>
	public int Anger { get; set; }

	/// <summary>怒りになるゲージ量</summary>
	public int AngerMax { get; private set; }

	/// <summary>気絶ゲージ</summary>
	public int Faint { get; set; }

	/// <summary>気絶になるゲージ量</summary>
	public int FaintMax { get; private set; }

	/// <summary>倒した時のスコア</summary>
	public int Score { get; private set; }

	/// <summary>ボスの距離</summary>
	public int Distance { get; private set; }

	/// <summary>
	/// Angry once the gauge reaches AngerMax, or HealthMax when that is lower, so a gauge forced
	/// past HealthMax always counts.
	/// </summary>
	public bool IsAnger
	{
		get
		{
			if (!IsLoad)
			{
				return false;
			}
			float limit = (AngerMax > 0) ? System.Math.Min((float)AngerMax, HealthMax) : HealthMax;
			return Anger > 0 && Anger >= limit;
		}
	}

	/// <summary>A boss with no faint gauge never faints.</summary>
	public bool IsFaint
	{
		get { return FaintMax > 0 && Faint >= FaintMax; }
	}

	public override float Attack
	{
		get { return IsAnger ? attack * (100 + angerAttackRate) / 100f : attack; }
		set { attack = value; }
	}

	public override float Defence
	{
		get { return IsAnger ? defence * (100 + angerDefenceRate) / 100f : defence; }
		set { defence = value; }
	}

	public override float Speed
	{
		get { return IsAnger ? ANGER_SPEED : base.Speed; }
		set { base.Speed = value; }
	}

	/// <summary>
	/// The master data stores the element the boss is weak to; the boss's own element is the one
	/// that element beats (fire beats tree, water beats fire, thunder beats water, tree beats
	/// thunder).
	/// </summary>
	private static NKBDefine.ElementType elementFromWeakPoint(int weakElement)
	{
		switch ((NKBDefine.ElementType)weakElement)
		{
			case NKBDefine.ElementType.Fire:
				return NKBDefine.ElementType.Tree;
			case NKBDefine.ElementType.Water:
				return NKBDefine.ElementType.Fire;
			case NKBDefine.ElementType.Thunder:
				return NKBDefine.ElementType.Water;
			case NKBDefine.ElementType.Tree:
				return NKBDefine.ElementType.Thunder;
		}
		return NKBDefine.ElementType.None;
	}
}
