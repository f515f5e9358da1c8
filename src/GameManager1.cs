using UnityEngine;

/// <summary>
/// The sound settings, set from the menu's settings screen.
/// </summary>
public class GameManager1 : MonoBehaviour {
	public static bool isSoundMute;
	public static bool isMusicMute;
}
