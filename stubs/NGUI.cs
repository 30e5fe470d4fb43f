// Stand-in for the NGUI widgets: a label, and tweeners that the engine's frames advance.
using System;
using System.Collections.Generic;
using UnityEngine;

public class UILabel : MonoBehaviour {
	public class AnchorPoint {
		public float relative;
		public float absolute;

		public void Set (float relative, float absolute) {
			this.relative = relative;
			this.absolute = absolute;
		}
	}

	public string text = string.Empty;
	public AnchorPoint topAnchor = new AnchorPoint();
}

/// <summary>
/// Plays from its start to its end over its duration, or back where not forward, then calls its hooks.
/// </summary>
public abstract class UITweener : MonoBehaviour {
	public float duration = 1f;
	private List<Action> onFinished = new List<Action>();
	private bool playing;
	private bool forward;
	private float elapsed;

	public void Play (bool forward) {
		this.forward = forward;
		playing = true;
		elapsed = 0f;
	}

	public void AddOnFinished (Action callback) {
		onFinished.Add(callback);
	}

	protected void Update () {
		if (!playing) return;
		elapsed += Time.deltaTime;
		float factor = Math.Min(elapsed / duration, 1f);
		apply(forward ? factor : 1f - factor);
		if (factor < 1f) return;
		playing = false;
		foreach (Action callback in onFinished.ToArray()) {
			callback();
		}
	}

	protected abstract void apply (float factor);
}

public class TweenScale : UITweener {
	public Vector3 from = new Vector3(1f, 1f, 1f);
	public Vector3 to = new Vector3(1f, 1f, 1f);

	protected override void apply (float factor) {
		transform.localScale = Vector3.Lerp(from, to, factor);
	}
}

public class TweenAlpha : UITweener {
	public float from = 1f;
	public float to = 1f;
	public float alpha = 1f;

	protected override void apply (float factor) {
		alpha = from + (to - from) * factor;
	}
}
