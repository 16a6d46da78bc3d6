// The host's part: starts a level as the menu would, runs the frame loop and takes typed commands.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;

public static class Game
{
	/// <summary>Sets "level", "team" and "gamemode" as the menu scene would, then loads the level's scene.</summary>
	public static void Start(string level, string team, int mode)
	{
		PlayerPrefs.SetString("level", level == "dip" ? "mine" : level);
		PlayerPrefs.SetString("team", team ?? "");
		PlayerPrefs.SetInt("gamemode", mode);
		Time.time = 0;
		Time.timeScale = 1;
		Scenes.MenuOpened = false;
		Engine.SceneBuilder = Scenes.Build;
		Engine.Load(Scenes.SceneOf(level));
	}

	public static void Wait(float seconds)
	{
		for (int i = 0; i < Math.Round(seconds / Engine.FrameTime) && !Scenes.MenuOpened; i++) Engine.Step();
	}

	/// <summary>Presses Fire1 for one frame and lets it go in the next.</summary>
	public static void Fire()
	{
		Engine.Fire1 = true;
		Engine.Step();
		Engine.Fire1 = false;
		Engine.Step();
	}

	public static void Mouse(float dx, float dy)
	{
		Engine.Axes["Mouse X"] = dx;
		Engine.Axes["Mouse Y"] = dy;
		Engine.Step();
	}

	/// <summary>A key for one frame; the arrows also move the Horizontal and Vertical axes.</summary>
	public static void Key(string name)
	{
		Engine.Key = name;
		if (name == "left" || name == "right") Engine.Axes["Horizontal"] = name == "left" ? -1 : 1;
		if (name == "up" || name == "down") Engine.Axes["Vertical"] = name == "down" ? -1 : 1;
		Engine.Step();
	}

	public static void Click(string label)
	{
		Engine.Click = label;
		Engine.Step();
	}

	public static void Main(string[] args)
	{
		int mode = 0;
		if (args.Length == 0 || Scenes.SceneOf(args[0]) < 0 || args.Length > 2 && !int.TryParse(args[2], out mode))
		{
			Console.WriteLine("usage: LEVEL [TEAM] [MODE]   LEVEL: dip, valley, china, harbour, shark or end");
			return;
		}
		Start(args[0], args.Length > 1 ? args[1] : null, mode);
		for (string line; !Scenes.MenuOpened && (line = Console.ReadLine()) != null;)
		{
			string[] words = line.Trim().Split(' ', 2);
			string rest = words.Length > 1 ? words[1] : "";
			switch (words[0])
			{
				case "wait" when Number(rest, out float seconds): Wait(seconds); break;
				case "fire": Fire(); break;
				case "mouse" when rest.Split(' ') is string[] d && d.Length > 1 && Number(d[0], out float dx) && Number(d[1], out float dy):
					Mouse(dx, dy);
					break;
				case "key": Key(rest); break;
				case "click": Click(rest); break;
				case "look":
					Engine.Drawn.ForEach(Console.WriteLine);
					Console.WriteLine("sounds: " + string.Join(", ", Engine.Sounds));
					Engine.Sounds.Clear();
					break;
				case "list":
					foreach (GameObject go in Engine.LiveObjects().Where(o => o.name.Contains(rest)))
						Console.WriteLine(go.name + " " + go.transform.position);
					break;
				case "": break;
				default: Console.WriteLine("commands: wait S, fire, mouse DX DY, key NAME, click LABEL, look, list [TEXT]"); break;
			}
		}
		// The engine writes the prefs when the program quits.
		PlayerPrefs.Save();
	}

	static bool Number(string text, out float value)
	{
		return float.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out value);
	}
}
