// Stand-in of the Google Analytics plug-in (a service that can't be had here): the type alone,
// since the scripts only declare fields of it.
using UnityEngine;

public class GoogleAnalyticsV3 : MonoBehaviour {
}
