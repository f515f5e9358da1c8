using UnityEngine;

/// <summary>
/// Spawns the level's enemies, one at each spawn point with the prefabs in turn, and ends the game
/// won when every one of them is dead.
/// </summary>
public class enemy_spawner : MonoBehaviour {
	public static int max_rockets;

	public GameObject[] enemy_prefabs;
	public Transform[] spawn_points;

	private InGameGUI gui_script;

	void Start() {
		GameManager.soldier_killed = 0;
		GameManager.humvee_destroyed = 0;
		GameManager.heli_destroyed = 0;
		gui_script = GameObject.FindGameObjectWithTag("ingamegui").GetComponent<InGameGUI>();

		for ( int a = 0; a < spawn_points.Length; a++ ) {
			GameObject enemy = Instantiate(enemy_prefabs[a % enemy_prefabs.Length], spawn_points[a].position, Quaternion.identity) as GameObject;
			enemy_controller enemy_script = enemy.GetComponent<enemy_controller>();
			enemy_script.my_spawn_id(a);
			enemy_script.start_running_state();
		}
	}

	void Update() {
		// Each enemy counts its own death once, so the kills reach the count spawned when all are dead.
		if ( GameManager.soldier_killed >= spawn_points.Length ) {
			gui_script.game_is_ended(true);
		}
	}
}
