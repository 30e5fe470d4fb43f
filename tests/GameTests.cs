/*
 * Runs the game scripts through the stubbed engine. Each test builds its scene with Scenes.load,
 * advances quarter-second frames and asserts on labels, transforms, sounds and GameState. A load
 * clears only objects not kept on load, so other state outlasts it. That includes Time.time,
 * GameState, Submarine.grid and EventManager's listeners, which all carry over from earlier tests.
 * Each test therefore sets what it reads.
 */
using UnityEngine;
using Xunit;

// The engine's scene is static: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class GameTests
{
	private static void run (int frames) {
		for (int i = 0; i < frames; i++) {
			Time.RunFrame(.25f);
		}
	}

	private static T find<T> (string path) { return GameObject.Find(path).GetComponent<T>(); }

	private static string text (string label) { return find<UILabel>(label).text; }

	/// <summary>
	/// EventManager reaches onSceneLoaded by name through SendMessage. The stub's call also finds
	/// private methods, and since this method takes no parameter, the event is not passed in.
	/// </summary>
	public class Listener : MonoBehaviour {
		public int heard;

		private void onSceneLoaded () { heard++; }
	}

	[Fact]
	public void beginLoadsLevelOneWithItsEpisode () {
		Scenes.load("Main Menu");
		run(1);
		find<MainMenu>("Main Menu").handleBeginClicked();
		Assert.Equal("Level 1", Application.loadedLevelName);
		Assert.Equal("Level_1/Level_1", GameState.levelArgs["episodeToLoad"]);
	}

	[Fact]
	public void helpFadesTheInstructionsInOnceTheSubHasScaled () {
		Scenes.load("Main Menu");
		run(1);
		find<MainMenu>("Main Menu").handleHelpClicked();
		run(1);
		Assert.Equal(0f, find<TweenAlpha>("Instructions Screen").alpha);
		run(2);
		Assert.Equal(0f, GameObject.Find("Begin Screen/Sub").transform.localScale.x);
		Assert.Equal(1f, find<TweenAlpha>("Instructions Screen").alpha);
	}

	[Fact]
	public void bootstrapAnnouncesTheSceneAndSetsBoundsAfterFiveSeconds () {
		Scenes.load("Level 1");
		// The grid is static and may still hold bounds from an earlier test, so it is reset before
		// the check.
		Submarine.grid = new Rect();
		Listener listener = Scenes.make("Listener").AddComponent<Listener>();
		// Listeners registered in earlier tests remain, but their objects left the scene on load.
		// SendMessage skips them, so heard counts only this test's event.
		EventManager.AddEventListener(SceneEvent.SCENE_LOADED, listener.gameObject, "onSceneLoaded");
		Submarine sub = GameObject.FindWithTag("Submarine").GetComponent<Submarine>();
		// Twenty frames are 5 s of game time, with no event or bounds yet. Both appear on the 21st
		// frame.
		run(20);
		Assert.Equal(0, listener.heard);
		Assert.Equal(0f, sub.cameraBounds.width + Submarine.grid.width);
		run(1);
		Assert.Equal(1, listener.heard);
		Assert.Equal(new Rect(0, 0, 1000, 1000), sub.cameraBounds);
		Assert.Equal(new Rect(0, 0, 1000, 1000), Submarine.grid);
	}

	[Fact]
	public void zLowersTheArmAndAraisesItTwiceAsFast () {
		Scenes.load("Level 1");
		run(1);
		Transform arm = GameObject.Find("ClawRoot/Arm").transform;
		AudioSource sound = find<AudioSource>("ClawRoot/Claw");
		Input.Press(KeyCode.Z);
		// Z is down for the first frame only, yet three frames lower the arm to .75, at .25 a
		// frame.
		run(3);
		Assert.Equal(.75f, arm.localScale.y);
		Assert.Equal(.5f, arm.GetComponent<SpriteRenderer>().material.mainTextureScale.y);
		Assert.Equal(-7.35f, GameObject.Find("ClawRoot/Claw").transform.localPosition.y, 4);
		Assert.True(sound.isPlaying && sound.pitch == 1f);
		Assert.True(find<Camera>("Claw/Camera").enabled);
		Assert.False(find<Camera>("Main Camera").enabled);
		Input.Release(KeyCode.Z);
		run(1);
		Assert.Equal(.75f, arm.localScale.y);
		Assert.False(sound.isPlaying);
		Input.Press(KeyCode.A);
		run(1);
		// A raises the arm at .5 a frame, twice the lowering rate: .75 becomes .25. The next two
		// frames stop it at 0 rather than below.
		Assert.Equal(.25f, arm.localScale.y);
		Assert.True(sound.isPlaying && sound.pitch == 1.5f);
		run(2);
		Assert.Equal(0f, arm.localScale.y);
		Assert.False(sound.isPlaying);
		Assert.True(find<Camera>("Main Camera").enabled);
		Assert.False(find<Camera>("Claw/Camera").enabled);
	}

	[Fact]
	public void releasingOneKeyStopsTheArmThoughTheOtherIsHeld () {
		Scenes.load("Level 1");
		run(1);
		Input.Press(KeyCode.Z);
		run(3);
		Input.Press(KeyCode.A);
		run(1);
		// Releasing Z halts the rise that A started, leaving the arm at .25.
		Input.Release(KeyCode.Z);
		run(1);
		Assert.Equal(.25f, GameObject.Find("ClawRoot/Arm").transform.localScale.y);
	}

	[Fact]
	public void theClawGrabsRocksAndCarriesTreasureButIgnoresTheSubsBody () {
		Scenes.load("Level 1");
		run(1);
		Transform arm = GameObject.Find("ClawRoot/Arm").transform;
		GameObject claw = GameObject.Find("ClawRoot/Claw");
		Transform leftTooth = GameObject.Find("Left Tooth").transform;
		Input.Press(KeyCode.Z);
		run(3);
		// An object tagged Main Body stands for the sub's own body. Touching it must not start the
		// joint sound.
		Scenes.make("rock", null, "Main Body").AddComponent<Collider2D>();
		claw.SendMessage("OnTriggerEnter2D", find<Collider2D>("rock"));
		Assert.False(find<AudioSource>("ClawRoot").isPlaying);

		foreach (string touched in new[] { "Big ROCK", "treasure" }) {
			if (touched != "treasure") {
				Scenes.make(touched).AddComponent<Collider2D>();
			}
			claw.SendMessage("OnTriggerEnter2D", find<Collider2D>(touched));
			Input.Press(KeyCode.Z);
			run(1);
			// Though Z was pressed again, the touch made the arm rise from .75 to .25 in one
			// frame. Meanwhile the teeth have begun to close.
			Assert.Equal(.25f, arm.localScale.y);
			Assert.True(leftTooth.rotation.z > -30f);
			Assert.Equal(touched == "treasure", GameObject.Find(touched).transform.parent == claw.transform);
			// Four more frames bring the arm up and the teeth back open. By then the treasure,
			// which was parented to the claw at the touch, is gone, while a rock stays.
			run(4);
			Assert.Equal(-30f, leftTooth.rotation.z);
			Assert.Equal(30f, GameObject.Find("Right Tooth").transform.rotation.z);
			Assert.Equal(touched != "treasure", GameObject.Find(touched) != null);
			Input.Press(KeyCode.Z);
			run(3);
			Assert.Equal(.75f, arm.localScale.y);
		}
		Assert.True(find<AudioSource>("ClawRoot").isPlaying);
	}

	[Fact]
	public void hudFollowsDepthScoreAndOxygen () {
		Scenes.load("Level 1");
		Submarine sub = GameObject.FindWithTag("Submarine").GetComponent<Submarine>();
		sub.score = 42;
		sub.oxygen = 50.9f;
		AudioSource music = GameObject.FindWithTag("Theme Music").GetComponent<AudioSource>();
		AudioReverbFilter reverb = music.GetComponent<AudioReverbFilter>();
		// Halfway in height between 2.4 and -54 (-25.8), volume and dry level have moved only a
		// quarter of the way: .3 + .7 × .25 = .475, and -10000 × .25 = -2500. These three points
		// fit the square of the depth fraction.
		foreach (var (y, depth, volume, dryLevel) in new[] { (2.4f, "0 ft.", .3f, 0f), (-25.8f, "3499 ft.", .475f, -2500f), (-54f, "7000 ft.", 1f, -10000f) }) {
			sub.transform.localPosition = new Vector3(0f, y, 0f);
			run(1);
			Assert.Equal(depth, text("Depth"));
			Assert.Equal(volume, music.volume, 3);
			Assert.Equal(dryLevel, reverb.dryLevel, 1);
		}
		Assert.Equal(-670f, find<UILabel>("Depth").topAnchor.absolute);
		Assert.Equal("0000000042", text("Score"));
		// 50.9 shows as 50%, so the oxygen figure is cut down to a whole percent, not rounded.
		Assert.Equal("50%", text("Oxygen"));
	}

	[Fact]
	public void negativeScoresShowAsZeroAndOxygenStaysWithinZeroToHundred () {
		Scenes.load("Level 1");
		Submarine sub = GameObject.FindWithTag("Submarine").GetComponent<Submarine>();
		sub.score = -5;
		sub.oxygen = 150f;
		run(1);
		Assert.Equal("0000000000", text("Score"));
		Assert.Equal("100%", text("Oxygen"));
		sub.oxygen = -10f;
		run(1);
		Assert.Equal("0%", text("Oxygen"));
		GameState.score = -5;
		GameState.hullPoints = 50f;
		Scenes.load("Final Screen");
		run(1);
		Assert.Equal("0", text("PointsLabel"));
		Assert.Equal("0", text("TotalLabel"));
	}

	[Fact]
	public void finalScreenMultipliesPointsByTheHull () {
		GameState.score = 500;
		GameState.hullPoints = 80f;
		GameState.treasuresCollected = 3;
		Scenes.load("Final Screen");
		run(1);
		Assert.Equal(new[] { "80%", "500", "3", "900" }, new[] { text("HullLabel"), text("PointsLabel"), text("TreasureLabel"), text("TotalLabel") });
	}

	[Fact]
	public void retryDropsTheMusicAndLoadsTheMenuAndQuitQuits () {
		Scenes.load("Level 1");
		Scenes.load("Final Screen");
		run(1);
		Assert.NotNull(GameObject.FindWithTag("Theme Music"));
		FinalScreen finalScreen = find<FinalScreen>("Final Screen");
		finalScreen.handleRetryClicked();
		// Retry removes the kept music, which Application.LoadLevel alone would leave in the
		// scene.
		Assert.Null(GameObject.FindWithTag("Theme Music"));
		Assert.Equal("Main Menu", Application.loadedLevelName);
		finalScreen.handleQuitClicked();
		Assert.True(Application.hasQuit);
	}
}
