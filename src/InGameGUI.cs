/*
 * Draws the in-level GUI and runs the end-of-level flow through the Mode field: 0 is the playing
 * HUD, 1 the pause screen and 2 the win or lose screen. Other scripts push health through
 * health_changes, item stock through set_items_gui_values and the outcome through game_is_ended.
 * game_is_ended scores the run into PlayerPrefs and switches to Mode 2 after a short delay.
 * Pausing sets Time.timeScale to 0, and each button that leaves the pause or end screens sets it
 * back to 1 before reloading a scene. Static counters survive scene reloads and decide how often
 * ads and the rate prompt appear.
 */
using UnityEngine;
using System.Collections;

public class InGameGUI : MonoBehaviour {
	/// <summary>
	/// Static, so it keeps counting across level reloads; it grows only when show_ads finds an ads
	/// object.
	/// </summary>
	public static int ads_counter;
	public GameObject rocket_launcher_obj;
	/// <summary>
	/// Reference resolution that every Rect is authored in; OnGUI scales from it to the real
	/// screen.
	/// </summary>
	private float native_width=1280f;
	private float native_height=800f;	
	public int total_level_rockets;	
	/// <summary>
	/// 0 shows the HUD, 1 the pause screen, 2 the end screen; Awake resets it to 0.
	/// </summary>
	[HideInInspector]
	public int Mode;
	/// <summary>
	/// Makes game_is_ended act only on the first outcome it is given.
	/// </summary>
	bool is_game_ended;
	/// <summary>
	/// True for a win; set in game_is_ended before calculate_scores reads it.
	/// </summary>
	bool game_status;
	int soldier_killed;
	int humvee_destroyed;
	int heli_destroyed;
	int total_coins;
	int player_health;
	int level_no;
	[HideInInspector]
	public int rocket_remaining;
	[HideInInspector]
	public bool should_show_crosshair;
	[HideInInspector]
	public bool red_cross_hair;
	/// <summary>
	/// Random.Range with an int upper bound excludes that bound, so this is always a valid index
	/// into failure_string.
	/// </summary>
	int failure_rand;
	int total_air_strikes;
	int total_shields;
	int total_medic_packs;
	store_item_controller store_controller;
	/// <summary>
	/// Health reported above 100 becomes shield; the HUD shows it only while it is positive.
	/// </summary>
	int shield_value;
	store store_script;
	int last_saved_missile_count;
	[HideInInspector]
	public bool can_fire;//to check whether rockets fire can start
	GameObject gui_buttons;
	GameObject ads_obj;
	GoogleAnalyticsV3 ana_script;
	int store_random_help_index;
	bool should_show_rate_us;
	/// <summary>
	/// Starts at 1 and is incremented at each game end, so the rate prompt is considered only on
	/// every second finished level.
	/// </summary>
	public static int rate_us_iterator = 1;
	string[] failure_string=new string[4]
	{
		"Losing health too soon?\nGet a med kit and last longer!",
		"Out of major firepower?\nVisit the armory to get blasting\n at it again!",
		"Protect yourself from bullets\n with this Kevlar coated armor",
		"Feeling overwhelmed?\nOrder in the airforce to \n eliminate the resistance"
	};
	void Awake()
	{
		Mode = 0;
		player_health=100;
		Screen.sleepTimeout=SleepTimeout.NeverSleep;
		Screen.orientation = ScreenOrientation.LandscapeLeft;
	}
	
	// Use this for initialization
	void Start () 
	{
		store_script=gameObject.GetComponent<store>();	
		level_no=GameManager.level_no;
		total_level_rockets=enemy_spawner.max_rockets;
		store_controller=GameObject.FindGameObjectWithTag("air_strike_controller").GetComponent<store_item_controller>();
		// Snapshot that refresh_values compares against to tell whether the stored missile count
		// has grown.
		last_saved_missile_count=PlayerPrefs.GetInt("saved_missiles",0);
		can_fire=false;
		gui_buttons=GameObject.FindGameObjectWithTag("gui_buttons");
		if(GameObject.FindGameObjectWithTag("ads_obj")!=null)
		{
			ads_obj=GameObject.FindGameObjectWithTag("ads_obj");
		}
		red_cross_hair=false;
		if(!PlayerPrefs.HasKey("video_watched"))
		{
			PlayerPrefs.SetInt("video_watched",0);
		}
	}
	void Update()
	{
		// The back key closes the rate prompt, as its close button does.
		if(Input.GetKeyUp(KeyCode.Escape) && should_show_rate_us)
		{
			should_show_rate_us=false;
		}
	}
	
	
	#region InGame_Main
	[Header("*************")]
	[Header("*************")]
	[Header("InGame_Main")]
	public GUIStyle pause_btn;
	public Rect pause_btnR;
	public Texture2D health_label_tray;
	public Rect health_label_trayR;
	public Texture2D no_of_enemies_tray;
	public Rect no_of_enemies_trayR;	
	public Rect health_labelR;
	public Rect missile_labelR;
	public GUIStyle air_strike_btn;
	public Rect air_strike_btnR;
	public Rect air_strike_labelR;
	public Texture2D shield_texture;
	public Rect shield_textureR;
	public Rect shield_labelR;
	public GUIStyle medic_pack_btn;
	public Rect medic_pack_btnR;
	public Rect medic_pack_lebelR;
	#endregion
	
	
	#region Pause_Screen
	[Header("*************")]
	[Header("Pause_Screen")]
	[Header("*************")]
	public Texture2D black_trans_bg;
	public Texture2D pause_bg;
	public Rect pause_bgR;
	public GUIStyle home_btn;
	public Rect home_btnR;
	public GUIStyle restart_btn;
	public Rect restart_btnR;
	public GUIStyle resume_btn;
	public Rect resume_btnR;
	public Texture2D pause_text;
	public Rect pause_textR;
	#endregion
	
