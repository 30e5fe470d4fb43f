/*
 * Drives the submarine's claw arm. Keys read in Update set a direction, and the arm's Y scale
 * grows or shrinks at that rate each frame. setArmHeight applies the scale, tiles the arm texture
 * and moves the claw to the arm's end. Changes of direction are broadcast as claw events, which
 * this component also listens for to start and stop the claw sound. Collisions arrive as COLLIDE
 * events: hitting a rock or treasure locks input, retracts the arm and closes the claw, and
 * reaching zero height reopens it, restores input and destroys any carried treasure.
 */
using UnityEngine;
using Holoville.HOTween;

public class Claw : MonoBehaviour 
{
	private Transform leftToothTransform;
	private Transform rightToothTransform;
	private Transform clawTransform;
	private Transform armTransform;
	private Transform clawRootTransform;

	private AudioSource clawAudio;
	private AudioSource clawJointAudio;

	/// <summary>
	/// Treasure currently parented to the claw, kept until the arm fully retracts.
	/// </summary>
	private GameObject treasure;

	// Claw animation.
	private bool animating;

	// Scale units per second that holding Z extends the arm.
	private float expandRate = 1.0f;
	/// <summary>
	/// Retract rate, twice the expand rate, applied as a negative change.
	/// </summary>
	private float shrinkRate = 2.0f;

	/// <summary>
	/// Direction from the previous frame, compared in Update so that claw events fire only on a
	/// change.
	/// </summary>
	private string lastDirection = string.Empty;
	/// <summary>
	/// Holds "up", "down" or empty; keys set it, and collisions force it to "up".
	/// </summary>
	private string direction = string.Empty;

	private KeyCode keyShrink = KeyCode.A;
	private KeyCode keyExpand = KeyCode.Z;
	/// <summary>
	/// Cleared while a grab retracts the arm, so keys can't change direction until setArmHeight
	/// reaches zero.
	/// </summary>
	private bool inputEnabled = true;

	private void Start () 
	{
		leftToothTransform = GameObject.Find("ClawRoot/Claw/Left Tooth").transform;
		rightToothTransform = GameObject.Find("ClawRoot/Claw/Right Tooth").transform;
		clawTransform = GameObject.Find("ClawRoot/Claw").transform;
		armTransform = GameObject.Find("ClawRoot/Arm").transform;
		clawRootTransform = GameObject.Find("ClawRoot").transform;
		clawJointAudio = clawRootTransform.GetComponent<AudioSource>();
		clawAudio = GetComponent<AudioSource>();
		
		open();	

		// Listeners are bound by method name string, so these strings must match the handler names
		// below.
		EventManager.AddEventListener(ClawEvent.COLLIDE, gameObject, "handleClawCollide");
		EventManager.AddEventListener(ClawEvent.EXPAND, gameObject, "playExpandSound");
		EventManager.AddEventListener(ClawEvent.SHRINK, gameObject, "playShrinkSound");
		EventManager.AddEventListener(ClawEvent.MOTION_STOP, gameObject, "stopAudio");
	}

	private void playExpandSound () {
		clawAudio.pitch = 1f;
		clawAudio.Play();
	}

	/// <summary>
	/// Plays the same clip as expanding, at 1.5 pitch while retracting.
	/// </summary>
	private void playShrinkSound () {
		clawAudio.pitch = 1.5f;
		clawAudio.Play();
	}


	private void stopAudio () {
		clawAudio.Stop();
	}

	private void Update ()
	{
		float curYScale = armTransform.localScale.y;
		float deltaHeight = 0f;

		if (inputEnabled) {
			if (Input.GetKeyDown(keyShrink)) {
				direction = "up";
			}
			if (Input.GetKeyDown(keyExpand)) {
				direction = "down";
			}
			// Releasing either key stops the arm, even if the other key is still held.
			if (Input.GetKeyUp(keyShrink) || Input.GetKeyUp(keyExpand)) {
				direction = string.Empty;
			}
		}

		// Using speed and deltaTime so the arm is framerate independent.
		if (direction == "down") {
			// At 60 fps deltaTime is about 0.0167, so expanding adds about 0.0167 scale per frame
			// and retracting removes about 0.033.
			deltaHeight = (Time.deltaTime * expandRate); 
		}
		if (direction == "up") {
			deltaHeight = (Time.deltaTime * shrinkRate) * -1f;
		}

		// Only a change of direction dispatches an event, so each sound starts once per motion
		// rather than every frame.
		if (direction != lastDirection) {
			if (direction == "up") {
				EventManager.DispatchEvent(new CustomEvent(ClawEvent.SHRINK));
			} else if (direction == "down") {
				EventManager.DispatchEvent(new CustomEvent(ClawEvent.EXPAND));			
			} else {
				EventManager.DispatchEvent(new CustomEvent(ClawEvent.MOTION_STOP));
			}
		}

		float newYScale = curYScale + deltaHeight;
		// Runs every frame even with no direction, so the claw position and camera choice are
		// refreshed continuously.
		setArmHeight(newYScale);
		

		// Must do at end-
		if (direction != null) {
			lastDirection = direction;
		}
	}

	private void expandArm () {
		float curYScale = armTransform.localScale.y;
		float deltaHeight = Time.deltaTime * .5f; 
		float newYScale = curYScale + deltaHeight;
		setArmHeight(newYScale);
	}

	private void shrinkArm () {
		float curYScale = armTransform.localScale.y;
		float deltaHeight = (Time.deltaTime * .7f) * -1f;

		float newYScale = curYScale + deltaHeight;

		setArmHeight(newYScale);
	}

