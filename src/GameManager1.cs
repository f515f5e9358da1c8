using UnityEngine;

/// <summary>
/// The main camera's sound. It plays a clip for each message that the scripts send to the camera,
/// and keeps the looping music of the camera's AudioSource playing. The mute flags are set from the
/// menu's settings screen, and read from PlayerPrefs when the camera wakes.
/// </summary>
public class GameManager1 : MonoBehaviour {
	public static bool isSoundMute;
	public static bool isMusicMute;

	public AudioClip click;
	public AudioClip zombie_die;
	public AudioClip attack_sound;
	public AudioClip air_strike_sound;
	public AudioClip request_air_strike;
	public AudioClip mission_accomplish_sound;

	private AudioSource audio_source;

	void Awake() {
		// A stored "yes" means muted, as on the settings screen.
		isSoundMute = PlayerPrefs.GetString("Sound") == "yes";
		isMusicMute = PlayerPrefs.GetString("Music") == "yes";
		audio_source = GetComponent<AudioSource>();
	}

	void Update() {
		// Muting stops the music at once, and unmuting starts it again.
		if ( audio_source.isPlaying == isMusicMute ) {
			if ( isMusicMute ) {
				audio_source.Stop();
			} else {
				audio_source.Play();
			}
		}
	}

	void Click() {
		play(click);
	}

	void play_zombie_die() {
		play(zombie_die);
	}

	void play_attack_sound() {
		play(attack_sound);
	}

	void play_air_strike_sound() {
		play(air_strike_sound);
	}

	void play_request_air_strike() {
		play(request_air_strike);
	}

	void play_mission_accomplish_sound() {
		play(mission_accomplish_sound);
	}

	void play(AudioClip clip) {
		if ( !isSoundMute ) {
			audio_source.PlayOneShot(clip);
		}
	}
}
