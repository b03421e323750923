using System;
using Data;

/// <summary>
/// The area part of a stage run: which kind of area is being run (Type), which comes next
/// (nextType, drawn by ConditionProc when the area's road runs out), where the area started, and
/// the bonus the area pays at its interim report. The kinds follow one another by the stage type
/// row: fever areas are drawn every FeverCheckCount areas up to MaxFever times and last
/// FeverPersistency areas, boss areas come up to MaxBoss times, enemy lines in between.
/// </summary>
public class Area
{
	/// <summary>
	/// File suffixes of a stage's area data under Datas/area/STAGE/STAGE_: shapes, item sets,
	/// enemy lines, field prefabs and map objects.
	/// </summary>
	public static readonly string[] AREA_DATA_SUFFIX = new string[]
	{
		"shape",
		"itemset",
		"enemyline",
		"fieldprefab",
		"mapobject",
	};

	/// <summary>Blocks (roads) an area of each kind lasts; a boss area loops until the boss is gone.</summary>
	private const int NORMAL_BLOCK_NUM = 5;
	private const int SPECIAL_BLOCK_NUM = 3;

	/// <summary>Percent chances used when drawing the next area.</summary>
	private const int FEVER_RATE = 30;
	private const int BOSS_RATE = 25;
	private const int ENEMY_LINE_RATE = 25;

	/// <summary>Defaults when the stage has no stage type row.</summary>
	private const int DEFAULT_FEVER_CHECK_COUNT = 3;
	private const int DEFAULT_FEVER_PERSISTENCY = 1;

	/// <summary>Bonus percent every area pays; score areas pay it as points.</summary>
	private const int DEFAULT_BONUS_VALUE = 100;

	private AreaManager manager;

	// 終わったエリアの数
	private int areaCount;
	// 出たボスエリアの数
	private int bossCount;
	// 出たFEVERの数
	private int feverCount;

	/// <summary>エリアの種類</summary>
	public AreaData.Type Type { get; private set; }

	/// <summary>次のエリアの種類</summary>
	public AreaData.Type nextType { get; private set; }

	/// <summary>エリアの最初のブロック (road id)</summary>
	public int StartBlock { get; private set; }

	/// <summary>エリアのレベル: 1 for the first boss area, one more for each boss area after it.</summary>
	public int Level { get; private set; }

	/// <summary>続けて出たFEVERエリアの数</summary>
	public int FeverPersistencyCount { get; private set; }

	/// <summary>エリアの獲物</summary>
	public AreaBonusData.Type BonusType { get; private set; }

	/// <summary>獲物の割合 (percent)</summary>
	public int BonusValue { get; private set; }

	/// <summary>Score and koban when the area started (after the cannon sequence).</summary>
	public int StartScore { get; private set; }
	public int StartKoban { get; private set; }

	/// <summary>Raised with the control type the area is played with, whenever the area changes.</summary>
	public event Action<PlayerTouchController.ControllType> OnChangeControll = (type) => { };

	public Area(AreaManager manager)
	{
		this.manager = manager;
		this.areaCount = 0;
		this.bossCount = 0;
		this.feverCount = 0;
		this.Level = 1;
		this.FeverPersistencyCount = 0;
		// The area becomes the drawn one when the manager rebuilds the roads.
		this.manager.OnChangeArea += this.changeToNextArea;
	}

	/// <summary>
	/// True once the roads of this area have all been made.
	/// </summary>
	public bool IsRoadEnd
	{
		get { return Road.NextId - this.StartBlock >= this.blockNum(this.Type); }
	}

	/// <summary>
	/// The first area of the run: a boss area for a boss run, a normal one otherwise.
	/// </summary>
	public void SetStartArea()
	{
		bool isBossRun = Controller.getInstance().GameData.RunGame.IsBossRun;
		this.Type = isBossRun ? AreaData.Type.Boss : AreaData.Type.Normal;
		this.nextType = this.Type;
		if (this.Type == AreaData.Type.Boss)
		{
			this.bossCount++;
		}
		this.begin();
	}

	/// <summary>
	/// Forces the next area (e.g. a normal one after a cannon end).
	/// </summary>
	public void SetNextArea(AreaData.Type type)
	{
		this.nextType = type;
	}

	/// <summary>
	/// Records the score and koban the area starts with.
	/// </summary>
	public void SetStartData(int score, int koban)
	{
		this.StartScore = score;
		this.StartKoban = koban;
	}

