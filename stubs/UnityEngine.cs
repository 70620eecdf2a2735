// A plain stand-in for the Unity engine: only the members the scripts call and what the example host
// needs to run them. No physics, rendering, audio output or asset pipeline: plain data.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {

	/// <summary>
	/// Imitates Unity as plain data: each GameObject joins a static scene list, components hang off
	/// their object, and coroutines wait in a static list until RunDueCoroutines finds Time.time
	/// has reached their due time.
	/// </summary>
	public struct Vector3 {
		public float x, y, z;
		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
		public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
		public static float Dot(Vector3 a, Vector3 b) { return a.x * b.x + a.y * b.y + a.z * b.z; }
	}

	public class Object {
		public string name;
	}

	public class GameObject : Object {
		/// <summary>The loaded scene: every GameObject made since the host last cleared it.</summary>
		public static readonly List<GameObject> scene = new List<GameObject>();
		readonly List<Component> components = new List<Component>();
		public string tag = "Untagged";
		public readonly Transform transform;
		public bool activeSelf { get; private set; } = true;

		public GameObject(string name) {
			this.name = name;
			transform = AddComponent<Transform>();
			scene.Add(this);
		}

		public GameObject gameObject { get { return this; } }
		public void SetActive(bool value) { activeSelf = value; }

		public T AddComponent<T>() where T : Component, new() {
			T component = new T { gameObject = this };
			components.Add(component);
			return component;
		}

		public T GetComponent<T>() { return components.OfType<T>().FirstOrDefault(); }

		/// <summary>
		/// A tag that no active object carries gives null here, unlike Unity, which throws for an
		/// undefined tag.
		/// </summary>
		public static GameObject FindGameObjectWithTag(string tag) {
			return scene.FirstOrDefault(o => o.activeSelf && o.tag == tag);
		}

		/// <summary>Calls the named method, private or public, on each MonoBehaviour of this object.</summary>
		public void SendMessage(string methodName, object value = null) {
			// With no such method on any behaviour, nothing happens, whereas Unity by default logs
			// an error when no receiver is found.
			foreach (MonoBehaviour behaviour in components.OfType<MonoBehaviour>().ToList()) {
				MethodInfo method = behaviour.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
				if (method != null) method.Invoke(behaviour, method.GetParameters().Length == 0 ? null : new[] { value });
			}
		}
	}

	public class Component : Object {
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
	}

	/// <summary>No rotation or scale: a child keeps its offset from its parent.</summary>
	public class Transform : Component {
		Transform parentTransform;
		Vector3 localPosition;

		public Vector3 position {
			get { return parentTransform == null ? localPosition : parentTransform.position + localPosition; }
			set { localPosition = parentTransform == null ? value : value - parentTransform.position; }
		}

		public Transform parent {
			get { return parentTransform; }
			set { Vector3 world = position; parentTransform = value; position = world; }
		}

		/// <summary>
		/// Always (0, 0, 1) here, whereas Unity's forward turns with the object's rotation.
		/// </summary>
		public Vector3 forward { get { return new Vector3(0f, 0f, 1f); } }
		public void Translate(float x, float y, float z) { position = position + new Vector3(x, y, z); }
	}

	public class MonoBehaviour : Component {
		/// <summary>Coroutines waiting to go on, each with the game time it is due.</summary>
		public static readonly List<KeyValuePair<float, IEnumerator>> coroutines = new List<KeyValuePair<float, IEnumerator>>();

		public static void print(object message) { System.Console.WriteLine(message); }

		public void StartCoroutine(IEnumerator routine) { Resume(routine); }

		static void Resume(IEnumerator routine) {
			if (routine.MoveNext()) {
				WaitForSeconds wait = routine.Current as WaitForSeconds;
				coroutines.Add(new KeyValuePair<float, IEnumerator>(Time.time + (wait == null ? 0f : wait.seconds), routine));
			}
		}

		public static void RunDueCoroutines() {
			foreach (KeyValuePair<float, IEnumerator> due in coroutines.Where(c => c.Key <= Time.time).ToList()) {
				coroutines.Remove(due);
				Resume(due.Value);
			}
		}
	}

	public class WaitForSeconds {
		public readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public static class Time {
		public static float deltaTime;
		public static float time;
	}

	public static class Random {
		static readonly System.Random random = new System.Random();
		public static int Range(int min, int max) { return random.Next(min, max); }
		public static float Range(float min, float max) { return min + (max - min) * random.Next(1000001) / 1000000f; }
	}

	/// <summary>A box of this size around the object's position, for the host's overlap checks.</summary>
	public class Collider : Component {
		public Vector3 size;
	}

	public class Rigidbody : Component {
		public Vector3 velocity;
	}

	public class AudioSource : Component {
		public bool isPlaying { get; private set; }
		/// <summary>
		/// Plays nothing, and isPlaying then stays true, unlike Unity, where it turns false once
		/// the clip ends.
		/// </summary>
		public void Play() { isPlaying = true; }
	}

	public enum WrapMode { Default, Once, Loop }

	public class AnimationState {
		public WrapMode wrapMode;
	}

	public class Animation : Component {
		readonly Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();
		/// <summary>The clip last faded to.</summary>
		public string clip;

		public void CrossFade(string animation) { clip = animation; }

		public AnimationState this[string name] {
			get {
				if (!states.ContainsKey(name)) states[name] = new AnimationState();
				return states[name];
			}
		}
	}

	public class Sprite : Object {
	}

	public static class Resources {
		/// <summary>An object with that name when Resources/name.* lies beside the program, else null.</summary>
		public static T Load<T>(string path) where T : Object, new() {
			string folder = System.IO.Path.Combine(System.AppContext.BaseDirectory, "Resources");
			if (!System.IO.Directory.Exists(folder) || System.IO.Directory.GetFiles(folder, path + ".*").Length == 0) return null;
			return new T { name = path };
		}
	}
}

namespace UnityEngine.UI {

	public class Text : Component {
		public string text;
	}

	public class Image : Component {
		public Sprite sprite;
	}
}
