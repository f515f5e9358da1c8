/*
 * Drives one enemy, zombie or soldier, from walking between map points, to running at a target, to
 * attacking and dying. Start captures the player's position once, and walking, running and bullets
 * all aim at that stored point rather than the live one. Each frame, Update picks a branch from
 * the walking, running, hit and dead flags. Those flags are switched from outside by
 * start_running_state, trigger hits and the damage, explode and die_with_air_strike messages.
 * Every animation is looked up by index in the animations array, and the meaning of each slot
 * differs between the two enemy types.
 */
using UnityEngine;
using System.Collections;

public class enemy_controller : MonoBehaviour {

    private GameObject player;
    private Vector3 player_pos;
    public Transform cam_transform;

    private dest_positions dest_script;

    private NavMeshAgent agent;

    private bool is_running;

    private string  current_animation;
    private int current_anim_id;

    private bool is_dead;

    private Vector3 target_point;

    public enum enemy_type {zombie, soldier};
    public enemy_type type_of_enemy;

    /// <summary>
    /// Zombies use slots 0 to 9: 0 to 3 for movement, 4 and 5 when hit, 6 and 7 to attack, 8 and 9
    /// to die. Soldiers use 0 to move, 4 to die and 5 to attack.
    /// </summary>
    public string[] animations;
    public Animation anim;

    public GameObject bullet_prefab;
    public Transform bullet_fire_pos;

    public GameObject blood_prefab;
    public Transform blood_ins_pos;

    public GameObject air_strike_explosion;

    public int health_value = 100;


    /// <summary>
    /// Shared by the walking and running branches so that distance checks run only every fifth
    /// frame.
    /// </summary>
    private int counter;

    /// <summary>
    /// Guards the death handling so the kill counter is raised once; is_dead only halts Update.
    /// </summary>
    private bool is_soldier_dead;

    [HideInInspector]
    public int my_pos_id = -1;

    public BoxCollider head_collider;
    public BoxCollider body_collider;

    private int bullet_count;

    private InGameGUI gui_script;

    private bool is_hitted;

    private bool is_walking;

    private float walk_stop_distance;

    public int damage_value_is = 35;


    void OnEnable() {

    }


	// Use this for initialization
	void Start () {
        player = GameObject.FindGameObjectWithTag("Player");

        // Read once here, so later player movement does not change where enemies run or aim.
        player_pos = player.transform.position;

        cam_transform = Camera.main.transform;

        agent = GetComponent<NavMeshAgent>();

        dest_script = GameObject.FindGameObjectWithTag("dest_pos").GetComponent<dest_positions>();
        

        is_running = false;
        is_walking = true;

        // Every enemy starts out walking toward a random dest point.
        next_walk_destiny();

        gui_script = GameObject.FindGameObjectWithTag("ingamegui").GetComponent<InGameGUI>();
	}
	
	// Update is called once per frame
	void Update () {


        // Any nonzero GUI mode freezes the enemy, including its animation restarts.
        if (is_dead || gui_script.Mode != 0) return;

        // While a zombie is hit, only is_hit_playing runs, waiting for the hit clip to end.
        if (is_hitted && type_of_enemy == enemy_type.zombie) {
            is_hit_playing();
            return;
        }

        if (is_walking) {
            counter++;

            if (counter >= 5) {
                counter = 0;
                float reached_distance = Vector3.Distance(target_point, transform.position);

                // On arrival within the random stop distance, a new random point is picked, so
                // walking cycles until running_state clears is_walking.
                if (reached_distance <= walk_stop_distance) {
                    next_walk_destiny();
                }
            }


            if (!anim.IsPlaying(current_animation))
                anim.CrossFade(current_animation, 0.01f);

            return;
        }


        if (is_running) {

            counter++;

            if (counter >= 5) {
                counter = 0;
                float dist = Vector3.Distance(target_point, transform.position);

                // Within 4 units the agent halts and the attack clip becomes current; with
                // is_running now false, later frames fall to the LookAt branch.
                if (dist <= 4.0f) {
                    is_running = false;
                    agent.Stop(true);
                    agent.ResetPath();
                    set_attack_animations();
                }
            }
        }
        else {
            // Y is replaced by the enemy's own height, so it turns only around the vertical axis.
            transform.LookAt(new Vector3(player_pos.x, transform.position.y, player_pos.z));
        }

       
        // Finished clips are replayed. Each replay of an attack clip (zombie 6 or 7, soldier 5)
        // fires one bullet, so the fire rate follows the clip length.
        if (!anim.IsPlaying(current_animation)) {
            anim.CrossFade(current_animation, 0.01f);
            if (type_of_enemy == enemy_type.zombie) {
                if (current_animation == animations[6] || current_animation == animations[7]) {
                    fire_the_bullet();
                }
            }
            else if(type_of_enemy == enemy_type.soldier) {

                if (current_animation == animations[5]) {
                    fire_the_bullet();
                }
            }

        }

	}

