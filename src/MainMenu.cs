/*
 * Handles the menu buttons. Begin loads Level 1 with the episode path as an argument. Help plays
 * the sub's tweens, and when its scale tween finishes, the instructions screen fades in.
 */
using UnityEngine;
using Holoville.HOTween;
using System.Collections;

public class MainMenu : MonoBehaviour 
{
	public MainMenu () {}

	public void handleBeginClicked () {
		Hashtable levelArgs = new Hashtable();
		levelArgs.Add("episodeToLoad", "Level_1/Level_1");

		GameState.LoadLevel("Level 1", levelArgs);
	}

	public void handleHelpClicked () {
		UITweener[] subTweens = GameObject.Find("Begin Screen/Sub").GetComponents<UITweener>();		
		
		foreach(UITweener tween in subTweens) {
			tween.Play(true);
		}
	}

	private void showInstructions () {
		TweenAlpha alpha = GameObject.Find("Instructions Screen").GetComponent<TweenAlpha>();
		alpha.Play(true);
	}

	private void Start () {
		TweenScale subScaleTween = GameObject.Find("Begin Screen/Sub").GetComponent<TweenScale>();
		// Hooked here so the instructions show only after the Help animation's scale tween ends.
		subScaleTween.AddOnFinished(showInstructions);

	}
}
