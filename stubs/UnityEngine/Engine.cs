// A stand-in for the Unity engine: its values and static services (application, input, GUI, time, WWW).
// Not Unity; only the members the scripts call.
using System;
using System.Globalization;
using System.IO;
using System.Net;
using System.Net.Http;

namespace UnityEngine {
	public struct Vector3 {
		public float x, y, z;

		public Vector3(float x, float y, float z) {
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public static Vector3 zero { get { return new Vector3(0, 0, 0); } }
		public static Vector3 one { get { return new Vector3(1, 1, 1); } }
		public static Vector3 right { get { return new Vector3(1, 0, 0); } }

		public static Vector3 operator +(Vector3 a, Vector3 b) {
			return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		}

		public static Vector3 operator *(Vector3 a, float d) {
			return new Vector3(a.x * d, a.y * d, a.z * d);
		}
	}

	public struct Quaternion {
		public static Quaternion identity { get { return new Quaternion(); } }
	}

	public struct Rect {
		public float x, y, width, height;

		public Rect(float x, float y, float width, float height) {
			this.x = x;
			this.y = y;
			this.width = width;
			this.height = height;
		}
	}

	public struct Ray {
	}

	public struct RaycastHit {
		public Transform transform;
	}

	public enum KeyCode { Escape }

	public enum SystemLanguage { Chinese, English }

	public static class Application {
		static string dataPath;

		public static void LoadLevel(string name) {
			Host.next = name;
		}

		public static void Quit() {
			Host.quit = true;
		}

		public static string persistentDataPath {
			get {
				if (dataPath == null) dataPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "pipe");
				Directory.CreateDirectory(dataPath);
				return dataPath;
			}
			set { dataPath = value; }
		}

		public static SystemLanguage systemLanguage {
			// Only two languages, from the current UI culture; Unity reports many more.
			get { return CultureInfo.CurrentUICulture.TwoLetterISOLanguageName == "zh" ? SystemLanguage.Chinese : SystemLanguage.English; }
		}
	}

	public static class Input {
		public static Vector3 mousePosition;

		public static bool GetKeyDown(KeyCode key) {
			return Host.key == key;
		}

		public static bool GetMouseButtonDown(int button) {
			return button == 0 && Host.mouseDown;
		}
	}

	public class Camera : Component {
		public static readonly Camera main = new Camera();

		/// <summary>
		/// Ignores the position and returns an empty ray, unlike Unity, which builds a ray through
		/// that screen point.
		/// </summary>
		public Ray ScreenPointToRay(Vector3 position) {
			return new Ray();
		}
	}

	public static class Physics {
		// The ray from the mouse hits the object that the player clicked.
		public static bool Raycast(Ray ray, out RaycastHit hit) {
			// The ray is ignored and no collider is tested, unlike Unity; the hit is whatever
			// object Click named this frame.
			hit = new RaycastHit { transform = Host.clicked == null ? null : Host.clicked.transform };
			return Host.clicked != null;
		}
	}

	public static class Screen {
		public static int width = 800;
		public static int height = 600;
	}

	public class GUIStyle {
	}

	public class GUISkin {
		public GUIStyle label = new GUIStyle();
		public GUIStyle textField = new GUIStyle();
		public GUIStyle button = new GUIStyle();
	}

	// Records what it draws; the text field returns what the player typed, the button is true when pressed.
	public static class GUI {
		public static void Box(Rect position, string text) {
			Host.gui.Add("box " + text);
		}

		public static void Label(Rect position, string text, GUIStyle style) {
			Host.gui.Add("label " + text);
		}

		public static string TextField(Rect position, string text, GUIStyle style) {
			if (Host.typed != null) {
				text = Host.typed;
				Host.typed = null;
			}
			Host.gui.Add("field " + text);
			return text;
		}

		public static bool Button(Rect position, string text, GUIStyle style) {
			Host.gui.Add("button " + text);
			bool pressed = Host.press;
			Host.press = false;
			return pressed;
		}
	}

	public static class Time {
		public static float time;

		/// <summary>
		/// A fixed 0.05 seconds per frame, unlike Unity, where frame time varies.
		/// </summary>
		public static float deltaTime { get { return Host.dt; } }
	}

	public static class Random {
		static readonly System.Random random = new System.Random();

		public static int Range(int min, int max) {
			return random.Next(min, max);
		}
	}

	public static class Debug {
		public static void Log(object message) {
			Console.WriteLine(message);
		}

		public static void LogError(object message) {
			Console.Error.WriteLine(message);
		}
	}

	// A real HTTP GET, finished when constructed: text is the body, or empty with error set when it fails.
	public class WWW {
		static readonly HttpClient http = new HttpClient(new HttpClientHandler { UseProxy = false }) { Timeout = TimeSpan.FromSeconds(10) };
		public string text = string.Empty;
		public string error;

		public WWW(string url) {
			try {
				text = http.GetStringAsync(url).Result;
			} catch (Exception e) {
				error = e.GetBaseException().Message;
			}
		}

		public static string EscapeURL(string s) {
			return WebUtility.UrlEncode(s);
		}
	}
}
