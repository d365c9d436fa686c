/*
 * Holds the achievement types and their targets, and checks the tracked achievements each frame.
 * Awake creates one checker per tracked type, each given PlayerLogic.Instance as it stands at that
 * moment, and Update calls every checker's update. The static resets zero counters in the shared
 * user data.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Root of the achievements panel, kept across scenes: the targets of every achievement, and each
/// frame the unlock check of those that are tracked.
/// </summary>
public class Achievements : MonoBehaviour {
	public enum Type {
		FastRunner,
		Sprinter,
		RollingMeatball,
		Navigator,
		GoldHunger,
		TreasureCollector,
		MyPrecious,
		Explorer,
		DangerSeeker,
		CrashAndFall,
		BurialAtSea,
		StomperOf8Legs,
		CloudWalker,
		CheatDeath,
		CatchMeIfDeathCan,
		ProDidoRunner,
		SocialDido,
	}

	/// <summary>
	/// Run lengths for the distance achievements, rising from 1000 to 20000.
	/// </summary>
	public const int FAST_RUNNER_LENGTH = 1000;
	public const int SPRINTER_LENGTH = 5000;
	public const int ROLLING_MEATBALL_LENGTH = 10000;
	public const int NAVIGATOR_LENGTH = 20000;
	public const int CRASH_AND_FALL_DEATH = 10;
	public const string CRASH_AND_FALL_MOB = "SeaLion2";
	public const int CRASH_AND_FALL_STAGE = 4;
	public const int BURIAL_AT_SEA_DEATH = 10;
	public const int BURIAL_AT_SEA_STAGE = 3;
	public const int STOMPER_OF_8_LEGS_KILLS = 20;
	public const int STOMPER_OF_8_LEGS_LEVEL = 2;
	public const int STOMPER_OF_8_LEGS_STAGE = 1;
	public const int CLOUD_WALKER_JUMP = 5;
	public const int CLOUD_WALKER_JUMP_CLOUD = 5;
	public const int CHEAT_DEATH_CONTINUE = 1;
	public const int PRO_DIDO_RUNNER_COUNT = 100;
	public const int SOCIAL_DIDO_SHARE = 1;
	public const int TREASURE_COLLECTOR_COIN = 300;

	/// <summary>
	/// Six of the seventeen types get a checker here; the list is filled in Awake and read in
	/// Update.
	/// </summary>
	private List<IAchievements> tracked;

	void Awake() {
		tracked = new List<IAchievements>();
		// Each checker receives PlayerLogic.Instance when this object awakes, so it holds whatever
		// Instance refers to at that moment.
		tracked.Add(new Sprinter(PlayerLogic.Instance));
		tracked.Add(new TreasureCollector(PlayerLogic.Instance));
		tracked.Add(new StomperOf8Legs(PlayerLogic.Instance));
		tracked.Add(new SocialDido(PlayerLogic.Instance));
		tracked.Add(new Explorer(PlayerLogic.Instance));
		tracked.Add(new CheatDeath(PlayerLogic.Instance));
	}

	void Update() {
		foreach (IAchievements achievement in tracked) {
			achievement.update();
		}
	}

	/// <summary>
	/// Each reset only zeroes its own counter; the callers decide when a stage or run begins.
	/// </summary>
	public static void resetCoinPerStage() {
		Singleton<DataMgr>.Instance.uData.coinsPerStage = 0;
	}

	public static void resetContinueCount() {
		Singleton<DataMgr>.Instance.uData.continueCount = 0;
	}

	public static void resetJumpedCloud() {
		Singleton<DataMgr>.Instance.uData.jumpedCloud = 0;
	}
}
