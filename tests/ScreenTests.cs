/*
 * Checks the in-game GUI: the HUD layout recorded in Engine.Drawn, the pause menu's effect on time
 * scale, cursor, volume and mouse inversion, and the buttons on the win, lose and end screens that
 * load a scene or the menu. Level progression runs through the PlayerPrefs keys "level",
 * "chinadone" and "skirmunlock", which the tests set before showing a screen and read back after a
 * click.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class ScreenTests
{
	[Fact]
	public void HudShowsScoreHealthAmmoAndTheWaveMessage()
	{
		SpawnPoint spawn = Play.Start("dip");
		Play.Until(() => Play.Drawn("Wave 1 incoming!\n Defeat 2 groups"), 3.5f);
		spawn.JustScore(7);
		Engine.Step();
		// Each entry gives a drawn element's kind, rectangle and content; a negative width draws
		// the texture mirrored.
		foreach (string line in new[] { "label (180, 590, 460, 60) Score", "label (635, 590, 500, 60) 7", "label (180, 670, 460, 80) Health",
			"texture (640, 680, 500, 10) Line", "texture (650, 610, 40, 40) ammoBox", "label (690, 610, 60, 80) x", "label (735, 634, 500, 60) 40",
			"texture (576, 220, 128, 128) Crest", "texture (555, 53, 60, 30) Swirl", "texture (725, 53, -60, 30) Swirl", "texture (810, 220, -64, 32) SmallSwirl" })
			Assert.Contains(line, Engine.Drawn);
		// The crest and swirls belong to the wave message, and the crest is gone after 3.1
		// seconds.
		Play.Wait(3.1f);
		Assert.False(Play.Drawn("Crest"));
	}

	[Fact]
	public void PauseMenuPausesAndAnswersItsButtons()
	{
		Play.Start("dip");
		Engine.Step();
		Game.Key("Escape");
		// Pausing sets the time scale to 0.00001 rather than 0, and a fire press while paused
		// spawns no ball.
		Assert.Equal(0.00001f, Time.timeScale);
		Assert.True(Screen.showCursor);
		Engine.Step();
		Assert.True(Play.Drawn("Paused") && Play.Drawn("Resume"));
		Game.Fire();
		Assert.Empty(Play.Live("cannonBall"));
		Game.Click("Resume");
		Assert.Equal(1, Time.timeScale);
		Assert.False(Screen.showCursor);

		// The "p" key opens the same pause menu as Escape.
		Game.Key("p");
		Game.Click("Mute Sound");
		Assert.Equal(0, AudioListener.volume);
		Engine.Step();
		Game.Click("Unmute Sound");
		Assert.Equal(1, AudioListener.volume);
		Game.Click("Mouse Invert: Off");
		Engine.Step();
		Assert.True(Play.Drawn("Mouse Invert: On"));
		Game.Key("p");
		Game.Mouse(0, 2.5f);
		// With inversion on, an upward move of 2.5 gives pitch 6, the value a downward move gives
		// when inversion is off.
		Assert.Equal(6, GameObject.Find("Camera").transform.rotation.eulerAngles.x, 0.1);

		GameObject player = Play.Player;
		Game.Key("p");
		Game.Click("Restart");
		// Restart loads scene 7 and replaces the player object.
		Assert.Equal(7, Engine.LoadedLevel);
		Assert.False(player);
		Assert.True(Play.Player);
		Game.Key("p");
		Game.Click("QUIT");
		Assert.True(Scenes.MenuOpened);
	}

	/// <summary>
	/// Harbour leads to shark only when "chinadone" is 1 and to china otherwise; shark loads scene
	/// 12 and is the only case that sets "skirmunlock" to 1.
	/// </summary>
	[Theory]
	[InlineData("mine", 0, "valley", 3)]
	[InlineData("valley", 0, "china", 4)]
	[InlineData("china", 0, "harbour", 5)]
	[InlineData("harbour", 1, "shark", 6)]
	[InlineData("harbour", 0, "china", 4)]
	[InlineData("shark", 0, "shark", 12)]
	public void ContinueOpensTheNextLevel(string level, int chinaDone, string next, int scene)
	{
		Play.Start("dip");
		PlayerPrefs.SetString("level", level);
		PlayerPrefs.SetInt("chinadone", chinaDone);
		PlayerPrefs.SetInt("skirmunlock", 0);
		Play.Gui.ShowWinScreen();
		Game.Click("Continue");
		Assert.Equal(scene, Engine.LoadedLevel);
		Assert.Equal(next, PlayerPrefs.GetString("level"));
		Assert.Equal(scene == 12 ? 1 : 0, PlayerPrefs.GetInt("skirmunlock"));
	}

	[Theory]
	[InlineData("mine", 7)]
	[InlineData("valley", 8)]
	[InlineData("china", 9)]
	[InlineData("harbour", 10)]
	[InlineData("shark", 11)]
	public void ReplayReloadsTheLevel(string level, int scene)
	{
		Play.Start("dip");
		PlayerPrefs.SetString("level", level);
		Play.Gui.ShowLooseScreen();
		Game.Click("Replay");
		Assert.Equal(scene, Engine.LoadedLevel);
	}

	[Fact]
	public void LoseScreenQuitOpensTheMenu()
	{
		Play.Start("dip");
		// 5000 damage kills the player at once, which brings up the lose screen with its Quit
		// button.
		Play.Player.SendMessage("ApplyDamage", 5000f);
		Play.Wait(0.1f);
		Game.Click("Quit");
		Assert.True(Scenes.MenuOpened);
	}

	[Fact]
	public void EndScreenShowsTheCreditsAndOpensTheMenu()
	{
		Play.Start("end");
		Engine.Step();
		// The background is the first item drawn, so everything else is drawn over it.
		Assert.Equal("texture (0, 0, 1280, 720) SkirmishBackground", Engine.Drawn[0]);
		Assert.True(Play.Drawn("Congratulations") && Play.Drawn("Credits") && Play.Drawn("Robin Marsh"));
		Game.Click("Menu");
		Assert.True(Scenes.MenuOpened);
	}
}
