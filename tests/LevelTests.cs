/*
 * Plays whole levels through the Play harness and checks level rules. These cover the chosen or
 * saved team, wave messages and counts, the groups each level spawns, victory and defeat screens,
 * saved high scores and unlock flags, surrender on empty ammo, kill combos and how freeplay waves
 * grow. PlayerPrefs values a test relies on are set before Play.Start. Results are read back from
 * PlayerPrefs, the prefs file, drawn GUI text and SpawnPoint getters.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class LevelTests
{
	[Fact]
	public void StartsAsTheChosenTeam()
	{
		// As confederate, the player gets confederateCannon with 40 rounds and 1500 hit points.
		// The enemy flag is the union one at (4, 0, -3), scaled by 2, and only union soldiers
		// come.
		SpawnPoint spawn = Play.Start("dip", "confederate");
		Assert.Equal("confederateCannon(Clone)", Play.Player.name);
		GameObject flag = Play.Live("unionFlag").Single();
		Assert.Equal(new Vector3(4, 0, -3), flag.transform.position);
		Assert.Equal(2, flag.transform.localScale.x);
		Assert.Equal(40, Play.Player.GetComponent<PlayerGun>().GetAmmoCount());
		Assert.Equal(1500, Play.Player.GetComponent<PlayerDamageReceiver>().GetHitPoints());
		Play.Until(() => Play.Live("unionOfficer").Count + Play.Live("unionFlagOfficer").Count == 1, 10);
		Assert.Equal(7, Play.Live("unionSoldier").Count);
		Assert.Empty(Play.Live("confedSoldier"));
	}

	[Fact]
	public void UnsetTeamPlaysUnionAndSavesIt()
	{
		// With no team given, the level plays as union and stores that under the team key.
		Play.Start("dip", null);
		Assert.Equal("union", PlayerPrefs.GetString("team"));
		Assert.Equal("unionCannon(Clone)", Play.Player.name);
		Assert.Single(Play.Live("confedFlag"));
	}

	[Fact]
	public void NormalWavesRunToVictory()
	{
		Play.Start("dip", setup: s => s.noInWaves = new[] { 2, 1 });
		Play.Until(() => Play.Drawn("Wave 1 incoming!\n Defeat 2 groups"), 3.5f);
		// Each group has one officer or flag officer, so their sum counts the groups that are
		// live.
		Play.Until(() => Play.Live("confedOfficer").Count + Play.Live("confedFlagOfficer").Count == 2, 17);
		Play.Wait(1);
		Assert.Equal(2, Play.Live("confedOfficer").Count + Play.Live("confedFlagOfficer").Count);
		Play.HitAll();
		Play.Until(() => Play.Drawn("Wave 1\ncomplete"), 5);
		Engine.Sounds.Clear();
		Play.Until(() => Play.Drawn("Wave 2 incoming!\n Defeat 1 groups"), 3.5f);
		// Between the waves nextWaveTune plays, the ammo stands at 55 and one plusAmmo popup is
		// live.
		Assert.Contains("nextWaveTune", Engine.Sounds);
		Assert.Equal(55, Play.Player.GetComponent<PlayerGun>().GetAmmoCount());
		Assert.Single(Play.Live("plusAmmo"));
		Play.Until(() => Play.Live("confedOfficer").Count + Play.Live("confedFlagOfficer").Count == 1, 3);
		Play.HitAll();
		Play.Until(() => Play.Drawn("victory!"), 5);
	}

	[Fact]
	public void FreeplayWavesGrowAndCountOnDefeat()
	{
		PlayerPrefs.SetInt("dipskirmhighscore", 0);
		// Mode 1 runs waves of 2 and then 7 groups, and dying in wave 2 ends the run as 2 waves
		// survived, with the score saved as the zeroed high score.
		Play.Start("dip", mode: 1, setup: s => s.skirmishGroupNumber = 2);
		Play.Until(() => Play.Drawn("Wave 1 incoming!\n Defeat 2 groups"), 3.5f);
		Play.Wait(8.5f);
		Play.HitAll();
		Play.Until(() => Play.Drawn("Wave 1\ncomplete"), 5);
		Play.Until(() => Play.Drawn("Wave 2 incoming!\n Defeat 7 groups"), 3.5f);
		Play.Player.SendMessage("ApplyDamage", 5000f);
		Play.Until(() => Play.Drawn("you survived 2 waves"), 1);
		Assert.Equal(Play.Spawn.GetScore(), PlayerPrefs.GetInt("dipskirmhighscore"));
		Assert.True(Play.Spawn.GetScore() > 0);
	}
}

public class LevelSpawnTests
{
	[Theory]
	[InlineData("dip", 1, 0)]
	[InlineData("valley", 2, 0)]
	[InlineData("harbour", 0, 1)]
	public void EachLevelSpawnsItsOwnGroups(string level, int cannons, int ships)
	{
		// With every wave time 2, two squads of 7 must be live within 9; the rows differ only in
		// cannons and ships.
		Play.Start(level, setup: s => s.waveTimes = new[] { 2, 2, 2 });
		Play.Until(() => Play.Live("confedSoldier").Count == 14, 9);
		Assert.Equal(2, Play.Live("confedOfficer").Count + Play.Live("confedFlagOfficer").Count);
		Assert.Equal(cannons, Play.Live("confedEnemyCannon").Count);
		Assert.Equal(ships, Play.Live("ship").Count);
	}

	[Fact]
	public void SharkLevelStartsWithFourBoatsThenShips()
	{
		Play.Start("shark", setup: s => s.waveTimes = new[] { 2, 2 });
		Engine.Step();
		// Four shark boats exist after the first step, before wave 1 brings its 2 ships.
		Assert.Equal(4, Play.Live("confedSharkBoat").Count);
		Play.Until(() => Play.Drawn("Wave 1 incoming!\n Defeat 2 ships"), 3.5f);
		Play.Until(() => Play.Live("sharkShip").Count + Play.Live("sharkShip2").Count == 2, 4);
	}

	[Fact]
	public void VictoryShowsTheWinScreenAndSavesTheHighScoreAndUnlocks()
	{
		// The prefs are zeroed first, so winning must write the score, a key-tab-value line in
		// playerprefs.prefs and chinalock 1.
		PlayerPrefs.SetInt("dipnormalhighscore", 0);
		PlayerPrefs.SetInt("chinalock", 0);
		SpawnPoint spawn = Play.Start("dip", setup: s => s.noInWaves = new[] { 1 });
		Play.Until(() => Play.Live("confedSoldier").Count == 7, 5);
		Play.HitAll();
		Play.Until(() => spawn.CheckState(), 5);
		Engine.Step();
		Assert.Contains("unionWinTune", Engine.Sounds);
		Assert.True(GameObject.Find("WinCamera").GetComponent<Camera>().enabled);
		Assert.False(GameObject.Find("Camera").GetComponent<Camera>().enabled);
		Assert.True(Play.Drawn("victory!") && Play.Drawn("Continue") && Play.Drawn("highScoreText"));
		Assert.True(Play.Drawn(spawn.GetScore().ToString()));
		Assert.Equal(spawn.GetScore(), PlayerPrefs.GetInt("dipnormalhighscore"));
		Assert.Contains("dipnormalhighscore\t" + spawn.GetScore(), System.IO.File.ReadAllLines("playerprefs.prefs"));
		Assert.Contains("NEW HIGHSCORE", Play.Log);
		Assert.Equal(1, PlayerPrefs.GetInt("chinalock"));
		// After victory the cursor is shown and firing makes no cannonBall.
		Assert.True(Screen.showCursor);
		Game.Fire();
		Assert.Empty(Play.Live("cannonBall"));
	}

	[Theory]
	[InlineData("dip", "chinalock", 0)]
	[InlineData("valley", "harblock", 0)]
	[InlineData("harbour", "harbdone", 1)]
	[InlineData("china", "chinadone", 1)]
	[InlineData("china", "chinadone", 0)]
	public void WinningALevelSetsItsUnlockPrefs(string level, string done, int otherDone)
	{
		PlayerPrefs.SetInt("sharklock", 0);
		PlayerPrefs.SetInt(done, 0);
		// The other of harbdone and chinadone is set to otherDone (harbdone for dip and valley),
		// and sharklock must end equal to it. Winning harbour or china with the other already done
		// unlocks shark; in every other case it stays 0.
		PlayerPrefs.SetInt(level == "harbour" ? "chinadone" : "harbdone", otherDone);
		SpawnPoint spawn = Play.Start(level, setup: s => s.noInWaves = new[] { 1 });
		Play.Until(() => Play.Live("confedSoldier").Count == 7, 5);
		Play.HitAll();
		Play.Until(() => spawn.CheckState(), 90);
		Assert.Equal(1, PlayerPrefs.GetInt(done));
		Assert.Equal(otherDone, PlayerPrefs.GetInt("sharklock"));
	}

	[Fact]
	public void DefeatShowsTheLoseScreen()
	{
		SpawnPoint spawn = Play.Start("dip");
		Play.Player.SendMessage("ApplyDamage", 5000f);
		Engine.Step();
		Engine.Step();
		Assert.False(spawn.CheckPlayer());
		Assert.Contains("unionLooseTune", Engine.Sounds);
		Assert.True(GameObject.Find("LoseCamera").GetComponent<Camera>().enabled);
		Assert.True(Play.Drawn("defeat!") && Play.Drawn("Replay") && Play.Drawn("Quit"));
	}

	[Fact]
	public void FiringTheLastRoundSurrenders()
	{
		// With one round, firing it surrenders at once; 2 seconds later the text is still drawn
		// and GetState is true.
		SpawnPoint spawn = Play.Start("dip", setup: s => s.startingAmmo = 1);
		Game.Fire();
		Engine.Step();
		Assert.True(Play.Drawn("Surrended!\nOut Of Ammo") && Play.Drawn("Replay"));
		Assert.False(spawn.CheckPlayer());
		Assert.Contains("unionLooseTune", Engine.Sounds);
		Play.Wait(2);
		Assert.True(Play.Drawn("Surrended!\nOut Of Ammo"));
		Assert.True(spawn.GetState());
	}

	[Theory]
	[InlineData(1, null, 0)]
	[InlineData(2, "doubleKill", 200)]
	[InlineData(3, "tripleKill", 300)]
	[InlineData(4, "quadKill", 400)]
	[InlineData(8, "epicKill", 500)]
	[InlineData(9, "legendaryKill", 1000)]
	public void KillsInOneFrameGiveACombo(int kills, string popup, int bonus)
	{
		SpawnPoint spawn = Play.Start("dip");
		spawn.SetLastImpactPoint(new Vector3(1, 0, 20));
		for (int i = 0; i < kills; i++) spawn.IncreaseScore(1);
		Engine.Step();
		Assert.Equal(kills + bonus, spawn.GetScore());
		if (popup != null) Assert.Equal(new Vector3(1, 0, 20), Play.Live(popup).Single().transform.position);
	}

	[Fact]
	public void SoldiersKilledByOneShotMakeACombo()
	{
		SpawnPoint spawn = Play.Start("dip");
		Play.Until(() => Play.Live("confedSoldier").Count == 7, 5);
		// Three soldiers killed in the same frame make the same triple combo, 3 + 300.
		foreach (GameObject soldier in Play.Live("confedSoldier").Take(3)) soldier.SendMessage("ApplyDamage", 100f);
		Play.Wait(0.5f);
		Assert.Equal(3 + 300, spawn.GetScore());
		Assert.Single(Play.Live("tripleKill"));
	}
}

public class WaveRuleTests
{
	[Theory]
	[InlineData("dip", 2, 7, 1)]
	[InlineData("dip", 20, 25, 4)]
	[InlineData("dip", 30, 30, 2)]
	[InlineData("shark", 2, 4, 1)]
	[InlineData("shark", 10, 15, 15)]
	[InlineData("shark", 20, 20, 10)]
	public void FreeplayDifficultyRisesAfterEachWave(string level, int groups, int nextGroups, int nextFrequency)
	{
		SpawnPoint spawn = Play.Start(level, mode: 1, setup: s => { s.skirmishGroupNumber = s.sharkGroupNumber = groups; s.skirmishFreqNumber = 1; });
		Play.Until(() => { Play.HitAll(); return Play.Field(spawn, "currentWave") == 1; }, groups + 10);
		Assert.Equal(nextGroups, level == "shark" ? spawn.sharkGroupNumber : spawn.skirmishGroupNumber);
		Assert.Equal(nextFrequency, spawn.skirmishFreqNumber);
	}

	[Fact]
	public void AWaveCompletesOnlyOnceEveryCountedEnemyIsDead()
	{
		SpawnPoint spawn = Play.Start("dip", setup: s => { s.noInWaves = new[] { 1, 1 }; s.confedEnemyCannon = null; });
		Play.Until(() => Play.Live("confedSoldier").Count == 7, 5);
		GameObject last = Play.Live("confedSoldier").First();
		// Everything with a receiver except one soldier is killed, and the wave must still be
		// incomplete after 4 seconds, then complete within 1 once that soldier dies.
		foreach (GameObject go in Engine.LiveObjects().Where(o => o.Receivers().Any() && o != last))
			go.SendMessage("ApplyDamage", 1000f);
		Play.Wait(4);
		Assert.False(Play.Drawn("Wave 1\ncomplete"));
		last.SendMessage("ApplyDamage", 1000f);
		Play.Until(() => Play.Drawn("Wave 1\ncomplete"), 1);
	}

	[Fact]
	public void AWonLevelIsNotLostAfterwards()
	{
		SpawnPoint spawn = Play.Start("dip", setup: s => s.noInWaves = new[] { 1 });
		Play.Until(() => Play.Live("confedSoldier").Count == 7, 5);
		Play.HitAll();
		Play.Until(() => spawn.CheckState(), 5);
		// Dying after victory makes CheckPlayer false but keeps Continue drawn and plays no lose
		// tune.
		Play.Player.SendMessage("ApplyDamage", 5000f);
		Play.Wait(0.5f);
		Assert.False(spawn.CheckPlayer());
		Assert.True(Play.Drawn("Continue"));
		Assert.DoesNotContain("unionLooseTune", Engine.Sounds);
	}
}
