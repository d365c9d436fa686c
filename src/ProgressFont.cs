/*
 * Shows progress toward one achievement as text of the form current/goal, drawn with bitmap glyphs
 * for the digits and the slash. Start records the local position, builds the glyph map and creates
 * the text from createContent. recreate clears the map so init rebuilds it and then redraws the
 * text from fresh user data. createContent reads the counters for the chosen type from saved user
 * data and caps them at their goal, so a finished counter shows the goal on both sides.
 */
using System.Collections.Generic;
using UnityEngine;

public class ProgressFont : Font {
	public Achievements.Type type;

	void Start() {
		originalPos = transform.localPosition;
		init();
		create(createContent());
	}

	string createContent(){
		string content = string.Empty;
		UserData uData = Singleton<DataMgr>.Instance.uData;
		switch (type){
		case Achievements.Type.FastRunner:
			// Example: a total length of 12.7 below the goal floors to 12; once it reaches the
			// goal the goal itself is shown. The same length local is reused by the next three
			// cases, since all switch sections share one scope.
			float length = uData.totalLength >= Achievements.FAST_RUNNER_LENGTH ? Achievements.FAST_RUNNER_LENGTH : uData.totalLength;
			content = Mathf.FloorToInt(length) + "/" + Achievements.FAST_RUNNER_LENGTH;
			break;
		case Achievements.Type.Sprinter:
			length = uData.totalLength >= Achievements.SPRINTER_LENGTH ? Achievements.SPRINTER_LENGTH : uData.totalLength;
			content = Mathf.FloorToInt(length) + "/" + Achievements.SPRINTER_LENGTH;
			break;
		case Achievements.Type.RollingMeatball:
			length = uData.totalLength >= Achievements.ROLLING_MEATBALL_LENGTH ? Achievements.ROLLING_MEATBALL_LENGTH : uData.totalLength;
			content = Mathf.FloorToInt(length) + "/" + Achievements.ROLLING_MEATBALL_LENGTH;
			break;
		case Achievements.Type.Navigator:
			length = uData.totalLength >= Achievements.NAVIGATOR_LENGTH ? Achievements.NAVIGATOR_LENGTH : uData.totalLength;
			content = Mathf.FloorToInt(length) + "/" + Achievements.NAVIGATOR_LENGTH;
			break;
		case Achievements.Type.GoldHunger:
			break;
		case Achievements.Type.TreasureCollector:
			break;
		case Achievements.Type.MyPrecious:
			break;
		case Achievements.Type.Explorer:
			break;
		case Achievements.Type.DangerSeeker:
			break;
		case Achievements.Type.CrashAndFall:
			// Two death counters are summed before capping, so deaths of either kind count toward
			// one goal.
			int count = uData.deadBySeaLion2 + uData.deadOn4thStage;
			int res = count >= Achievements.CRASH_AND_FALL_DEATH ? Achievements.CRASH_AND_FALL_DEATH : count;
			content = res + "/" + Achievements.CRASH_AND_FALL_DEATH;
			break;
		case Achievements.Type.BurialAtSea:
			res = uData.deadOn3rdStage >= Achievements.BURIAL_AT_SEA_DEATH ? Achievements.BURIAL_AT_SEA_DEATH : uData.deadOn3rdStage;
			content = res + "/" + Achievements.BURIAL_AT_SEA_DEATH;
			break;
		case Achievements.Type.StomperOf8Legs:
			int kill = uData.spiderKillsStage1Level2 >= Achievements.STOMPER_OF_8_LEGS_KILLS ? Achievements.STOMPER_OF_8_LEGS_KILLS : uData.spiderKillsStage1Level2;
			content = kill + "/" + Achievements.STOMPER_OF_8_LEGS_KILLS;
			break;
		case Achievements.Type.CloudWalker:
			int jump = uData.continuousCloudJump >= Achievements.CLOUD_WALKER_JUMP ? Achievements.CLOUD_WALKER_JUMP : uData.continuousCloudJump;
			content = jump + "/" + Achievements.CLOUD_WALKER_JUMP;
			break;
		case Achievements.Type.CheatDeath:
			// A flag rather than a counter, shown as 0 or 1 before the slash.
			int cd = uData.isCheatDeathAchieved ? 1 : 0;
			content = cd + "/" + Achievements.CHEAT_DEATH_CONTINUE;
			break;
		case Achievements.Type.CatchMeIfDeathCan:
			break;
		case Achievements.Type.ProDidoRunner:
			int run = uData.runCount >= Achievements.PRO_DIDO_RUNNER_COUNT ? Achievements.PRO_DIDO_RUNNER_COUNT : uData.runCount;
			content = run + "/" + Achievements.PRO_DIDO_RUNNER_COUNT;
			break;
		}
		return content;
	}

	public void recreate(){
		// Clearing map makes init reload the textures and rebuild the glyphs instead of keeping
		// those from Start.
		map = null;
		init ();
		string content = createContent();
		recreate(content);
	}

	protected override void init(){
		if (map == null) {
			myTextures =  Resources.LoadAll(fontTexture);
			map = new Dictionary<int, Font.Char>();
			
			//angka
			put('0', 0, 17, 17, 5);
			put('1', 1, 16, 16, 5);
			put('2', 2, 21, 21, 5);
			put('3', 3, 18, 18, 5);
			put('4', 4, 22, 22, 5);
			put('5', 5, 18, 18, 5);
			put('6', 6, 17, 17, 5);
			put('7', 7, 20, 20, 5);
			put('8', 8, 18, 18, 5);
			put('9', 9, 17, 17, 5);
			put('/', 10, 23, 23, 3);	
		}
	}
}
