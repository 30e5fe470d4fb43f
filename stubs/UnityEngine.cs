// Stand-in for the Unity engine: a scene of GameObjects and their components, run a frame at a time by the host.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public struct Vector2 {
		public float x, y;

		public Vector2 (float x, float y) { this.x = x; this.y = y; }
	}

	public struct Vector3 {
		public float x, y, z;

		public Vector3 (float x, float y, float z) { this.x = x; this.y = y; this.z = z; }

		public static Vector3 operator + (Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }

		public static Vector3 Lerp (Vector3 a, Vector3 b, float t) { return new Vector3(a.x + (b.x - a.x) * t, a.y + (b.y - a.y) * t, a.z + (b.z - a.z) * t); }
	}

	public struct Rect {
		public float x, y, width, height;

		public Rect (float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
	}

	public class GameObject {
		internal static List<GameObject> scene = new List<GameObject>();
		internal bool keptOnLoad;
		private List<Component> components = new List<Component>();

		public string name;
		public string tag = "Untagged";
		public Transform transform;

		public GameObject (string name) {
			this.name = name;
			transform = AddComponent<Transform>();
			scene.Add(this);
		}

		public T AddComponent<T> () where T : Component, new() {
			T component = new T();
			component.gameObject = this;
			components.Add(component);
			return component;
		}

		public T GetComponent<T> () { return GetComponents<T>().FirstOrDefault(); }

		public T[] GetComponents<T> () { return components.OfType<T>().ToArray(); }

		public T GetComponentInChildren<T> () {
			return scene.Where(o => o.isInside(this)).SelectMany(o => o.GetComponents<T>()).FirstOrDefault();
		}

		// Private methods too, with the value where the method takes one; a destroyed object gets none.
		public void SendMessage (string methodName, object value) {
			if (!scene.Contains(this)) return;
			foreach (Component component in components.ToArray()) {
				call(component, methodName, value);
			}
		}

		internal static void call (object target, string methodName, object value) {
			MethodInfo method = target.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			// A component lacking the method is skipped silently. Unity's SendMessage by default
			// logs an error when no component receives the message.
			if (method == null) return;
			object[] args = method.GetParameters().Length == 0 ? null : new object[] { value };
			method.Invoke(target, BindingFlags.DoNotWrapExceptions, null, args, null);
		}

		internal bool isInside (GameObject ancestor) {
			for (Transform t = transform; t != null; t = t.parent) {
				if (t.gameObject == ancestor) return true;
			}
			return false;
		}

		// By name, or by a path "a/b/c" of the object's name and its parents'.
		public static GameObject Find (string path) {
			string[] names = path.Split('/');
			return scene.FirstOrDefault(o => {
				Transform t = o.transform;
				for (int i = names.Length - 1; i >= 0; i--, t = t.parent) {
					if (t == null || t.gameObject.name != names[i]) return false;
				}
				return true;
			});
		}

		public static GameObject FindWithTag (string tag) { return scene.FirstOrDefault(o => o.tag == tag); }

		public static GameObject FindGameObjectWithTag (string tag) { return FindWithTag(tag); }
	}

	public class Component {
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public string name { get { return gameObject.name; } }

		public T GetComponent<T> () { return gameObject.GetComponent<T>(); }
	}

	public class Behaviour : Component {
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour {
		internal bool started;
		private List<(IEnumerator routine, float resumeAt)> routines = new List<(IEnumerator, float)>();

		public void StartCoroutine (IEnumerator routine) {
			if (routine.MoveNext()) {
				WaitForSeconds wait = routine.Current as WaitForSeconds;
				// Started from an Update, a routine that yields null gets resumeAt equal to now,
				// so it resumes in that same frame's coroutine pass. Unity waits for the next
				// frame.
				routines.Add((routine, Time.time + (wait == null ? 0f : wait.seconds)));
			}
		}

		internal void resumeCoroutines () {
			foreach (var entry in routines.Where(r => r.resumeAt <= Time.time).ToArray()) {
				routines.Remove(entry);
				StartCoroutine(entry.routine);
			}
		}

		public static void Destroy (GameObject obj) {
			// Removes the object and everything below it at once. Unity defers destruction until
			// after the current Update loop.
			GameObject.scene.RemoveAll(o => o.isInside(obj));
		}

		public static void DontDestroyOnLoad (GameObject obj) {
			obj.keptOnLoad = true;
		}
	}

	public class Transform : Component {
		public Transform parent;
		public Vector3 localPosition;
		public Vector3 localScale = new Vector3(1f, 1f, 1f);
		/// <summary>
		/// Unity's rotation is a Quaternion, whose z is not an angle. Here z is degrees.
		/// </summary>
		public Vector3 rotation { get; set; } // Euler angles

		/// <summary>
		/// Adds the parents' offsets only. Unity's position also applies the parents' rotation and
		/// scale.
		/// </summary>
		public Vector3 position { get { return parent == null ? localPosition : parent.position + localPosition; } }
	}

	public class Camera : Behaviour {
		public float orthographicSize = 5f;

		// Orthographic, with a square view.
		public Vector3 WorldToViewportPoint (Vector3 point) {
			Vector3 center = transform.position;
			float size = 2f * orthographicSize;
			return new Vector3((point.x - center.x) / size + .5f, (point.y - center.y) / size + .5f, point.z - center.z);
		}
	}

	public class AudioSource : Behaviour {
		public float pitch = 1f;
		public float volume = 1f;
		public bool isPlaying { get; private set; }

		public void Play () { isPlaying = true; }

		public void Stop () { isPlaying = false; }
	}

	public class AudioReverbFilter : Behaviour {
		public float dryLevel;
	}

	public class Material {
		public Vector2 mainTextureScale = new Vector2(1f, 1f);
	}

	public class SpriteRenderer : Component {
		public Material material = new Material();
	}

	public class Collider2D : Behaviour {}

	public class WaitForSeconds {
		internal float seconds;

		public WaitForSeconds (float seconds) { this.seconds = seconds; }
	}

	public enum KeyCode { A, Z }

	public static class Input {
		private static HashSet<KeyCode> pressed = new HashSet<KeyCode>();
		private static HashSet<KeyCode> released = new HashSet<KeyCode>();

		public static bool GetKeyDown (KeyCode key) { return pressed.Contains(key); }

		public static bool GetKeyUp (KeyCode key) { return released.Contains(key); }

		// The host presses and releases keys for the next frame.
		public static void Press (KeyCode key) { pressed.Add(key); }

		public static void Release (KeyCode key) { released.Add(key); }

		internal static void clear () { pressed.Clear(); released.Clear(); }
	}

	public static class Time {
		public static float deltaTime { get; private set; }
		public static float time { get; private set; }

		// The host runs one frame: Start on new scripts, Update, the coroutines whose wait has passed, OnGUI.
		public static void RunFrame (float seconds) {
			deltaTime = seconds;
			time += seconds;
			MonoBehaviour[] scripts = GameObject.scene.SelectMany(o => o.GetComponents<MonoBehaviour>()).ToArray();
			foreach (MonoBehaviour script in scripts.Where(s => !s.started)) {
				script.started = true;
				GameObject.call(script, "Start", null);
			}
			foreach (MonoBehaviour script in scripts) {
				GameObject.call(script, "Update", null);
			}
			foreach (MonoBehaviour script in scripts) {
				script.resumeCoroutines();
			}
			foreach (MonoBehaviour script in scripts) {
				GameObject.call(script, "OnGUI", null);
			}
			Input.clear();
		}
	}

	public static class Mathf {
		public static float Abs (float value) { return System.Math.Abs(value); }
	}

	public static class Application {
		public static string loadedLevelName { get; private set; }
		public static bool hasQuit { get; private set; }

		// Empties the scene but for the objects kept on load; the host then builds the level.
		public static void LoadLevel (string name) {
			GameObject.scene.RemoveAll(o => !o.keptOnLoad);
			loadedLevelName = name;
		}

		public static void Quit () { hasQuit = true; }
	}
}
