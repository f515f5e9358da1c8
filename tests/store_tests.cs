using UnityEngine;
using Xunit;

// The engine stand-in is static: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class store_tests {

	/// <summary>Starts the example's build with that many coins, and opens the store from level 1's button.</summary>
	static void open_store(int coins) {
		Engine.Reset();
		PlayerPrefs.SetInt("total_coins", coins);
		to_store();
	}

	/// <summary>Starts the example's build and goes from the main menu to the store, by level 1's button.</summary>
	internal static void to_store() {
		menu_tests.start();
		menu_tests.press("play_btn");
		menu_tests.press("mission_selection_btn");
		menu_tests.press("level_btn");
	}

	[Fact]
	public void packs_and_armour_are_bought_with_coins() {
		open_store(1000);
		menu_tests.press("medi_pack_screen_btn");
		menu_tests.press("air_strike_screen_btn", 2);
		menu_tests.press("armour_btn");
		Assert.Equal(50, PlayerPrefs.GetInt("total_coins"));
		Assert.Equal(2, PlayerPrefs.GetInt("medic_pack_count"));
		Assert.Equal(4, PlayerPrefs.GetInt("air_strike_count"));
		Assert.Equal(1, PlayerPrefs.GetInt("armour_equipped"));
	}

	[Fact]
	public void without_enough_coins_the_prompt_shows_and_nothing_is_bought() {
		open_store(300);
		menu_tests.press("medi_pack_screen_btn", 2);
		Assert.Contains("button ok_btn", Engine.screen);
		Assert.DoesNotContain("button medi_pack_screen_btn", Engine.screen);
		Assert.Equal(300, PlayerPrefs.GetInt("total_coins"));
		Assert.Equal(1, PlayerPrefs.GetInt("medic_pack_count"));
		menu_tests.press("ok_btn");
		Assert.Contains("button medi_pack_screen_btn", Engine.screen);
	}

	[Fact]
	public void the_store_pauses_time_until_back_closes_it() {
		open_store(0);
		Assert.Equal(0.0f, Time.timeScale);
		menu_tests.press("back_btn");
		Assert.Equal(1.0f, Time.timeScale);
		Assert.Contains("button level_btn", Engine.screen);
	}
}
