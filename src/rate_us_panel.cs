using UnityEngine;

public class rate_us_panel : MonoBehaviour {
	public static bool is_rate_us;
}
