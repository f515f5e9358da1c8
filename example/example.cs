// The start: the program that does the engine's part. It registers the levels of the build as code
// that makes the objects a scene holds, assigns what a scene's inspector would, starts level 0 and
// feeds the commands read from standard input. It holds no game logic.
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;

public static class example {

	/// <summary>
	/// Runs half a second of frames after each step and prints what the last frame drew. Blank or
	/// space-only lines are skipped without an echo, and the loop ends at end of input or once
	/// Engine.quit is set.
	/// </summary>
	static void Main() {
		start();
		// Half a second at a frame_time of 1/30 s is Math.Round(0.5 * 30) = 15 frames.
		Engine.Run(0.5f);
		print_screen();
		string line;
		while ( !Engine.quit && ( line = Console.ReadLine() ) != null ) {
			string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
			if ( words.Length == 0 ) continue;
			Console.WriteLine("> " + line);
			run(words);
			Engine.Run(0.5f);
			print_screen();
		}
	}

	/// <summary>Registers the levels, main_menu (0) and 1, and loads level 0.</summary>
	public static void start() {
		// Level indices follow the order of the AddLevel calls, so main_menu is level 0 and "1" is
		// level 1.
		Engine.AddLevel("main_menu", main_menu_scene);
		Engine.AddLevel("1", level_scene);
		Application.LoadLevel(0);
		// Engine.Frame builds a pending level only at its end, after that frame's scripts have
		// run.
		Engine.Frame();
	}

	/// <summary>
	/// Each command needs its arguments present and parsable, or the index or the parse throws.
	/// press takes a style name and an optional 1-based count (default 1); shoot takes an enemy
	/// number and an optional damage (default 50).
	/// </summary>
	static void run(string[] words) {
		switch ( words[0] ) {
			case "press":
				Engine.Press(words[1], words.Length > 2 ? int.Parse(words[2]) : 1);
				break;
			case "key":
				Engine.Key(Enum.Parse<KeyCode>(words[1]));
				break;
			case "wait":
				// The invariant culture keeps '.' as the decimal point on any locale, so "wait
				// 1.5" runs Math.Round(1.5 * 30) = 45 frames.
				Engine.Run(float.Parse(words[1], CultureInfo.InvariantCulture));
				break;
			case "shoot":
				shoot(int.Parse(words[1]), words.Length > 2 ? int.Parse(words[2]) : 50);
				break;
			case "objects":
				// For an object with no Animation, the ?. gives null, which concatenates as an
				// empty field.
				foreach ( GameObject go in Engine.scene.Where(g => g.activeSelf) ) {
					Console.WriteLine(go.name + " " + go.tag + " " + go.transform.position + " " + go.GetComponent<Animation>()?.playing);
				}
				break;
			default:
				Console.WriteLine("unknown command: " + words[0]);
				break;
		}
	}

	static void print_screen() {
		Console.WriteLine("level " + Application.loadedLevel + " screen: " + string.Join(", ", Engine.screen));
	}

	/// <summary>A player bullet into the n-th enemy, as the weapon kit and the physics would send it.</summary>
	public static void shoot(int n, int damage) {
		// n counts from 1, in scene order, among active enemies. ElementAtOrDefault gives null for
		// 0 or for n past the last, so "shoot 5" with four enemies prints "no enemy 5".
		GameObject enemy = GameObject.FindGameObjectsWithTag("enemy_soldier").ElementAtOrDefault(n - 1);
		if ( enemy == null ) {
			Console.WriteLine("no enemy " + n);
			return;
		}
		GameObject bullet = new GameObject("bullet") { tag = "Bullet" };
		bullet.transform.position = enemy.transform.position;
		// The bullet is made outside a level build, so it is woken at once. Its default 1×1×1 box
		// sits at the enemy's position and overlaps the enemy's box, so the next frame's physics
		// sends OnTriggerEnter to both.
		bullet.AddComponent<BoxCollider>();
		bullet.AddComponent<Damage>().Damage = damage;
		// This removes the bullet after 0.1 s of game time unless something destroyed it first;
		// Engine skips a timer whose owner already compares equal to null.
		UnityEngine.Object.Destroy(bullet, 0.1f);
	}