    public void is_hit_playing() {

        if (!anim.IsPlaying("hit1") && !anim.IsPlaying("hit2")) {

            is_hitted = false;

            // Only a running enemy gets a new path and clip here.
            if (is_running) {
                agent.SetDestination(player_pos);
                // Speed falls between 5 and 10; at 8 or above clip 3 plays, otherwise clip 0 or 1.
                current_anim_id = Random.Range(0, 2);
                agent.speed = Random.Range(5.0f, 10.0f);

                if (agent.speed >= 8.0f) {
                    current_anim_id = 3;
                }

                anim["walk"].speed = 1.3f;
                anim.CrossFade(animations[current_anim_id], 0.01f);
                current_animation = animations[current_anim_id];
            }
        }
    }

    void OnTriggerEnter(Collider other) {

        if (other.CompareTag("Bullet")) {

            if (!is_soldier_dead && type_of_enemy == enemy_type.zombie) {

                is_hitted = true;

                if (is_running || is_walking) {
                    agent.Stop();
                    anim.Stop();
                    // Range(4, 6) picks slot 4 or 5.
                    anim.CrossFade(animations[Random.Range(4, 6)]);
                }

            }

            Damage damage_bullet = other.gameObject.GetComponent<Damage>();

            if (damage_bullet != null) {
                // A hit above 80 also sends explode to every other soldier-tagged enemy, each of
                // which loses 100 if within 15 units.
                health_value -= damage_bullet.Damage;

                if (damage_bullet.Damage > 80) {
                    GameObject[] enemy_soldiers = GameObject.FindGameObjectsWithTag("enemy_soldier");

                    if (enemy_soldiers.Length > 0) {
                        foreach (GameObject enemy_obj in enemy_soldiers) {
                            if (enemy_obj != null && enemy_obj != this.gameObject) {
                                enemy_obj.SendMessage("explode", transform.position);
                            }
                        }
                    }
                }
            }
            else {
                // A bullet without a Damage component takes a flat 50.
                health_value -= 50;
            }

            #region Blood
            Instantiate(blood_prefab, blood_ins_pos.position, Quaternion.identity);
            #endregion

            // The is_soldier_dead check keeps a later hit on a dying enemy from counting a second
            // kill.
            if (health_value <= 0 && !is_soldier_dead) {

                is_dead = true;
                agent.Stop();
                anim.Stop();
                set_die_animation();
                disable_colliders();

                is_soldier_dead = true;
                GameManager.soldier_killed++;

                Destroy(gameObject, 4.0f);
                // The bullet that made the kill receives "Active".
                other.gameObject.SendMessage("Active");
                Camera.main.SendMessage("play_zombie_die", SendMessageOptions.DontRequireReceiver);

            }



        }
    }

    #region damage
    /// <summary>
    /// Only zombies react; for a soldier the whole body is skipped. Each call removes
    /// damage_value_is, so with the defaults of 35 and 100 health a zombie dies on the third call.
    /// </summary>
    public void damage() {

        if (!is_soldier_dead && type_of_enemy == enemy_type.zombie) {

            is_hitted = true;

            if (is_running || is_walking) {
                agent.Stop();
                anim.Stop();
                anim.CrossFade(animations[Random.Range(4, 6)]);
            }

            health_value -= damage_value_is;

            #region Blood
            Instantiate(blood_prefab, blood_ins_pos.position, Quaternion.identity);
            #endregion

            if (health_value <= 0) {

                is_dead = true;
                agent.Stop();
                set_die_animation();
                disable_colliders();

                is_soldier_dead = true;
                GameManager.soldier_killed++;

                Destroy(gameObject, 4.0f);
                Camera.main.SendMessage("play_zombie_die", SendMessageOptions.DontRequireReceiver);

            }

        }
    }

    #endregion
    public void explode(Vector3 point) {

        if (!is_soldier_dead) {
            float dist = Vector3.Distance(transform.position, point);

            // Distance is measured to the point passed by the sender: 12 units away takes 100, 20
            // away takes nothing.
            if (dist <= 15.0f) {

                // A non-kinematic body with gravity is left to fall under physics.
                rigidbody.isKinematic = false;
                rigidbody.useGravity = true;

                #region Blood
                health_value -= 100;
                Instantiate(blood_prefab, blood_ins_pos.position, Quaternion.identity);
                #endregion

                if (health_value <= 0) {
                    is_dead = true;
                    agent.Stop();

                    set_die_animation();
                    disable_colliders();

                    GameManager.soldier_killed++;
                    is_soldier_dead = true;

                    Destroy(gameObject, 4.0f);
                    Camera.main.SendMessage("play_zombie_die", SendMessageOptions.DontRequireReceiver);

                }
            }
        }
    }

    public void die_with_air_strike() {


        if (!is_soldier_dead) {

            // 1000 exceeds the default health, so one call kills unless health was set above 1000.
            health_value -= 1000;

            #region Blood
            Instantiate(blood_prefab, blood_ins_pos.position, Quaternion.identity);
            #endregion

            if (health_value <= 0) {

                is_dead = true;
                agent.Stop();
                set_die_animation();
                disable_colliders();

                is_soldier_dead = true;
                GameManager.soldier_killed++;

                if (air_strike_explosion != null) {
                    Instantiate(air_strike_explosion, transform.position, Quaternion.identity);
                }

                Destroy(gameObject, 4.0f);
                Camera.main.SendMessage("play_zombie_die", SendMessageOptions.DontRequireReceiver);

            }

        }

    }

