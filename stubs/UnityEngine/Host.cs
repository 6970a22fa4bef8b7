// A stand-in for the Unity engine: its player loop, and the calls through which a host (example/, the tests)
// registers scenes, steps frames and plays the player's input. Not Unity.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
	public static class Host {
		public const float dt = 0.05f;
		public static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		public static readonly List<GameObject> objects = new List<GameObject>();
		public static readonly List<string> gui = new List<string>();
		public static string level, typed;
		public static bool quit, press;
		public static KeyCode? key;
		internal static string next;
		internal static GameObject clicked;
		internal static bool mouseDown;
		internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		internal static readonly List<(MonoBehaviour script, string method, float due)> invokes = new List<(MonoBehaviour, string, float)>();
		internal static readonly List<(MonoBehaviour script, IEnumerator routine)> routines = new List<(MonoBehaviour, IEnumerator)>();

		public static void Load(string scene) {
			foreach (GameObject o in objects.ToArray()) {
				if (o.transform.parent == null && !o.kept) Destroy(o);
			}
			level = scene;
			scenes[scene]();
		}

		/// <summary>
		/// Runs the hooks once each per frame in this order: Start, OnMouseUp, Update, Invoke
		/// calls, coroutines, LateUpdate, OnGUI; Unity can call OnGUI several times in one frame.
		/// </summary>
		public static void Frame() {
			try {
				behaviours.RemoveAll(b => b.gameObject.destroyed);
				foreach (MonoBehaviour b in behaviours.ToArray()) {
					if (!b.started && Live(b)) {
						b.started = true;
						Call(b, "Start");
					}
				}
				if (clicked != null) Send(clicked, "OnMouseUp");
				Each("Update");
				foreach (var i in invokes.Where(i => i.due <= Time.time + 0.001f).ToArray()) {
					invokes.Remove(i);
					if (!i.script.gameObject.destroyed) Call(i.script, i.method);
				}
				foreach (var r in routines.ToArray()) {
					if (r.script.gameObject.destroyed || !r.routine.MoveNext()) routines.Remove(r);
				}
				Each("LateUpdate");
				gui.Clear();
				Each("OnGUI");
			} finally {
				clicked = null;
				mouseDown = false;
				key = null;
			}
			Time.time += dt;
			// A level requested during the frame loads only after the frame ends and time has
			// advanced.
			if (next != null) {
				string scene = next;
				next = null;
				Load(scene);
			}
		}

		// The player clicks the active object that was given this name in the scene.
		public static void Click(string name) {
			clicked = Find(name);
			mouseDown = true;
		}

		// The bird flies into the active object that was given this name in the scene.
		public static void Hit(string name) {
			GameObject o = Find(name);
			Collider other = o == null ? null : o.GetComponent<Collider>();
			if (other == null) return;
			foreach (MonoBehaviour b in behaviours.ToArray()) {
				if (Live(b)) Call(b, "OnTriggerEnter", other);
			}
		}

		public static GameObject Find(string name) {
			return objects.FirstOrDefault(o => o.given == name && o.activeInHierarchy);
		}

		// Takes an object out of the scene, as a prefab that scripts clone.
		public static GameObject Prefab(GameObject o) {
			objects.Remove(o);
			foreach (Transform t in o.transform.children) Prefab(t.gameObject);
			return o;
		}

		internal static GameObject Copy(GameObject o, Transform parent, string suffix) {
			GameObject copy = new GameObject(o.name + suffix) { tag = o.tag };
			// A clone made with no parent is always active, unlike Unity, whose clone keeps the
			// original's active state.
			copy.SetActive(parent == null || o.activeSelf);
			copy.transform.position = o.transform.position;
			copy.transform.localScale = o.transform.localScale;
			copy.transform.parent = parent;
			foreach (Component c in o.components) copy.Add(c.Clone());
			foreach (Transform t in o.transform.children) Copy(t.gameObject, copy.transform, "");
			return copy;
		}

		internal static void Destroy(GameObject o) {
			o.destroyed = true;
			objects.Remove(o);
			foreach (Transform t in o.transform.children.ToArray()) Destroy(t.gameObject);
			o.transform.parent = null;
		}

		internal static object Call(MonoBehaviour b, string method, params object[] args) {
			MethodInfo m = b.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			return m == null ? null : m.Invoke(b, args.Length == 0 ? null : args);
		}

		static void Send(GameObject o, string method) {
			foreach (MonoBehaviour b in o.components.OfType<MonoBehaviour>().ToArray()) Call(b, method);
		}

		static void Each(string method) {
			foreach (MonoBehaviour b in behaviours.ToArray()) {
				if (b.started && Live(b)) Call(b, method);
			}
		}

		static bool Live(MonoBehaviour b) {
			return !b.gameObject.destroyed && b.gameObject.activeInHierarchy;
		}
	}
}
