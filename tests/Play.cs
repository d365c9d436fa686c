using System;
using System.IO;
using System.Linq;
using Example;
using UnityEngine;
using Xunit;

// The engine is global state: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Plays the game through the host, as a player would: starts it with its own saved-data file,
/// clicks, taps, waits, and jumps the obstacles ahead when asked to.
/// </summary>
static class Play {
	public static string Prefs;

	public static UserData Data { get { return Singleton<DataMgr>.Instance.uData; } }
	public static GameManager Manager { get { return GameObject.Find("GameManager").GetComponent<GameManager>(); } }
	public static PlayerLogic Player { get { return GameObject.FindWithTag("Player").GetComponent<PlayerLogic>(); } }
	public static float X { get { return Player.transform.position.x; } }
	/// <summary>
	/// In a stage, its intro over and the play going on.
	/// </summary>
	public static bool Running {
		get {
			GameObject player = GameObject.FindWithTag(ObjectTag.Player);
			return Engine.LoadedScene > 0 && player != null && player.GetComponent<StageStarter>() == null
				&& Manager.getGameState() == GameManager.RUNNING;
		}
	}

	/// <summary>
	/// Starts the game at the menu; with no file, from a fresh one.
	/// </summary>
	public static void Start(string prefs = null) {
		Prefs = prefs ?? Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".prefs.json");
		Host.Start(Prefs);
	}

	/// <summary>
	/// Runs frames until done, failing after the given game time.
	/// </summary>
	public static void Until(Func<bool> done, float seconds = 30, bool jump = false) {
		float lastJump = -1;
		for (int frame = 0; !done(); frame++) {
			Assert.True(frame < seconds * 60, "timed out");
			if (jump && Time.time - lastJump > 0.5f && ObstacleAhead()) {
				lastJump = Time.time;
				Host.Tap();
			} else {
				Engine.Frame();
			}
		}
	}

	/// <summary>
	/// Whether the player stands before an obstacle at body height, close enough to jump it.
	/// </summary>
	static bool ObstacleAhead() {
		if (!Running || !Player.GetComponent<PlayerPhysics>().grounded) {
			return false;
		}
		Bounds body = Player.GetComponent<BoxCollider>().bounds;
		return Engine.Live().Where(go => go.tag == ObjectTag.GroundObstacle || go.tag == ObjectTag.FlyObstacle)
			.Select(go => go.GetComponent<BoxCollider>()).Any(box => box != null && box.enabled && box.bounds.min.y < body.max.y
				&& box.bounds.min.x - body.max.x > 0 && box.bounds.min.x - body.max.x < 60);
	}

	/// <summary>
	/// From the menu, classic mode: the intro skipped, until the first stage runs.
	/// </summary>
	public static void Classic() {
		Host.Click("classic");
		Host.Wait(0.5f);
		Host.Click("skip");
		Until(() => Running);
	}

	/// <summary>
	/// Jumps the obstacles until the stage ends and the tally offers the next stage.
	/// </summary>
	public static void FinishStage() {
		Until(() => Manager.getGameState() == GameManager.NEXT_STAGE, 20, true);
		Until(() => Shown("button_next"), 10);
	}

	/// <summary>
	/// Next, then taps through the pictures until the next stage runs.
	/// </summary>
	public static void NextStage(int stage) {
		Host.Click("button_next");
		for (int i = 0; i < 6; i++) {
			Host.Wait(0.5f);
			Host.Tap();
		}
		Until(() => Engine.LoadedScene == stage && Running);
	}

	/// <summary>
	/// From the menu, endless mode on a stage of the map, Explorer being earned.
	/// </summary>
	public static void Endless(string place, int stage) {
		Data.isExplorerAchieved = true;
		Engine.LoadScene(0);
		Host.Wait(0.1f);
		Host.Click("endless");
		Host.Wait(1.1f);
		Host.Click(place);
		Host.Click(place);
		Until(() => Engine.LoadedScene == stage && Running);
	}

	/// <summary>
	/// Runs into the first obstacle and waits for the game over menu to settle.
	/// </summary>
	public static void Die() {
		Until(() => Manager.getGameState() == GameManager.END);
		Until(() => Shown("button_yes"), 5);
		Host.Wait(0.5f);
	}

	/// <summary>
	/// No to a continue, and the score tally once its panel has settled.
	/// </summary>
	public static void Tally() {
		Host.Click("button_no");
		Host.Wait(1);
	}

	/// <summary>
	/// Whether an active object of that name is on screen.
	/// </summary>
	public static bool Shown(string name) {
		GameObject go = Host.Find(name);
		if (go == null) {
			return false;
		}
		Vector2 p = Engine.ScreenPoint(go.transform.position);
		return p.x >= 0 && p.x <= Screen.width && p.y >= 0 && p.y <= Screen.height;
	}

	/// <summary>
	/// What Facebook answers for the query: what was posted there.
	/// </summary>
	public static string Posted(string query) {
		string answer = null;
		FB.API(query, Facebook.HttpMethod.GET, result => answer = result.Text, new System.Collections.Generic.Dictionary<string, string>());
		return answer;
	}
}