	private void updateClawPosition () {
		GameObject localCameraObject = GameObject.Find("Claw/Camera");
		Camera localCamera = localCameraObject.GetComponent<Camera>();

		GameObject worldCameraObject = GameObject.FindGameObjectWithTag("MainCamera");
		Camera worldCamera = worldCameraObject.GetComponent<Camera>();

		
		// Thanks to this awesome answer! http://answers.unity3d.com/questions/430170/choosing-the-current-camera.html
		float yOnScreen = worldCamera.WorldToViewportPoint(clawTransform.position).y;
		
		// Below 5% of the viewport height the claw has left the bottom of the main view, so the
		// claw's own camera takes over; exactly 0.05 leaves both cameras as they are.
		if (yOnScreen < 0.05) {
			worldCamera.enabled = false;
			localCamera.enabled = true;
		} else if (yOnScreen > 0.05) {
			worldCamera.enabled = true;
			localCamera.enabled = false;
		}
		
		// Adjust for the current arm height.
		float clawYAdjust = (armTransform.localScale.y) * -9.8f;

		// With arm scale 2 the claw sits at local Y -19.6, keeping it at the arm's end.
		clawTransform.localPosition = new Vector3(
			clawTransform.localPosition.x,
			clawYAdjust,
			clawTransform.localPosition.z
		);
	}

	private void handleClawCollide (CustomEvent evt) {
		Collider2D collider = evt.arguments["other"] as Collider2D;
					
		// Only grab rocks so that we don't have collide events from treasure falling on the head.
		if (collider.gameObject.name.ToLower().Contains("rock")) {
			// A rock stops the descent: input is locked, the arm retracts, and the joint sound
			// plays unless it is already playing.
			inputEnabled = false;
			direction = "up";
			close();
			
			if (!clawJointAudio.isPlaying) {
				clawJointAudio.Play();
			}
		}
		
		// Exact name match; the treasure rides the claw as a child until setArmHeight destroys it.
		if (collider.name == "treasure") {
			treasure = collider.gameObject;
			collider.gameObject.transform.parent = clawTransform;
			inputEnabled = false;
			direction = "up";
			close();
		}
	}

	private void setArmHeight (float newHeight) {
		// Clamps at zero. Reaching zero reopens the claw, returns input and drops any treasure,
		// and these steps run again on each frame the arm is still pushed below zero.
		if (newHeight <= 0f) {
			newHeight = 0f;

			EventManager.DispatchEvent(new CustomEvent(ClawEvent.MOTION_STOP));
			open();
			inputEnabled = true;
			// One way destruction of treasure.
			if (treasure != null) {
				Destroy(treasure);
				treasure = null;
			}
		}
		
		SpriteRenderer spriteRenderer = armTransform.gameObject.GetComponentInChildren<SpriteRenderer>();
		float textureImageScalar = 1.5f; //1.5f is the value of the image height
		// Tiles the texture to the arm's length: height 3 gives a Y texture scale of 2, so the
		// image repeats twice.
		spriteRenderer.material.mainTextureScale =  new Vector2(1f, newHeight / textureImageScalar);
		armTransform.localScale = new Vector3(1f, newHeight, 1f);

		// Called after the scale is set so the claw follows the new arm length.
		updateClawPosition();
	}

	private void motionDown () {
		float time = .3f;

		// Closing motion
		Vector3 clawUp = new Vector3(
			-30,
			0,
			0
		);
		EaseType easeType = EaseType.EaseOutQuad;
		HOTween.To(leftToothTransform, time, new TweenParms().Prop("rotation", clawUp).Ease(easeType));
		HOTween.To(rightToothTransform, time, new TweenParms().Prop("rotation", clawUp).Ease(easeType));
	}

	private void motionUp () {
		float time = .3f;

		HOTween.To(clawTransform, time, new TweenParms().Prop("rotation", new Vector3(0f, 0f, 0f)).Ease(EaseType.Linear));
	}

	private void motionStop () {
		// Closing motion
		Vector3 clawUp = new Vector3(
			0f,
			0f,
			0f
		);
		EaseType easeType = EaseType.EaseInBounce;
		HOTween.To(leftToothTransform, 1f, new TweenParms().Prop("rotation", clawUp).Ease(easeType));
		HOTween.To(rightToothTransform, 1f, new TweenParms().Prop("rotation", clawUp).Ease(easeType));
	}
	
	private void open () {
		// A call made while an open or close tween is running is ignored, because animating clears
		// only when the left tooth's tween completes.
		if (animating) return;
		animating = true;
		Vector3 clawUp = new Vector3(
			0,
			0,
			-30
		);
		Vector3 clawDown = new Vector3(
			0,
			0,
			30
		);
		// The teeth turn in opposite directions, -30 and 30 about Z, to spread apart.
		HOTween.To(leftToothTransform, .3f, new TweenParms().Prop("rotation", clawUp).Ease(EaseType.Linear).OnComplete(delegate () {
			animating = false;
		}));
		HOTween.To(rightToothTransform, .3f, new TweenParms().Prop("rotation", clawDown).Ease(EaseType.Linear));
	}

	private void close () {
		// Uses the same guard as open; both teeth return to zero rotation.
		if (animating) return;
		animating = true;
		// Closing motion
		Vector3 clawUp = new Vector3(
			0,
			0,
			0
		);
		Vector3 clawDown = new Vector3(
			0,
			0,
			0
		);
		HOTween.To(leftToothTransform, .3f, new TweenParms().Prop("rotation", clawUp).Ease(EaseType.Linear).OnComplete(delegate () {
			animating = false;
		}));
		HOTween.To(rightToothTransform, .3f, new TweenParms().Prop("rotation", clawDown).Ease(EaseType.Linear));
	}
}