    /// <summary>
    /// For zombies the random pick is overwritten, so clip 3 is always used, with clips 0 to 3 at
    /// speed 1.3 and agent speed 3 to 8. Soldiers run clip 0 at agent speed 7 to 10.
    /// </summary>
    public void set_start_animations() {
        if (type_of_enemy == enemy_type.zombie) {

            agent.speed = Random.Range(3.0f, 8.0f);

            current_anim_id = Random.Range(0, 2);

            current_anim_id = 3;

            anim[animations[0]].speed = 1.3f;
            anim[animations[1]].speed = 1.3f;
            anim[animations[2]].speed = 1.3f;
            anim[animations[3]].speed = 1.3f;
        

            anim.CrossFade(animations[current_anim_id], 0.01f);

            current_animation = animations[current_anim_id];
        }
        else if (type_of_enemy == enemy_type.soldier) {
            agent.speed = Random.Range(7.0f, 10.0f);
            current_anim_id = 0;
            anim.CrossFade(animations[current_anim_id], 0.01f);
            current_animation = animations[current_anim_id];
        }
    }

    /// <summary>
    /// Only sets the clip; Update's restart check starts it and fires the bullets.
    /// </summary>
    public void set_attack_animations() {
        if (type_of_enemy == enemy_type.zombie) {
            current_anim_id = Random.Range(6, 8);
            current_animation = animations[current_anim_id];
        }
        else if (type_of_enemy == enemy_type.soldier) {
            current_anim_id = 5;
            current_animation = animations[current_anim_id];

        }

    }

    public void set_die_animation() {

        if (type_of_enemy == enemy_type.zombie) {
            // Range(8, 10) gives slot 8 or 9.
            current_anim_id = Random.Range(8, 10);
            anim.CrossFade(animations[current_anim_id], 0.1f);

            current_animation = animations[current_anim_id];
        }
        else if (type_of_enemy == enemy_type.soldier) {
            current_anim_id = 4;
            anim.CrossFade(animations[current_anim_id], 0.1f);

            current_animation = animations[current_anim_id];
        }
    }


    public void disable_colliders() {

        // Only the first BoxCollider on this object is found and disabled.
        BoxCollider main_collider = this.gameObject.GetComponent<BoxCollider>();

        main_collider.enabled = false;
    }


 


    public void fire_the_bullet() {

        GameObject bullet = Instantiate(bullet_prefab, bullet_fire_pos.position, Quaternion.identity) as GameObject;
        enemy_bullet_mover bullet_script = bullet.GetComponent<enemy_bullet_mover>();

        // The target is the player position captured in Start.
        bullet_script.target = player_pos;

        bullet_count++;

        if (bullet_count % 5 == 0) {
            bullet_script.target = player_pos;
        }

        // One shot in two plays the attack sound.
        int ran = Random.Range(0, 2);

        if (ran == 1) {
            Camera.main.SendMessage("play_attack_sound", SendMessageOptions.DontRequireReceiver);
        }


    }

    public void start_running_state() {
        StartCoroutine(running_state());
    }

    IEnumerator running_state() {
        // The 0.5 to 2.5 second delay staggers enemies told to run at the same time.
        float rand = Random.Range(0.5f, 2.5f);

        yield return new WaitForSeconds(rand);

        is_walking = false;

        if (health_value > 0) {

            // An unset or out-of-range slot is replaced by a random index, so dest_pos must hold
            // at least one point.
            if (my_pos_id == -1 || my_pos_id >= dest_script.dest_pos.Length) {
                my_pos_id = Random.Range(0, dest_script.dest_pos.Length);
            }


            if (type_of_enemy == enemy_type.soldier) {
                target_point = dest_script.dest_pos[my_pos_id].position;
            }
            else if (type_of_enemy == enemy_type.zombie) {
                target_point = player_pos;
            }

            agent.SetDestination(target_point);
            set_start_animations();
            is_running = true;

        }

        yield break;
    }

    #region level walking
    public void next_walk_destiny() {

        current_anim_id = 0;
        current_animation = animations[current_anim_id];


        int dest_id = Random.Range(0, dest_script.dest_pos.Length);
        target_point = dest_script.dest_pos[dest_id].position;

        agent.SetDestination(target_point);

        // Stop distance is 4 to 8 units. The same 0.8 to 1.2 speed goes to both the agent and clip
        // 0, so steps keep pace with movement.
        walk_stop_distance = Random.Range(4.0f, 8.0f);

        float speed = Random.Range(0.8f, 1.2f);

        agent.speed = speed;
        anim[animations[0]].speed = speed;

    }
    #endregion

    /// <summary>
    /// Stores the slot that running_state later uses for soldiers.
    /// </summary>
    public void my_spawn_id(int id) {
        my_pos_id = id;
    }
}
