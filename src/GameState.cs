using UnityEngine;
using System.Collections;

/// <summary>
/// What outlasts a level: the score, the hull, the treasures, and the arguments the next level reads.
/// </summary>
public class GameState
{
	public static int score;
	public static float hullPoints = 100f;
	public static int treasuresCollected;
	public static Hashtable levelArgs = new Hashtable();

	public static void LoadLevel (string levelName, Hashtable args) {
		levelArgs = args;
		Application.LoadLevel(levelName);
	}
}
