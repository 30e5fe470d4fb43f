/*
 * Holds the sub's score, oxygen and camera bounds, plus a grid rectangle that a static field
 * shares across instances.
 */
using UnityEngine;

public class Submarine : MonoBehaviour
{
	public static Rect grid;

	public int score;
	public float maxOxygen = 100f;
	public float oxygen = 100f;
	public Rect cameraBounds;

	public void setCameraBounds (float x, float y, float width, float height) {
		cameraBounds = new Rect(x, y, width, height);
	}

	public static void setGrid (float x, float y, float width, float height) {
		grid = new Rect(x, y, width, height);
	}
}
