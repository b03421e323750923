using System;
using System.Collections.Generic;
using Data;

/// <summary>
/// What one run collects: score, koban, meters, the per-kind counters the achievements and the
/// quest end read, the boss data sent by the quest start and the bosses beaten. ClearData starts
/// a new run; the boss data is cleared separately because it arrives with the quest start.
/// </summary>
public class RunGameData
{
	private RunGameLoadData loadData;

	public RunGameData(RunGameLoadData load)
	{
		this.loadData = load;
		this.BossDatas = new Network.Api.DataModel.Enemy[0];
		this.KillBossSequenceIds = new List<int>();
		this.ClearData();
	}

	#region counters
	public int Score { get; set; }
	public int Koban { get; set; }
	public float Meter { get; set; }
	public int CannonCount { get; set; }
	public int DamageCount { get; set; }
	public int JumpCount { get; set; }
	public int SpecialAttackCount { get; set; }
	public int EnemyLineSuccessCount { get; set; }
	public int MaxComboCount { get; set; }

	/// <summary>エリア種別ごとの回数 (indexed by AreaData.Type)</summary>
	public int[] AreaCounts { get; private set; }
	/// <summary>障害物の種類ごとの破壊数 (indexed by hitObject.Type)</summary>
	public int[] DestoryCounts { get; private set; }
	/// <summary>敵の種類ごとの撃破数 (indexed by EnemyBase.EnemyType)</summary>
	public int[] EnemyKillCounts { get; private set; }
	/// <summary>アイテムの種類ごとの取得数 (indexed by itemObject.Type)</summary>
	public int[] ItemGetCounts { get; private set; }
	/// <summary>小判の種類ごとの取得数 (indexed by kobanObject.Type)</summary>
	public int[] KobanGetCounts { get; private set; }
	/// <summary>スコアアイテムの種類ごとの取得数 (indexed by ScoreObject.Type)</summary>
	public int[] ScoreGetCounts { get; private set; }

	/// <summary>倒したボスの sequence id (sent with the quest end)</summary>
	public List<int> KillBossSequenceIds { get; private set; }

	public int EnemyKillCount { get { return sum(EnemyKillCounts); } }
	public int DestructCount { get { return sum(DestoryCounts); } }
	public int BossKillCount { get { return KillBossSequenceIds.Count; } }
	#endregion

	#region quest data
	/// <summary>クエスト開始で届いたボス</summary>
	public Network.Api.DataModel.Enemy[] BossDatas { get; set; }

	/// <summary>クエストの sequence id (sent back with the quest end)</summary>
	public int SequenceId { get; set; }

	/// <summary>
	/// This run's values under the achievement requirement they count for, sent with the quest
	/// end as "mission_requirement".
	/// </summary>
	public Dictionary<string, long> MissionDatas
	{
		get
		{
			Dictionary<string, long> datas = new Dictionary<string, long>();
			datas["mileage"] = (long)Meter;
			datas["score"] = Score;
			datas["money"] = Koban;
			datas["enemy"] = EnemyKillCount;
			datas["boss"] = BossKillCount;
			datas["obstacle"] = DestructCount;
			datas["combo"] = MaxComboCount;
			datas["enemy_line"] = EnemyLineSuccessCount;
			datas["jump"] = JumpCount;
			datas["special_attack"] = SpecialAttackCount;
			datas["cannon"] = CannonCount;
			datas["damage"] = DamageCount;
			return datas;
		}
	}
	#endregion

	#region stage
	/// <summary>走っているステージ (null if the stage id is unknown)</summary>
	public StageData CurrentStageData
	{
		get { return SingletonBase<MasterData>.Instance.GetStageData(loadData.StageId); }
	}

	/// <summary>
	/// The stage-type row of the current stage. The table is keyed by the stage's map id; the
	/// stage id itself is tried next. The same row object is returned each time, so the map kind
	/// picked by SetMapKind stays for the run.
	/// </summary>
	public StageTypeListData CurrentStageTypeData
	{
		get
		{
			Dictionary<string, StageTypeListData> table = SingletonBase<MasterData>.Instance.StageTypeListDatas;
			StageData stage = CurrentStageData;
			StageTypeListData data = null;
			if (table != null)
			{
				if (stage != null && table.TryGetValue(stage.map_id.ToString(), out data))
				{
					return data;
				}
				if (table.TryGetValue(loadData.StageId.ToString(), out data))
				{
					return data;
				}
			}
			return data;
		}
	}

	/// <summary>
	/// True for a boss-only run: an event boss stage.
	/// </summary>
	public bool IsBossRun
	{
		get
		{
			if (loadData.IsEvent)
			{
				return true;
			}
			StageData stage = CurrentStageData;
			return stage != null && stage.stage_type == (int)StageData.Type.EventBoss;
		}
	}

	/// <summary>ステージの天気 (NONE when the stage or its value is unknown)</summary>
	public RoadMaterialManager.WEATHER_TYPE Weather
	{
		get
		{
			StageData stage = CurrentStageData;
			if (stage == null || stage.weather < 0 || stage.weather >= (int)RoadMaterialManager.WEATHER_TYPE.Length)
			{
				return RoadMaterialManager.WEATHER_TYPE.NONE;
			}
			return (RoadMaterialManager.WEATHER_TYPE)stage.weather;
		}
	}
	#endregion

	/// <summary>
	/// Resets every counter for a new run. The boss data and sequence id stay.
	/// </summary>
	public void ClearData()
	{
		Score = 0;
		Koban = 0;
		Meter = 0f;
		CannonCount = 0;
		DamageCount = 0;
		JumpCount = 0;
		SpecialAttackCount = 0;
		EnemyLineSuccessCount = 0;
		MaxComboCount = 0;

		AreaCounts = new int[Enum.GetValues(typeof(AreaData.Type)).Length];
		DestoryCounts = new int[(int)hitObject.Type.Num];
		EnemyKillCounts = new int[(int)EnemyBase.EnemyType.Num];
		ItemGetCounts = new int[(int)itemObject.Type.Num];
		KobanGetCounts = new int[(int)kobanObject.Type.Num];
		ScoreGetCounts = new int[Enum.GetValues(typeof(ScoreObject.Type)).Length];
		KillBossSequenceIds.Clear();
	}

	/// <summary>
	/// Forgets the bosses of the previous quest start.
	/// </summary>
	public void ClearBossData()
	{
		BossDatas = new Network.Api.DataModel.Enemy[0];
		SequenceId = 0;
		KillBossSequenceIds.Clear();
	}

	private static int sum(int[] values)
	{
		int total = 0;
		if (values != null)
		{
			for (int i = 0; i < values.Length; i++)
			{
				total += values[i];
			}
		}
		return total;
	}
}
