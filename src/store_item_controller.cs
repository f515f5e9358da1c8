/*
 * Keeps the player's stock of air strikes, medic packs and shields in PlayerPrefs, shows it in the
 * in-game GUI and spends it on request. Awake seeds any missing keys before Start reads them.
 * Start loads the counts before finding the GUI, so the first GUI update comes from Start itself.
 * Each spend decrements the field, writes it back and refreshes the GUI.
 */
using UnityEngine;

public class store_item_controller : MonoBehaviour {

    private GameObject player;

    private InGameGUI gui_script;

    private int air_strike_count;
    private bool can_bombar;

    private int medic_pack_count;

    private int shield_count;

    public GameObject jet;

    void Awake() {
        set_player_prefs();
    }


    // Use this for initialization
    void Start() {

        calculate_variable_values();

        gui_script = GameObject.FindGameObjectWithTag("ingamegui").GetComponent<InGameGUI>();
        set_gui_values();

        can_bombar = true;

        if (GameObject.FindGameObjectWithTag("Player")) {
            player = GameObject.FindGameObjectWithTag("Player");
        }

    }

    public void set_player_prefs() {

        // On first run the stock is one air strike, one medic pack and no shields; existing keys
        // are left alone.
        if (!PlayerPrefs.HasKey("air_strike_count"))
            PlayerPrefs.SetInt("air_strike_count", 1);

        if (!PlayerPrefs.HasKey("medic_pack_count"))
            PlayerPrefs.SetInt("medic_pack_count", 1);

        if (!PlayerPrefs.HasKey("shield_count"))
            PlayerPrefs.SetInt("shield_count", 0);

    }

    public void calculate_variable_values() {
        air_strike_count = PlayerPrefs.GetInt("air_strike_count");
        medic_pack_count = PlayerPrefs.GetInt("medic_pack_count");
        shield_count = PlayerPrefs.GetInt("shield_count");

        // gui_script is still null during Start, so only later calls refresh the GUI from here.
        if (gui_script != null) {
            set_gui_values();
        }
    }

    public void set_gui_values() {

        gui_script.set_items_gui_values(air_strike_count, medic_pack_count, shield_count );
    }


    public void bombard_enemies() {

        if (air_strike_count > 0) {

            // With no tagged player this falls back to the camera position, and then to the
            // origin.
            Vector3 des_point = Vector3.zero;

            if (GameObject.FindGameObjectWithTag("Player") != null) {
               des_point  = GameObject.FindGameObjectWithTag("Player").transform.position;
            }
            else if (Camera.main != null) {
                 des_point = Camera.main.transform.position;
            }            

            // The jet spawns 10 units along -x and 2 below the point, then turns to face it.
            GameObject jet_obj = Instantiate(jet, new Vector3(des_point.x - 10.0f, des_point.y - 2.0f, des_point.z), Quaternion.identity) as GameObject;
            jet_obj.transform.LookAt(des_point);


            consume_air_strike();

        }

    }

    public void consume_air_strike() {

        if (air_strike_count > 0) {
            air_strike_count--;
            PlayerPrefs.SetInt("air_strike_count", air_strike_count);
        }

        set_gui_values();
    }


    public void use_medic_kit() {

        // Nothing is spent when there is no player or no pack left.
        if (player != null && medic_pack_count > 0) {
            player.SendMessage("use_medic_kit");
            medic_pack_count--;
            PlayerPrefs.SetInt("medic_pack_count", medic_pack_count);

            set_gui_values();
        }

    }

}
