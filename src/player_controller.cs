using UnityEngine;

/// <summary>
/// The player's health. Enemy bullets and rockets send make_damage, the medic kit sends
/// use_medic_kit, and the damage taken so far goes to the HUD, which reads a negative total as a
/// shield.
/// </summary>
public class player_controller : MonoBehaviour {

	private float overall_damage;

	private InGameGUI gui_script;

	void Start() {
		gui_script = GameObject.FindGameObjectWithTag("ingamegui").GetComponent<InGameGUI>();

		// Armour bought in the store gives a shield of 50, spent before health.
		if ( PlayerPrefs.GetInt("armour_equipped") == 1 ) {
			overall_damage = -50.0f;
		}
		gui_script.health_changes((int)overall_damage);
	}

	public void make_damage(float damage) {
		overall_damage += damage;
		gui_script.health_changes((int)overall_damage);

		if ( overall_damage >= 100.0f ) {
			gui_script.game_is_ended(false);
		}
	}

	public void use_medic_kit() {
		// Health is back to 100, and a shield that is left stays.
		if ( overall_damage > 0.0f ) {
			overall_damage = 0.0f;
		}
		gui_script.health_changes((int)overall_damage);
	}
}
