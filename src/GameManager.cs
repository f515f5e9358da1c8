/// <summary>
/// What one level hands to the next scene: the level chosen, and the kills counted for its score.
/// </summary>
public class GameManager {
	public static int level_no;
	public static int soldier_killed;
	public static int humvee_destroyed;
	public static int heli_destroyed;
}
