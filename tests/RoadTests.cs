using System.Linq;
using System.Reflection;
using Data;
using UnityEngine;
using Xunit;

/// <summary>The road's objects: the enemy line, and the normal area's letters, items, stars, walls and ramps.</summary>
public class RoadTests
{
	/// <summary>A run from GameMain through the first area's cannon into the given area (Area.ConditionProc draws it at random).</summary>
	static RunGame RunIntoArea(AreaData.Type next)
	{
		Play.BootToGameMain();
		var run = Play.StartRun();
		Assert.True(Host.RunUntil(() => run.Player.IsAreaChangePrepare && run.Player.IsDirect, 20000) >= 0, "the cat never reached the cannon");
		var area = (Area)typeof(AreaManager).GetField("area", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(run.GetComponent<AreaManager>());
		area.SetNextArea(next);
		Hit(StandInPlayer.GamePlayer.PathOf(Object.FindObjectOfType<CannonObject>().transform));
		Assert.True(Host.RunUntil(() => !run.Player.IsDirect, 3000) >= 0, "the cannon never fired");
		Host.RunFrames(30);
		return run;
	}

	static void Hit(string path)
	{
		Assert.True(StandInPlayer.GamePlayer.Hit(path), "no object at " + path);
	}

	[Fact]
	public void AnEnemyLineStartsCountsItsKillsAndEndsAndTheKillsReachTheMissions()
	{
		var run = RunIntoArea(AreaData.Type.EnemyLine);

		// The line's start shows its 20 enemies (line 0 of stage_enemyline); each kill counts down.
		Hit("e00_enemyline_start/model");
		Host.RunFrames(60);
		var count = Host.FindExisting("Center/EnemyLinePanel/CountBase/CountLabel").GetComponent<UILabel>();
		Assert.True(count.gameObject.activeInHierarchy);
		Assert.Equal("20", count.text);
		for (int n = 1; n <= 10; n++) Hit("001_enemy#" + n + "/model");
		for (int n = 1; n <= 6; n++) Hit("014_enemy#" + n + "/model");
		Assert.Equal("4", count.text);
		Assert.Equal(10, run.Data.EnemyKillCounts[(int)EnemyBase.EnemyType.Pawn]);
		Assert.Equal(6, run.Data.EnemyKillCounts[(int)EnemyBase.EnemyType.Ninjya]);

		// Its end counts a success, and the run's end records both numbers for the missions.
		Hit("enemyline_end/model");
		Host.RunFrames(60);
		Assert.Equal(1, run.Data.EnemyLineSuccessCount);
		Assert.True(Play.RunWithContacts(() => run.Player.IsDeath, 40000), "the cat never died");
		Play.WaitFor<RunGameContinuePopup>();
		Assert.True(StandInPlayer.GamePlayer.Click("UI Root(Popup)/Camera/RunGameContinuePopup(Clone)/OnTapCancelButton"));
		Play.WaitFor<RunGameResultPopup>();
		Play.TapAndWait("UI Root(Popup)/Camera/RunGameResultPopup(Clone)/OnTapOkButton", "GameMain");
		var missions = Play.User.AchievementData;
		Assert.Equal(16, missions.GetAchievementValue(Achievement.Type.Enemy, Achievement.Term.Total));
		Assert.Equal(1, missions.GetAchievementValue(Achievement.Type.EnemyLine, Achievement.Term.Total));
		Assert.Equal(Achievement.ClearFlg.ClearAndNextLevel, missions.CheckClear(Achievement.Type.Enemy, Achievement.Term.Total));   // 10 enemies
		Assert.Equal(Achievement.ClearFlg.ClearAndNextLevel, missions.CheckClear(Achievement.Type.EnemyLine, Achievement.Term.Total));   // 1 line
		Assert.Empty(Host.Exceptions);
	}

	// A line pays its bonus once its clear count (15 of line 0's 20) is beaten, its perfect score
	// when all are, nothing below; each block of the enemy-line area holds a whole line.
	[Fact]
	public void AnEnemyLinePaysItsBonusFromItsClearCountAndItsPerfectForAll()
	{
		var run = RunIntoArea(AreaData.Type.EnemyLine);
		var line = (EnemyLine)typeof(RunGame).GetField("enemyLine", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(run);
		var starts = Object.FindObjectsOfType<EnemyLineStart>();
		Assert.Equal(3, starts.Length);

		Assert.Equal(10000, Line(line, starts[0], 10, 10));
		Assert.True(line.IsPerfect);
		Assert.Equal(5000, Line(line, starts[1], 10, 5));
		Assert.False(line.IsPerfect);
		Assert.True(line.Result);
		Assert.Equal(0, Line(line, starts[2], 10, 4));
		Assert.False(line.Result);
		Assert.Equal(3, run.Data.EnemyLineSuccessCount);
		Assert.Empty(Host.Exceptions);
	}

	/// <summary>The line of the start's block: its start, that many of its Pawns and Ninjyas hit, its end; the line's result score.</summary>
	static int Line(EnemyLine line, EnemyLineStart start, int pawns, int ninjyas)
	{
		Transform block = start.transform.root;
		Hit(PlacedPath(start.transform));
		Host.RunFrames(2);
		foreach (var type in new[] { EnemyBase.EnemyType.Pawn, EnemyBase.EnemyType.Ninjya })
		{
			int count = type == EnemyBase.EnemyType.Pawn ? pawns : ninjyas;
			foreach (Enemy enemy in block.GetComponentsInChildren<Enemy>().Where(e => e.Type == type).Take(count)) Hit(PlacedPath(enemy.transform));
		}
		Hit(PlacedPath(block.GetComponentInChildren<EnemyLineEnd>().transform));
		Host.RunFrames(3);
		return line.ResultScore;
	}

	/// <summary>The path as `hit` takes it, with NAME#N where the object shares its name with siblings before it.</summary>
	static string PlacedPath(Transform t)
	{
		if (t.parent == null) return t.name;
		int place = 0, same = 0;
		foreach (Transform sibling in t.parent)
		{
			if (sibling.name != t.name) continue;
			same++;
			if (place == 0 && sibling == t) place = same;
		}
		return PlacedPath(t.parent) + "/" + t.name + (same > 1 ? "#" + place : "");
	}

	/// <summary>A run from GameMain past the start (its jump, the sortie's dash and the time unharmed after it) until two normal blocks with their objects (3 and 4) are on the road.</summary>
	static RunGame RunToTheNormalBlocks()
	{
		Play.BootToGameMain();
		var run = Play.StartRun();
		Assert.True(Host.RunUntil(() => run.is_item_dash, 3000) >= 0, "no start dash");
		Assert.True(Host.RunUntil(() => !run.is_item_dash && run.Player.muteki_time <= 0 && Object.FindObjectsOfType<JumpGuideObject>().Length > 1, 3000) >= 0, "no normal blocks with their objects");
		Host.RunFrames(5);
		return run;
	}

	// Fever letters light the slot of their one-based type; a row of stars scores and, taken whole,
	// is a combo; each run item does what its type says.
	[Fact]
	public void PickupsDoWhatTheirTypeSays()
	{
		var run = RunToTheNormalBlocks();
		var fever = (bool[])typeof(RunGame).GetField("fever", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(run);
		Hit("fever_1/model");
		Hit("fever_2/model");
		Assert.Equal(new[] { true, true, false, false }, fever);

		// At the run's start speed a star gives its value (10 for copper), or more with the speed.
		int score = run.Score;
		Hit("score_copper/model");
		Assert.InRange(run.Score - score, 10, 20);
		foreach (string star in new[] { "score_silver", "score_gold" }) Hit(star + "/model");
		Assert.Equal(1, run.ComboNum);

		// The sortie's shield takes the first obstacle; the second costs a heart, which the heart gives back.
		float health = run.Player.Health;
		Hit("obstacle/model");
		Host.RunFrames(5);
		Hit("obstacle#2/model");
		Assert.Equal(health - 1, run.Player.Health);
		Hit("item_heart/model");
		Assert.Equal(health, run.Player.Health);
		Hit("item_shield/model");
		Assert.True(run.IsShield);
		Hit("item_magnet/model");
		Hit("item_gigantic/model");
		Hit("item_dash/model");
		Assert.True(run.is_item_magnet && run.IsGigantic && run.is_item_dash);
		Assert.Equal(new[] { 1, 0, 1, 1, 1, 1 }, run.Data.ItemGetCounts);
		Assert.Empty(Host.Exceptions);
	}

	// The wall in the cat's lane pushes it into a lane beside; the jump guide shows the tap notice;
	// the ramp makes the cat jump, the trampoline higher.
	[Fact]
	public void TheWallPushesTheCatAsideAndTheRampsMakeItJump()
	{
		var run = RunToTheNormalBlocks();
		Hit("wall/model");
		Host.RunFrames(20);
		Assert.Equal(2.5f, System.Math.Abs(run.Player.NyankoLocalPosition.x), 2);

		Hit("jump_guide/model");
		var notice = Host.FindExisting("Center/NoticePanel/Detail");
		Assert.True(notice.activeInHierarchy);
		Assert.Equal("game_tap", notice.GetComponent<UISprite>().spriteName);

		Hit("jumpboard/model");
		float ramp = Peak(run.Player);
		Hit("trampoline/model");
		float trampoline = Peak(run.Player);
		Assert.True(ramp > 1f && trampoline > ramp, "ramp " + ramp + ", trampoline " + trampoline);
		Assert.Empty(Host.Exceptions);
	}

	/// <summary>The cat's highest point over the jump, until it is on the ground again.</summary>
	static float Peak(Player cat)
	{
		float peak = 0f;
		Host.RunFrames(2);
		Assert.True(cat.IsJump);
		for (int frame = 0; frame < 300 && cat.IsJump; frame++)
		{
			Host.Frame();
			peak = System.Math.Max(peak, cat.NyankoLocalPosition.y);
		}
		return peak;
	}
}
