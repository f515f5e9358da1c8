/*
 * Shows a shop overlay while is_store_selected is set, as main menu level selection does, and
 * sells medic packs, air strikes and armour for coins. Coin and item counts live in PlayerPrefs.
 * set_player_prefs seeds missing keys in Awake, and get_count_of_items loads them into fields and
 * runs again after each purchase. While the shop is open it stops game time with Time.timeScale 0,
 * and its play and back buttons restore it. Play also sends start_play to the other components on
 * this GameObject.
 */
using UnityEngine;

public class store : MonoBehaviour {

	[Header("Scripts_InScene")]
	[Header("*************")]
	[Header("*************")]
	public GUISkin skin;

	//*************
	//*************
	//Scripts_InScene
	//*************
	//*************

	private bool called = false;

	public bool is_store_selected = false;

	/// <summary>
	/// When set, the play button is hidden and get_count_of_items sends refresh_values after
	/// reloading.
	/// </summary>
	public bool is_game_play = false;
	private int total_coins;
	/// <summary>
	/// While set, the not-enough-coins prompt replaces the shop view until its OK button is
	/// pressed.
	/// </summary>
	private bool show_not_enough_propmt = false;
	private bool show_money_deals = false;

	private GoogleAnalyticsV3 ana_script;

	//*************
	//*************
	//Store_Main
	//*************
	//*************

	[Header("*************")]
	[Header("*************")]
	[Header("Store_Main")]
	public Texture2D store_bg;
	public Rect store_bgR;

	public Rect total_coins_labelR;

	public GUIStyle play_btn;
	public Rect play_btnR;

	public GUIStyle[] medi_pack_screen_btn;
	public Rect[] medi_pack_screen_btnR;
	public Rect medi_pack_labelR;

	public GUIStyle[] air_strike_screen_btn;
	public Rect[] air_strike_screen_btnR;
	public Rect air_strike_labelR;

	public GUIStyle armour_btn;
	public Rect armour_btnR;

	public GUIStyle back_btn;
	public Rect back_btnR;

	//*************
	//*************
	//Not_enough_Coin
	//*************
	//*************

	[Header("Not_enough_Coin")]
	[Header("*************")]
	[Header("*************")]
	public Texture2D black_trans_bg;
	public Texture2D not_coin_main_bg;
	public Rect not_coin_main_bgR = new Rect(0, 0, 1280, 800);
	public Texture2D not_coin_bg;
	public Rect not_coin_bgR;

	public GUIStyle ok_btn;
	public Rect ok_btnR;

	//********************
	//Store_vars
	//********************
	private int[] medi_prices = new int[] { 250 , 400 , 520 };
	/// <summary>
	/// Paired by index with medi_prices: button a buys medi_pack_deal[a] packs for medi_prices[a]
	/// coins, so index 1 gives 3 packs for 400. The medic button arrays may have at most three
	/// entries.
	/// </summary>
	private int[] medi_pack_deal = new int[] { 1 , 3 , 5 };
	private int total_medi_pack;

	/// <summary>
	/// Paired with air_strike_pack_deal the same way; the air-strike button arrays may have at most
	/// three entries.
	/// </summary>
	private int[] air_strike_prices = new int[] { 250 , 400 , 520 };
	private int[] air_strike_pack_deal = new int[] { 1 , 3 , 5 };
	private int total_air_strike_pack;

	private int armour_price = 300;

	private int shield_selected;
	/// <summary>
	/// Loaded from PlayerPrefs "armour_selected" in Start; it holds -1 until armour is bought.
	/// </summary>
	private int armour_type_euiped;
	private float native_width = 1280.0f;
	private float native_height = 800.0f;

	public Rect generic_more_game_btnR = new Rect(0, 0, 100, 100);
	public GUIStyle generic_more_games_btn;
	private string more_games_link = "https://play.google.com/store/apps/details?id=com.example.moregames";

	void Awake() {
		is_store_selected = false;
		set_player_prefs();
	}

	void Start () {
		armour_type_euiped = PlayerPrefs.GetInt("armour_selected");
		get_count_of_items();
	}

