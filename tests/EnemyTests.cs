using System.Linq;
using UnityEngine;
using Xunit;

public class SquadTests
{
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
		Play.Wait(3);
		Assert.Equal("walk-armed", officer.animation.playing);
		foreach (GameObject soldier in squad)
			Assert.True(Vector3.Distance(soldier.transform.position, officer.transform.position) < 10);
		Play.Until(() => (int)leader.GetState() != 0, 30);
		Assert.Equal(endState, (int)leader.GetState());
		Engine.Sounds.Clear();
		Play.Wait(2);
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
		Engine.LiveObjects().Single(o => o.GetComponent<SeekerLoopingOfficer>() != null).SendMessage("ApplyDamage", 1000f);
		Play.Wait(0.3f);
		int[] states = Play.Live("confedSoldier").Select(s => (int)s.GetComponent<SeekerLoopingClone>().GetState()).ToArray();
		Assert.All(states, state => Assert.Contains(state, new[] { 5, 6 }));
		Assert.Equal(1 + states.Count(state => state == 5), Play.Field(spawn, "killAmount"));
		GameObject fleeing = Play.Live("confedSoldier").FirstOrDefault(s => (int)s.GetComponent<SeekerLoopingClone>().GetState() == 5);
		GameObject charging = Play.Live("confedSoldier").FirstOrDefault(s => (int)s.GetComponent<SeekerLoopingClone>().GetState() == 6);
		if (charging != null)
		{
			Assert.Equal("run", charging.animation.playing);
			float before = charging.transform.position.magnitude;
			Play.Wait(1);
			Assert.True(charging.transform.position.magnitude < before);
		}
		if (fleeing != null)
		{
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
}
