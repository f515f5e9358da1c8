// Stand-in of the weapon kit's projectile (a plug-in that can't be had here): the amount it deals,
// and Active(), which spends it.
using UnityEngine;

/// <summary>Holds the amount: C# forbids a member named like its own class.</summary>
public class DamageBase : MonoBehaviour {
	public int Damage;
}

public class Damage : DamageBase {

	/// <summary>The projectile is spent: it is destroyed.</summary>
	public void Active() {
		Destroy(gameObject);
	}
}
