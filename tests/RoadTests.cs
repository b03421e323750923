using System.Reflection;
using Data;
using UnityEngine;
using Xunit;

/// <summary>The road's objects: the enemy line, and the normal area's letters, items, stars, walls and ramps.</summary>
public class RoadTests
{
	/// <summary>A run from GameMain to the first area's cannon, whose next area is the given one (Area.ConditionProc draws it at random).</summary>
	static RunGame RunToCannon(AreaData.Type next)
	{
		Play.BootToGameMain();
		var run = Play.StartRun();
		Assert.True(Host.RunUntil(() => run.Player.IsAreaChangePrepare && run.Player.IsDirect, 20000) >= 0, "the cat never reached the cannon");
		var area = (Area)typeof(AreaManager).GetField("area", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(run.GetComponent<AreaManager>());
		area.SetNextArea(next);
		return run;
	}

	static void Hit(string path)
	{
		Assert.True(StandInPlayer.GamePlayer.Hit(path), "no object at " + path);
	}

	[Fact]
	public void AnEnemyLineStartsCountsItsKillsAndEndsAndTheKillsReachTheMissions()
	{
		var run = RunToCannon(AreaData.Type.EnemyLine);
		Hit(StandInPlayer.GamePlayer.PathOf(Object.FindObjectOfType<CannonObject>().transform));
		Assert.True(Host.RunUntil(() => !run.Player.IsDirect, 3000) >= 0, "the cannon never fired");
		Host.RunFrames(30);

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
		Assert.Empty(Host.Exceptions);
	}
}
