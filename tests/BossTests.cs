using UnityEngine;
using Xunit;

/// <summary>The boss area's attack orbs, the swipe (the player's drag) and the heart, through the player.</summary>
public class BossTests
{
	/// <summary>Runs frames, taking the cannon at each area's end through the player's `hit`, until done.</summary>
	static bool ThroughCannons(System.Func<bool> done, int maxFrames)
	{
		Player cat = Controller.getInstance().rungame.Player;
		for (int frame = 0; frame < maxFrames && !done(); frame++)
		{
			Host.Frame();
			if (cat.IsAreaChangePrepare && cat.IsDirect)
			{
				foreach (CannonObject cannon in Object.FindObjectsOfType<CannonObject>())
					StandInPlayer.GamePlayer.Hit(StandInPlayer.GamePlayer.PathOf(cannon.transform));
			}
		}
		return done();
	}

	/// <summary>Hits the nearest orb of the size, if one is on the road; false if none is.</summary>
	static bool HitOrb(string size)
	{
		return StandInPlayer.GamePlayer.Hit("kougekidama_" + size + "/model");
	}

	/// <summary>Hits the orbs that the cat reaches, as the physics engine reports them; then whether done.</summary>
	static bool OrbsInReachUntil(System.Func<bool> done)
	{
		Player cat = Controller.getInstance().rungame.Player;
		foreach (kougekidamaObject orb in Object.FindObjectsOfType<kougekidamaObject>())
		{
			if (Vector3.Distance(orb.transform.position, cat.transform.position) < 2f)
				StandInPlayer.GamePlayer.Hit(StandInPlayer.GamePlayer.PathOf(orb.transform));
		}
		return done();
	}

	// A boss area: each orb hit sends an orb at the boss, whose HP goes down, and fills the special
	// gauge by its size; with the gauge full a tap jumps into the special attack, whose swipes up
	// strike; the beaten boss's score is added, its road ends and the run goes on.
	[Fact]
	public void ABossIsBeatenThroughItsOrbsAndTheSwipe()
	{
		Play.BootToGameMain();
		RunGame run = Play.StartRun();
		BossManager bosses = run.BossManager;
		Assert.True(ThroughCannons(() => bosses.CurrentActiveBoss != null, 60000), "no boss came");
		BossBase boss = bosses.CurrentActiveBoss;

		// The small and middle orbs: HP down, the gauge up by 2 and by 10 of 200.
		foreach (var orb in new[] { new { size = "s", power = 2f }, new { size = "m", power = 10f } })
		{
			float hp = boss.Parameter.Health, gauge = bosses.SpecialGauge;
			Assert.True(Host.RunUntil(() => HitOrb(orb.size), 900) >= 0, "no orb " + orb.size);
			Assert.Equal(gauge + orb.power, bosses.SpecialGauge);
			Host.RunFrames(15);   // the orb's flight
			Assert.True(boss.Parameter.Health < hp);
		}

		// Orbs until the gauge is full, and the boss still stands.
		Assert.True(Host.RunUntil(() => OrbsInReachUntil(() => bosses.IsSpecialMax), 6000) >= 0, "the gauge never filled");
		Host.RunFrames(15);
		Assert.False(boss.IsDeath);

		// A tap jumps into the special attack; each swipe up strikes.
		Assert.True(Host.RunUntil(() => run.Player.IsPlayerControll && !run.Player.IsJump, 600) >= 0);
		Assert.True(StandInPlayer.GamePlayer.Drag("Navi/Player", 5, 5));
		Assert.True(Host.RunUntil(() => run.Player.SAttackState == Player.AttackState.Attack, 120) >= 0, "no special attack");
		Host.RunFrames(10);   // the first strike's swing
		int score = run.Score;
		float health = boss.Parameter.Health;
		Assert.True(StandInPlayer.GamePlayer.Drag("Navi/Player", 0, 200));
		Assert.True(boss.Parameter.Health < health);

		// Orbs until it is beaten: its score is added.
		Assert.True(Host.RunUntil(() => OrbsInReachUntil(() => boss.IsDeath), 6000) >= 0, "the boss was never beaten");
		Assert.True(Host.RunUntil(() => !bosses.IsBossRoad, 3000) >= 0, "the battle never ended");
		Assert.True(run.Score >= score + boss.Parameter.Score);

		// With the boss gone, a large orb still fills the gauge, by 20.
		float left = bosses.SpecialGauge;
		Assert.True(Host.RunUntil(() => HitOrb("l"), 900) >= 0, "no large orb");
		Assert.Equal(System.Math.Min(left + 20f, 200f), bosses.SpecialGauge);

		// The run goes on.
		int meter = run.ViewMeter;
		Host.RunFrames(300);
		Assert.True(run.ViewMeter > meter);
		Assert.Equal(RunGame.RUNGAME_STATE.PLAY, run.State);
		Assert.Empty(Host.Exceptions);
	}

	// The swipe on a normal road (Flick control): sideways it moves the cat one lane, a short one is
	// a tap (a jump), and upward with an empty gauge it strikes nothing.
	[Fact]
	public void ASwipeSidewaysMovesALaneAndAShortOneJumps()
	{
		Play.BootToGameMain();
		RunGame run = Play.StartRun();
		Assert.True(Host.RunUntil(() => run.State == RunGame.RUNGAME_STATE.PLAY && !run.Player.IsDirect && !run.Player.IsJump, 3000) >= 0);
		Host.RunFrames(30);

		Assert.True(StandInPlayer.GamePlayer.Drag("Navi/Player", 200, 0));
		Host.RunFrames(30);
		Assert.Equal(2.5f, run.Player.NyankoLocalPosition.x, 1);
		Assert.True(StandInPlayer.GamePlayer.Drag("Navi/Player", -200, 0));
		Host.RunFrames(30);
		Assert.Equal(0f, run.Player.NyankoLocalPosition.x, 1);

		Assert.True(StandInPlayer.GamePlayer.Drag("Navi/Player", 0, 200));
		Assert.Equal(Player.AttackState.None, run.Player.SAttackState);
		Assert.False(run.Player.IsJump);
		Assert.True(StandInPlayer.GamePlayer.Drag("Navi/Player", 5, 5));
		Host.RunFrames(5);
		Assert.True(run.Player.IsJump);
		Assert.Empty(Host.Exceptions);
	}

	// A heart gives back one hit (the cats' hp counts hits).
	[Fact]
	public void AHeartGivesBackOneHit()
	{
		Play.BootToGameMain();
		RunGame run = Play.StartRun();
		Assert.True(Play.RunWithContacts(() => run.Player.Health < run.Player.HealthMax, 40000), "no obstacle hit");
		float health = run.Player.Health;
		Assert.True(Host.RunUntil(() => StandInPlayer.GamePlayer.Hit("heart/model"), 3000) >= 0, "no heart");
		Assert.Equal(health + 1, run.Player.Health);
		Assert.Empty(Host.Exceptions);
	}
}
