/*
 * Shows end-of-game totals from GameState and handles the retry and quit buttons.
 */
using UnityEngine;
using Holoville.HOTween;

public class FinalScreen : MonoBehaviour {
	
	private void Start () {
		int score = GameState.score;
		float hullDecimal = GameState.hullPoints / 100.0f;
		int hullDisplayValue = (int)(hullDecimal * 100);

		UILabel hullLabel = GameObject.Find("HullLabel").GetComponent<UILabel>();
		UILabel pointsLabel = GameObject.Find("PointsLabel").GetComponent<UILabel>();
		UILabel treasureLabel = GameObject.Find("TreasureLabel").GetComponent<UILabel>();
		UILabel totalLabel = GameObject.Find("TotalLabel").GetComponent<UILabel>();
		
		// Negative scores count as zero before the bonus is applied.
		if (score < 0) {
			score = 0;
		}
		// The hull percentage adds a bonus: score 500 with 80 hull points gives 500 × 1.8 = 900,
		// truncated for display.
		float finalScore = score * (1 + hullDecimal);
		hullLabel.text = hullDisplayValue.ToString() + "%";
		pointsLabel.text = score.ToString();
		treasureLabel.text = GameState.treasuresCollected.ToString();
		totalLabel.text = ((int)finalScore).ToString();
		
	}

	public void handleRetryClicked () {
		GameObject themeMusic = GameObject.FindGameObjectWithTag("Theme Music");
		// Destroys the object tagged Theme Music before returning to Main Menu.
		Destroy(themeMusic);
		Application.LoadLevel("Main Menu");
	}

	public void handleQuitClicked () {
		Application.Quit();
	}
}
