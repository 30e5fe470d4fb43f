/*
 * Stands in for the engine's scene loading. load clears the scene through Application.LoadLevel,
 * then builds by hand the objects, tags, parents and components that the named scene's scripts
 * look up. The names and paths given to GameObject.Find and FindWithTag must therefore match
 * these. An unknown level name builds nothing, but it still clears the scene and records the name.
 */
using UnityEngine;

/// <summary>
/// Builds the objects that each scene's scripts look up, as the engine would load the scene.
/// </summary>
public static class Scenes
{
	/// <summary>
	/// The object is in the scene from construction. Parenting through the transform is what lets
	/// paths such as ClawRoot/Claw resolve.
	/// </summary>
	public static GameObject make (string name, GameObject parent = null, string tag = "Untagged") {
		GameObject obj = new GameObject(name);
		obj.tag = tag;
		if (parent != null) {
			obj.transform.parent = parent.transform;
		}
		return obj;
	}

	public static void load (string level) {
		// Clears the scene before building, so only objects kept on load survive, such as the
		// theme music.
		Application.LoadLevel(level);
		switch (level) {
			case "Main Menu":
				TweenScale subScale = make("Sub", make("Begin Screen")).AddComponent<TweenScale>();
				subScale.to = new Vector3(0f, 0f, 0f);
				subScale.duration = .5f;
				TweenAlpha instructionsAlpha = make("Instructions Screen").AddComponent<TweenAlpha>();
				instructionsAlpha.from = instructionsAlpha.alpha = 0f;
				instructionsAlpha.duration = .5f;
				make("Main Menu").AddComponent<MainMenu>();
				break;
			case "Level 1":
				themeMusic();
				make("Submarine", null, "Submarine").AddComponent<Submarine>().transform.localPosition = new Vector3(0f, 2.4f, 0f);
				make("Main Camera", null, "MainCamera").AddComponent<Camera>();
				GameObject clawRoot = make("ClawRoot");
				clawRoot.AddComponent<AudioSource>();
				GameObject arm = make("Arm", clawRoot);
				arm.AddComponent<SpriteRenderer>();
				// A y scale of zero is the arm fully raised, which is how the tests read it.
				arm.transform.localScale = new Vector3(1f, 0f, 1f);
				GameObject claw = make("Claw", clawRoot);
				claw.AddComponent<Claw>();
				claw.AddComponent<AudioSource>();
				claw.AddComponent<ClawMainJoint>();
				make("Left Tooth", claw);
				make("Right Tooth", claw);
				make("Camera", claw).AddComponent<Camera>();
				makeLabels("Score", "Oxygen", "Depth");
				make("HUD").AddComponent<GameHUD>();
				make("Bootstrap").AddComponent<Bootstrap>();
				make("Rock").AddComponent<Collider2D>();
				make("treasure").AddComponent<Collider2D>();
				break;
			case "Final Screen":
				themeMusic();
				makeLabels("HullLabel", "PointsLabel", "TreasureLabel", "TotalLabel");
				make("Final Screen").AddComponent<FinalScreen>();
				break;
		}
	}

	private static void makeLabels (params string[] names) {
		foreach (string name in names) {
			make(name).AddComponent<UILabel>();
		}
	}

	/// <summary>
	/// The theme music is made once and kept from one level to the next.
	/// </summary>
	private static void themeMusic () {
		// Returns when the music survived the last load, so there is never a second copy.
		if (GameObject.FindWithTag("Theme Music") != null) {
			return;
		}
		GameObject music = make("Theme Music", null, "Theme Music");
		music.AddComponent<AudioSource>();
		music.AddComponent<AudioReverbFilter>();
		MonoBehaviour.DontDestroyOnLoad(music);
	}
}
