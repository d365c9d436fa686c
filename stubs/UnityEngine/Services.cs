// Stand-in for the Unity engine's static services: Time, Input, Screen, Application, PlayerPrefs,
// Resources, WWWForm. Unity can't be had here; the host program feeds the input and runs frames
// through Engine.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace UnityEngine {
	public static class Time {
		public static float fixedDeltaTime = 0.02f;

		/// <summary>
		/// Scaled; fixedDeltaTime inside FixedUpdate and the trigger messages.
		/// </summary>
		public static float deltaTime { get { return Engine.inFixedStep ? fixedDeltaTime : Engine.delta; } }
		public static float time { get { return (float)Engine.time; } }
		public static float realtimeSinceStartup { get { return (float)Engine.realtime; } }
		public static int frameCount { get { return Engine.frameCount; } }
		public static float timeScale { get { return Engine.timeScale; } set { Engine.timeScale = value; } }
	}

	public enum KeyCode { Space, Mouse0 }

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch {
		public TouchPhase phase;
	}

	/// <summary>
	/// Fed by the host through Engine; a press or release is seen for one frame.
	/// </summary>
	public static class Input {
		internal static readonly HashSet<KeyCode> pressed = new HashSet<KeyCode>(), released = new HashSet<KeyCode>();
		static readonly HashSet<KeyCode> down = new HashSet<KeyCode>(), up = new HashSet<KeyCode>();

		public static Vector3 mousePosition;

		/// <summary>
		/// This machine has no touch screen.
		/// </summary>
		public static Touch[] touches { get { return new Touch[0]; } }

		public static bool GetMouseButtonDown(int button) { return button == 0 && down.Contains(KeyCode.Mouse0); }
		public static bool GetMouseButtonUp(int button) { return button == 0 && up.Contains(KeyCode.Mouse0); }
		public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }
		public static bool GetKeyUp(KeyCode key) { return up.Contains(key); }

		internal static void BeginFrame() {
			down.Clear();
			up.Clear();
			down.UnionWith(pressed);
			up.UnionWith(released);
			pressed.Clear();
			released.Clear();
		}

		internal static void Reset() {
			BeginFrame();
			BeginFrame();
			mousePosition = Vector3.zero;
		}
	}

	public static class Screen {
		public static int width = 800, height = 480;

		public static void SetResolution(int width, int height, bool fullscreen) {
			Screen.width = width;
			Screen.height = height;
		}
	}

	public class AsyncOperation : YieldInstruction {
		internal readonly int index;

		/// <summary>
		/// The scene switches at the end of the frame in which this is true.
		/// </summary>
		public bool allowSceneActivation = true;

		internal AsyncOperation(int index) { this.index = index; }
	}

	public static class Application {
		public static int targetFrameRate;

		public static void LoadLevel(int index) { Engine.RequestScene(index); }
		public static void LoadLevel(string name) { Engine.RequestScene(Engine.SceneIndex(name)); }

		public static AsyncOperation LoadLevelAsync(string levelName) {
			AsyncOperation load = new AsyncOperation(Engine.SceneIndex(levelName));
			Engine.loads.Add(load);
			return load;
		}
	}

	/// <summary>
	/// Kept in one JSON file whose path the host or a test sets; without one, in memory only.
	/// </summary>
	public static class PlayerPrefs {
		internal static string path;
		internal static Dictionary<string, string> values;

		static Dictionary<string, string> Values {
			get {
				if (values == null) {
					values = path != null && File.Exists(path)
						? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(path))
						: new Dictionary<string, string>();
				}
				return values;
			}
		}

		public static bool HasKey(string key) { return Values.ContainsKey(key); }
		public static string GetString(string key) { return Values.ContainsKey(key) ? Values[key] : ""; }
		public static void SetString(string key, string value) { Values[key] = value; }

		public static void Save() {
			if (path != null) {
				File.WriteAllText(path, JsonSerializer.Serialize(Values));
			}
		}
	}

	/// <summary>
	/// Prefabs that the host registered, else blank placeholders (see Engine.Asset).
	/// </summary>
	public static class Resources {
		public static Object Load(string path) { return Engine.Asset(path, null); }
		public static T Load<T>(string path) where T : Object { return Engine.Asset(path, typeof(T)) as T; }

		/// <summary>
		/// A sliced texture: the texture first, then its 64 blank sprites.
		/// </summary>
		public static Object[] LoadAll(string path) {
			return new Object[] { Engine.Asset(path, typeof(Texture2D)) }
				.Concat(Enumerable.Range(0, 64).Select(i => Engine.Asset(path + "_" + i, typeof(Sprite)))).ToArray();
		}
	}

	/// <summary>
	/// Form data for a web post; binary data is kept as Base64 text.
	/// </summary>
	public class WWWForm {
		internal readonly Dictionary<string, string> fields = new Dictionary<string, string>();

		public void AddBinaryData(string fieldName, byte[] contents, string fileName) { fields[fieldName] = Convert.ToBase64String(contents); }
	}
}

namespace UnityEngine.SceneManagement {
	/// <summary>
	/// The scripts only import this namespace; scenes load through Application here.
	/// </summary>
	public static class SceneManager { }
}
