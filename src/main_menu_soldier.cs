/*
 * Drives a decorative menu character in one of two modes: looping one named animation, or walking
 * a closed loop of waypoints while playing "walk". In walking mode, check_walking snaps the
 * character to the current waypoint, advances the index and faces the next point. Update then
 * moves it there at speed units per second and calls check_walking again on arrival.
 */
using UnityEngine;

public class main_menu_soldier : MonoBehaviour {

	public enum type_of_sashka {
		single_animation,
		walking_btn_pts
	}

	public Animation animator;
	public float speed = 0.5f;
	public type_of_sashka saska_selected;
	public string animation_name;

	public Transform[] pts;
	private Transform next_pos;
	private int current_point;

	void Start () {
		check_walking();
	}

	void Update () {
		if ( saska_selected == type_of_sashka.single_animation ) {
			if ( !animator.animation.IsPlaying(animation_name) ) {
				animator.animation.CrossFade(animation_name);
			}
		} else {
			if ( transform.position != next_pos.position) {
				transform.position = Vector3.MoveTowards(transform.position, next_pos.position, speed * Time.deltaTime);
			} else {
				check_walking();
			}

			if ( !animator.animation.IsPlaying("walk")) {
				animator.animation.CrossFade("walk");
			}
		}
	}

	public void check_walking() {
		if ( saska_selected == type_of_sashka.walking_btn_pts) {
			transform.position = pts[current_point].position;
			current_point ++;
			// Wraps the index, so with three points the path runs 0, 1, 2, 0 and repeats.
			if ( current_point >= pts.Length ) {
				current_point = 0;
			}
			next_pos = pts[current_point];
			transform.LookAt(next_pos.position);
		}
	}
}
