using UnityEngine;

public class enemy_spawner : MonoBehaviour {
	public static int max_rockets;
}
