/*
 * Starts from the "logo" level and checks the splash timing, the clickable logos, the menu and its
 * panels, and the win and lose screens. Stored values are written with PlayerPrefs before a level
 * loads, so each screen reads them on start.
 */
using UnityEngine;
using Xunit;

public class ScreenTests : Play {

	[Fact]
	public void Splash_loads_the_menu_five_seconds_after_it_begins() {
		// 299 frames stay on the logo and 301 reach the menu, so five seconds is 300 frames here.
		Run("frames 299");
		Assert.Equal("logo", Application.loadedLevelName);
		Run("frames 2");
		Assert.Equal("start", Application.loadedLevelName);
	}

	[Fact]
	public void Studio_logos_open_the_studio_address_only_when_clicked() {
		// A click away from the logo opens nothing; the later clicks across the logo, menu and
		// game levels open the address three times.
		Run("click 300 300");
		Assert.Empty(Application.opened);
		Run("click 512 384;load start;click 50 50;load game;click 500 384;click 900 68");
		Assert.Equal(new[] { "http://www.gamestudio.example", "http://www.gamestudio.example", "http://www.gamestudio.example" }, Application.opened);
	}

	[Fact]
	public void Menu_slides_in_then_opens_controls_stats_more_and_the_game() {
		PlayerPrefs.SetInt("GunShots", 42);
		Run("load start;frames 1");
		// The menu speeds time up while it slides in and returns it to 1 once settled.
		Assert.True(Time.timeScale > 11);
		Run("frames 400;mouse 500 600;frames 1");
		Assert.Equal(1, Time.timeScale);
		Assert.Equal(205, Drawn("MENUTexture").rect.y, 0);
		Assert.NotNull(Drawn("StartTexture"));

		Run("mouse 500 480;click");
		Assert.StartsWith("PLAYER CONTROLS", GUI.drawn.Find(r => r.kind == "Box").text);
		Run("click 100 100");
		Assert.Null(GUI.drawn.Find(r => r.kind == "Box"));

		Run("mouse 500 300;click");
		// The stats panel reads the stored count of 42; its reset button sets it and the stored
		// value to 0.
		Assert.Contains("Bullets Fired 42\n", GUI.drawn.Find(r => r.kind == "Box").text);
		Run("click 900 100");
		Assert.Contains("Bullets Fired 0\n", GUI.drawn.Find(r => r.kind == "Box").text);
		Assert.Equal(0, PlayerPrefs.GetInt("GunShots"));
		Run("click 100 100;mouse 500 150;click");
		Assert.Equal(new[] { "http://www.gameportal.example/more" }, Application.opened);

		Run("mouse 500 600;click");
		Assert.Equal("game", Application.loadedLevelName);
		// Each of the seven clicks on menu items and panels plays a click sound.
		Assert.Equal(7, Host.sounds.FindAll(s => s == "ClickSound").Count);
	}

	[Fact]
	public void Win_screen_shows_the_stored_score_and_plays_again() {
		PlayerPrefs.SetInt("HighScore", 4200);
		Run("load win;frames 1");
		Assert.NotNull(Drawn("SCORE: 4200"));
		Run("click 500 238");
		Assert.Equal("start", Application.loadedLevelName);
		Assert.Contains("ClickSound", Host.sounds);
	}

	[Fact]
	public void Lose_screen_breathes_slower_and_quieter_and_continues() {
		Run("load lose;frames 140");
		// Breaths come within the first 150 frames, then a gap of over 150 frames, with the volume
		// down to 0.9.
		Assert.Single(Host.sounds);
		Run("frames 10");
		Assert.Equal(2, Host.sounds.Count);
		Run("frames 150");
		Assert.Equal(2, Host.sounds.Count);
		Run("frames 15");
		Assert.Equal(3, Host.sounds.Count);
		Assert.Equal(0.9f, Find<AudioSource>("Lose").volume, 3);
		Run("click 500 78");
		Assert.Equal("start", Application.loadedLevelName);
	}
}