	/// <summary>
	/// Draws the next area when this one's road has run out.
	/// </summary>
	public void ConditionProc()
	{
		StageTypeListData stageType = Controller.getInstance().GameData.RunGame.CurrentStageTypeData;
		int maxBoss = (stageType != null) ? stageType.MaxBoss : 1;
		int maxFever = (stageType != null) ? stageType.MaxFever : 1;
		int feverCheckCount = (stageType != null && stageType.FeverCheckCount > 0) ? stageType.FeverCheckCount : DEFAULT_FEVER_CHECK_COUNT;
		int feverPersistency = (stageType != null && stageType.FeverPersistency > 0) ? stageType.FeverPersistency : DEFAULT_FEVER_PERSISTENCY;

		this.areaCount++;

		// A boss run stays in boss areas.
		if (Controller.getInstance().GameData.RunGame.IsBossRun)
		{
			this.nextType = AreaData.Type.Boss;
			return;
		}

		// A fever goes on for its persistency count.
		if (this.Type == AreaData.Type.Fever && this.FeverPersistencyCount < feverPersistency)
		{
			this.nextType = AreaData.Type.Fever;
			return;
		}

		// Every feverCheckCount areas a fever may come.
		if (this.feverCount < maxFever && this.areaCount % feverCheckCount == 0 && UnityEngine.Random.Range(0, 100) < FEVER_RATE)
		{
			this.nextType = AreaData.Type.Fever;
			return;
		}

		// Special areas never follow each other; a normal area comes between.
		if (this.Type == AreaData.Type.Normal)
		{
			if (this.bossCount < maxBoss && UnityEngine.Random.Range(0, 100) < BOSS_RATE)
			{
				this.nextType = AreaData.Type.Boss;
				return;
			}
			if (UnityEngine.Random.Range(0, 100) < ENEMY_LINE_RATE)
			{
				this.nextType = AreaData.Type.EnemyLine;
				return;
			}
		}

		this.nextType = AreaData.Type.Normal;
	}

	// 次のエリアに切り替える
	private void changeToNextArea()
	{
		if (this.nextType == AreaData.Type.Fever)
		{
			if (this.Type != AreaData.Type.Fever)
			{
				this.feverCount++;
				this.FeverPersistencyCount = 0;
			}
		}
		if (this.nextType == AreaData.Type.Boss && this.areaCount > 0)
		{
			this.bossCount++;
			this.Level = this.bossCount;
		}
		this.Type = this.nextType;
		this.begin();
	}

	// エリアの開始
	private void begin()
	{
		// The area's blocks are map numbers of its type's map data: past the data's end the course
		// starts over from its first block.
		if (Road.NextId + this.blockNum(this.Type) > Controller.getInstance().rungame.MapData.mapLength(this.Type))
		{
			Road.NextId = 0;
		}
		this.StartBlock = Road.NextId;
		if (this.Type == AreaData.Type.Fever)
		{
			this.FeverPersistencyCount++;
		}
		else
		{
			this.FeverPersistencyCount = 0;
		}
		this.setBonus();
		this.OnChangeControll(controllTypeOf(this.Type));
	}

	private void setBonus()
	{
		this.BonusValue = DEFAULT_BONUS_VALUE;
		switch (this.Type)
		{
			case AreaData.Type.EnemyLine:
				this.BonusType = AreaBonusData.Type.EnemyLine;
				break;
			case AreaData.Type.Fever:
				this.BonusType = AreaBonusData.Type.Fever;
				break;
			case AreaData.Type.Boss:
				this.BonusType = Controller.getInstance().GameData.RunGame.IsBossRun ? AreaBonusData.Type.CastleBoss : AreaBonusData.Type.StrayBoss;
				break;
			default:
				this.BonusType = AreaBonusData.Type.Score;
				break;
		}
	}

	private int blockNum(AreaData.Type type)
	{
		return (type == AreaData.Type.Normal) ? NORMAL_BLOCK_NUM : SPECIAL_BLOCK_NUM;
	}

	/// <summary>
	/// Lanes (flick) on normal roads and enemy lines; free sideways movement (liner) in fever and
	/// boss areas.
	/// </summary>
	private static PlayerTouchController.ControllType controllTypeOf(AreaData.Type type)
	{
		switch (type)
		{
			case AreaData.Type.Fever:
			case AreaData.Type.Boss:
				return PlayerTouchController.ControllType.Liner;
		}
		return PlayerTouchController.ControllType.Flick;
	}
}