	/// <summary>
	/// Assigns what a scene's inspector would: styles, textures and clips named after their fields,
	/// three of each array, a skin of 20 styles.
	/// </summary>
	public static T fill<T>(T script) where T : Component {
		// Each style takes its field's name so that the press command can address its buttons.
		// Every element of a style array shares that name, and the elements are told apart by
		// press's count.
		foreach ( FieldInfo f in typeof(T).GetFields() ) {
			if ( f.FieldType == typeof(GUIStyle) ) f.SetValue(script, new GUIStyle { name = f.Name });
			if ( f.FieldType == typeof(GUIStyle[]) ) f.SetValue(script, Enumerable.Range(0, 3).Select(a => new GUIStyle { name = f.Name }).ToArray());
			if ( f.FieldType == typeof(Rect[]) ) f.SetValue(script, new Rect[3]);
			if ( f.FieldType == typeof(Texture2D) ) f.SetValue(script, new Texture2D(1, 1) { name = f.Name });
			if ( f.FieldType == typeof(AudioClip) ) f.SetValue(script, new AudioClip { name = f.Name });
			if ( f.FieldType == typeof(GUISkin) ) f.SetValue(script, new GUISkin { customStyles = Enumerable.Range(0, 20).Select(a => new GUIStyle()).ToArray() });
		}
		return script;
	}

	/// <summary>The main camera, with its sound and the looping music.</summary>
	static void main_camera() {
		GameObject camera = new GameObject("Main Camera") { tag = "MainCamera" };
		camera.AddComponent<Camera>();
		AudioSource music = camera.AddComponent<AudioSource>();
		music.clip = new AudioClip { name = "music" };
		music.loop = true;
		fill(camera.AddComponent<GameManager1>());
	}

	/// <summary>
	/// Builders run inside Engine.load with Engine.loading set, so no Awake or OnEnable runs until
	/// the whole scene exists. Fields assigned after AddComponent are therefore in place when those
	/// messages arrive.
	/// </summary>
	static void main_menu_scene() {
		main_camera();
		GameObject menu = new GameObject("menu");
		main_menu script = fill(menu.AddComponent<main_menu>());
		fill(menu.AddComponent<store>());
		// This is assigned after fill, so the eleven-element array replaces the three rects fill
		// gave.
		script.level_btnR = new Rect[11];

		script.rate_us_panel_obj = new GameObject("rate_us_panel");
		fill(script.rate_us_panel_obj.AddComponent<rate_us_panel>());
		// The panel is deactivated before the scene is woken, so it gets no Awake or OnEnable, and
		// is_rate_us stays false until the panel is activated.
		script.rate_us_panel_obj.SetActive(false);
		script.share_script = new GameObject("share").AddComponent<Share>();
		new GameObject("ads") { tag = "ads_obj" }.AddComponent<AdService>();
		script.ads_panel_obj = new GameObject("ads_panel");

		menu_soldier("soldier", main_menu_soldier.type_of_sashka.single_animation).animation_name = "idle";
		menu_soldier("walking_soldier", main_menu_soldier.type_of_sashka.walking_btn_pts).pts = new Transform[] {
			point(0.0f, 0.0f, 0.0f), point(1.0f, 0.0f, 0.0f), point(1.0f, 0.0f, 1.0f)
		};
	}

	static main_menu_soldier menu_soldier(string name, main_menu_soldier.type_of_sashka type) {
		GameObject soldier = new GameObject(name);
		main_menu_soldier script = soldier.AddComponent<main_menu_soldier>();
		script.animator = soldier.AddComponent<Animation>();
		script.saska_selected = type;
		return script;
	}

	static Transform point(float x, float y, float z) {
		Transform point = new GameObject("point").transform;
		point.position = new Vector3(x, y, z);
		return point;
	}

	/// <summary>An object made as a prefab asset: out of the scene until it is instantiated.</summary>
	static GameObject prefab(string name) {
		GameObject prefab = new GameObject(name);
		Engine.Prefab(prefab);
		return prefab;
	}

