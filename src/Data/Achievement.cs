/*
 * Keeps a player's run statistics as per-run bests and lifetime totals, and tracks mission
 * progress against leveled targets from MasterData. SetRunGameData folds one finished run into the
 * Max and Total fields, builds the AchievementData list from MasterData's level-one mission rows
 * when the list is empty, then calls UpdateAchievementData. That refresh asks CheckClear and
 * GetAchievementValue whether each entry's stat for its Type and Term has reached the target of
 * its current Level, and stores the value. LevelUp advances an entry, and
 * GetIsReportAchievementNum counts entries whose stored value meets their current target.
 */
using Network;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Data
{
	public class Achievement
	{
		/// <summary>
		/// Best single-run values. SetRunGameData only ever raises them, with a cap of 999999999
		/// (MaxCombo is capped at 999).
		/// </summary>
		public int MaxMileage = 0;

		public int MaxScore = 0;

		public int MaxMoney = 0;

		public int MaxEnemy = 0;

		public int MaxBoss = 0;

		public int MaxObstacle = 0;

		public int MaxCombo = 0;

		public int MaxEnemyLine = 0;

		/// <summary>
		/// Lifetime sums. Mileage and score are long with a cap of 999999999999; the other totals
		/// are int with a cap of 999999999.
		/// </summary>
		public long TotalMileage = 0L;

		public long TotalScore = 0L;

		public int TotalMoney = 0;

		public int TotalEnemy = 0;

		public int TotalBoss = 0;

		public int TotalObstacle = 0;

		public int TotalCombo = 0;

		public int TotalEnemyLine = 0;

		/// <summary>
		/// Number of runs passed to SetRunGameData, with no cap.
		/// </summary>
		public int TotalRun = 0;

		public int TotalBossEncount = 0;

		/// <summary>
		/// One entry per mission row, holding Type, Term and Level. CreateAchievementData fills it,
		/// and lookups go through it by linear search.
		/// </summary>
		public List<Achievement.AchievementData> AchievementDataList = new List<Achievement.AchievementData>();

		public void SetMissonDataValue(List<int> missionDataList)
		{
		}

		/// <summary>
		/// Maps a mission Type and Term to the matching stat. OnePlay reads the Max field and any
		/// other Term reads the Total field. Run and Nyanko ignore Term, and a Type with no case
		/// returns 0.
		/// </summary>
		public long GetAchievementValue(Achievement.Type type, Achievement.Term term)
		{
			long result = 0L;
			switch (type)
			{
			case Achievement.Type.Mileage:
				if (term == Achievement.Term.OnePlay)
				{
					result = (long)this.MaxMileage;
				}
				else
				{
					result = this.TotalMileage;
				}
				break;
			case Achievement.Type.Enemy:
				if (term == Achievement.Term.OnePlay)
				{
					result = (long)this.MaxEnemy;
				}
				else
				{
					result = (long)this.TotalEnemy;
				}
				break;
			case Achievement.Type.Money:
				if (term == Achievement.Term.OnePlay)
				{
					result = (long)this.MaxMoney;
				}
				else
				{
					result = (long)this.TotalMoney;
				}
				break;
			case Achievement.Type.Score:
				if (term == Achievement.Term.OnePlay)
				{
					result = (long)this.MaxScore;
				}
				else
				{
					result = this.TotalScore;
				}
				break;
			case Achievement.Type.Combo:
				if (term == Achievement.Term.OnePlay)
				{
					result = (long)this.MaxCombo;
				}
				else
				{
					result = (long)this.TotalCombo;
				}
				break;
			case Achievement.Type.Boss:
				if (term == Achievement.Term.OnePlay)
				{
					result = (long)this.MaxBoss;
				}
				else
				{
					result = (long)this.TotalBoss;
				}
				break;
			case Achievement.Type.Obstruct:
				if (term == Achievement.Term.OnePlay)
				{
					result = (long)this.MaxObstacle;
				}
				else
				{
					result = (long)this.TotalObstacle;
				}
				break;
			case Achievement.Type.EnemyLine:
				if (term == Achievement.Term.OnePlay)
				{
					result = (long)this.MaxEnemyLine;
				}
				else
				{
					result = (long)this.TotalEnemyLine;
				}
				break;
			case Achievement.Type.Run:
				result = (long)this.TotalRun;
				break;
			case Achievement.Type.Nyanko:
				// Percentage of owned Nyanko over all master Nyanko base entries, truncated by the
				// long cast: 1 owned out of 3 gives 33.33, which becomes 33.
				result = (long)((double)SingletonBase<UserData>.Instance.NyankoList.Count / (double)SingletonBase<MasterData>.Instance.NyankoDamaBaseDatas.Count * 100.0);
				break;
			}
			return result;
		}

		/// <summary>
		/// Returns the first entry of the Type whatever its Term, or null when none matches.
		/// </summary>
		[Obsolete("use GetAchievementData(Type type, Term term)")]
		private Achievement.AchievementData GetAchievementData(Achievement.Type type)
		{
			Achievement.AchievementData result = null;
			using (List<Achievement.AchievementData>.Enumerator enumerator = this.AchievementDataList.GetEnumerator())
			{
				while (enumerator.MoveNext())
				{
					Achievement.AchievementData current = enumerator.Current;
					if (current.Type == type)
					{
						result = current;
						break;
					}
				}
			}
			return result;
		}

		/// <summary>
		/// Linear search for the first entry whose Type and Term both match, or null. CheckClear
		/// and LevelUp dereference the result, so the entry must exist.
		/// </summary>
		public Achievement.AchievementData GetAchievementData(Achievement.Type type, Achievement.Term term)
		{
			Achievement.AchievementData result = null;
			using (List<Achievement.AchievementData>.Enumerator enumerator = this.AchievementDataList.GetEnumerator())
			{
				while (enumerator.MoveNext())
				{
					Achievement.AchievementData current = enumerator.Current;
					if (current.Type == type && current.Term == term)
					{
						result = current;
						break;
					}
				}
			}
			return result;
		}

		/// <summary>
		/// Compares the entry's stored Value, not the live stat, against the target of its current
		/// level.
		/// </summary>
		[Obsolete("use CheckClear(Type type, Term term)")]
		public Achievement.ClearFlg CheckClear(Achievement.Type type)
		{
			Achievement.AchievementData achievementData = this.GetAchievementData(type);
			int missionMaxLevel = SingletonBase<MasterData>.Instance.GetMissionMaxLevel((int)type);
			if (missionMaxLevel < achievementData.Level)
			{
				return Achievement.ClearFlg.ClearAndFinish;
			}
			MissionLevelsData missionLevelsDataByType = SingletonBase<MasterData>.Instance.GetMissionLevelsDataByType((int)type, achievementData.Level);
			int num = 0;
			if (missionLevelsDataByType != null)
			{
				num = missionLevelsDataByType.achievement_value_1;
			}
			if (achievementData.Value < (long)num)
			{
				return Achievement.ClearFlg.NoClear;
			}
			return Achievement.ClearFlg.ClearAndNextLevel;
		}

		/// <summary>
		/// A Level above the max level for the pair means every level is done. Otherwise the target
		/// is achievement_value_1 of the current level row, or 0 when that row is missing, and the
		/// live stat must reach it. With a target of 1000, a stat of 999 gives NoClear and 1000
		/// gives ClearAndNextLevel.
		/// </summary>
		public Achievement.ClearFlg CheckClear(Achievement.Type type, Achievement.Term term)
		{
			Achievement.AchievementData achievementData = this.GetAchievementData(type, term);
			int missionMaxLevel = SingletonBase<MasterData>.Instance.GetMissionMaxLevel((int)type, (int)term);
			if (missionMaxLevel < achievementData.Level)
			{
				return Achievement.ClearFlg.ClearAndFinish;
			}
			MissionLevelsData missionLevelsDataByType = SingletonBase<MasterData>.Instance.GetMissionLevelsDataByType((int)type, (int)term, achievementData.Level);
			int num = 0;
			if (missionLevelsDataByType != null)
			{
				num = missionLevelsDataByType.achievement_value_1;
			}
			if (this.GetAchievementValue(type, term) < (long)num)
			{
				return Achievement.ClearFlg.NoClear;
			}
			return Achievement.ClearFlg.ClearAndNextLevel;
		}

		[Obsolete("use LevelUp(Type type, Term term)")]
		public void LevelUp(Achievement.Type type)
		{
			Achievement.AchievementData achievementData = this.GetAchievementData(type);
			achievementData.Level++;
		}

		/// <summary>
		/// Only increments Level. After the last level, Level exceeds the max level and CheckClear
		/// reports ClearAndFinish.
		/// </summary>
		public void LevelUp(Achievement.Type type, Achievement.Term term)
		{
			Achievement.AchievementData achievementData = this.GetAchievementData(type, term);
			achievementData.Level++;
		}

		public void SetRunGameData(RunGameData data)
		{
			if (data == null)
			{
				return;
			}
			// Meter is floored before the int cast, so 123.9 counts as 123 for both the best and
			// the total.
			int a = (int)Mathf.Floor(data.Meter);
			this.MaxMileage = Math.Min(Math.Max(this.MaxMileage, a), 999999999);
			this.MaxScore = Math.Min(Math.Max(this.MaxScore, data.Score), 999999999);
			this.MaxMoney = Math.Min(Math.Max(this.MaxMoney, data.Koban), 999999999);
			this.MaxEnemy = Math.Min(Math.Max(this.MaxEnemy, data.EnemyKillCount), 999999999);
			this.MaxBoss = Math.Min(Math.Max(this.MaxBoss, data.BossKillCount), 999999999);
			this.MaxObstacle = Math.Min(Math.Max(this.MaxObstacle, data.DestructCount), 999999999);
			// Each best keeps the larger of the stored value and the run value, then clamps to its
			// cap: a MaxCombo of 850 and a run combo of 1200 give 999.
			this.MaxCombo = Math.Min(Math.Max(this.MaxCombo, data.MaxComboCount), 999);
			this.MaxEnemyLine = Math.Min(Math.Max(this.MaxEnemyLine, data.EnemyLineSuccessCount), 999999999);
			// The compound assignment adds the run value to the field first, then Math.Min writes
			// back the clamped sum: 999999999900 plus 500 becomes 999999999999.
			this.TotalMileage = Math.Min(this.TotalMileage += (long)a, 999999999999L);
			this.TotalScore = Math.Min(this.TotalScore += data.Score, 999999999999L);
			this.TotalMoney = Math.Min(this.TotalMoney += data.Koban, 999999999);
			this.TotalEnemy = Math.Min(this.TotalEnemy += data.EnemyKillCount, 999999999);
			this.TotalBoss = Math.Min(this.TotalBoss += data.BossKillCount, 999999999);
			this.TotalObstacle = Math.Min(this.TotalObstacle += data.DestructCount, 999999999);
			// Adds the run's best combo, not a count of all combos in the run.
			this.TotalCombo = Math.Min(this.TotalCombo += data.MaxComboCount, 999999999);
			this.TotalEnemyLine = Math.Min(this.TotalEnemyLine += data.EnemyLineSuccessCount, 999999999);
			// Must be bumped before UpdateAchievementData so that Run missions see this run.
			this.TotalRun++;
			// The list is built only when empty, so Level progress survives later runs. The
			// refresh comes after every stat is written, so each entry sees this run.
			if (this.AchievementDataList.Count == 0)
			{
				this.CreateAchievementData();
			}
			this.UpdateAchievementData();
		}

		/// <summary>
		/// Replaces the list with one entry per MasterData level-one mission row, at Level 1 and
		/// NoClear. It casts each row's mission_requirement and term to Type and Term, and any
		/// earlier progress is dropped.
		/// </summary>
		public void CreateAchievementData()
		{
			List<Achievement.AchievementData> list = new List<Achievement.AchievementData>();
			List<MissionLevelsData> oneLevelMissionDatas = SingletonBase<MasterData>.Instance.GetOneLevelMissionDatas();
			foreach (MissionLevelsData current in oneLevelMissionDatas)
			{
				list.Add(new Achievement.AchievementData
				{
					Type = (Achievement.Type)current.mission_requirement,
					Term = (Achievement.Term)current.term,
					ClearFlg = Achievement.ClearFlg.NoClear,
					Level = 1
				});
			}
			this.AchievementDataList = list;
		}

		/// <summary>
		/// Every listed Type runs the same two steps. An entry whose Type has no case keeps its old
		/// ClearFlg and Value.
		/// </summary>
		public void UpdateAchievementData()
		{
			foreach (Achievement.AchievementData current in this.AchievementDataList)
			{
				switch (current.Type)
				{
				case Achievement.Type.Mileage:
					// ClearFlg can be set before Value because the two-argument CheckClear reads
					// the live stat, not Value.
					current.ClearFlg = this.CheckClear(current.Type, current.Term);
					current.Value = this.GetAchievementValue(current.Type, current.Term);
					break;
				case Achievement.Type.Enemy:
					current.ClearFlg = this.CheckClear(current.Type, current.Term);
					current.Value = this.GetAchievementValue(current.Type, current.Term);
					break;
				case Achievement.Type.Money:
					current.ClearFlg = this.CheckClear(current.Type, current.Term);
					current.Value = this.GetAchievementValue(current.Type, current.Term);
					break;
				case Achievement.Type.Score:
					current.ClearFlg = this.CheckClear(current.Type, current.Term);
					current.Value = this.GetAchievementValue(current.Type, current.Term);
					break;
				case Achievement.Type.Combo:
					current.ClearFlg = this.CheckClear(current.Type, current.Term);
					current.Value = this.GetAchievementValue(current.Type, current.Term);
					break;
				case Achievement.Type.Boss:
					current.ClearFlg = this.CheckClear(current.Type, current.Term);
					current.Value = this.GetAchievementValue(current.Type, current.Term);
					break;
				case Achievement.Type.Obstruct:
					current.ClearFlg = this.CheckClear(current.Type, current.Term);
					current.Value = this.GetAchievementValue(current.Type, current.Term);
					break;
				case Achievement.Type.EnemyLine:
					current.ClearFlg = this.CheckClear(current.Type, current.Term);
					current.Value = this.GetAchievementValue(current.Type, current.Term);
					break;
				case Achievement.Type.Run:
					current.ClearFlg = this.CheckClear(current.Type, current.Term);
					current.Value = this.GetAchievementValue(current.Type, current.Term);
					break;
				case Achievement.Type.Nyanko:
					current.ClearFlg = this.CheckClear(current.Type, current.Term);
					current.Value = this.GetAchievementValue(current.Type, current.Term);
					break;
				}
			}
		}

		/// <summary>
		/// Counts entries whose stored Value has reached the target of their current level and
		/// whose Level is still within the max level. When the current level has no row, the max
		/// level's row supplies the target. Value is only as fresh as the last
		/// UpdateAchievementData.
		/// </summary>
		public int GetIsReportAchievementNum()
		{
			int num = 0;
			for (int i = 0; i < this.AchievementDataList.Count; i++)
			{
				Achievement.AchievementData achievementData = this.AchievementDataList[i];
				MissionLevelsData missionLevelsDataByType = SingletonBase<MasterData>.Instance.GetMissionLevelsDataByType((int)achievementData.Type, (int)achievementData.Term, achievementData.Level);
				if (missionLevelsDataByType == null)
				{
					missionLevelsDataByType = SingletonBase<MasterData>.Instance.GetMissionLevelsDataByType((int)achievementData.Type, (int)achievementData.Term, SingletonBase<MasterData>.Instance.GetMissionMaxLevel((int)achievementData.Type, (int)achievementData.Term));
				}
				if (missionLevelsDataByType != null)
				{
					if ((long)missionLevelsDataByType.achievement_value_1 <= achievementData.Value && achievementData.Level <= SingletonBase<MasterData>.Instance.GetMissionMaxLevel((int)achievementData.Type, (int)achievementData.Term))
					{
						num++;
					}
				}
			}
			return num;
		}

		/// <summary>
		/// Per-mission progress. Value holds the stat as copied by UpdateAchievementData.
		/// </summary>
		public class AchievementData
		{
			public Achievement.Type Type;

			public Achievement.Term Term;

			public Achievement.ClearFlg ClearFlg;

			public int Level;

			public long Value;
		}

		/// <summary>
		/// The values are explicit because CreateAchievementData casts MasterData
		/// mission_requirement into this enum. Enemy follows Mileage as 2.
		/// </summary>
		public enum Type
		{
			Mileage = 1,
			Enemy,
			Money = 4,
			Score = 10,
			Combo = 13,
			Boss = 9,
			Obstruct = 5,
			EnemyLine = 11,
			Run = 16,
			Nyanko = 15
		}

		/// <summary>
		/// ClearAndNextLevel is 0, the default, so an entry created without setting ClearFlg reads
		/// as cleared. CreateAchievementData sets NoClear explicitly.
		/// </summary>
		public enum ClearFlg
		{
			ClearAndNextLevel,
			ClearAndFinish,
			NoClear
		}

		/// <summary>
		/// Cast from the master row's term and passed back to MasterData as int. Total is 2.
		/// </summary>
		public enum Term
		{
			OnePlay = 1,
			Total
		}
	}
}
