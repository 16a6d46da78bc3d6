using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Plays the levels that example/ builds, as a player would through the host.</summary>
static class Play
{
	public static readonly List<string> Log = new List<string>();

	/// <summary>Starts a level; setup changes the scene's SpawnPoint before its Awake, as a scene would set it.</summary>
	public static SpawnPoint Start(string level, string team = "union", int mode = 0, Action<SpawnPoint> setup = null)
	{
		Log.Clear();
		Engine.Log = Log.Add;
		Engine.Sounds.Clear();
		UnityEngine.Random.seed = 1;
		Game.Start(level, team, mode);
		if (setup != null)
		{
			Engine.SceneBuilder = n => { Scenes.Build(n); if (GameObject.Find("SpawnPoint")) setup(Spawn); };
			Engine.Load(Engine.LoadedLevel);
		}
		return (SpawnPoint)UnityEngine.Object.FindObjectOfType(typeof(SpawnPoint));
	}

	public static SpawnPoint Spawn { get { return GameObject.Find("SpawnPoint").GetComponent<SpawnPoint>(); } }
	public static GameObject Player { get { return Spawn.GetPlayerObject(); } }
	public static GuiScript Gui { get { return GameObject.Find("Camera").GetComponent<GuiScript>(); } }

	public static List<GameObject> Live(string name)
	{
		return Engine.LiveObjects().Where(o => o.name == name + "(Clone)").ToList();
	}

	/// <summary>True when the GUI drew that text or texture on the last frame.</summary>
	public static bool Drawn(string text)
	{
		return Engine.Drawn.Any(line => line.EndsWith(") " + text));
	}

	public static float Field(object target, string name)
	{
		return Convert.ToSingle(target.GetType().GetField(name, System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(target));
	}

	/// <summary>Steps frames until the condition holds, failing after the given game seconds.</summary>
	public static void Until(Func<bool> condition, float seconds)
	{
		for (float t = 0; !condition(); t += Engine.FrameTime)
		{
			Assert.True(t < seconds, "timed out");
			Engine.Step();
		}
	}

	public static void Wait(float seconds)
	{
		Game.Wait(seconds);
	}

	/// <summary>Deals every live enemy a deadly hit, as an explosion would.</summary>
	public static void HitAll(float damage = 1000)
	{
		foreach (GameObject go in Engine.LiveObjects())
			if (go.Receivers().Any())
				go.SendMessage("ApplyDamage", damage);
	}

	/// <summary>The enemies' damage receivers on this object.</summary>
	public static IEnumerable<Component> Receivers(this GameObject go)
	{
		return new[] { typeof(DamageReceiver), typeof(OfficerDamageReceiver), typeof(CannonDamageReceiver), typeof(BoatDamageReceiver), typeof(DamageReceiverBoatGuy), typeof(ShipDamageReceiver), typeof(SharkBoatDamageReceiver) }
			.Select(go.GetComponent).Where(c => c != null);
	}
}
