// Stand-in for the HOTween tween library: eases a Vector3 property over the engine's frames.
using System;
using System.Reflection;
using UnityEngine;

namespace Holoville.HOTween
{
	/// <summary>
	/// Only four ease types here, where HOTween has many more.
	/// </summary>
	public enum EaseType { Linear, EaseInQuad, EaseOutQuad, EaseInBounce }

	public class TweenParms {
		internal string property;
		internal Vector3 to;
		internal EaseType easeType;
		internal Action onComplete;

		public TweenParms Prop (string property, Vector3 to) {
			this.property = property;
			this.to = to;
			return this;
		}

		public TweenParms Ease (EaseType easeType) {
			this.easeType = easeType;
			return this;
		}

		public TweenParms OnComplete (Action onComplete) {
			this.onComplete = onComplete;
			return this;
		}
	}

	public static class HOTween {
		/// <summary>
		/// Moves the target's property from its value now to the one in parms, over the frames that follow.
		/// </summary>
		public static void To (object target, float duration, TweenParms parms) {
			// HOTween's To returns the Tweener and can tween fields as well. This stub returns
			// nothing and tweens only a Vector3 property.
			Tweener tweener = new GameObject("HOTween").AddComponent<Tweener>();
			tweener.target = target;
			tweener.property = target.GetType().GetProperty(parms.property);
			tweener.from = (Vector3)tweener.property.GetValue(target);
			tweener.duration = duration;
			tweener.parms = parms;
		}

		internal static float ease (EaseType easeType, float t) {
			switch (easeType) {
				case EaseType.EaseInQuad: return t * t;
				case EaseType.EaseOutQuad: return t * (2f - t);
				case EaseType.EaseInBounce: return 1f - bounceOut(1f - t);
				default: return t;
			}
		}

		private static float bounceOut (float t) {
			if (t < 1f / 2.75f) return 7.5625f * t * t;
			if (t < 2f / 2.75f) return 7.5625f * (t -= 1.5f / 2.75f) * t + .75f;
			if (t < 2.5f / 2.75f) return 7.5625f * (t -= 2.25f / 2.75f) * t + .9375f;
			return 7.5625f * (t -= 2.625f / 2.75f) * t + .984375f;
		}
	}

	public class Tweener : MonoBehaviour {
		internal object target;
		internal PropertyInfo property;
		internal Vector3 from;
		internal float duration;
		internal TweenParms parms;
		private float elapsed;

		private void Update () {
			elapsed += Time.deltaTime;
			float t = Math.Min(elapsed / duration, 1f);
			property.SetValue(target, Vector3.Lerp(from, parms.to, HOTween.ease(parms.easeType, t)));
			if (t < 1f) return;
			Destroy(gameObject);
			if (parms.onComplete != null) parms.onComplete();
		}
	}

	public class TweenVar {
		public EaseType easeType;
		private float start;
		private float end;
		private float duration;

		public TweenVar (float start, float end, float duration) {
			this.start = start;
			this.end = end;
			this.duration = duration;
		}

		/// <summary>The eased value at the given time, held at the ends outside the duration.</summary>
		public float Update (float elapsed) {
			float t = Math.Clamp(elapsed / duration, 0f, 1f);
			return start + (end - start) * HOTween.ease(easeType, t);
		}
	}
}
