// A stand-in for the Unity engine: the objects, components and scripts that the game's scripts use.
// Not Unity; only the members the scripts call, behaving as Unity does where they rely on it.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {
	public class Object {
		public virtual string name { get; set; }

		public static Object Instantiate(Object original) {
			return Host.Copy((GameObject)original, null, "(Clone)");
		}

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) {
			GameObject copy = (GameObject)Instantiate(original);
			copy.transform.position = position;
			return copy;
		}

		public static void Destroy(Object o) {
			// Destroys at once and takes only a GameObject, so passing a component throws on the
			// cast; Unity accepts components and destroys at the end of the frame.
			Host.Destroy((GameObject)o);
		}

		public static void DontDestroyOnLoad(Object o) {
			((GameObject)o).kept = true;
		}
	}

	public sealed class GameObject : Object {
		public string tag = "Untagged";
		public readonly Transform transform = new Transform();
		internal readonly string given;
		internal readonly List<Component> components = new List<Component>();
		internal bool kept, destroyed;
		bool self = true;

		public GameObject(string name) {
			this.name = given = name;
			transform.gameObject = this;
			Host.objects.Add(this);
		}

		public bool activeSelf { get { return self; } }
		public bool activeInHierarchy { get { return self && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }
		public bool active { get { return activeInHierarchy; } set { self = value; } }

		public void SetActive(bool value) {
			self = value;
		}

		public T AddComponent<T>() where T : Component, new() {
			return (T)Add(new T());
		}

		internal Component Add(Component c) {
			c.gameObject = this;
			components.Add(c);
			MonoBehaviour b = c as MonoBehaviour;
			if (b != null) {
				b.started = false;
				Host.behaviours.Add(b);
				Host.Call(b, "Awake");
			}
			return c;
		}

		public T GetComponent<T>() where T : Component {
			return components.OfType<T>().FirstOrDefault();
		}

		public T[] GetComponentsInChildren<T>() where T : Component {
			return components.OfType<T>().Concat(transform.children.Where(t => t.gameObject.activeSelf)
				.SelectMany(t => t.gameObject.GetComponentsInChildren<T>())).ToArray();
		}

		public static GameObject[] FindGameObjectsWithTag(string tag) {
			return Host.objects.Where(o => o.tag == tag && o.activeInHierarchy).ToArray();
		}
	}

	public class Component : Object {
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }

		public T GetComponent<T>() where T : Component {
			return gameObject.GetComponent<T>();
		}

		public T[] GetComponentsInChildren<T>() where T : Component {
			return gameObject.GetComponentsInChildren<T>();
		}

		internal Component Clone() {
			// A shallow copy: fields that refer to other objects still refer to the original's,
			// where Unity's Instantiate remaps references within the copied hierarchy.
			return (Component)MemberwiseClone();
		}
	}

	public class Transform : Component {
		public Vector3 position;
		public Vector3 localScale = Vector3.one;
		internal readonly List<Transform> children = new List<Transform>();
		Transform up;

		public Transform parent {
			get { return up; }
			set {
				if (up != null) up.children.Remove(this);
				up = value;
				if (up != null) up.children.Add(this);
			}
		}

		public int childCount { get { return children.Count; } }

		public Transform GetChild(int index) {
			return children[index];
		}

		public void Translate(Vector3 v) {
			position = position + v;
		}
	}

	public class MonoBehaviour : Component {
		internal bool started;

		public void Invoke(string method, float seconds) {
			Host.invokes.Add((this, method, Time.time + seconds));
		}

		public void StartCoroutine(string method) {
			IEnumerator routine = (IEnumerator)Host.Call(this, method);
			if (routine.MoveNext()) Host.routines.Add((this, routine));
		}
	}

	public class MeshRenderer : Component {
		public bool enabled = true;
		public Material material;
	}

	public class AudioSource : Component {
		public bool isPlaying;

		public void Play() {
			isPlaying = true;
			System.Console.WriteLine("♪ " + name);
		}
	}

	public class Rigidbody : Component {
		public Vector3 velocity;
	}

	public class Collider : Component {
	}

	public class Material : Object {
		public Texture mainTexture;
	}

	public class Texture : Object {
	}

	public class SerializeField : System.Attribute {
	}
}