	static void level_scene() {
		main_camera();
		GameObject gui = new GameObject("gui") { tag = "ingamegui" };
		InGameGUI gui_script = fill(gui.AddComponent<InGameGUI>());
		gui_script.win_label_R = new Rect[4];
		gui_script.ads_panel_obj = new GameObject("ads_panel");
		fill(gui.AddComponent<store>()).is_game_play = true;

		GameObject jet = prefab("jet");
		jet.AddComponent<air_strike_movement>();
		new GameObject("air_strike_controller") { tag = "air_strike_controller" }.AddComponent<store_item_controller>().jet = jet;

		GameObject player = new GameObject("player") { tag = "Player" };
		// At z = 30 the player is away from the spawn points on z = 0, so nothing overlaps its box
		// at the start.
		player.transform.position = new Vector3(0.0f, 0.0f, 30.0f);
		player.AddComponent<BoxCollider>();
		player.AddComponent<player_controller>();

		new GameObject("dest_positions") { tag = "dest_pos" }.AddComponent<dest_positions>().dest_pos = new Transform[] {
			point(-15.0f, 0.0f, 15.0f), point(-5.0f, 0.0f, 15.0f), point(5.0f, 0.0f, 15.0f), point(15.0f, 0.0f, 15.0f)
		};
		new GameObject("gui_buttons") { tag = "gui_buttons" };
		new GameObject("ads") { tag = "ads_obj" }.AddComponent<AdService>();

		GameObject blood = prefab("blood");
		GameObject explosion = prefab("air_strike_explosion");
		GameObject bullet = prefab("enemy_bullet");
		bullet.AddComponent<enemy_bullet_mover>();
		bullet.AddComponent<BoxCollider>();
		GameObject rocket = prefab("rocket");
		rocket.AddComponent<enemy_bullet_mover>().is_rocket = true;
		rocket.AddComponent<BoxCollider>();
		rocket.AddComponent<Damage>();
		rocket.AddComponent<rocket_explosion>().explosion = prefab("rocket_explosion");

		enemy_spawner spawner = new GameObject("spawner").AddComponent<enemy_spawner>();
		// enemy_spawner takes prefab a % 2 for spawn point a, so the points at x = -20, -10, 10
		// and 20 get zombie, soldier, zombie and soldier.
		spawner.enemy_prefabs = new GameObject[] {
			enemy("zombie", enemy_controller.enemy_type.zombie, bullet, blood, explosion,
				"walk", "run1", "run2", "run3", "hit1", "hit2", "attack1", "attack2", "death1", "death2"),
			enemy("soldier", enemy_controller.enemy_type.soldier, rocket, blood, explosion,
				"run", "idle", "idle", "idle", "death", "fire")
		};
		spawner.spawn_points = new Transform[] {
			point(-20.0f, 0.0f, 0.0f), point(-10.0f, 0.0f, 0.0f), point(10.0f, 0.0f, 0.0f), point(20.0f, 0.0f, 0.0f)
		};
	}

	/// <summary>An enemy prefab: its clips by the indices that enemy_controller reads for its type.</summary>
	static GameObject enemy(string name, enemy_controller.enemy_type type, GameObject bullet, GameObject blood, GameObject explosion, params string[] clips) {
		GameObject enemy = prefab(name);
		// Instantiate copies the tag, so shoot's tag search finds every spawned enemy.
		enemy.tag = "enemy_soldier";
		enemy_controller script = enemy.AddComponent<enemy_controller>();
		script.type_of_enemy = type;
		script.animations = clips;
		script.anim = enemy.AddComponent<Animation>();
		enemy.AddComponent<NavMeshAgent>();
		enemy.AddComponent<BoxCollider>();
		enemy.AddComponent<Rigidbody>().isKinematic = true;
		script.bullet_prefab = bullet;
		// Both positions point at the prefab's own transform, which Engine.instantiate remaps to
		// each copy's transform. The bullet, blood and explosion prefabs are other objects and
		// stay shared.
		script.bullet_fire_pos = enemy.transform;
		script.blood_prefab = blood;
		script.blood_ins_pos = enemy.transform;
		script.air_strike_explosion = explosion;
		return enemy;
	}
}
