/*
 * Draws the title screen with Unity's immediate-mode GUI and switches between the main menu,
 * settings, quit dialogue, mission selection and level selection through boolean flags that OnGUI
 * and Update read each frame. Layout rects are authored for a 1280x800 design size and scaled to
 * the device through GUI.matrix. Picking a level sets is_store_selected on the store component on
 * the same GameObject, which hides this menu. The store's play button then sends start_play back,
 * which fixes the level number and loads the scene named "1" asynchronously. Unlock progress and
 * the sound and music choices persist in PlayerPrefs.
 */
using UnityEngine;
using System.Collections;

public class main_menu : MonoBehaviour {

	public static int shield_value;
	public GUISkin skin;
	/// <summary>
	/// Static, so it keeps counting show_ads calls that reached an ads object across reloads of
	/// this menu during the app session.
	/// </summary>
	public static int ads_counter;
	/// <summary>
	/// Scale factors from the 1280x800 design size to the current screen, recomputed every OnGUI;
	/// on a 1920x1200 screen both are 1.5.
	/// </summary>
	private float rx;
	private float ry;
	private float native_width = 1280.0f;
	private float native_height = 800.0f;

	/// <summary>
	/// Screen flags read by OnGUI. The main menu draws only when all four of level, quit, mission
	/// and setting are false; if more than one is set, those screens draw on top of one another.
	/// </summary>
	private bool is_level_selection = false;
	private bool is_quit_dia = false;
	private bool is_mission_selection = false;
	/// <summary>
	/// Set by start_play; once it is true, OnGUI draws only the loading overlay.
	/// </summary>
	private bool is_loading = false;

	private store store_script;
	private bool is_shield_selection = false;
	private bool is_store_prompt = false;
	private bool is_setting = false;
	private int selected_mission;
	/// <summary>
	/// Highest unlocked level number, read from PlayerPrefs in Start; the mission and level buttons
	/// compare against it.
	/// </summary>
	private int levels_unlocked;
	private GameObject ads_obj;
	private int[] shield_count_array;
	private int max_type_of_shields = 5;
	private int shield_selected = -1;

	public GameObject rate_us_panel_obj;
	public GameObject ads_panel_obj;

	//*************
	//*************
	//Main_Menu_Screen
	//*************
	//*************

	[Header("Main_Menu_Screen")]
	public Texture2D main_menu_bg;
	public Rect main_menu_bgR = new Rect(0, 0, 1280, 800);
	public Texture2D header;
	public Rect header_R;
	public Texture2D footer;
	public Rect footer_R;
	public Texture2D title;
	public Rect title_R;

	public GUIStyle play_btn;
	public Rect play_btnR;

	public GUIStyle settings_btn;
	public Rect settings_btnR;
	public GUIStyle rate_us_btn;
	public Rect rate_us_btnR;
	public GUIStyle share_btn;
	public Rect share_btnR;
	public GUIStyle more_games_btn;
	public Rect more_games_btnR;
	public GUIStyle store_btn;
	public Rect store_btnR;

	public GUIStyle close_btn;
	public Rect close_btnR;

	//*************
	//*************
	//Quit_Dialogue
	//*************
	//*************

	[Header("*************")]
	[Header("*************")]
	[Header("Quit_Dialogue")]
	public Texture2D quit_bg;
	public Rect quit_bgR;
	public GUIStyle yes_btn;
	public Rect yes_btnR;
	public GUIStyle no_btn;
	public Rect no_btnR;

	public GUIStyle quit_more_games_btn;
	public Rect quit_more_games_btnR;
	public GUIStyle quit_rate_us_btn;
	public Rect quit_rate_us_btnR;

	public GUIStyle[] hot_games_btn;
	public Rect[] hot_games_btnR;
	/// <summary>
	/// Target for each hot-game button by index, so hot_games_btnR and hot_games_btn need no more
	/// entries than this array.
	/// </summary>
	private string[] links = new string[] { "https://play.google.com/store/apps/details?id=com.example.hotgame", "https://play.google.com/store/apps/details?id=com.example.hotgame" ,"https://play.google.com/store/apps/details?id=com.example.hotgame" };

	//*************
	//*************
	//Level_selection
	//*************
	//*************

	[Header("*************")]
	[Header("*************")]
	[Header("Level_selection")]

	public Texture2D level_selection_bg;
	public Texture2D level_selection_title;
	public Rect level_selection_titleR;
	public GUIStyle level_btn;
	public GUIStyle level_locked_btn;
	public Rect[] level_btnR;

	//*************
	//*************
	//Mission_Selection
	//*************
	//*************

