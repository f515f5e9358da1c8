/*
 * Moves an enemy projectile in a straight line to a fixed point and damages the player on contact;
 * rockets also explode and can hurt the player when they arrive.
 */
using UnityEngine;

public class enemy_bullet_mover : MonoBehaviour {
    [HideInInspector]
    public  Vector3 target;

    public  bool is_rocket;

    public float damage = 2.0f;
    
    void Awake() {
        transform.LookAt(target);
    }

	// Use this for initialization
	void Start () {


        if (!is_rocket)
            define_damage();

        transform.LookAt(target);
	}
	
	// Update is called once per frame
	void Update () {

        // The zero vector counts as "no target yet", so a bullet whose target was never assigned
        // stays where it is.
        if (target == Vector3.zero) return;

        if (transform.position == target) {

            if (is_rocket) {
                this.gameObject.SendMessage("show_explosion");

                // Range(1, 5) yields 1 to 4, so a rocket that reaches its point hurts the player
                // for 7 one time in four.
                if (Random.Range(1, 5) == 3 && GameObject.FindGameObjectWithTag("Player") != null) {
                    GameObject.FindGameObjectWithTag("Player").SendMessage("make_damage", 7);
                }

            }

            Destroy(gameObject);

            return;
        }
        transform.position = Vector3.MoveTowards(transform.position, target, 100.0f * Time.deltaTime);
	}


    void OnTriggerEnter( Collider other) {

        if (other.CompareTag("Player")) {
            other.SendMessage("make_damage", damage);

            if (is_rocket) {
                this.gameObject.SendMessage("show_explosion");
                this.gameObject.SendMessage("Active");
            }
            
        }
    }


    public void define_damage() {

            // Clamp keeps non-rocket damage between 5 and 11 whatever the level: level 16 gives 8,
            // level 30 gives 15, clamped to 11.
            damage  = Mathf.Clamp( GameManager.level_no / 2, 5.0f, 11.0f);

    }
}
