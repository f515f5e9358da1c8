using System.Linq;
using UnityEngine;
using Xunit;

public class menu_tests {

	public menu_tests() {
		Engine.Reset();
	}

	/// <summary>Starts the example's build and draws its main menu.</summary>
	internal static void start() {
		example.start();
		Engine.Frame();
	}

	/// <summary>Presses a button, then draws the screen that it leads to.</summary>
	internal static void press(string style, int n = 1) {
		// n picks which button of that style to press, counting from 1. For example, level_btn
		// with 2 enters level 2, as the first test checks.
		Engine.Press(style, n);
		Engine.Frame();
		Engine.Frame();
	}

	static void escape() {
		Engine.Key(KeyCode.Escape);
		Engine.Frame();
		Engine.Frame();
	}

	internal static GameObject find(string name) {
		// First throws InvalidOperationException when no object has that name, which fails the
		// test.
		return Engine.scene.First(go => go.name == name);
	}

	[Fact]
	public void play_goes_through_mission_level_and_store_into_level_1() {
		// Three unlocked levels make the second level button pressable.
		PlayerPrefs.SetInt("levels_unlocked", 3);
		start();
		press("play_btn");
		press("mission_selection_btn");
		press("level_btn", 2);
		Assert.Contains("button armour_btn", Engine.screen);
		press("play_btn");
		Assert.Equal(1, Application.loadedLevel);
		Assert.Equal(2, GameManager.level_no);
		// The expected log fixes the order: menu music, a click for each button, an ad before the
		// level click, then the level's music.
		Assert.Equal(new[] { "sound music", "sound click", "sound click", "ad", "sound click", "sound music" }, Engine.log);
	}

	[Fact]
	public void back_and_escape_close_the_topmost_screen_and_escape_on_the_main_menu_asks_to_quit() {
		start();
		press("play_btn");
		// ads_panel is hidden while the play screen is up, and back shows it again.
		Assert.False(find("ads_panel").activeSelf);
		press("back_btn");
		Assert.Contains("button play_btn", Engine.screen);
		Assert.True(find("ads_panel").activeSelf);

		press("play_btn");
		press("mission_selection_btn");
		press("back_btn");
		Assert.Contains("button mission_selection_btn", Engine.screen);
		escape();
		Assert.Contains("button play_btn", Engine.screen);
		press("settings_btn");
		escape();
		Assert.Contains("button play_btn", Engine.screen);

		// Escape on the main menu opens the quit prompt. No returns to the menu, and yes sets
		// Engine.quit.
		escape();
		Assert.DoesNotContain("button play_btn", Engine.screen);
		press("no_btn");
		Assert.Contains("button play_btn", Engine.screen);
		escape();
		press("yes_btn");
		Assert.True(Engine.quit);
	}

	[Fact]
	public void muting_sound_and_music_silences_them_and_is_saved() {
		start();
		AudioSource music = Camera.main.GetComponent<AudioSource>();
		Assert.True(music.isPlaying);
		press("settings_btn");
		press("sound_btn");
		press("music_btn");
		// A saved "yes" marks a channel as muted, and pressing it again saves "no", as the next
		// test shows.
		Assert.Equal("yes", PlayerPrefs.GetString("Sound"));
		Assert.Equal("yes", PlayerPrefs.GetString("Music"));
		Assert.True(GameManager1.isSoundMute);
		Assert.False(music.isPlaying);

		// Clearing the log leaves only what unmuting logs, which is the music starting once.
		Engine.log.Clear();
		press("music_btn");
		press("back_btn");
		Assert.Equal(new[] { "sound music" }, Engine.log);
		Assert.True(music.isPlaying);
	}

