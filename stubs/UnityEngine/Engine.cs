// Stand-in for the Unity engine's player loop. Unity can't be had here: this keeps the scene,
// sends the messages (Awake, Start, FixedUpdate, Update, LateUpdate, OnGUI, triggers), runs the
// coroutines, destroys objects and switches scenes. Its public members are for the host program
// and the tests only: they register scenes and prefabs, run frames, feed input and reset it all.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
	public static class Engine {
		public const float FrameTime = 1f / 60f;

		static readonly List<GameObject> scene = new List<GameObject>();
		static readonly Dictionary<int, Tuple<string, Action>> scenes = new Dictionary<int, Tuple<string, Action>>();
		static readonly Dictionary<string, Func<GameObject>> prefabs = new Dictionary<string, Func<GameObject>>();
		static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();
		static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static readonly List<Tuple<Object, double>> doomed = new List<Tuple<Object, double>>();
		static readonly Dictionary<Tuple<Type, string>, MethodInfo> messages = new Dictionary<Tuple<Type, string>, MethodInfo>();
		static Dictionary<long, Tuple<BoxCollider, BoxCollider>> touching = new Dictionary<long, Tuple<BoxCollider, BoxCollider>>();
		internal static readonly List<AsyncOperation> loads = new List<AsyncOperation>();
		static int building, nextScene = -1;
		static bool buildingPrefab;
		static double fixedTime;

		internal static double time, realtime;
		internal static float delta;
		internal static int frameCount;
		internal static bool inFixedStep;
		internal static float timeScale = 1;

		/// <summary>
		/// Every Debug.Log line, every error and every sound played, in order.
		/// </summary>
		public static readonly List<string> Logged = new List<string>();
		public static readonly List<string> Errors = new List<string>();
		public static readonly List<string> Sounds = new List<string>();

		public static int LoadedScene { get; private set; }

		/// <summary>
		/// Forgets every object, scene, prefab, saved preference, input and stand-in service state.
		/// </summary>
		public static void Reset() {
			foreach (GameObject go in scene.Concat(assets.Values.OfType<GameObject>()).ToArray()) {
				DestroyNow(go);
			}
			scene.Clear();
			scenes.Clear();
			prefabs.Clear();
			assets.Clear();
			coroutines.Clear();
			doomed.Clear();
			touching.Clear();
			loads.Clear();
			Logged.Clear();
			Errors.Clear();
			Sounds.Clear();
			building = 0;
			nextScene = -1;
			buildingPrefab = false;
			time = realtime = fixedTime = 0;
			delta = 0;
			frameCount = 0;
			timeScale = 1;
			LoadedScene = -1;
			Random.source = new System.Random(1);
			Input.Reset();
			Screen.width = 800;
			Screen.height = 480;
			PlayerPrefs.path = null;
			PlayerPrefs.values = null;
			FB.Reset();
			Soomla.StoreInventory.Reset();
			Ads.cached.Clear();
		}

		public static void AddScene(int index, string name, Action build) { scenes[index] = Tuple.Create(name, build); }
		public static void AddPrefab(string path, Func<GameObject> build) { prefabs[path] = build; }

		public static string PlayerPrefsPath {
			set {
				PlayerPrefs.path = value;
				PlayerPrefs.values = null;
			}
		}

		/// <summary>
		/// Loads a scene at once, as the game does when it starts.
		/// </summary>
		public static void LoadScene(int index) {
			foreach (GameObject root in Roots().Where(go => !go.kept).ToArray()) {
				DestroyNow(root);
			}
			loads.Clear();
			LoadedScene = index;
			building++;
			try {
				scenes[index].Item2();
			} finally {
				building--;
			}
			foreach (GameObject root in Roots().ToArray()) {
				AwakePending(root);
			}
		}

		/// <summary>
		/// One frame of FrameTime seconds: Starts, fixed steps with their trigger pass, Update,
		/// coroutines, LateUpdate, OnGUI, end-of-frame coroutines, destroys, a scene switch.
		/// </summary>
		public static void Frame() {
			frameCount++;
			delta = FrameTime * timeScale;
			time += delta;
			realtime += FrameTime;
			Input.BeginFrame();
			RunStarts();
			while (timeScale > 0 && fixedTime + Time.fixedDeltaTime <= time + 1e-6) {
				fixedTime += Time.fixedDeltaTime;
				inFixedStep = true;
				Send("FixedUpdate");
				Triggers();
				inFixedStep = false;
			}
			Send("Update");
			StepCoroutines(false);
			Send("LateUpdate");
			Send("OnGUI");
			StepCoroutines(true);
			foreach (Tuple<Object, double> d in doomed.Where(d => d.Item2 <= time).ToArray()) {
				doomed.Remove(d);
				DestroyNow(d.Item1);
			}
			SwitchScene();
		}

		public static void Run(float seconds) {
			for (int i = (int)Math.Round(seconds / FrameTime); i > 0; i--) {
				Frame();
			}
		}

		/// <summary>
		/// Sends OnApplicationQuit and saves the preferences, as quitting the game does.
		/// </summary>
		public static void Quit() {
			Send("OnApplicationQuit");
			PlayerPrefs.Save();
		}

		/// <summary>
		/// The screen point under which the main camera shows a world point.
		/// </summary>
		public static Vector2 ScreenPoint(Vector3 world) {
			Camera cam = Camera.main;
			float height = 2 * cam.orthographicSize, width = height * cam.aspect;
			Vector3 c = cam.transform.position;
			return new Vector2((world.x - c.x) / width * Screen.width + Screen.width / 2f,
				(world.y - c.y) / height * Screen.height + Screen.height / 2f);
		}

		public static void MoveMouse(Vector2 screen) { Input.mousePosition = screen; }
		public static void PressMouse() { Input.pressed.Add(KeyCode.Mouse0); }
		public static void ReleaseMouse() { Input.released.Add(KeyCode.Mouse0); }
		public static void PressKey(KeyCode key) { Input.pressed.Add(key); }
		public static void ReleaseKey(KeyCode key) { Input.released.Add(key); }

		/// <summary>
		/// Active objects of the scene, in the order they were made.
		/// </summary>
		public static IEnumerable<GameObject> Live() { return scene.Where(go => go.activeInHierarchy).ToArray(); }

		static IEnumerable<GameObject> Roots() { return scene.Where(go => go.transform.parent == null); }

		internal static void Register(GameObject go) {
			if (buildingPrefab) {
				go.template = true;
			} else {
				scene.Add(go);
			}
		}

		internal static void RequestScene(int index) { nextScene = index; }

		internal static int SceneIndex(string name) { return scenes.First(s => s.Value.Item1 == name).Key; }

		internal static void Log(string line) {
			Console.WriteLine(line);
			Logged.Add(line);
		}

		/// <summary>
		/// A prefab that the host registered for the path, else a blank placeholder of the asked kind;
		/// without a kind, the path's first folder tells it.
		/// </summary>
		internal static Object Asset(string path, Type kind) {
			string key = path + "|" + kind;
			Object asset;
			if (assets.TryGetValue(key, out asset)) {
				return asset;
			}
			Func<GameObject> build;
			bool outer = buildingPrefab;
			buildingPrefab = true;
			try {
				if (prefabs.TryGetValue(path, out build)) {
					asset = build();
				} else {
					string folder = path.Split('/')[0];
					kind = kind ?? (folder == "Prefabs" ? typeof(GameObject) : folder == "Materials" ? typeof(Material) : typeof(Texture2D));
					asset = Placeholder(path.Split('/').Last(), kind);
				}
			} finally {
				buildingPrefab = outer;
			}
			assets[key] = asset;
			return asset;
		}

		static Object Placeholder(string name, Type kind) {
			Object blank;
			if (kind == typeof(GameObject)) {
				GameObject go = new GameObject(name);
				go.AddComponent<SpriteRenderer>().sprite = Sprite.Blank(name);
				return go;
			}
			if (kind == typeof(Sprite)) {
				blank = Sprite.Blank(name);
			} else if (kind == typeof(AudioClip)) {
				blank = new AudioClip();
			} else if (kind == typeof(Material)) {
				blank = new Material(Shader.Find("Sprites/Default"));
			} else {
				blank = new Texture2D(64, 64);
			}
			blank.name = name;
			return blank;
		}

		/// <summary>
		/// Copies a GameObject with its children: new component instances whose public and
		/// [SerializeField] fields are copied from the original, references inside the copied
		/// hierarchy pointing at the copies; then Awake.
		/// </summary>
		internal static GameObject Clone(GameObject original, Vector3? position) {
			Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
			GameObject copy;
			building++;
			try {
				copy = CloneTree(original, null, map);
				foreach (KeyValuePair<Object, Object> pair in map.Where(p => p.Key is Component && !(p.Key is Transform))) {
					CopyFields(pair.Key, pair.Value, typeof(Component), map);
				}
			} finally {
				building--;
			}
			copy.name = original.name + "(Clone)";
			if (position.HasValue) {
				copy.transform.position = position.Value;
			}
			AwakePending(copy);
			return copy;
		}

		static GameObject CloneTree(GameObject original, Transform parent, Dictionary<Object, Object> map) {
			GameObject go = new GameObject(original.name);
			go.tag = original.tag;
			go.layer = original.layer;
			go.active = original.active;
			go.transform.Attach(parent);
			go.transform.localPosition = original.transform.localPosition;
			go.transform.localScale = original.transform.localScale;
			go.transform.eulerAngles = original.transform.eulerAngles;
			map[original] = go;
			map[original.transform] = go.transform;
			foreach (Component c in original.components.Where(c => !(c is Transform))) {
				Component copy = (Component)Activator.CreateInstance(c.GetType(), true);
				copy.gameObject = go;
				go.components.Add(copy);
				map[c] = copy;
			}
			foreach (Transform child in original.transform.children) {
				CloneTree(child.gameObject, go.transform, map);
			}
			return go;
		}

		static void CopyFields(object from, object to, Type stop, Dictionary<Object, Object> map) {
			for (Type t = from.GetType(); t != stop && t != typeof(object); t = t.BaseType) {
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
					object value;
					if (!f.IsInitOnly && (f.IsPublic || f.IsDefined(typeof(SerializeField), false))
						&& CopyValue(f.GetValue(from), map, out value)) {
						f.SetValue(to, value);
					}
				}
			}
		}

		/// <summary>
		/// What Unity serializes: plain values, objects (pointed at their copies), arrays, lists and
		/// [Serializable] classes of the game. Anything else keeps the new instance's own value.
		/// </summary>
		static bool CopyValue(object value, Dictionary<Object, Object> map, out object copy) {
			copy = value;
			if (value == null || value is string || value.GetType().IsValueType) {
				return true;
			}
			Object obj = value as Object;
			if (!ReferenceEquals(obj, null)) {
				Object mapped;
				copy = map.TryGetValue(obj, out mapped) ? mapped : obj;
				return true;
			}
			Type type = value.GetType();
			if (value is Array) {
				Array source = (Array)value, array = Array.CreateInstance(type.GetElementType(), source.Length);
				for (int i = 0; i < source.Length; i++) {
					object item;
					CopyValue(source.GetValue(i), map, out item);
					array.SetValue(item, i);
				}
				copy = array;
				return true;
			}
			if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>)) {
				IList list = (IList)Activator.CreateInstance(type);
				foreach (object element in (IList)value) {
					object item;
					CopyValue(element, map, out item);
					list.Add(item);
				}
				copy = list;
				return true;
			}
			if (type.IsDefined(typeof(SerializableAttribute), false) && type.Assembly != typeof(object).Assembly
				&& !typeof(Delegate).IsAssignableFrom(type)) {
				copy = Activator.CreateInstance(type, true);
				CopyFields(value, copy, typeof(object), map);
				return true;
			}
			return false;
		}

		internal static void DestroyLater(Object obj, float seconds) { doomed.Add(Tuple.Create(obj, time + seconds)); }

		static void DestroyNow(Object obj) {
			GameObject go = obj as GameObject;
			Component component = obj as Component;
			if (go != null) {
				foreach (Transform t in go.transform.Tree().Reverse()) {
					foreach (Component c in t.gameObject.components) {
						c.destroyed = true;
					}
					t.gameObject.destroyed = true;
					scene.Remove(t.gameObject);
				}
				go.transform.Attach(null);
			} else if (component != null && !(component is Transform)) {
				component.destroyed = true;
				component.gameObject.components.Remove(component);
			} else if (component == null) {
				obj.destroyed = true;
			}
		}

		/// <summary>
		/// Awake, once, for every behaviour on an active object of the scene; deferred while a scene
		/// or a copy is being built.
		/// </summary>
		internal static void AwakePending(GameObject go) {
			if (building > 0 || go.template || !go.activeInHierarchy) {
				return;
			}
			foreach (Transform t in go.transform.Tree()) {
				foreach (MonoBehaviour mb in t.gameObject.components.OfType<MonoBehaviour>().ToArray()) {
					if (!mb.awoken && t.gameObject.activeInHierarchy) {
						mb.awoken = true;
						Call(mb, "Awake", null);
					}
				}
			}
		}

		static IEnumerable<MonoBehaviour> Behaviours() {
			return scene.Where(go => go.activeInHierarchy).SelectMany(go => go.components.OfType<MonoBehaviour>()).ToArray();
		}

		static bool Listening(MonoBehaviour mb) { return !mb.destroyed && mb.enabled && mb.awoken && mb.gameObject.activeInHierarchy; }

		/// <summary>
		/// Start, in the order the behaviours were made, again until none is left waiting.
		/// </summary>
		static void RunStarts() {
			MonoBehaviour[] waiting;
			while ((waiting = Behaviours().Where(mb => Listening(mb) && !mb.started).ToArray()).Length > 0) {
				foreach (MonoBehaviour mb in waiting) {
					if (Listening(mb) && !mb.started) {
						mb.started = true;
						Call(mb, "Start", null);
					}
				}
			}
		}

		static void Send(string message) {
			foreach (MonoBehaviour mb in Behaviours()) {
				if (Listening(mb) && mb.started) {
					Call(mb, message, null);
				}
			}
		}

		/// <summary>
		/// Calls the message method found first from the behaviour's own class up, at any access
		/// level.
		/// </summary>
		static void Call(MonoBehaviour mb, string message, object argument) {
			Tuple<Type, string> key = Tuple.Create(mb.GetType(), message);
			MethodInfo method;
			if (!messages.TryGetValue(key, out method)) {
				Type[] parameters = argument == null ? Type.EmptyTypes : new[] { argument is Collider ? typeof(Collider) : argument.GetType() };
				for (Type t = mb.GetType(); method == null && t != typeof(MonoBehaviour); t = t.BaseType) {
					method = t.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly,
						null, parameters, null);
				}
				messages[key] = method;
			}
			if (method == null) {
				return;
			}
			try {
				method.Invoke(mb, argument == null ? null : new[] { argument });
			} catch (TargetInvocationException e) {
				Error(mb.GetType().Name + "." + message, e.InnerException);
			}
		}

		static void Error(string where, Exception e) {
			string line = where + ": " + e;
			Console.Error.WriteLine(line);
			Errors.Add(line);
		}

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine) {
			Coroutine c = new Coroutine { owner = owner, routine = routine };
			if (Step(c)) {
				coroutines.Add(c);
			}
			return c;
		}

		static bool Step(Coroutine c) {
			try {
				if (!c.routine.MoveNext()) {
					return false;
				}
			} catch (Exception e) {
				Error(c.owner.GetType().Name + " coroutine", e);
				return false;
			}
			WaitForSeconds wait = c.routine.Current as WaitForSeconds;
			c.frame = frameCount;
			c.endOfFrame = c.routine.Current is WaitForEndOfFrame;
			c.resumeAt = wait == null ? 0 : time + wait.seconds;
			return true;
		}

		static void StepCoroutines(bool endOfFrame) {
			foreach (Coroutine c in coroutines.ToArray()) {
				if (c.owner == null) {
					coroutines.Remove(c);
				} else if (endOfFrame ? c.endOfFrame : !c.endOfFrame && c.frame < frameCount && time >= c.resumeAt - 1e-6) {
					if (!Step(c)) {
						coroutines.Remove(c);
					}
				}
			}
		}

		/// <summary>
		/// Enter, Stay and Exit for every pair of overlapping colliders of which one is a trigger,
		/// sent to the scripts of both objects.
		/// </summary>
		static void Triggers() {
			BoxCollider[] boxes = Physics.Colliders().OrderBy(b => b.box.min.x).ToArray();
			Dictionary<long, Tuple<BoxCollider, BoxCollider>> now = new Dictionary<long, Tuple<BoxCollider, BoxCollider>>();
			for (int i = 0; i < boxes.Length; i++) {
				Bounds a = boxes[i].box;
				for (int j = i + 1; j < boxes.Length && boxes[j].box.min.x < a.max.x; j++) {
					Bounds b = boxes[j].box;
					if ((boxes[i].isTrigger || boxes[j].isTrigger) && b.min.y < a.max.y && a.min.y < b.max.y) {
						BoxCollider first = boxes[i].id < boxes[j].id ? boxes[i] : boxes[j], second = first == boxes[i] ? boxes[j] : boxes[i];
						now[(long)first.id << 32 | (uint)second.id] = Tuple.Create(first, second);
					}
				}
			}
			Dictionary<long, Tuple<BoxCollider, BoxCollider>> before = touching;
			touching = now;
			foreach (KeyValuePair<long, Tuple<BoxCollider, BoxCollider>> pair in now) {
				SendPair(before.ContainsKey(pair.Key) ? "OnTriggerStay" : "OnTriggerEnter", pair.Value);
			}
			foreach (KeyValuePair<long, Tuple<BoxCollider, BoxCollider>> pair in before) {
				if (!now.ContainsKey(pair.Key) && pair.Value.Item1.Live && pair.Value.Item2.Live) {
					SendPair("OnTriggerExit", pair.Value);
				}
			}
		}

		static void SendPair(string message, Tuple<BoxCollider, BoxCollider> pair) {
			foreach (MonoBehaviour mb in pair.Item1.gameObject.components.OfType<MonoBehaviour>().ToArray()) {
				if (Listening(mb)) {
					Call(mb, message, pair.Item2);
				}
			}
			foreach (MonoBehaviour mb in pair.Item2.gameObject.components.OfType<MonoBehaviour>().ToArray()) {
				if (Listening(mb)) {
					Call(mb, message, pair.Item1);
				}
			}
		}

		/// <summary>
		/// Destroys every object not kept by DontDestroyOnLoad and builds the asked scene.
		/// </summary>
		static void SwitchScene() {
			AsyncOperation load = loads.FirstOrDefault(op => op.allowSceneActivation);
			int index = nextScene >= 0 ? nextScene : load != null ? load.index : -1;
			nextScene = -1;
			if (index >= 0) {
				LoadScene(index);
			}
		}
	}
}