	[Header("*************")]
	[Header("*************")]
	[Header("Mission_Selection")]
	public GUIStyle[] mission_selection_btn;
	public Rect[] mission_selection_btnR;
	public GUIStyle missionb_selection_locked_btn;

	public Texture2D mission_selection_bg;
	public Texture2D mission_selection_label;
	public Rect mission_selection_labelR;
	public GUIStyle back_btn;
	public Rect back_btnR;

	private GoogleAnalyticsV3 ana_script;

	//*************
	//*************
	//Settings_Selection
	//*************
	//*************

	[Header("*************")]
	[Header("Settings_Selection")]
	[Header("*************")]
	public Texture2D settings_bg;
	public Rect settings_bgR;
	/// <summary>
	/// True means muted; it is stored as the PlayerPrefs value "yes" under "Sound" or "Music".
	/// </summary>
	private bool isSoundMute;
	private bool isMusicMute;
	public GUIStyle sound_btn;
	public Rect soundR ;
	public GUIStyle music_btn;
	public Rect music_btnR;
	public Rect settings_backR;

	public Share share_script;
	public GUIStyle generic_more_games_btn;
	public Rect generic_more_game_btnR = new Rect(0, 0, 100, 100);
	private string more_games_link = "https://play.google.com/store/apps/details?id=com.example.moregames";
	public Texture2D black_tex;
	public static string rate_us_string = "https://play.google.com/store/apps/details?id=com.example.moregames";

	/// <summary>
	/// Restores the mute states before the first OnGUI so each toggle shows the right face: a muted
	/// toggle uses its active style as normal, an unmuted one its focused style.
	/// </summary>
	void Awake() {
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
		Screen.orientation = ScreenOrientation.AutoRotation;

		shield_value = 0;
		shield_selected = -1;

		get_shield_count_array();

		if (PlayerPrefs.GetString("Music") == "yes") {
			isMusicMute = true;
			music_btn.normal = music_btn.active;
		} else {
			isMusicMute = false;
			music_btn.normal = music_btn.focused;
		}

		if (PlayerPrefs.GetString("Sound") == "yes") {
			isSoundMute = true;
			sound_btn.normal = sound_btn.active;
		} else {
			isSoundMute = false;
			sound_btn.normal = sound_btn.focused;
		}
	}

	void Start () {
		store_script = gameObject.GetComponent<store>();

		// A fresh install starts with level 1 unlocked, so mission 0 and its first level are
		// playable.
		if ( !PlayerPrefs.HasKey("levels_unlocked")) {
			PlayerPrefs.SetInt("levels_unlocked",1);
		}


		levels_unlocked = PlayerPrefs.GetInt("levels_unlocked");

		// The ads object is optional; when nothing carries the tag, ads_obj stays null and
		// show_ads does nothing.
		if ( GameObject.FindGameObjectWithTag("ads_obj") != null ) {
			ads_obj = GameObject.FindGameObjectWithTag("ads_obj");
		}
	}

	void Update () {
		// Escape closes only the topmost screen, checked in the order settings, levels, missions.
		// On the main menu it opens the quit dialogue, as the phone's back button does.
		if ( Input.GetKeyUp(KeyCode.Escape)) {

			if ( is_setting ) {
				is_setting = false;
			} else if ( is_level_selection ) {
				is_level_selection = false;
			} else if ( is_mission_selection ) {
				is_mission_selection = false;
			} else {
				// While the quit dialogue is already open, Escape falls through to here and leaves
				// it open.
				is_quit_dia = true;
			}
		}
	}


	/// <summary>
	/// The early returns set priority: an active rate-us panel hides everything, then the loading
	/// overlay, then the store, which draws itself from its own component.
	/// </summary>
	void OnGUI () {
		if ( rate_us_panel.is_rate_us ) {
			return;
		}
		if ( is_loading ) {
			// Sized from Screen.width and Screen.height rather than from the 1280x800 design
			// rects.
			GUI.DrawTexture ( new Rect(0, 0, Screen.width, Screen.height), black_tex );
			GUI.Label ( new Rect ( (Screen.width / 2 ) -20, (Screen.height / 2 ) -20, 0, 0) , "Loading...", skin.customStyles[3]);
			return;
		}
		if ( store_script.is_store_selected ) {
			return;
		}

		rx = Screen.width/native_width;
	    ry = Screen.height/native_height;
	    GUI.matrix = Matrix4x4.TRS (Vector3.zero, Quaternion.identity, new Vector3(rx, ry, 1.0f));

	    if ( !is_level_selection && !is_quit_dia && !is_mission_selection && !is_setting) {
			show_main_menu();
		}

	    if ( is_setting ) {
	    	show_settings_dialogue();
	    }

	    if ( is_quit_dia ) {
		    show_quit_dialogue();
		}

	    if ( is_mission_selection ) {
	    	show_mission_selection();
	    }

	    if ( is_level_selection ) {
	    	show_level_selection();
	    }

	    // Sits outside the flag checks, so it shows on every menu screen.
	    if ( GUI.Button ( generic_more_game_btnR, "", generic_more_games_btn )) {
	    	Application.OpenURL(more_games_link);
	    }
	}

