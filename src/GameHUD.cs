/*
 * Refreshes the HUD on each GUI pass from the submarine found at Start. Depth comes from its Y
 * position, and score and oxygen percentage come from its fields. Depth also drives the theme
 * music, raising its volume and reverb wetness as the sub descends, and slides the depth label
 * down the screen.
 */
using UnityEngine;
using Holoville.HOTween;

public class GameHUD : MonoBehaviour 
{
	private Submarine sub;
	private UILabel scoreLabel;
	private UILabel oxygenLabel;
	private UILabel depthLabel;
	private TweenVar reverbScale;

	public static float playerMaxDepth = 7000.0f;
	public static float playerMinDepth = 0.0f;
	private static float playerMinY = 2.4f;
	private static float playerMaxY = -54.0f;
	/// <summary>
	/// Y span from surface to bottom: 2.4 - (-54) = 56.4 world units, mapped to 0 to 7000 ft.
	/// </summary>
	private static float playerYScale = playerMinY - playerMaxY;
	private static float depthLabelMaxY = -670f;

	private void Start () {
		reverbScale = new TweenVar(0f, 1f, 1f);
		reverbScale.easeType = EaseType.EaseInQuad;
		sub = GameObject.FindGameObjectWithTag("Submarine").GetComponent<Submarine>();

		scoreLabel = GameObject.Find("Score").GetComponent<UILabel>();
		oxygenLabel = GameObject.Find("Oxygen").GetComponent<UILabel>();
		depthLabel = GameObject.Find("Depth").GetComponent<UILabel>();

	}

	private void OnGUI () {
		updateDepth();
		updateScore();
		updateOxygen();
	}

	private void updateDepth () {
		float yVal = sub.gameObject.transform.position.y - playerMinY;
		// At Y -25.8 this gives 28.2 / 56.4 = 0.5, shown as 3500 ft.
		float progressFromTop = Mathf.Abs(yVal / playerYScale);

		float playerDepth = progressFromTop * playerMaxDepth;
		int actualDepth = (int)(playerDepth);
		float depthReverbMagnitude = reverbScale.Update(progressFromTop);
		// Volume runs from 0.3 at the surface to 1.0 at full depth, and dry level runs from 0 to
		// -10000.
		float depthVolume = 0.3f + (depthReverbMagnitude * .7f);

		AudioSource themeMusicSource = GameObject.FindGameObjectWithTag("Theme Music").GetComponent<AudioSource>();
		AudioReverbFilter themeMusicReverb = GameObject.FindGameObjectWithTag("Theme Music").GetComponent<AudioReverbFilter>();

		themeMusicSource.volume = depthVolume;
		themeMusicReverb.dryLevel = depthReverbMagnitude * -10000f;
		
		// Position the depth counter with the sub.
		depthLabel.topAnchor.Set(1f, progressFromTop * depthLabelMaxY);
		depthLabel.text = actualDepth.ToString() + " ft.";
		
	}

	private void updateScore () {
		int score = sub.score;
		if (score < 0) {
			score = 0;
		}
		// Pads to ten digits, so 1234 shows as 0000001234.
		scoreLabel.text = score.ToString("D10");
	}

	private void updateOxygen () {
		float oxygenPercentage = (sub.oxygen / sub.maxOxygen) * 100f;
		if (oxygenPercentage < 0) {
			oxygenPercentage = 0f;
		}
		if (oxygenPercentage > 100) {
			oxygenPercentage = 100f;
		}
		// Truncates, so 45.9% shows as 45%.
		int oxygenDisplayValue = (int)oxygenPercentage;

		oxygenLabel.text = oxygenDisplayValue.ToString() + "%";
	}

	private void updateHealth () {

	}
}
