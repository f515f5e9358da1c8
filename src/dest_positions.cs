using UnityEngine;

/// <summary>
/// The points that enemies walk between, and the slots that soldiers run to.
/// </summary>
public class dest_positions : MonoBehaviour {
	public Transform[] dest_pos;
}