	public void show_main_menu() {
		GUI.DrawTexture ( title_R, title );
		GUI.DrawTexture ( header_R, header );
		GUI.DrawTexture ( footer_R, footer );

		// Play opens mission selection and hides the ads panel; the back button on mission
		// selection shows the panel again.
		if ( GUI.Button ( play_btnR, "", play_btn)) {
			Camera.main.SendMessage("Click");
			is_mission_selection = true;
			if ( ads_panel_obj != null ) {
				ads_panel_obj.SetActive(false);
			}
		}

		if ( GUI.Button ( settings_btnR, "", settings_btn)) {
			Camera.main.SendMessage("Click");
			is_setting = true;
		}

		if ( GUI.Button ( rate_us_btnR, "", rate_us_btn)) {
			Camera.main.SendMessage("Click");
			Application.OpenURL(rate_us_string);
		}

		if ( GUI.Button ( more_games_btnR, "", more_games_btn)) {
			Camera.main.SendMessage("Click");
			Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.moregames");
		}

		if ( GUI.Button ( share_btnR, "", share_btn)) {
			Camera.main.SendMessage("Click");
			share_script.CallToShare();
		}

		// When a rate-us panel object is assigned, closing shows that panel instead of quitting.
		if ( GUI.Button ( close_btnR, "", close_btn)) {
			Camera.main.SendMessage("Click");
			if ( rate_us_panel_obj != null ) {
				rate_us_panel_obj.SetActive(true);
			} else {
				Application.Quit();
			}

		}
	}

	public void show_settings_dialogue () {
		GUI.DrawTexture ( main_menu_bgR, main_menu_bg );

		GUI.DrawTexture ( settings_bgR, settings_bg );

		// Each press flips the mute flag and writes it to PlayerPrefs and to GameManager1's static
		// flag. It also swaps the normal style so the button keeps showing the new state.
		if ( GUI.Button ( soundR, "", sound_btn )) {
			if ( !isSoundMute ) {
				Camera.main.SendMessage("Click");
				sound_btn.normal = sound_btn.active;
				isSoundMute = true;
				PlayerPrefs.SetString("Sound","yes");
				GameManager1.isSoundMute = true;
			} else {
				Camera.main.SendMessage("Click");
				sound_btn.normal = sound_btn.focused;
				isSoundMute = false;
				PlayerPrefs.SetString("Sound","no");
				GameManager1.isSoundMute = false;
			}
		}

		if ( GUI.Button ( music_btnR, "", music_btn )) {
			if ( !isMusicMute ) {
				Camera.main.SendMessage("Click");
				music_btn.normal = music_btn.active;
				isMusicMute = true;
				PlayerPrefs.SetString("Music","yes");
				GameManager1.isMusicMute = true;
			} else {
				Camera.main.SendMessage("Click");
				music_btn.normal = music_btn.focused;
				isMusicMute = false;
				PlayerPrefs.SetString("Music","no");
				GameManager1.isMusicMute = false;
			}
		}

		if ( GUI.Button ( settings_backR, "", back_btn )) {
			Camera.main.SendMessage("Click");
			is_setting = false;
		}
	}

	public void show_mission_selection () {
		GUI.DrawTexture ( new Rect (0, 0, 1280, 800), mission_selection_bg );
		GUI.DrawTexture ( mission_selection_labelR, mission_selection_label);

		// Mission a unlocks once more than a*10 levels are unlocked. With levels_unlocked at 11,
		// missions 0 and 1 are open and mission 2 stays locked. mission_selection_btn needs an
		// entry for each rect.
		for ( int a = 0; a < mission_selection_btnR.Length; a++ ) {
			if ( levels_unlocked > a * 10 ) {
				if ( GUI.Button ( mission_selection_btnR[a], "", mission_selection_btn[a] ) ) {
					Camera.main.SendMessage("Click");
					// Kept for show_level_selection, which derives the level numbers from it.
					selected_mission = a;
					is_mission_selection = false;
					is_level_selection = true;
					show_ads();
				}
			} else {
				if ( GUI.Button ( mission_selection_btnR[a], "", missionb_selection_locked_btn ) ) {
					Camera.main.SendMessage("Click");
				}
			}
		}
		if ( GUI.Button(back_btnR,"",back_btn)) {
			Camera.main.SendMessage("Click");
			is_mission_selection=false;
			is_level_selection = false;
			if ( ads_panel_obj != null ) {
				ads_panel_obj.SetActive(true);
			}
		}
	}

