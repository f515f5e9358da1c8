using System.Linq;
using UnityEngine;
using Xunit;

public class level_tests {

	public level_tests() {
		// xUnit builds a new instance for each test, so this resets the static engine before every
		// test.
		Engine.Reset();
	}

	/// <summary>Starts the example's build and plays level 1 from the menu.</summary>
	static void play() {
		// to_store leaves the build on level 1's store screen, and that screen's play_btn enters
		// the level.
		store_tests.to_store();
		menu_tests.press("play_btn");
	}

	/// <summary>The labels drawn: on the HUD, health, kills, air strikes, then the shield and medic packs.</summary>
	static string[] labels() {
		return Engine.screen.Where(s => s.StartsWith("label ")).ToArray();
	}

	static GameObject[] enemies() {
		return GameObject.FindGameObjectsWithTag("enemy_soldier");
	}

	static void hit_player(int damage) {
		// The frame after the message redraws the HUD, so labels() shows the damage at once.
		GameObject.FindGameObjectWithTag("Player").SendMessage("make_damage", damage);
		Engine.Frame();
	}

	[Fact]
	public void the_hud_shows_health_kills_strikes_packs_and_the_armour_shield_that_is_spent_first() {
		PlayerPrefs.SetInt("armour_equipped", 1);
		PlayerPrefs.SetInt("medic_pack_count", 3);
		play();
		Assert.Equal(new[] { "label 100", "label 0", "label 1", "label 50", "label 3" }, labels());
		Assert.Contains("texture shield_texture", Engine.screen);
		example.shoot(4, 50);
		example.shoot(4, 50);
		// The two 50-point hits on enemy 4 make the one kill. The 50 shield takes the first 50 of
		// the 60 damage, so health falls by 10 to 90 and the shield label and texture disappear.
		hit_player(60);
		Assert.Equal(new[] { "label 90", "label 1", "label 1", "label 3" }, labels());
		Assert.DoesNotContain("texture shield_texture", Engine.screen);
	}

	[Fact]
	public void pause_shows_ads_and_resume_restart_and_home_leave_it() {
		play();
		menu_tests.press("pause_btn");
		Assert.Equal(0.0f, Time.timeScale);
		// Pausing freezes time, logs an ad as its last entry and shows ads_panel.
		Assert.Equal("ad", Engine.log.Last());
		Assert.True(menu_tests.find("ads_panel").activeSelf);
		menu_tests.press("resume_btn");
		Assert.Equal(1.0f, Time.timeScale);
		Assert.Contains("button pause_btn", Engine.screen);

		example.shoot(2, 100);
		menu_tests.press("pause_btn");
		menu_tests.press("restart_btn");
		Assert.Equal(1.0f, Time.timeScale);
		// After a restart, kills (index 1) read 0 again and all 4 enemies are back, even though
		// enemies were shot before the pause.
		Assert.Equal("label 0", labels()[1]);
		Assert.Equal(4, enemies().Length);

		menu_tests.press("pause_btn");
		menu_tests.press("home_btn");
		Assert.Equal(0, Application.loadedLevel);
	}

	[Fact]
	public void an_air_strike_spends_a_strike_and_kills_some_enemies() {
		play();
		menu_tests.press("air_strike_btn");
		// The default single strike is spent at once. The kills come 2.5 seconds later, and the
		// test bounds their number at 1 to 3 because the strike does not reach every enemy.
		Assert.Equal(0, PlayerPrefs.GetInt("air_strike_count"));
		Assert.Equal("label 0", labels()[2]);
		Engine.Run(2.5f);
		Assert.InRange(GameManager.soldier_killed, 1, 3);
	}

	[Fact]
	public void a_medic_kit_heals_the_player_keeps_the_shield_left_and_spends_a_pack() {
		PlayerPrefs.SetInt("armour_equipped", 1);
		PlayerPrefs.SetInt("medic_pack_count", 2);
		play();
		hit_player(20);
		menu_tests.press("medic_pack_btn");
		// Trace: the 20 damage comes off the 50 shield, leaving 30, with health at 100. The pack
		// then takes the count from 2 to 1 and leaves the 30 shield in place.
		Assert.Equal(new[] { "label 100", "label 0", "label 1", "label 30", "label 1" }, labels());
		hit_player(60);
		// The 30 shield absorbs 30 of the 60, so health drops to 70. The second pack restores 100
		// and leaves no packs.
		Assert.Equal("label 70", labels()[0]);
		menu_tests.press("medic_pack_btn");
		Assert.Equal("label 100", labels()[0]);
		Assert.Equal(0, PlayerPrefs.GetInt("medic_pack_count"));
	}

	[Fact]
	public void with_none_left_the_buttons_open_the_store_and_what_it_sells_reaches_the_hud() {
		PlayerPrefs.SetInt("air_strike_count", 0);
		PlayerPrefs.SetInt("medic_pack_count", 0);
		PlayerPrefs.SetInt("total_coins", 250);
		play();
		menu_tests.press("medic_pack_btn");
		// With no packs or strikes left, both HUD buttons open the store instead. Buying one
		// strike there with the 250 coins and going back shows 1 strike on the HUD.
		Assert.Contains("texture store_bg", Engine.screen);
		menu_tests.press("back_btn");
		menu_tests.press("air_strike_btn");
		Assert.DoesNotContain("button play_btn", Engine.screen);
		menu_tests.press("air_strike_screen_btn");
		menu_tests.press("back_btn");
		Assert.Equal("label 1", labels()[2]);
	}

