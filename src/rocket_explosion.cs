using UnityEngine;

/// <summary>
/// The rocket's explosion: enemy_bullet_mover sends show_explosion when the rocket hits the player
/// or reaches its point.
/// </summary>
public class rocket_explosion : MonoBehaviour {
	public GameObject explosion;

	void show_explosion() {
		Instantiate(explosion, transform.position, Quaternion.identity);
	}
}