	public void show_level_selection () {
		GUI.DrawTexture ( new Rect (0, 0, 1280, 800), level_selection_bg );
		GUI.DrawTexture ( level_selection_titleR, level_selection_title);

		// First level of the chosen mission. minimum grows by one per button, so in mission 1
		// button a is level 10 + a. For example, button 3 is level 13 and opens only when
		// levels_unlocked is at least 13.
		int minimum = 1 + (selected_mission * 10);

		// Buttons use indices 1 to 10, so level_btnR needs at least 11 rects, and entry 0 is never
		// drawn.
		for (int a = 1; a <= 10; a++ ) {
			if ( levels_unlocked >= minimum ) {
				if ( GUI.Button(level_btnR[a],"",level_btn)) {
					Camera.main.SendMessage("Click");
					// Records the level and opens the store overlay. is_level_selection stays
					// true, so start_play keeps this level number when the store's play button
					// calls it.
					GameManager.level_no = minimum;
					store_script.is_store_selected = true;
				}
				// Shows the number within the mission, 1 to 10, not the absolute level.
				GUI.Label ( level_btnR[a], a.ToString() , skin.customStyles[2]);
			} else {
				if ( GUI.Button(level_btnR[a],"",level_locked_btn)) {
					Camera.main.SendMessage("Click");
				}
			}
			minimum ++;
		}
		if ( GUI.Button(back_btnR,"",back_btn)) {
			Camera.main.SendMessage("Click");
			is_level_selection=false;
			is_mission_selection = true;
		}

	}

	public void show_quit_dialogue () {
		GUI.DrawTexture ( quit_bgR, quit_bg );
		if ( GUI.Button ( yes_btnR, "" , yes_btn)) {
			Camera.main.SendMessage("Click");
			Application.Quit();
		}

		if ( GUI.Button ( no_btnR, "" , no_btn)) {
			Camera.main.SendMessage("Click");
			is_quit_dia = false;
		}

		if ( GUI.Button ( quit_more_games_btnR, "", quit_more_games_btn ) ) {
			Camera.main.SendMessage("Click");
			Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.moregames");
		}

		if ( GUI.Button ( quit_rate_us_btnR, "", quit_rate_us_btn ) ) {
			Camera.main.SendMessage("Click");
			Application.OpenURL(rate_us_string);
		}

		for ( int a = 0; a < hot_games_btnR.Length; a++ ) {
			if ( GUI.Button ( hot_games_btnR[a], "", hot_games_btn[a] ) ) {
				Camera.main.SendMessage("Click");
				Application.OpenURL(links[a]);
			}
		}
	}

	/// <summary>
	/// Loads the scene named "1" asynchronously; nothing in this class clears is_loading, so the
	/// overlay stays up meanwhile.
	/// </summary>
	IEnumerator load_level() {
		AsyncOperation async_operation = Application.LoadLevelAsync("1");
		yield return async_operation;
	}

	/// <summary>
	/// For each key shield_0 to shield_4 that is missing, stores a default of 0 in PlayerPrefs.
	/// Every slot of shield_count_array is set to 1 without reading the stored values.
	/// </summary>
	public void get_shield_count_array(){
		shield_count_array = new int[max_type_of_shields];

		for ( int a = 0; a < max_type_of_shields; a ++ ) {
			if ( !PlayerPrefs.HasKey("shield_"+a)) {
				PlayerPrefs.SetInt("shield_"+a,0);
			}
			shield_count_array[a] = 1;
		}
	}

	/// <summary>
	/// Called by the store component through SendMessage when its play button is pressed. The level
	/// chosen in level selection is kept while that screen is still flagged. Otherwise, or if
	/// GameManager.level_no is still 0, the level becomes the highest unlocked one. The method then
	/// shows the loading overlay and starts the scene load.
	/// </summary>
	public void start_play() {
		if ( GameManager.level_no == 0 ) {
			GameManager.level_no = levels_unlocked;
		}

		if ( !is_level_selection ) {
			GameManager.level_no = levels_unlocked;
		}
		is_loading = true;
		StartCoroutine(load_level());
	}

	/// <summary>
	/// Counts an ad and requests it only when Start found the tagged ads object.
	/// </summary>
	public void show_ads() {

		if ( ads_obj != null ) {
			ads_counter++;
			ads_obj.SendMessage("distribute_ads");
		}
	}
}
