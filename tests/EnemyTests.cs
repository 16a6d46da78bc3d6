/*
 * Plays levels through the Play harness and checks how enemies behave: squads and their officers,
 * the enemy cannon, ships, boats, shark boats, damage receivers and timed effects. Each test
 * starts a level with Play.Start and can change the SpawnPoint in a setup callback. It then
 * advances the game with Play.Until (until a condition holds, with a time limit as second
 * argument), with Play.Wait, or with single Engine.Step calls. Results are read from live objects
 * found by name, the animation playing, recorded sounds and log lines, drawn GUI text, and
 * SpawnPoint fields read by name through Play.Field. The Setup extensions are setup callbacks
 * shared by several tests.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class SquadTests
{
	/// <summary>
	/// Setting both officer slots to one prefab makes the leader the flag officer when flagMan is
	/// true and the plain officer otherwise. The flag officer must end in state 7 playing stand,
	/// and the plain one in state 1 playing stand-fire.
	/// </summary>
	[Theory]
	[InlineData(false, 1)]
	[InlineData(true, 7)]
	public void OfficerLeadsItsSquadToTheEndOfItsRoute(bool flagMan, int endState)
	{
		Play.Start("dip", setup: s => { s.confedCannonOff(); if (flagMan) s.confedOfficer = s.confedFlagOfficer; else s.confedFlagOfficer = s.confedOfficer; });
		Play.Until(() => Play.Live("confedSoldier").Count == 7, 5);
		GameObject officer = Engine.LiveObjects().Single(o => o.GetComponent<SeekerLoopingOfficer>() != null);
		SeekerLoopingOfficer leader = officer.GetComponent<SeekerLoopingOfficer>();
		GameObject[] squad = Play.Live("confedSoldier").ToArray();
		// After 3 seconds the officer walks and every soldier is still within 10 units of it.
		Play.Wait(3);
		Assert.Equal("walk-armed", officer.animation.playing);
		foreach (GameObject soldier in squad)
			Assert.True(Vector3.Distance(soldier.transform.position, officer.transform.position) < 10);
		// The wait ends when the officer's state first differs from 0, and that state must be the
		// row's endState.
		Play.Until(() => (int)leader.GetState() != 0, 30);
		Assert.Equal(endState, (int)leader.GetState());
		Vector3 stopped = officer.transform.position;
		// Clearing the recorded sounds makes the musket check count only shots in the 2 seconds
		// after stopping, during which the officer may move less than 2 units.
		Engine.Sounds.Clear();
		Play.Wait(2);
		Assert.True(Vector3.Distance(officer.transform.position, stopped) < 2);
		Assert.Equal(flagMan ? "stand" : "stand-fire", officer.animation.playing);
		Assert.Contains("musket", Engine.Sounds);
		Assert.All(squad, s => Assert.Equal(1, (int)s.GetComponent<SeekerLoopingClone>().GetState()));
	}

	[Fact]
	public void FollowersFleeOrChargeWhenTheirOfficerDies()
	{
		SpawnPoint spawn = Play.Start("dip", setup: s => s.confedCannonOff());
		Play.Until(() => Play.Live("confedSoldier").Count == 7, 5);
		Play.Wait(1);
		// 1000 damage kills the officer, and 0.3 seconds later every soldier must be in state 5
		// (fleeing) or 6 (charging).
		Engine.LiveObjects().Single(o => o.GetComponent<SeekerLoopingOfficer>() != null).SendMessage("ApplyDamage", 1000f);
		Play.Wait(0.3f);
		int[] states = Play.Live("confedSoldier").Select(s => (int)s.GetComponent<SeekerLoopingClone>().GetState()).ToArray();
		Assert.All(states, state => Assert.Contains(state, new[] { 5, 6 }));
		// killAmount counts the officer plus every soldier that fled, while charging ones are not
		// counted; with 3 fleeing it must be 4.
		Assert.Equal(1 + states.Count(state => state == 5), Play.Field(spawn, "killAmount"));
		GameObject fleeing = Play.Live("confedSoldier").FirstOrDefault(s => (int)s.GetComponent<SeekerLoopingClone>().GetState() == 5);
		GameObject charging = Play.Live("confedSoldier").FirstOrDefault(s => (int)s.GetComponent<SeekerLoopingClone>().GetState() == 6);
		if (charging != null)
		{
			Assert.Equal("run", charging.animation.playing);
			// A charging soldier must get closer to the world origin over one second.
			float before = charging.transform.position.magnitude;
			Play.Wait(1);
			Assert.True(charging.transform.position.magnitude < before);
		}
		if (fleeing != null)
		{
			// Killing a soldier that already fled adds one point but leaves killAmount as it was,
			// since the flight already counted it.
			fleeing.SendMessage("ApplyDamage", 1000f);
			int score = spawn.GetScore();
			int killed = (int)Play.Field(spawn, "killAmount");
			Play.Wait(0.3f);
			Assert.Equal(score + 1, spawn.GetScore());
			Assert.Equal(killed, Play.Field(spawn, "killAmount"));
		}
	}
}

static class Setup
{
	// No enemy cannon in the level, so no shells land among the squad.
	public static void confedCannonOff(this SpawnPoint spawn)
	{
		spawn.confedEnemyCannon = null;
	}

	// The player's cannon stands at (x, 0, z); at 15 units or less from a vessel's route, the
	// vessel sails that part of it in its FIRING state.
	public static void PlayerAt(this SpawnPoint spawn, float x, float z)
	{
		spawn.playerPos.position = new Vector3(x, 0, z);
	}
}

public class CannonAndShipTests
{
	[Fact]
	public void EnemyCannonIsPushedAlongItsRouteThenFires()
	{
		SpawnPoint spawn = Play.Start("dip");
		Play.Until(() => Play.Live("confedEnemyCannon").Count == 1, 5);
		GameObject cannon = Play.Live("confedEnemyCannon").Single();
		Engine.Step();
		// A single step is enough for the cannon to play cannonpush.
		Assert.Equal("cannonpush", cannon.animation.playing);
		Play.Until(() => Play.Live("enemyBall").Count > 0, 20);
		// The third argument is a tolerance, so z must be between 32.5 and 35 + 2.5 when the first
		// enemyBall appears.
		Assert.Equal(35, cannon.transform.position.z, 2.5);
		Assert.Contains("enemyCannonFire", Engine.Sounds);
		Assert.Contains("owner set", Play.Log);
		GameObject ball = Play.Live("enemyBall").First();
		// !ball turns true once the ball has been destroyed.
		Play.Until(() => !ball, 6);
		Assert.Contains("ballLands", Engine.Sounds);
		Play.Wait(40);
		// Forty seconds on, the cannon still exists and the player has fallen below the 1500 hit
		// points it starts with.
		Assert.True(cannon);
		Assert.True(Play.Player.GetComponent<PlayerDamageReceiver>().GetHitPoints() < 1500);
	}

	[Fact]
	public void EnemyCannonCorrectsItsAimFromItsLastHit()
	{
		SpawnPoint spawn = Play.Start("dip");
		spawn.SpawnCannon();
		EnemyCannonLauncher launcher = Play.Live("confedEnemyCannon").Single().GetComponent<EnemyCannonLauncher>();
		Transform player = Play.Player.transform;
		// Fires one shot at the player and returns the vertical speed of the newest enemyBall,
		// which is what the aim correction changes.
		float Shot()
		{
			launcher.Fire(player);
			Rigidbody ball = Play.Live("enemyBall").Last().rigidbody;
			return ball.velocity.y;
		}
		float level = Shot();
		Assert.Equal(level, Shot());
		// A last hit at (0, 0, -30) must lower the vertical speed by 1 to 8. A hit at the
		// launcher's own position must then raise it 1 to 8 above that lowered value.
		launcher.SetPreviousHit(new ContactPoint { point = new Vector3(0, 0, -30) });
		float lowered = Shot();
		Assert.InRange(level - lowered, 1, 8);
		launcher.SetPreviousHit(new ContactPoint { point = launcher.transform.position });
		Assert.InRange(Shot() - lowered, 1, 8);
	}

	[Theory]
	[InlineData(0, 0)]
	[InlineData(50, 40)]
	public void ShipSailsLaunchesBoatsFiresThenLeaves(float playerX, float playerZ)
	{
		// At (0, 0) the player cannon is far from the ship. At (50, 40) it is about 11 units from
		// the ship's stop at (40, 0, 45), inside the 15 of PlayerAt. The ship must fire in both
		// rows.
		SpawnPoint spawn = Play.Start("harbour", setup: s => { s.guiTimeOut = 1000; s.PlayerAt(playerX, playerZ); });
		spawn.SpawnShip();
		GameObject ship = Play.Live("ship").Single();
		Play.Until(() => Play.Log.Count(l => l == "new Boat") == 2, 60);
		Assert.True(Vector3.Distance(ship.transform.position, new Vector3(40, 0, 45)) < 1.5f);
		Assert.Contains("shipCannonFire", Engine.Sounds);
		int score = 0;
		// Score is read on every step while the ship exists, so the last value is the one just
		// before it went; its leaving must add exactly one point.
		Play.Until(() => { if (!ship) return true; score = spawn.GetScore(); return false; }, 40);
		Assert.Equal(score + 1, spawn.GetScore());
	}

	[Theory]
	[InlineData(0, 0)]
	[InlineData(40, 30)]
	public void BoatUnloadsItsMenOneByOneThenLeavesAndTheyFire(float playerX, float playerZ)
	{
		SpawnPoint spawn = Play.Start("harbour", setup: s => { s.guiTimeOut = 1000; s.PlayerAt(playerX, playerZ); });
		spawn.SpawnBoat();
		GameObject boat = Play.Live("confedBoat").Single();
		// man1 to man3 are the boat's children and leave in order: man1 is gone when the first
		// confedBoatGuy appears, and man2 when the second one does.
		Transform[] men = { boat.transform.Find("man1"), boat.transform.Find("man2"), boat.transform.Find("man3") };
		Play.Until(() => Play.Live("confedBoatGuy").Count == 1, 30);
		Assert.False(men[0]);
		Assert.True(men[1] && men[2]);
		Play.Until(() => Play.Live("confedBoatGuy").Count == 2, 20);
		Assert.False(men[1]);
		int score = 0;
		Play.Until(() => { if (!boat) return true; score = spawn.GetScore(); return false; }, 40);
		Assert.Equal(score + 1, spawn.GetScore());
		// As with the ship, the boat's leaving adds one point, after which four confedBoatGuy
		// objects are live.
		Assert.Equal(4, Play.Live("confedBoatGuy").Count);
		GameObject guy = Play.Live("confedBoatGuy").First();
		// A landed man must reach stand-fire within 20 and fire from within 16 units of the
		// player.
		Play.Until(() => guy.animation.playing == "stand-fire", 20);
		Assert.True(Vector3.Distance(guy.transform.position, Play.Player.transform.position) < 16);
	}
}

public class SharkTests
{
	[Fact]
	public void SharkShipSailsFiresAndLaunchesBoats()
	{
		SpawnPoint spawn = Play.Start("shark", setup: s => s.guiTimeOut = 1000);
		Engine.Step();
		spawn.SpawnSharkShip();
		GameObject ship = Engine.LiveObjects().Single(o => o.GetComponent<SharkShip>() != null);
		Play.Wait(2);
		// For its first 2 seconds the ship fires no shipBall.
		Assert.Empty(Play.Live("shipBall"));
		// The level begins with four shark boats, so a count of five means the ship has launched
		// its first one, which must be within 8 units of it.
		Play.Until(() => Play.Live("confedSharkBoat").Count == 5, 30);
		GameObject launched = Play.Live("confedSharkBoat").Last();
		Assert.True(Vector3.Distance(launched.transform.position, ship.transform.position) < 8);
		float first = Time.time;
		Play.Until(() => Play.Live("confedSharkBoat").Count == 6, 10);
		// The sixth boat must come no sooner than spawnBoatInterval after the fifth.
		Assert.True(Time.time - first >= ship.GetComponent<SharkShip>().spawnBoatInterval);
		Assert.Contains("shipCannonFire", Engine.Sounds);
	}

	[Fact]
	public void SharkBoatsLandTheirCrewWhoFireAndRunOff()
	{
		SpawnPoint spawn = Play.Start("shark", setup: s => s.guiTimeOut = 1000);
		Engine.Step();
		sharkBoat boat = Play.Live("confedSharkBoat").First().GetComponent<sharkBoat>();
		// Once unloaded, a boat's man count is 0 and it lies within 1.5 of (-30, 0, 24). Sixteen
		// crewmen then live, and killTarget is 4 + 16.
		Play.Until(() => boat.GetNumOfMen() == 0, 15);
		Assert.True(Vector3.Distance(boat.transform.position, new Vector3(-30, 0, 24)) < 1.5f);
		Play.Until(() => Play.Live("confedSharkBoatGuy").Count == 16, 5);
		Assert.Equal(4 + 16, Play.Field(spawn, "killTarget"));
		GameObject guy = Play.Live("confedSharkBoatGuy").First();
		Play.Until(() => guy.animation.playing == "stand-fire", 10);
		Assert.True(guy.transform.position.magnitude < 15);
		// Moved to (1, 0, 1), the man must face within 0.05 of the direction from its new position
		// toward (8, 0, 10) after two steps.
		guy.transform.position = new Vector3(1, 0, 1);
		Engine.Step();
		Engine.Step();
		Vector3 away = (new Vector3(8, 0, 10) - guy.transform.position).normalized;
		Assert.True(Vector3.Distance(guy.transform.TransformDirection(Vector3.forward), away) < 0.05f);
	}

	[Fact]
	public void TheWaveEndsOnceBoatsAndCrewsAreDead()
	{
		SpawnPoint spawn = Play.Start("shark", setup: s => s.noInWaves = new[] { 1 });
		Play.Until(() => Play.Live("confedSharkBoatGuy").Count == 16, 15);
		// HitAll runs on every step until CheckState turns true, and the one-wave level must end
		// with victory drawn.
		Play.Until(() => { Play.HitAll(); return spawn.CheckState(); }, 10);
		Assert.True(Play.Drawn("victory!"));
	}

	[Fact]
	public void SinkingAShipBoatThrowsOutOnlyTheMenStillAboard()
	{
		SpawnPoint spawn = Play.Start("shark", setup: s => s.guiTimeOut = 1000);
		Engine.Step();
		GameObject[] boats = Play.Live("confedSharkBoat").ToArray();
		// Sinking a boat that still carries its men leaves 4 bodies. Sinking one whose men are
		// already ashore adds no body, destroys the boat and leaves one confedSharkBoatWreck.
		boats[0].SendMessage("ApplyDamage", 1000f);
		Play.Wait(0.3f);
		Assert.Equal(4, Play.Live("body").Count);
		Play.Until(() => boats[1].GetComponent<sharkBoat>().GetNumOfMen() == 0, 15);
		boats[1].SendMessage("ApplyDamage", 1000f);
		Play.Wait(0.3f);
		Assert.False(boats[1]);
		Assert.Equal(4, Play.Live("body").Count);
		Assert.Single(Play.Live("confedSharkBoatWreck"));
	}
}

public class DamageTests
{
	[Fact]
	public void EveryReceiverDetonatesOnceWithSmokeScoreAndWreckage()
	{
		SpawnPoint spawn = Play.Start("harbour", setup: s => s.guiTimeOut = 1000);
		spawn.SpawnSquad();
		spawn.SpawnCannon();
		spawn.SpawnBoat();
		spawn.SpawnShip();
		spawn.SpawnBoatGuy(new[] { "", "1", "2", "3", "4", "4" }.Select(k => GameObject.Find("boatguywaypoint1" + k).transform).ToArray());
		Engine.Step();
		// HitAll runs twice so the counts below show that a second hit makes nothing detonate
		// again.
		Play.HitAll();
		Play.HitAll();
		Assert.All(Engine.LiveObjects().Where(o => o.name == "smoke" && o.transform.root != Play.Player.transform), smoke => Assert.True(smoke.particleEmitter.emit));
		Play.Wait(0.6f);
		// 12 kills give 12 points plus the 1000 legendaryKill bonus, one points popup per kill,
		// and 12 smoke objects with no parent that have stopped emitting.
		Assert.Equal(12 + 1000, spawn.GetScore());
		Assert.Single(Play.Live("legendaryKill"));
		Assert.Equal(12, Play.Live("points").Count);
		Assert.Equal(12, Engine.LiveObjects().Count(o => o.name == "smoke" && !o.particleEmitter.emit && o.transform.parent == null));
		Assert.Equal(8 + 4 + 1, Play.Live("body").Count);
		Assert.Equal(8 + 1, Play.Live("musket").Count);
		Assert.Equal(2, Play.Live("wheel").Count);
		Assert.Single(Play.Live("wreck"));
		Assert.Single(Play.Live("shipWreck"));
		Assert.Single(Play.Live("confedBoatWreck"));
		Assert.DoesNotContain(Engine.LiveObjects(), o => o.Receivers().Any());
	}

	/// <summary>
	/// Each row gives a receiver type, the explosion offset (x, z) and the body's expected x and z
	/// speed. The DamageReceiver and DamageReceiverBoatGuy rows fit 50 times the offset held within
	/// ±50 (2 gives 100, then 50; -0.5 gives -25). The OfficerDamageReceiver rows fit 50 divided by
	/// the offset, held within ±50 (10 gives 5; 0.5 gives 100, then 50).
	/// </summary>
	[Theory]
	[InlineData(typeof(DamageReceiver), 2, -0.5f, 50, -25)]
	[InlineData(typeof(DamageReceiver), -3, 0.25f, -50, 12.5f)]
	[InlineData(typeof(DamageReceiverBoatGuy), 0, -3, 0, -50)]
	[InlineData(typeof(OfficerDamageReceiver), 0.5f, -0.5f, 50, -50)]
	[InlineData(typeof(OfficerDamageReceiver), 10, -4, 5, -12.5f)]
	public void BodiesAreFlungByTheBlastOffset(System.Type receiver, float x, float z, float flungX, float flungZ)
	{
		SpawnPoint spawn = Play.Start("dip", setup: s => s.guiTimeOut = 1000);
		spawn.SpawnSquad();
		spawn.SpawnBoatGuy(new[] { "", "1", "2", "3", "4", "4" }.Select(k => GameObject.Find("waypoint4" + k).transform).ToArray());
		Engine.Step();
		GameObject unit = Engine.LiveObjects().First(o => o.GetComponent(receiver) != null);
		unit.SendMessage("SetExplosionPos", new Vector3(x, 0, z));
		unit.SendMessage("ApplyDamage", 100f);
		Play.Until(() => !unit, 1);
		Rigidbody body = Play.Live("body").Single().rigidbody;
		Assert.Equal(flungX, body.velocity.x, 0.01);
		Assert.Equal(flungZ, body.velocity.z, 0.01);
		// The body must also be thrown upward, and the musket gets a fifth of the body's velocity.
		Assert.True(body.velocity.y > 0);
		Assert.Equal(body.velocity * 0.2f, Play.Live("musket").Single().rigidbody.velocity);
	}
}

public class EffectTests
{
	[Fact]
	public void WrecksBodiesAndEffectsFadeOnTheirTimers()
	{
		SpawnPoint spawn = Play.Start("harbour", setup: s => s.guiTimeOut = 1000);
		spawn.SpawnSquad();
		spawn.SpawnCannon();
		spawn.SpawnShip();
		Engine.Step();
		Game.Fire();
		Play.Wait(0.02f);
		GameObject flash = Play.Live("fireEffect").Single();
		// Game.Fire makes, after 0.02 seconds, a fireEffect whose particles have energies 4 and 6,
		// and a spark at (0, 0, 1).
		Assert.Equal(new[] { 4f, 6f }, flash.particleEmitter.particles.Select(p => p.energy));
		Assert.Equal(new Vector3(0, 0, 1), Play.Live("spark").Single().transform.position);
		Play.HitAll();
		// Times from here count from the HitAll. The wreck's place is read at 0.4 and the sparks
		// are gone by 1.4. By 5.4 the wreck is a ruin at the same place. The ship wreck and 8
		// muskets remain at 9.4, but they and the wheels are gone by 10.6. The 8 bodies and all
		// screams are gone by 30.6.
		Play.Wait(0.4f);
		Vector3 wreckAt = Play.Live("wreck").Single().transform.position;
		Play.Wait(1);
		Assert.Empty(Play.Live("spark"));
		Quaternion popup = Play.Live("points").First().transform.rotation;
		// A points popup is turned between 0.5 and 2 degrees about y.
		Assert.InRange(popup.eulerAngles.y, 0.5f, 2);
		Play.Wait(4);
		Assert.Equal(wreckAt, Play.Live("ruin").Single().transform.position);
		Assert.Empty(Play.Live("wreck"));
		Play.Wait(4);
		Assert.Single(Play.Live("shipWreck"));
		Assert.Equal(8, Play.Live("musket").Count);
		Play.Wait(1.2f);
		Assert.Empty(Play.Live("shipWreck"));
		Assert.Empty(Play.Live("musket"));
		Assert.Empty(Play.Live("wheel"));
		Assert.Equal(8, Play.Live("body").Count);
		Play.Wait(20);
		Assert.Empty(Play.Live("body"));
		Assert.Empty(Play.Live("scream"));
	}

	[Fact]
	public void DeadBodiesScreamNowAndThen()
	{
		Play.Start("dip", setup: s => s.guiTimeOut = 1000);
		Rigidbody body = Play.Spawn.confedSquadMember.GetComponent<DamageReceiver>().deadReplacement;
		// Twenty dead replacements are made a second apart, and the screams live after each
		// creating step are summed; the sum must be neither 0 nor above 19.
		int screams = 0;
		for (int i = 0; i < 20; i++)
		{
			Object.Instantiate(body, Vector3.zero, Quaternion.identity);
			Engine.Step();
			screams += Play.Live("scream").Count;
			Play.Wait(1);
		}
		Assert.InRange(screams, 1, 19);
	}

	[Fact]
	public void ManualRotaterTurnsWithTheArrowKeys()
	{
		Play.Start("dip");
		Transform loseCamera = GameObject.Find("LoseCamera").transform;
		Engine.Step();
		// One right-arrow press turns the LoseCamera 0.02 degrees about y, and one up-arrow press
		// turns it 0.02 degrees about x.
		Game.Key("right");
		Assert.Equal(0.02f, loseCamera.rotation.eulerAngles.y, 0.001);
		Game.Key("up");
		Assert.Equal(0.02f, loseCamera.rotation.eulerAngles.x, 0.001);
	}

	[Fact]
	public void WaypointGizmosDrawEachColoursFlag()
	{
		Play.Start("harbour");
		var icons = Engine.DrawGizmos();
		Assert.Contains("blueflag.PNG (-30.0, 0.0, 80.0)", icons);
		Assert.Contains("redflag.PNG (-25.0, 0.0, 75.0)", icons);
		Assert.Contains("greenflag.PNG (45.0, 0.0, 45.0)", icons);
		Assert.Contains("yellowflag.PNG (30.0, 0.0, 20.0)", icons);
		Assert.Contains("orangeflag.PNG (80.0, 0.0, 100.0)", icons);
		Play.Start("shark");
		Assert.Contains("purpleflag.PNG (-8.0, 0.0, 10.0)", Engine.DrawGizmos());
	}
}