	#region Game_End_Win
	[Header("Game_End_Win")]
	[Header("*************")]
	[Header("*************")]
	public Texture2D game_won_bg;
	public Rect game_won_bgR;
	public Texture2D game_lost_bg;
	public Rect game_lost_bgR;
	public Rect[] win_label_R;	
	public GUIStyle next_btn;
	public Rect[] final_buttonsR;//home,rate us,next
	public GUISkin skin;
	#endregion
	
	#region Crosshair
	public Texture2D crosshair;
	public Texture2D red_crosshair_tex;
	public Rect crosshairR;
	#endregion
	
	#region Failure_Prompt
	[Header("*************")]
	[Header("*************")]
	[Header("Failure_Prompt")]
	public GUIStyle buy_btn;
	public Rect buy_btnR;
	public Rect failure_restart_btnR;
	public Rect failure_home_btnR;
	public Rect failure_text_labelR;
	public Texture2D  game_end_trans_bg;
	#endregion
	
	#region Rate_Us
	[Header("*************")]
	[Header("Rate_Us")]
	[Header("*************")]
	public Texture2D transparent_black;
	public Texture2D rate_us_bg;
	public Rect rate_us_bgR;
	public GUIStyle rate_us_btn;
	public Rect rate_us_btnR;
	public GUIStyle close_btn;
	public Rect close_btnR;
	#endregion
	public GUIStyle generic_more_games_btn;
	public Rect generic_more_game_btnR=new Rect(0,0,100,100);
	string more_games_link="https://play.google.com/store/apps/details?id=com.example.moregames";
	public GameObject ads_panel_obj;
	void OnGUI()
	{		
		// While another panel owns the screen, nothing here is drawn, including the more-games
		// button.
		if(rate_us_panel.is_rate_us)
		{
			return;
		}
		if(store_script.is_store_selected)
		{
			return;
		}
		// For example, a 1920x1200 screen gives x = 1.5 and y = 1.5, so a Rect at (100,100) draws
		// at (150,150); the axes scale separately, so other aspect ratios stretch the layout.
		float x=Screen.width/native_width;
		float y=Screen.height/native_height;			
		GUI.matrix=Matrix4x4.TRS(Vector3.zero,Quaternion.identity,new Vector3(x,y,1));
			
		switch(Mode)
		{
			#region InGame_Main
			case 0:
				// Pausing freezes gameplay, hides the separate on-screen controls and shows ads;
				// the resume button in case 1 undoes each of these steps.
				if(GUI.Button(pause_btnR,"",pause_btn))
				{	
					if(gui_buttons!=null)		
					{
						gui_buttons.SetActive(false);
					}
					Time.timeScale=0;					
					Mode=1;
					if(ads_panel_obj!=null)
					{
						ads_panel_obj.SetActive(true);
					}
					show_ads();
				}					
				GUI.DrawTexture(health_label_trayR,health_label_tray);
				GUI.DrawTexture(no_of_enemies_trayR,no_of_enemies_tray);
				GUI.Label(health_labelR,player_health.ToString(),skin.customStyles[4]);
				GUI.Label(missile_labelR,GameManager.soldier_killed.ToString(),skin.customStyles[4]);
				
				if(GUI.Button(air_strike_btnR,"",air_strike_btn))
				{
					// With air strikes in stock, one is used; otherwise the current counts go to
					// the store and it opens, and OnGUI then returns early until the store closes.
					if(total_air_strikes>0)
					{
						store_controller.bombard_enemies();
						Camera.main.SendMessage("play_request_air_strike",SendMessageOptions.DontRequireReceiver);
					}
					else
					{	
						store_script.set_count_ingame(total_medic_packs,total_air_strikes);
						store_script.is_store_selected=true;
					}	
						
				}
				GUI.Label(air_strike_labelR,total_air_strikes.ToString(),skin.customStyles[6]);
					
				if(shield_value>0)
				{
					GUI.DrawTexture(shield_textureR,shield_texture);
					GUI.Label(shield_labelR,shield_value.ToString(),skin.customStyles[4]);
				}
				if(GUI.Button(medic_pack_btnR,"",medic_pack_btn))
				{
					if(total_medic_packs>0)
					{							
						store_controller.use_medic_kit();
						
					}
					else
					{
						store_script.set_count_ingame(total_medic_packs,total_air_strikes);
						store_script.is_store_selected=true;
					}
				}
				GUI.Label(medic_pack_lebelR,total_medic_packs.ToString(),skin.customStyles[6]);
			
				break;
			#endregion
			#region Pause_Screen
			case 1:
				GUI.DrawTexture(pause_bgR,pause_bg);	
								
				if(GUI.Button(resume_btnR,"",resume_btn))
				{
					Time.timeScale=1;					
					Mode=0;
					if(gui_buttons!=null)
					{
						gui_buttons.SetActive(true);
					}
					if(ads_panel_obj!=null)
					{
						ads_panel_obj.SetActive(false);
					}					
				}
				
				if(GUI.Button(restart_btnR,"",restart_btn))
				{
					Time.timeScale=1;
					// timeScale is global and survives the reload, so it must be reset to 1 first
					// or the restarted level stays frozen.
					Application.LoadLevel(Application.loadedLevel);
				}
				if(GUI.Button(home_btnR,"",home_btn))
				{
					Time.timeScale=1;
					Application.LoadLevel("main_menu");
				}	
					
				break;
			#endregion
			#region Game_End
			case 2:	
				if(game_status)				
				{
					// The rate prompt stands in for the win screen until it is used or closed; the
					// return also skips the more-games button on those frames.
					if(should_show_rate_us)
					{
						GUI.DrawTexture(rate_us_bgR,rate_us_bg);
						if(GUI.Button(rate_us_btnR,"",rate_us_btn))
						{
							PlayerPrefs.SetInt("rate_us_pressed",1);
							should_show_rate_us=false;
							Application.OpenURL(main_menu.rate_us_string);						
						}
						if(GUI.Button(close_btnR,"",close_btn))
						{
							should_show_rate_us=false;
						}
						
						return;
					}	
					//Player has Won				
					GUI.DrawTexture(game_won_bgR,game_won_bg);						
					GUI.Label(win_label_R[3]	,total_coins.ToString(),skin.customStyles[19]);		
					if(GUI.Button(final_buttonsR[0],"",home_btn))
					{
						Time.timeScale=1;
						Application.LoadLevel("main_menu");	
					}
						
					if(GUI.Button(final_buttonsR[1],"",rate_us_btn))
					{
						should_show_rate_us=false;
						Application.OpenURL(main_menu.rate_us_string);
					}
											
					// The next level reloads the same scene; the raised number goes into the
					// static GameManager.level_no, which Start reads back after the reload.
					if(GUI.Button(final_buttonsR[2],"",next_btn))
					{	
						Time.timeScale=1;						
						level_no++;
						GameManager.level_no=level_no;
						Debug.Log(level_no);
						Application.LoadLevel(Application.loadedLevel);	
					}
						
				}
				else
				{			
					
					GUI.DrawTexture(game_lost_bgR,game_lost_bg);			
					GUI.Label(failure_text_labelR,failure_string[failure_rand],skin.customStyles[4]);
					if(GUI.Button(buy_btnR,"",buy_btn))
					{
						// Opens the store without first passing the item counts, unlike the HUD
						// buttons.
						store_script.is_store_selected=true;
					}
					
					if(GUI.Button(failure_home_btnR,"",home_btn))
					{
						Time.timeScale=1;
						Application.LoadLevel("main_menu");
					}
					if(GUI.Button(failure_restart_btnR,"",restart_btn))
					{
						Time.timeScale=1;
						Application.LoadLevel(Application.loadedLevel);
					}
				}
				break;				
			#endregion	
		}
		// Drawn after the switch, so it appears in every mode except on frames that returned
		// early.
		if(GUI.Button(generic_more_game_btnR,"",generic_more_games_btn))
		{
			Application.OpenURL(more_games_link);
		}
	}		
	
