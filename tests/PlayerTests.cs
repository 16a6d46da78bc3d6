/*
 * Drives the cannon player through scripted mouse, fire and damage input on the "dip" and "shark"
 * scenes, then checks camera angles, ammo counts, spawned objects, sounds and HUD draws. Each test
 * starts a scene with Play.Start and advances it with Engine.Step, Play.Wait or Play.Until before
 * asserting, so the order of input and stepping decides what is seen. Live objects are looked up
 * by name through Play.Live, and HUD output through Play.Drawn and Engine.Drawn.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class PlayerTests
{
	/// <summary>
	/// Maps the 0 to 360 yaw from eulerAngles into the range -180 to 180 so that left turns compare
	/// as negatives; for example 350 becomes -10, while 180 stays 180.
	/// </summary>
	static float Yaw(Quaternion q)
	{
		float y = q.eulerAngles.y;
		return y > 180 ? y - 360 : y;
	}

	[Fact]
	public void MouseOrbitsTheCameraAndTheCannonFollows()
	{
		Play.Start("dip");
		Engine.Step();
		Game.Mouse(20, 0);
		Transform camera = GameObject.Find("Camera").transform;
		// A horizontal mouse move of 20 is expected to leave the camera at yaw 60 and the win
		// camera at yaw 100.
		Assert.Equal(60, Yaw(camera.rotation), 0.1);
		Assert.Equal(100, Yaw(GameObject.Find("WinCamera").transform.rotation), 0.1);
		Game.Mouse(0, -2.5f);
		Assert.Equal(6, camera.rotation.eulerAngles.x, 0.1);
		Play.Wait(4);
		// After the wait the cannon body has turned to the camera's yaw, and the barrel's local
		// pitch of 346 is -14 written in 0 to 360 form.
		Assert.Equal(60, Yaw(Play.Player.transform.rotation), 0.5);
		Assert.Equal(346, GameObject.Find("union_barrel").transform.localRotation.eulerAngles.x, 0.5);

		GameObject.Find("Camera").GetComponent<MouseOrbit>().SetInverse(true);
		Game.Mouse(0, -2.5f);
		// With inversion on, the same downward move takes the pitch from 6 back to 0, so vertical
		// input now counts the other way.
		Assert.Equal(0, camera.rotation.eulerAngles.x, 0.1);
	}

	[Fact]
	public void FireShootsOneBallAPressWithReload()
	{
		Play.Start("dip");
		Engine.Step();
		Game.Fire();
		Assert.Single(Play.Live("cannonBall"));
		Assert.Single(Play.Live("fireEffect"));
		Assert.Contains("cannonFire", Engine.Sounds);
		Assert.Equal(39, Play.Player.GetComponent<PlayerGun>().GetAmmoCount());
		// A second Fire with no step in between leaves ammo at 39, so one press yields one ball.
		Game.Fire();
		Assert.Equal(39, Play.Player.GetComponent<PlayerGun>().GetAmmoCount());
		Engine.Fire1 = true;
		Play.Wait(1);
		Engine.Fire1 = false;
		// Holding Fire1 for a second still fires nothing more; the button must be released and a
		// step passed before the next press counts.
		Assert.Equal(39, Play.Player.GetComponent<PlayerGun>().GetAmmoCount());
		Engine.Step();
		Game.Fire();
		Assert.Equal(38, Play.Player.GetComponent<PlayerGun>().GetAmmoCount());
	}

	[Fact]
	public void FreeplayNeverRunsOut()
	{
		// Mode 1 with a single starting round still allows two shots, and the HUD draws "infinite"
		// in place of a count.
		SpawnPoint spawn = Play.Start("dip", mode: 1, setup: s => s.startingAmmo = 1);
		Play.Wait(4);
		Game.Fire();
		Play.Wait(1);
		Game.Fire();
		Play.Wait(1);
		Assert.Equal(2, Play.Live("cannonBall").Count);
		Assert.True(spawn.CheckPlayer());
		Assert.True(Play.Drawn("infinite"));
	}

	[Fact]
	public void BallExplodesWhereItLandsAndRecordsTheImpact()
	{
		Play.Start("dip");
		Play.Wait(4);
		Game.Fire();
		GameObject ball = Play.Live("cannonBall").Single();
		// Destroyed objects convert to false, so this waits, for up to 5 seconds, until the ball
		// has been removed.
		Play.Until(() => !ball, 5);
		GameObject blast = Play.Live("explosion").Single();
		Assert.Equal(0, blast.transform.position.y, 0.5);
		Assert.InRange(blast.transform.position.z, 30, 80);
		Assert.Contains("explosionSound", Engine.Sounds);
		// Two quick score increases produce a doubleKill marker at the last explosion's position.
		Play.Spawn.IncreaseScore(1);
		Play.Spawn.IncreaseScore(1);
		Engine.Step();
		Assert.Equal(blast.transform.position, Play.Live("doubleKill").Single().transform.position);
	}

	[Fact]
	public void BallSplashesInTheWater()
	{
		Play.Start("shark");
		Game.Mouse(0, -2.5f);
		Play.Wait(4);
		Game.Fire();
		// In the "shark" scene, a shot aimed down lands in water and makes a splash instead of an
		// explosion.
		Play.Until(() => Play.Live("cannonBall").Count == 0, 3);
		Assert.Single(Play.Live("splash"));
		Assert.Empty(Play.Live("explosion"));
	}

	[Fact]
	public void BallIsRemovedAfterItsTimeOut()
	{
		Play.Start("dip");
		// The time-out is set on the prefab, so the ball fired afterwards carries the value 2.
		Play.Player.GetComponent<PlayerGun>().projectile.GetComponent<CannonBall>().timeOut = 2;
		Game.Mouse(0, 5);
		Play.Wait(4);
		Game.Fire();
		Play.Wait(1.9f);
		// Aimed upward, the ball is still above height 1 at 1.9 seconds and is gone by 2.1 seconds
		// without exploding.
		Assert.True(Play.Live("cannonBall").Single().transform.position.y > 1);
		Play.Wait(0.2f);
		Assert.Empty(Play.Live("cannonBall"));
		Assert.Empty(Play.Live("explosion"));
	}

	[Fact]
	public void ExplosionDamagesWhatIsInRangeWithFallOff()
	{
		SpawnPoint spawn = Play.Start("dip");
		Play.Until(() => Play.Live("confedSoldier").Count == 7, 5);
		GameObject explosionPrefab = Play.Player.GetComponent<PlayerGun>().projectile.GetComponent<CannonBall>().explosion;
		GameObject[] soldiers = Play.Live("confedSoldier").ToArray();
		GameObject target = soldiers[0];
		Vector3 centre = target.transform.position + new Vector3(0, 1, 0);
		GameObject blast = (GameObject)Object.Instantiate(explosionPrefab, centre, Quaternion.identity);
		Engine.Step();
		Assert.True(blast.particleEmitter.emit);
		Assert.Contains("explosionSound", Engine.Sounds);
		foreach (GameObject soldier in soldiers)
		{
			float distance = Vector3.Distance(soldier.collider.ClosestPointOnBounds(centre), centre);
			// Damage falls off linearly to zero at distance 5: a soldier whose nearest bound point
			// is 2.5 away takes 100 - 100 * 0.5 = 50, leaving 20 - 50 = -30 hit points, and one 5
			// or more away keeps all 20.
			float expected = 100 - 100 * Mathf.Clamp01(distance / 5);
			Assert.Equal(20 - expected, soldier.GetComponent<DamageReceiver>().hitPoints, 0.01);
		}
		Play.Wait(0.6f);
		// The soldier at the centre is destroyed within 0.6 seconds; the emitter then stops, and
		// the blast itself is removed a second later.
		Assert.False(target);
		Assert.False(blast.particleEmitter.emit);
		Play.Wait(1);
		Assert.False(blast);
	}

	[Fact]
	public void DamageFlashesTheHudAndDeathLeavesAWreck()
	{
		SpawnPoint spawn = Play.Start("dip");
		Engine.Step();
		Play.Player.SendMessage("ApplyDamage", 300f);
		Engine.Step();
		// 300 damage leaves 1200 hit points, and the health line is drawn 400 wide against the 500
		// drawn in ScreenTests.
		Assert.Equal(1200, Play.Player.GetComponent<PlayerDamageReceiver>().GetHitPoints());
		Assert.Contains("texture (640, 680, 400, 10) Line", Engine.Drawn);
		Assert.True(Play.Drawn("RedLine"));
		Play.Wait(0.5f);
		Assert.False(Play.Drawn("RedLine"));
		// The remaining 1200 damage kills the player, which leaves two wheels, a wreck and the
		// "defeat!" label.
		Play.Player.SendMessage("ApplyDamage", 1200f);
		Play.Wait(0.1f);
		Assert.False(spawn.CheckPlayer());
		Assert.Equal(2, Play.Live("wheel").Count);
		Assert.Single(Play.Live("wreck"));
		Assert.True(Play.Drawn("defeat!"));
	}

	[Fact]
	public void TurningPlaysThePushAnimationAndTheWheelsOnce()
	{
		Play.Start("dip");
		Game.Mouse(-20, 0);
		Play.Wait(4);
		AnimationState push = Play.Player.animation["cannonpush"];
		Assert.Equal(0, push.speed);
		Engine.Sounds.Clear();
		Game.Mouse(40, 0);
		Engine.Step();
		// Push speed is -6 right after the turn, slows to -2, and settles at 0; the wheel sound
		// plays once per turn, and turning back the other way gives a positive speed.
		Assert.Equal(-6, push.speed);
		Play.Wait(1);
		Assert.Equal(-2, push.speed);
		Assert.Single(Engine.Sounds, "wheels");
		Play.Wait(4);
		Assert.Equal(0, push.speed);
		Game.Mouse(-10, 0);
		Play.Wait(0.5f);
		Assert.Equal(2, push.speed);
	}
}
