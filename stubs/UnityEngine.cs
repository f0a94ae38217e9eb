// Stand-in for the Unity engine, which is not rebuilt here: only the UnityEngine and UnityEngine.UI
// members that the scripts call, and a plain frame loop (Engine) that the host runs. Nothing is
// rendered; Gizmos print what they would draw.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {

	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

	public class Object {
		public string name { get; set; }

		public static T FindObjectOfType<T>() where T : Object {
			return (T)FindObjectOfType(typeof(T));
		}

		/// <summary>The first component of that type on an active object, else null.</summary>
		public static Object FindObjectOfType(Type type) {
			return Engine.objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components).FirstOrDefault(type.IsInstanceOfType);
		}
	}

	public class GameObject : Object {
		internal readonly List<Component> components = new List<Component>();
		public string tag = "Untagged";
		public bool activeSelf { get; private set; } = true;
		public Transform transform { get; }

		public GameObject(string name) {
			this.name = name;
			transform = AddComponent<Transform>();
			Engine.objects.Add(this);
		}

		public bool activeInHierarchy {
			get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		public void SetActive(bool value) {
			activeSelf = value;
		}

		public T GetComponent<T>() where T : Component {
			return components.OfType<T>().FirstOrDefault();
		}

		public T AddComponent<T>() where T : Component, new() {
			T component = new T();
			component.gameObject = this;
			components.Add(component);
			return component;
		}

		public static GameObject FindGameObjectWithTag(string tag) {
			return Engine.objects.FirstOrDefault(o => o.tag == tag && o.activeInHierarchy);
		}

		/// <summary>Calls the method, public or not, on every MonoBehaviour of this object.</summary>
		public void SendMessage(string methodName, SendMessageOptions options) {
			bool received = false;
			foreach (MonoBehaviour behaviour in components.OfType<MonoBehaviour>().ToList()) {
				received |= behaviour.Call(methodName);
			}
			if (!received && options == SendMessageOptions.RequireReceiver) {
				Console.WriteLine("SendMessage " + methodName + " has no receiver!");
			}
		}
	}

	public class Component : Object {
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }

		public T GetComponent<T>() where T : Component {
			return gameObject.GetComponent<T>();
		}

		/// <summary>Its own object first, then the children depth first.</summary>
		public T GetComponentInChildren<T>() where T : Component {
			T found = GetComponent<T>();
			foreach (Transform child in transform) {
				found = found ?? child.GetComponentInChildren<T>();
			}
			return found;
		}
	}

	public class Transform : Component, IEnumerable {
		private readonly List<Transform> children = new List<Transform>();
		public Vector3 position;
		public Quaternion rotation;
		public Transform parent { get; private set; }
		public int childCount { get { return children.Count; } }

		public void SetParent(Transform newParent) {
			parent = newParent;
			newParent.children.Add(this);
		}

		public Transform GetChild(int index) {
			return children[index];
		}

		public IEnumerator GetEnumerator() {
			return children.GetEnumerator();
		}

		/// <summary>The local z axis turned by rotation (a zero rotation leaves it as it is).</summary>
		public Vector3 forward {
			get {
				Quaternion q = rotation;
				return new Vector3(2 * (q.x * q.z + q.w * q.y), 2 * (q.y * q.z - q.w * q.x), 1 - 2 * (q.x * q.x + q.y * q.y));
			}
		}
	}

	public class Behaviour : Component {
		public bool enabled { get; set; } = true;
	}

	public class MonoBehaviour : Behaviour {
		internal bool started;

		internal bool live { get { return enabled && gameObject.activeInHierarchy; } }

		public static void print(object message) {
			Console.WriteLine(message);
		}

		/// <summary>Calls the method after time seconds of scaled time, as Engine.Frame plays them.</summary>
		public void Invoke(string methodName, float time) {
			if (Find(methodName) == null) {
				Console.WriteLine("Trying to Invoke method: " + GetType().Name + "." + methodName + " couldn't be called.");
			} else {
				Engine.invokes.Add((this, methodName, Engine.time + time));
			}
		}

		/// <summary>Whether a call of that method is still waiting.</summary>
		public bool IsInvoking(string methodName) {
			return Engine.invokes.Any(p => p.target == this && p.method == methodName);
		}

		private MethodInfo Find(string methodName) {
			for (Type type = GetType(); type != null; type = type.BaseType) {
				MethodInfo method = type.GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
				if (method != null) {
					return method;
				}
			}
			return null;
		}

		/// <summary>Runs the method if this script has it; an exception is printed, as the engine logs it, and play goes on.</summary>
		internal bool Call(string methodName) {
			MethodInfo method = Find(methodName);
			try {
				method?.Invoke(this, null);
			} catch (TargetInvocationException e) {
				Console.WriteLine(e.InnerException);
			}
			return method != null;
		}
	}

	/// <summary>The host's side: the registered scenes, the loaded one and its frame loop.</summary>
	public static class Engine {
		public static readonly Dictionary<int, Action> Scenes = new Dictionary<int, Action>();
		public static List<GameObject> objects = new List<GameObject>();
		internal static readonly List<(MonoBehaviour target, string method, double at)> invokes = new List<(MonoBehaviour, string, double)>();
		internal static double time;

		/// <summary>Drops the current scene with its pending Invokes and builds the registered one.</summary>
		public static void Load(int scene) {
			objects = new List<GameObject>();
			invokes.Clear();
			Scenes[scene]();
		}

		/// <summary>
		/// One frame of a 60 a second play: Start for each script that has become live (also one
		/// switched on by another's Start), Update for the live ones, then the Invokes that are due.
		/// </summary>
		public static void Frame() {
			Time.deltaTime = Time.timeScale / 60f;
			time += Time.deltaTime;
			for (bool any = true; any; ) {
				any = false;
				foreach (MonoBehaviour behaviour in Behaviours().Where(b => !b.started)) {
					if (behaviour.live) {
						any = behaviour.started = true;
						behaviour.Call("Start");
					}
				}
			}
			foreach (MonoBehaviour behaviour in Behaviours()) {
				if (behaviour.live && behaviour.started) {
					behaviour.Call("Update");
				}
			}
			foreach (var due in invokes.Where(p => p.at <= time).OrderBy(p => p.at).ToList()) {
				invokes.Remove(due);
				due.target.Call(due.method);
			}
		}

		private static List<MonoBehaviour> Behaviours() {
			return objects.SelectMany(o => o.components).OfType<MonoBehaviour>().ToList();
		}
	}

	public static class Time {
		public static float timeScale = 1f;
		public static float deltaTime { get; internal set; }
	}

	/// <summary>Kept in memory for the run.</summary>
	public static class PlayerPrefs {
		private static readonly Dictionary<string, object> prefs = new Dictionary<string, object>();

		public static int GetInt(string key, int defaultValue = 0) {
			return prefs.TryGetValue(key, out object value) && value is int number ? number : defaultValue;
		}

		public static void SetInt(string key, int value) {
			prefs[key] = value;
		}

		public static void SetFloat(string key, float value) {
			prefs[key] = value;
		}
	}

	public static class Random {
		private static readonly System.Random random = new System.Random();

		/// <summary>From min up to max, max excluded.</summary>
		public static int Range(int min, int max) {
			return random.Next(min, max);
		}
	}

	public static class Application {
		public static void LoadLevel(int index) {
			Engine.Load(index);
		}
	}

	public struct Vector3 {
		public float x, y, z;

		public Vector3(float x, float y, float z) {
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public static Vector3 operator +(Vector3 a, Vector3 b) {
			return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		}

		public static Vector3 operator *(Vector3 a, float d) {
			return new Vector3(a.x * d, a.y * d, a.z * d);
		}

		public override string ToString() {
			return FormattableString.Invariant($"({x:F1}, {y:F1}, {z:F1})");
		}
	}

	public struct Quaternion {
		public float x, y, z, w;
	}

	public struct Color {
		public float r, g, b, a;

		public static Color blue { get { return new Color { b = 1, a = 1 }; } }

		public override string ToString() {
			return FormattableString.Invariant($"RGBA({r}, {g}, {b}, {a})");
		}
	}

	/// <summary>Prints what the editor would draw.</summary>
	public static class Gizmos {
		public static Color color;

		public static void DrawLine(Vector3 from, Vector3 to) {
			Console.WriteLine("Gizmos.DrawLine " + from + " " + to + " " + color);
		}

		public static void DrawWireSphere(Vector3 center, float radius) {
			Console.WriteLine(FormattableString.Invariant($"Gizmos.DrawWireSphere {center} {radius} {color}"));
		}
	}

	public class Sprite : Object {
	}

	public class Rigidbody : Component {
		public bool isKinematic;
	}

	public class Camera : Behaviour {
	}

	public class Animator : Behaviour {
	}
}

namespace UnityEngine.UI {

	public class Image : Behaviour {
		private Sprite shown;
		private float fill = 1f;
		public Sprite sprite;

		/// <summary>Reading it gives the override, else the sprite.</summary>
		public Sprite overrideSprite { get { return shown ?? sprite; } set { shown = value; } }

		public float fillAmount { get { return fill; } set { fill = Math.Clamp(value, 0f, 1f); } }
	}

	public class Text : Behaviour {
		public string text = "";
	}

	public class Slider : Behaviour {
	}
}