	[Fact]
	public void enemies_walk_then_run_then_hurt_the_player() {
		play();
		Animation zombie = enemies()[0].GetComponent<Animation>();
		Engine.Frame();
		Assert.Equal("walk", zombie.playing);
		Engine.Run(3.0f);
		// Three seconds on, the zombie runs but has not yet hurt the player. Five seconds later it
		// plays an attack clip, health is below 100 and a rocket_explosion clone is in the scene.
		Assert.Equal("run3", zombie.playing);
		Assert.Equal("label 100", labels()[0]);
		Engine.Run(5.0f);
		Assert.StartsWith("attack", zombie.playing);
		Assert.NotEqual("label 100", labels()[0]);
		Assert.Contains(Engine.scene, go => go.name == "rocket_explosion(Clone)");
	}

	[Fact]
	public void killing_every_enemy_wins_coins_and_the_next_level_and_asks_to_rate_us() {
		// Set before play so that this win shows the rate-us panel asserted below.
		InGameGUI.rate_us_iterator = 1;
		play();
		for ( int n = 1; n <= 4; n++ ) {
			// Enemies are numbered from 1. Each 100-point hit is followed by a frame, and half a
			// second more runs before the win is checked.
			example.shoot(n, 100);
			Engine.Frame();
		}
		Engine.Run(0.5f);
		// Four kills from 0 coins leave 8 coins and unlock level 2. Closing the rate-us panel
		// shows the 8 on the win screen, and next starts level 2 at full health.
		Assert.Equal(8, PlayerPrefs.GetInt("total_coins"));
		Assert.Equal(2, PlayerPrefs.GetInt("levels_unlocked"));
		Assert.Contains("sound mission_accomplish_sound", Engine.log);
		Assert.Contains("texture rate_us_bg", Engine.screen);
		menu_tests.press("close_btn");
		Assert.Contains("label 8", Engine.screen);
		menu_tests.press("next_btn");
		Assert.Equal(2, GameManager.level_no);
		Assert.Equal("label 100", labels()[0]);
	}

	[Fact]
	public void at_health_0_the_level_is_lost_with_a_hint_and_buy_opens_the_store() {
		play();
		// Twenty seconds without shooting bring health to 0. The lost screen shows a hint label
		// containing a question mark, and no coins are awarded.
		Engine.Run(20.0f);
		Assert.Contains("texture game_lost_bg", Engine.screen);
		Assert.Contains(labels(), s => s.Contains('?'));
		Assert.Equal(0, PlayerPrefs.GetInt("total_coins"));
		menu_tests.press("buy_btn");
		Assert.Contains("texture store_bg", Engine.screen);
	}

	[Fact]
	public void health_over_100_becomes_the_shield_and_health_stops_at_0() {
		play();
		InGameGUI gui = GameObject.FindGameObjectWithTag("ingamegui").GetComponent<InGameGUI>();
		gui.health_changes(-30);
		Engine.Frame();
		// At full health with no armour, a change of -30 shows health 100 and a 30 shield. A
		// change of 120 then shows health 0, never a negative number.
		Assert.Equal(new[] { "label 100", "label 0", "label 1", "label 30", "label 1" }, labels());
		gui.health_changes(120);
		Engine.Frame();
		Assert.Equal("label 0", labels()[0]);
	}

	[Fact]
	public void the_saved_rockets_keep_the_smaller_count() {
		// No level is played here, because the component sits on a bare object. check_for_rockets
		// keeps the smaller of saved_missiles and rocket_remaining: 5 and 8 keep 5, while 5 and 3
		// give 3.
		InGameGUI gui = new GameObject("gui").AddComponent<InGameGUI>();
		PlayerPrefs.SetInt("saved_missiles", 5);
		gui.rocket_remaining = 8;
		gui.check_for_rockets();
		Assert.Equal(5, PlayerPrefs.GetInt("saved_missiles"));
		gui.rocket_remaining = 3;
		gui.check_for_rockets();
		Assert.Equal(3, PlayerPrefs.GetInt("saved_missiles"));
	}

	[Fact]
	public void a_hit_above_80_explodes_on_the_enemies_within_15_units_only() {
		play();
		example.shoot(2, 100);
		Engine.Frame();
		// The 100-point hit on enemy 2 kills it and one neighbour. The enemy at index 2, the
		// third, lies outside the blast and keeps its full 100 health.
		Assert.Equal(2, GameManager.soldier_killed);
		Assert.Equal(100, enemies()[2].GetComponent<enemy_controller>().health_value);
	}

	[Fact]
	public void a_hit_zombie_plays_its_hit_clip_to_the_end() {
		play();
		Animation zombie = enemies()[0].GetComponent<Animation>();
		example.shoot(1, 10);
		Engine.Frame();
		// A 10-point hit does not kill. The hit2 clip is still the one playing half a second
		// later, so it is not cut short.
		Assert.Equal("hit2", zombie.playing);
		Engine.Run(0.5f);
		Assert.Equal("hit2", zombie.playing);
	}
}
