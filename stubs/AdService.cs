// Stand-in of the ad network's plug-in (a service that can't be had here): it shows no ad, it
// writes an `ad` line each time the scripts ask for one.
using UnityEngine;

public class AdService : MonoBehaviour {

	public void distribute_ads() {
		Debug.Log("ad");
	}
}
