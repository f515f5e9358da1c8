using UnityEngine;

/// <summary>
/// The panel that the menu's close button shows: rate us, quit, or close it again. While it is
/// active is_rate_us is set, and the menu and the HUD draw nothing.
/// </summary>
public class rate_us_panel : MonoBehaviour {
	public static bool is_rate_us;

	public Texture2D rate_us_bg;
	public Rect rate_us_bgR;
	public GUIStyle rate_us_btn;
	public Rect rate_us_btnR;
	public GUIStyle quit_btn;
	public Rect quit_btnR;
	public GUIStyle close_btn;
	public Rect close_btnR;

	private float native_width = 1280.0f;
	private float native_height = 800.0f;

	void OnEnable() {
		is_rate_us = true;
	}

	void OnDisable() {
		is_rate_us = false;
	}

	void OnGUI() {
		GUI.matrix = Matrix4x4.TRS (Vector3.zero, Quaternion.identity, new Vector3(Screen.width/native_width, Screen.height/native_height, 1.0f));
		GUI.DrawTexture ( rate_us_bgR, rate_us_bg );

		if ( GUI.Button ( rate_us_btnR, "", rate_us_btn )) {
			PlayerPrefs.SetInt("rate_us_pressed",1);
			Application.OpenURL(main_menu.rate_us_string);
		}

		if ( GUI.Button ( quit_btnR, "", quit_btn )) {
			Application.Quit();
		}

		if ( GUI.Button ( close_btnR, "", close_btn )) {
			gameObject.SetActive(false);
		}
	}
}
