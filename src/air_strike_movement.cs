/*
 * Stages a one-off air strike. On spawn it places itself behind the player, faces them, plays a
 * sound and schedules its own removal after 8 seconds. After a 1.5 second delay, Update moves it
 * toward a point past the player. On its first moving frame only, Update starts the coroutine that
 * kills enemies; the can_move and call_destruction flags carry this order between Start, the
 * Invoke callback and Update.
 */
using UnityEngine;
using System.Collections;

public class air_strike_movement : MonoBehaviour {

    private Transform player_trans;

    private Vector3 start_pos;
    private Vector3 final_pos;

    private bool can_move;

    private bool call_destruction;
	// Use this for initialization
	void Start () {

        if (GameObject.FindGameObjectWithTag("Player")) {

            player_trans = GameObject.FindGameObjectWithTag("Player").transform;

            // Both points lie on the strike's own forward axis through the player, 50 units before
            // and 150 past, so the pass covers 200 units: about 1.7 seconds at 120 units per
            // second.
            start_pos = player_trans.position - transform.TransformDirection(Vector3.forward) * 50.0f;
            final_pos = player_trans.position +  transform.TransformDirection(Vector3.forward) * 150.0f;

            transform.position = start_pos;
            
            transform.LookAt(player_trans.position);


            if (Camera.main != null) {
                Camera.main.SendMessage("play_air_strike_sound", SendMessageOptions.DontRequireReceiver);
            }


            // Until make_runable runs, Update returns at once, so the object waits at start_pos.
            Invoke("make_runable", 1.5f);

            Destroy(gameObject, 8.0f);
        }
        else {
            Debug.Log("Player not found");
            Destroy(gameObject, 8.0f);

        }


	
	}
	
	// Update is called once per frame
	void Update () {

        if (!can_move) return;

        if (player_trans != null) {

            transform.position = Vector3.MoveTowards(transform.position, final_pos, 120.0f * Time.deltaTime);

            if (!call_destruction) {
                call_destruction = true;
                StartCoroutine(destroy_all_enemies());
            }
        }

	}




    public void make_runable() {
        can_move = true;
    }


    public IEnumerator destroy_all_enemies() {
       
        GameObject[] enemy_soldiers = GameObject.FindGameObjectsWithTag("enemy_soldier");

        if (enemy_soldiers.Length > 0) {
            foreach (GameObject enemy_obj in enemy_soldiers) {

                if (enemy_obj != null) {

                    // The integer Range excludes its upper bound, so this is 0 or 1 and each
                    // soldier has an even chance of dying.
                    int rand_no = Random.Range(0, 2);
                    if (rand_no == 0) {
                        enemy_obj.SendMessage("die_with_air_strike");
                    }
                }

                yield return new WaitForSeconds(0.1f);

            }
        }


        // Enemy-tagged objects get no roll; each receives a damage message with 1000 in the same
        // frame.
        GameObject[] enemy_infantry = GameObject.FindGameObjectsWithTag("Enemy");

        if (enemy_infantry.Length > 0) {
            foreach (GameObject bigger_objects in enemy_infantry) {
                bigger_objects.SendMessage("damage", 1000);

            }
        }
    }
}
