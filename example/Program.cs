/*
 * Drives the game from typed commands. Main starts the host, then reads one command per line and
 * maps it to Host calls until quit or the end of input. Host resolves object names to screen
 * points, feeds mouse and key input to Engine with a frame after each change, advances time, and
 * prints a text snapshot of the visible objects and the user data.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;

namespace Example {
	/// <summary>
	/// Stands for the engine's start: loads the menu, then plays the typed commands. The tests call
	/// the same members.
	/// </summary>
	public static class Host {
		/// <summary>
		/// Where the pointer rests for a tap: off screen, away from every button.
		/// </summary>
		static readonly Vector2 Away = new Vector2(-100, -100);

		public static void Start(string prefsPath) {
			// Scenes, prefabs and the prefs path are all set up before scene 0 loads, and one
			// frame runs after the load.
			Engine.Reset();
			Scenes.Register();
			Prefabs.Register();
			Engine.PlayerPrefsPath = prefsPath;
			Engine.LoadScene(0);
			Engine.Frame();
		}

		/// <summary>
		/// The active object of that name, one on screen first.
		/// </summary>
		public static GameObject Find(string name) {
			GameObject[] found = Engine.Live().Where(go => go.name == name).ToArray();
			// Names repeat: button_yes, for example, lies in both the game-over menu and the shop
			// popup. The one whose centre is on screen wins; otherwise the first match is used, or
			// null if there is none.
			return found.FirstOrDefault(go => OnScreen(Center(go))) ?? found.FirstOrDefault();
		}

		static Vector3 Center(GameObject go) {
			BoxCollider box = go.GetComponent<BoxCollider>();
			// The collider's bounds centre is used when there is one, so the pointer lands inside
			// the box even when the box is offset from the transform.
			return box != null ? box.bounds.center : go.transform.position;
		}

		static bool OnScreen(Vector3 world) {
			Vector2 p = Engine.ScreenPoint(world);
			return p.x >= 0 && p.x <= Screen.width && p.y >= 0 && p.y <= Screen.height;
		}

		static Vector2 Pointer(string name) {
			GameObject go = Find(name);
			if (go == null) {
				throw new ArgumentException("no active object " + name);
			}
			return Engine.ScreenPoint(Center(go));
		}

		public static void Click(string name) {
			Engine.MoveMouse(Pointer(name));
			Engine.PressMouse();
			// Running a frame after the press and another after the release puts them in separate
			// frames for scripts that read input each frame.
			Engine.Frame();
			Engine.ReleaseMouse();
			Engine.Frame();
		}

		/// <summary>
		/// Space, with the pointer away from any button: a jump, or the next picture.
		/// </summary>
		public static void Tap() {
			Engine.MoveMouse(Away);
			Engine.PressKey(KeyCode.Space);
			Engine.Frame();
			Engine.ReleaseKey(KeyCode.Space);
			Engine.Frame();
		}

		public static void Drag(string name, float dy) {
			Vector2 from = Pointer(name);
			Engine.MoveMouse(from);
			Engine.PressMouse();
			Engine.Frame();
			// dy is in screen units. The button stays pressed while the pointer moves, and a frame
			// passes at each step.
			Engine.MoveMouse(from + new Vector2(0, dy));
			Engine.Frame();
			Engine.ReleaseMouse();
			Engine.Frame();
		}

		public static void Wait(float seconds) { Engine.Run(seconds); }

		public static void Quit() { Engine.Quit(); }

		/// <summary>
		/// What a player would see: each active object on screen that shows something, with its
		/// position, sprite or animation and text; then the user data.
		/// </summary>
		public static string Show() {
			StringBuilder shown = new StringBuilder();
			foreach (GameObject go in Engine.Live()) {
				Transform parent = go.transform.parent;
				// Children of Number and Font objects are skipped, because their parent's line
				// already reports the value.
				if (parent != null && (parent.GetComponent<Number>() != null || parent.GetComponent<Font>() != null)) {
					continue;
				}
				// The on-screen test here uses the transform position, not the collider centre
				// that Find uses.
				string seen = OnScreen(go.transform.position) ? Seen(go) : null;
				if (seen != null) {
					Vector3 p = go.transform.position;
					shown.AppendLine(string.Format("{0} ({1:F0}, {2:F0}) {3}", go.name, p.x, p.y, seen));
				}
			}
			UserData data = Singleton<DataMgr>.Instance.uData;
			shown.AppendLine("user data: " + string.Join(" ", typeof(UserData).GetFields().Select(f => f.Name + "=" + f.GetValue(data))));
			return shown.ToString();
		}

		static string Seen(GameObject go) {
			Number number = go.GetComponent<Number>();
			Font font = go.GetComponent<Font>();
			TextMesh text = go.GetComponent<TextMesh>();
			SpriteRenderer sprite = go.GetComponent<SpriteRenderer>();
			SkeletonAnimation skeleton = go.GetComponent<SkeletonAnimation>();
			// The order of checks decides what is reported when several apply: number, then
			// glyphs, text, sprite and animation. point is cast to int, so 12.9 shows as 12.
			if (number != null) {
				return "number " + (int)number.point;
			}
			if (font != null) {
				return "glyphs " + string.Join(",", font.GetComponentsInChildren<SpriteRenderer>().Where(r => r.sprite != null).Select(r => r.sprite.name));
			}
			if (text != null && text.renderer.enabled) {
				return "text \"" + text.text + "\"";
			}
			// A zero x scale counts as hidden, as with the title and back button that the menu
			// shrinks to zero.
			if (sprite != null && sprite.enabled && sprite.sprite != null && go.transform.lossyScale.x != 0) {
				return "sprite " + sprite.sprite.name;
			}
			if (skeleton != null && go.renderer != null && go.renderer.enabled && skeleton.state.GetCurrent(0) != null) {
				return "animation " + skeleton.state.GetCurrent(0).animation.name;
			}
			return null;
		}
	}

	static class Program {
		static void Main(string[] args) {
			Host.Start(args.Length > 0 ? args[0] : "runner.prefs.json");
			string line;
			while ((line = Console.ReadLine()) != null) {
				// Empty entries are dropped, so repeated spaces do no harm and a blank line is
				// skipped.
				string[] words = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
				try {
					if (words.Length == 0) {
						continue;
					} else if (words[0] == "click" && words.Length == 2) {
						Host.Click(words[1]);
					} else if (words[0] == "tap") {
						Host.Tap();
					} else if (words[0] == "drag" && words.Length == 3) {
						// Invariant culture makes "." the decimal point whatever the system
						// locale.
						Host.Drag(words[1], float.Parse(words[2], System.Globalization.CultureInfo.InvariantCulture));
					} else if (words[0] == "wait" && words.Length == 2) {
						Host.Wait(float.Parse(words[1], System.Globalization.CultureInfo.InvariantCulture));
					} else if (words[0] == "show") {
						Console.Write(Host.Show());
					} else if (words[0] == "quit") {
						break;
					} else {
						Console.WriteLine("commands: click NAME, tap, drag NAME DY, wait SECONDS, show, quit");
					}
				} catch (ArgumentException e) {
					Console.WriteLine(e.Message);
				}
			}
			Host.Quit();
		}
	}
}