	void OnGUI () {

		if ( is_store_selected ) {
			// Scales the 1280x800 layout to the screen the same way the main menu does.
			float rx = Screen.width/native_width;
		    float ry = Screen.height/native_height;
		    GUI.matrix = Matrix4x4.TRS (Vector3.zero, Quaternion.identity, new Vector3(rx, ry, 1.0f));

		    if ( !called ) {
		    	// Freezes time-scaled updates while the shop is open; the play and back buttons
		    	// set the scale back to 1.
		    	Time.timeScale = 0.0f;
		    	called = true;
		    }

		    if ( !show_not_enough_propmt ) {
			    GUI.DrawTexture ( store_bgR, store_bg) ;
			    GUI.Label ( total_coins_labelR, total_coins.ToString(), skin.customStyles[8]);

			    if ( !is_game_play ) {
				    // Clears is_store_selected before sending start_play, so on the next frame the
				    // main menu draws its loading overlay.
				    if ( GUI.Button ( play_btnR, "", play_btn )) {
				    	Time.timeScale = 1.0f;
				    	is_store_selected = false;
				    	SendMessage("start_play");
				    }
				}

			    // Back only closes the overlay; the menu's level selection flag is still set, so
			    // that screen shows again.
			    if ( GUI.Button ( back_btnR, "" , back_btn )) {
			    	Time.timeScale = 1.0f;
			    	is_store_selected = false;
			    }

			    for ( int a = 0; a < medi_pack_screen_btnR.Length ; a++ ) {
			    	if ( GUI.Button ( medi_pack_screen_btnR[a], "", medi_pack_screen_btn[a])) {
			    		buy_medic_pack ( medi_pack_deal[a], medi_prices[a] );
			    	}
			    	GUI.Label (medi_pack_screen_btnR[a], medi_prices[a].ToString(), skin.customStyles[11]);
			    }

			    for ( int b = 0; b < air_strike_screen_btnR.Length ; b++ ) {
			    	if ( GUI.Button ( air_strike_screen_btnR[b], "", air_strike_screen_btn[b])) {
			    		buy_air_strike_pack ( air_strike_pack_deal[b], air_strike_prices[b] );
			    	}
			    	GUI.Label (air_strike_screen_btnR[b], air_strike_prices[b].ToString(), skin.customStyles[11]);
			    }

			    if ( GUI.Button ( armour_btnR, "" , armour_btn)) {
					// This button always buys armour number 0, and pressing it again charges
					// again.
					buy_armour_pack ( 0, armour_price );
			    }
			    GUI.Label ( armour_btnR, armour_price.ToString(), skin.customStyles[18]);
			}
		    if ( show_not_enough_propmt ) {
		    	GUI.DrawTexture ( not_coin_main_bgR, not_coin_main_bg );
		    	GUI.DrawTexture ( new Rect(0, 0, 1280, 800), black_trans_bg);
		    	GUI.DrawTexture ( not_coin_bgR, not_coin_bg );
		    	if ( GUI.Button ( ok_btnR, "" , ok_btn ) ){
		    		show_not_enough_propmt = false;
		    	}
		    }

		    if ( GUI.Button ( generic_more_game_btnR, "", generic_more_games_btn )) {
				Application.OpenURL(more_games_link);
			}
		} else {
			// Re-arms the pause for the next time the store opens.
			called = false;
		}
	}

	/// <summary>
	/// Seeds defaults only for missing keys, so saved progress is kept. A new player starts with 0
	/// coins, one air strike, one medic pack, armour_selected -1 and armour_equipped 0.
	/// </summary>
	void set_player_prefs() {
		if ( !PlayerPrefs.HasKey("total_coins")) {
			PlayerPrefs.SetInt("total_coins", 0);
		}

		if ( !PlayerPrefs.HasKey("air_strike_count")) {
			PlayerPrefs.SetInt("air_strike_count", 1);
		}

		if ( !PlayerPrefs.HasKey("medic_pack_count")) {
			PlayerPrefs.SetInt("medic_pack_count", 1);
		}

		if ( !PlayerPrefs.HasKey("armour_selected")) {
			PlayerPrefs.SetInt("armour_selected", -1);
		}

		if ( !PlayerPrefs.HasKey("armour_equipped")) {
			PlayerPrefs.SetInt("armour_equipped", 0);
		}

		if ( !PlayerPrefs.HasKey("rate_us_pressed")) {
			PlayerPrefs.SetInt("rate_us_pressed",0);
		}
	}

	/// <summary>
	/// Reloads the cached counts from PlayerPrefs, so any values set by set_count_ingame are
	/// replaced by the stored ones.
	/// </summary>
	public void get_count_of_items() {
		total_coins = PlayerPrefs.GetInt("total_coins");
		total_medi_pack = PlayerPrefs.GetInt("medic_pack_count");
		total_air_strike_pack = PlayerPrefs.GetInt("air_strike_count");

		if ( is_game_play ) {
			SendMessage("refresh_values");
		}
	}

	/// <summary>
	/// Charges only when coins cover the full price. With 450 coins, the 400-coin deal leaves 50,
	/// while the 520-coin deal shows the not-enough prompt and changes nothing. Coins and the pack
	/// count are saved before the reload.
	/// </summary>
	public void buy_medic_pack(int medic_count, int current_price) {
		if ( total_coins >= current_price) {
			total_coins = total_coins - current_price;
			PlayerPrefs.SetInt("total_coins", total_coins);
			total_medi_pack = total_medi_pack + medic_count;
			PlayerPrefs.SetInt("medic_pack_count", total_medi_pack);
			get_count_of_items();
		} else {
			show_not_enough_propmt = true;
		}
	}

	/// <summary>
	/// Follows the same rule as buy_medic_pack, for the air_strike_count key.
	/// </summary>
	public void buy_air_strike_pack(int air_strike_count, int current_price) {
		if ( total_coins >= current_price) {
			total_coins = total_coins - current_price;
			PlayerPrefs.SetInt("total_coins", total_coins);
			total_air_strike_pack = total_air_strike_pack + air_strike_count;
			PlayerPrefs.SetInt("air_strike_count", total_air_strike_pack);
			get_count_of_items();
		} else {
			show_not_enough_propmt = true;
		}
	}

	/// <summary>
	/// Charges the price, records the armour number as selected and sets armour_equipped to 1.
	/// </summary>
	public void buy_armour_pack(int armour_no, int current_price) {
		if ( total_coins >= current_price ) {
			total_coins = total_coins - current_price;
			PlayerPrefs.SetInt("total_coins", total_coins);
			armour_type_euiped = armour_no;
			PlayerPrefs.SetInt("armour_selected", armour_no);
			PlayerPrefs.SetInt("armour_equipped", 1);
			get_count_of_items();
		} else {
			show_not_enough_propmt = true;
		}
	}

	/// <summary>
	/// Updates only the in-memory counts, not PlayerPrefs.
	/// </summary>
	public void set_count_ingame(int medic_kit_value, int air_strike_value) {
		total_medi_pack = medic_kit_value;
		total_air_strike_pack = air_strike_value;
	}

	public void make_game_play_false () {
		is_game_play = false;
	}
}
