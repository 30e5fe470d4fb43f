/*
 * Drives a scripted session through the stubbed engine. Scenes.load builds each scene,
 * Time.RunFrame advances it by a quarter second, and each printed line reports what the game's
 * scripts did. A frame follows every load, so the new scripts' Start has run before anything is
 * read or clicked. Later steps rely on state that earlier ones left behind.
 */
using System;
using UnityEngine;

// Plays the host's part: loads the scenes, runs frames of 0.25 s, presses keys, clicks buttons, prints what the game shows.
int runUntil (Func<bool> done) {
	// Checks done before each frame, so this returns 0 when done already holds, and 500 when it
	// never holds (125 s of game time).
	int frames = 0;
	for (; !done() && frames < 500; frames++) {
		Time.RunFrame(.25f);
	}
	return frames;
}
string label (string name) => GameObject.Find(name).GetComponent<UILabel>().text;

Scenes.load("Main Menu");
Time.RunFrame(.25f);
MainMenu menu = GameObject.Find("Main Menu").GetComponent<MainMenu>();
menu.handleHelpClicked();
TweenAlpha instructions = GameObject.Find("Instructions Screen").GetComponent<TweenAlpha>();
Console.WriteLine($"Help clicked: the instructions faded in after {runUntil(() => instructions.alpha >= 1f)} frames");

menu.handleBeginClicked();
Console.WriteLine($"Begin clicked: \"{Application.loadedLevelName}\" loaded, episode {GameState.levelArgs["episodeToLoad"]}");
// The Begin button's load only clears the scene and records the name, so the level's objects are
// built here from that name.
Scenes.load(Application.loadedLevelName);
Time.RunFrame(.25f);
float started = Time.time;
Submarine sub = GameObject.FindWithTag("Submarine").GetComponent<Submarine>();
// The tests show Bootstrap filling the bounds on the 21st frame after the load, so this prints 5
// s.
runUntil(() => sub.cameraBounds.width > 0f);
Console.WriteLine($"Level 1 bootstrapped {Time.time - started} s after start: camera bounds width {sub.cameraBounds.width}, grid {Submarine.grid.width}");

Transform arm = GameObject.Find("ClawRoot/Arm").transform;
Camera clawCamera = GameObject.Find("Claw/Camera").GetComponent<Camera>();
Input.Press(KeyCode.Z);
// RunFrame clears the keys, so Z reads as down for one frame only. The tests show the arm still
// keeps lowering, by .25 of its scale per frame.
int frames = runUntil(() => clawCamera.enabled);
Console.WriteLine($"Z held {frames} frames: the claw's camera took over at arm scale {arm.localScale.y}");
Input.Release(KeyCode.Z);
Time.RunFrame(.25f);
Console.WriteLine($"Z released: arm scale {arm.localScale.y}, claw sound playing {GameObject.Find("ClawRoot/Claw").GetComponent<AudioSource>().isPlaying}");

foreach (string touched in new[] { "Rock", "treasure" }) {
	Input.Press(KeyCode.Z);
	runUntil(() => arm.localScale.y >= .5f);
	// Stands in for the physics trigger callback, handing the claw the collider it touched.
	GameObject.Find("ClawRoot/Claw").SendMessage("OnTriggerEnter2D", GameObject.Find(touched).GetComponent<Collider2D>());
	frames = runUntil(() => arm.localScale.y == 0f && GameObject.Find("Left Tooth").transform.rotation.z == -30f);
	Console.WriteLine($"{touched} touched: joint sound playing {GameObject.Find("ClawRoot").GetComponent<AudioSource>().isPlaying}, top and open after {frames} frames, {touched} left: {GameObject.Find(touched) != null}");
}

sub.transform.localPosition = new Vector3(0f, -25.8f, 0f);
sub.score = 42;
sub.oxygen = 50f;
Time.RunFrame(.25f);
Console.WriteLine($"HUD at y -25.8: depth {label("Depth")}, score {label("Score")}, oxygen {label("Oxygen")}");

GameState.score = 500;
GameState.hullPoints = 80f;
GameState.treasuresCollected = 1;
Scenes.load("Final Screen");
Time.RunFrame(.25f);
Console.WriteLine($"Final Screen: hull {label("HullLabel")}, points {label("PointsLabel")}, treasures {label("TreasureLabel")}, total {label("TotalLabel")}");
FinalScreen finalScreen = GameObject.Find("Final Screen").GetComponent<FinalScreen>();
finalScreen.handleRetryClicked();
Console.WriteLine($"Retry clicked: \"{Application.loadedLevelName}\" loaded, theme music gone: {GameObject.FindWithTag("Theme Music") == null}");
finalScreen.handleQuitClicked();
Console.WriteLine($"Quit clicked: quit {Application.hasQuit}");