	public void game_is_ended(bool status)
	{	
		if(!is_game_ended)
		{		
			is_game_ended=true;
			game_status=status;
			// One hint is picked for the lose screen.
			failure_rand=Random.Range(0,failure_string.Length);
			// Must run after game_status is set, because coins are banked and a level is unlocked
			// only on a win.
			calculate_scores();
			
			check_for_rockets();				
			// Invoke counts scaled time, so these delayed calls depend on timeScale not being 0.
			// The rate check at 0.25 s runs just after the switch to Mode 2.
			Invoke("make_game_end_mode",0.2f);
					
			if(gui_buttons!=null)		
			{
				gui_buttons.SetActive(false);
			}	
			if(store_script!=null)
			{
				store_script.make_game_play_false();
			}
			Invoke("check_is_heyzap_avail",0.25f);
			show_ads();
			if(ads_panel_obj!=null)
			{
				ads_panel_obj.SetActive(true);
			}
		}
		
	}
	
	public void make_game_end_mode()
	{		
		Mode=2;		
	}
	
	public void calculate_scores()
	{
		soldier_killed=GameManager.soldier_killed;
		humvee_destroyed=GameManager.humvee_destroyed;
		heli_destroyed=GameManager.heli_destroyed;
		// For example, 10 soldiers, 2 humvees and 1 helicopter give 20 + 10 + 10 = 40 coins.
		total_coins=soldier_killed*2+humvee_destroyed*5+heli_destroyed*10;
		if(game_status)//if player has won the game
		{		
			int tc=PlayerPrefs.GetInt("total_coins");
			tc+=total_coins;
			PlayerPrefs.SetInt("total_coins",tc);
			int unlocked=PlayerPrefs.GetInt("levels_unlocked");
			// Unlocks one more level only when the player beats the highest unlocked level;
			// replaying an earlier level leaves the count as it is.
			if(level_no>=unlocked)
			{			
				unlocked++;				
				PlayerPrefs.SetInt("levels_unlocked",unlocked);
			}
			Camera.main.SendMessage("play_mission_accomplish_sound",SendMessageOptions.DontRequireReceiver);

		}		
	}	
	public void health_changes(int overall_damage)
	{
		// The argument is the total damage so far, not a change. For example, -30 gives 130, which
		// splits into 30 shield and 100 health, while 120 gives -20, which is clamped to 0.
		player_health=100-overall_damage;
		shield_value=0;
		if(player_health>100)
		{
			shield_value=player_health-100;
			player_health=100;
		}				
		if(player_health<0)
		{
			player_health=0;
		}				
	}
	public void check_for_rockets()
	{
		// Stores the smaller of the rockets remaining and the saved count. For example, with 5
		// saved, 3 remaining stores 3 and 8 remaining keeps 5.
		int current_saved_missiles=PlayerPrefs.GetInt("saved_missiles",0);
		if(rocket_remaining>current_saved_missiles)
		{		
			PlayerPrefs.SetInt("saved_missiles",current_saved_missiles);			
		}
		else
		{
			PlayerPrefs.SetInt("saved_missiles",rocket_remaining);
		}	
	}
	/// <summary>
	/// The HUD shows these values and uses them to choose between using an item and opening the
	/// store.
	/// </summary>
	public void set_items_gui_values(int air_strike_value, int medic_pack_value,int shield_count_value)
	{
		total_air_strikes=air_strike_value;
		total_medic_packs=medic_pack_value;
		total_shields=shield_count_value;
		
	}
	
	
	public void start_play()
	{
		Time.timeScale=1;
		Application.LoadLevel(Application.loadedLevel);		
	}
	/// <summary>
	/// Has the store controller recompute its values, then logs how many missiles were added since
	/// the snapshot taken in Start; nothing is logged without a rocket launcher object.
	/// </summary>
	public void refresh_values()
	{
		store_controller.calculate_variable_values();		
		int modified_saved_missiles_count=PlayerPrefs.GetInt("saved_missiles",0);
		if(modified_saved_missiles_count>last_saved_missile_count && rocket_launcher_obj!=null)
		{
			int rockets_to_be_thrown=modified_saved_missiles_count-last_saved_missile_count;
			print(rockets_to_be_thrown);
		}
		else if(rocket_launcher_obj!=null)
		{
		}
	}
	/// <summary>
	/// Sets can_fire after 0.3 s of scaled time; it has to be started as a coroutine.
	/// </summary>
	public IEnumerator permit_to_fire()
	{
		yield return new WaitForSeconds(0.3f);
		can_fire=true;
	}
	/// <summary>
	/// Does nothing when Start found no ads object; the message is sent without
	/// DontRequireReceiver, so that object must handle distribute_ads.
	/// </summary>
	public void show_ads()
	{
		if(ads_obj!=null)
		{
			ads_counter++;
			ads_obj.SendMessage("distribute_ads");
		}
	}
	public void check_is_heyzap_avail()
	{
		rate_us_iterator++;
		// The iterator starts at 1, so the first game end makes it 2 and can prompt, while the
		// second makes it 3 and cannot; once rate_us_pressed is 1, the prompt never shows again.
		if(PlayerPrefs.GetInt("rate_us_pressed")==0 && rate_us_iterator%2==0)
		{
			should_show_rate_us=true;
		}
		else
		{
			should_show_rate_us=false;
		}
	}
}