	[Fact]
	public void the_settings_come_back_on_the_next_load() {
		// Sound starts muted from prefs and music is muted by the button. The static flags are
		// then cleared, so the reload below must read both back from PlayerPrefs.
		PlayerPrefs.SetString("Sound", "yes");
		start();
		press("settings_btn");
		press("music_btn");
		GameManager1.isSoundMute = GameManager1.isMusicMute = false;

		// LoadLevel only queues the level, so two frames run before its state is checked.
		Application.LoadLevel(0);
		Engine.Frame();
		Engine.Frame();
		Assert.True(GameManager1.isSoundMute);
		Assert.True(GameManager1.isMusicMute);
		Assert.False(Camera.main.GetComponent<AudioSource>().isPlaying);
		press("settings_btn");
		press("sound_btn");
		Assert.Equal("no", PlayerPrefs.GetString("Sound"));
	}

	[Fact]
	public void rate_us_more_games_and_hot_games_open_their_links() {
		start();
		press("rate_us_btn");
		press("more_games_btn");
		escape();
		// The second hot games button opens the hot game link, and each other button here opens
		// the more games link.
		press("hot_games_btn", 2);
		press("quit_rate_us_btn");
		press("generic_more_games_btn");
		Assert.Equal(new[] {
			"OpenURL https://play.google.com/store/apps/details?id=com.example.moregames",
			"OpenURL https://play.google.com/store/apps/details?id=com.example.moregames",
			"OpenURL https://play.google.com/store/apps/details?id=com.example.hotgame",
			"OpenURL https://play.google.com/store/apps/details?id=com.example.moregames",
			"OpenURL https://play.google.com/store/apps/details?id=com.example.moregames"
		}, Engine.log.Where(line => line.StartsWith("OpenURL")));
	}

	[Fact]
	public void share_reaches_the_share_sheet() {
		start();
		press("share_btn");
		Assert.Contains("Share", Engine.log);
	}

	[Fact]
	public void close_shows_the_rate_us_panel_that_rates_closes_and_quits() {
		start();
		press("close_btn");
		// The close panel replaces the menu, and its background and three buttons are all that is
		// drawn.
		Assert.Equal(new[] { "texture rate_us_bg", "button rate_us_btn", "button quit_btn", "button close_btn" }, Engine.screen);
		press("rate_us_btn");
		// Rating saves rate_us_pressed as 1 and opens main_menu.rate_us_string. Close then returns
		// to the menu, and quit on the reopened panel sets Engine.quit.
		Assert.Equal(1, PlayerPrefs.GetInt("rate_us_pressed"));
		Assert.Contains("OpenURL " + main_menu.rate_us_string, Engine.log);

		press("close_btn");
		Assert.Contains("button play_btn", Engine.screen);
		press("close_btn");
		press("quit_btn");
		Assert.True(Engine.quit);
	}

	[Fact]
	public void one_menu_soldier_loops_its_clip_and_the_other_walks_round_its_points() {
		start();
		Transform walker = find("walking_soldier").transform;
		Engine.Run(1.0f);
		// The walker is within 0.1 of (0.5, 0, 0) after one second and again 6.9 seconds later, so
		// its route brings it back to that point.
		Assert.True(Vector3.Distance(new Vector3(0.5f, 0.0f, 0.0f), walker.position) < 0.1f);
		Engine.Run(6.9f);
		Assert.True(Vector3.Distance(new Vector3(0.5f, 0.0f, 0.0f), walker.position) < 0.1f);
		Assert.True(find("soldier").GetComponent<Animation>().IsPlaying("idle"));
	}

	[Fact]
	public void locked_missions_and_levels_stay_shut() {
		start();
		press("play_btn");
		// The second mission button is locked, and pressing it keeps the mission screen. A locked
		// level keeps the level screen and never opens the store.
		press("missionb_selection_locked_btn", 2);
		Assert.Contains("button mission_selection_btn", Engine.screen);
		press("mission_selection_btn");
		press("level_locked_btn");
		Assert.Contains("button level_btn", Engine.screen);
		Assert.DoesNotContain("button armour_btn", Engine.screen);
	}
}
