// Stand-in of the phone's share sheet plug-in (a device can't be had here): it writes a Share line.
using UnityEngine;

public class Share : MonoBehaviour {

	public void CallToShare() {
		Debug.Log("Share");
	}
}
