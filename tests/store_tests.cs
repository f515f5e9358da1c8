using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

// The engine stand-in is static: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class store_tests {

	/// <summary>Assigns what the scene's inspector would: named styles and textures, three of each array, a skin of 20 styles.</summary>
	static T fill<T>(T script) {
		foreach ( FieldInfo f in typeof(T).GetFields() ) {
			if ( f.FieldType == typeof(GUIStyle) ) f.SetValue(script, new GUIStyle { name = f.Name });
			if ( f.FieldType == typeof(GUIStyle[]) ) f.SetValue(script, Enumerable.Range(0, 3).Select(a => new GUIStyle { name = f.Name }).ToArray());
			if ( f.FieldType == typeof(Rect[]) ) f.SetValue(script, new Rect[3]);
			if ( f.FieldType == typeof(Texture2D) ) f.SetValue(script, new Texture2D(1, 1) { name = f.Name });
			if ( f.FieldType == typeof(GUISkin) ) f.SetValue(script, new GUISkin { customStyles = Enumerable.Range(0, 20).Select(a => new GUIStyle()).ToArray() });
		}
		return script;
	}

	/// <summary>Loads a scene that holds the menu's store, then opens it with that many coins.</summary>
	static store open_store(int coins) {
		Engine.Reset();
		PlayerPrefs.SetInt("total_coins", coins);
		store shop = null;
		Engine.AddLevel("main_menu", () => shop = fill(new GameObject("menu").AddComponent<store>()));
		Application.LoadLevel(0);
		Engine.Frame();
		shop.is_store_selected = true;
		Engine.Frame();
		return shop;
	}

	[Fact]
	public void a_medic_pack_is_bought_with_coins() {
		open_store(300);
		Engine.Press("medi_pack_screen_btn");
		Engine.Frame();
		Assert.Equal(50, PlayerPrefs.GetInt("total_coins"));
		Assert.Equal(2, PlayerPrefs.GetInt("medic_pack_count"));
	}

	[Fact]
	public void without_enough_coins_the_prompt_shows_and_nothing_is_bought() {
		open_store(300);
		Engine.Press("medi_pack_screen_btn", 2);
		Engine.Frame();
		Engine.Frame();
		Assert.Contains("button ok_btn", Engine.screen);
		Assert.DoesNotContain("button medi_pack_screen_btn", Engine.screen);
		Assert.Equal(300, PlayerPrefs.GetInt("total_coins"));
		Assert.Equal(1, PlayerPrefs.GetInt("medic_pack_count"));
	}
}
