/*
 * Fills a stage's game-logic component with spawn data. A switch adds that stage's own
 * GameLogicStage subclass, sets its heights relative to the ground top and picks three obstacle
 * types. Then the shared AbstractGameLogic fields get two fixed levels plus the endless combos,
 * gold, box, portal and time-scale settings, all built from those types by the small factory
 * methods below.
 */
using UnityEngine;
using static Example.Build;
using Type = SpwanConfig.ObjectType;

namespace Example {
	/// <summary>
	/// Short level data: per stage, levels 1 and 2 with a few obstacles and coin shapes (a stage
	/// is 1500 px, five seconds of running), and an endless setup with combos, gold, magic boxes, a
	/// portal and time-scale bands.
	/// </summary>
	static class LevelData {
		public static void Configure(int stage, GameObject logic, float ground) {
			AbstractGameLogic game;
			Type first, second, third;
			// For stage 1 the ground is -150, which gives groundY -120, flyY -20 and SpiderY -90.
			// Any stage number other than 1 to 3 falls to the default, stage 4 branch.
			switch (stage) {
			case 1:
				GameLogicStage1 forest = logic.AddComponent<GameLogicStage1>();
				forest.groundY = ground + 30;
				forest.flyY = ground + 130;
				forest.SpiderY = ground + 60;
				forest.minDistance = Levels(150);
				forest.maxDistance = Levels(200);
				forest.doubleJumpDialogLength = 10;
				game = forest;
				first = Type.S1_M2;
				second = Type.S1_M1;
				third = Type.S1_M3;
				break;
			case 2:
				GameLogicStage2 sea = logic.AddComponent<GameLogicStage2>();
				sea.groundY = ground + 40;
				sea.gSpeedM1 = Levels(100);
				sea.gSpeedM2 = Levels(100);
				sea.jumpHeight = Levels(500);
				game = sea;
				first = Type.S2_M1;
				second = Type.S2_M2;
				third = Type.S2_M3;
				break;
			case 3:
				GameLogicStage3 lava = logic.AddComponent<GameLogicStage3>();
				lava.LavaY = ground + 20;
				game = lava;
				// Stage 3 gets only two distinct types, so its first type is reused as the third.
				first = Type.S3_M3;
				second = Type.S3_M4;
				third = Type.S3_M3;
				break;
			default:
				GameLogicStage4 sky = logic.AddComponent<GameLogicStage4>();
				sky.CloudY1 = Levels(ground + 115);
				sky.CloudY2 = Levels(ground + 170);
				sky.BirdY = ground + 45;
				game = sky;
				first = Type.S4_M3;
				second = Type.S4_M1;
				third = Type.S4_M2;
				break;
			}
			// Each level is 1500 long, with spawns in rising x. In level 1, for example, the first
			// type comes at 600, the coin shapes at 650 and 1100, and the second type at 1300.
			game.levelDesignConfig = new[] {
				Level(1500, Spawn(600, first), Spawn(650, Type.CS1), Spawn(1100, Type.CS2), Spawn(1300, second)),
				Level(1500, Spawn(500, first), Spawn(550, Type.CS3), Spawn(900, third), Spawn(1300, second)),
			};
			// One gold position at (0, 100). Only the first obstacle of each combo gets it, and
			// the second gets an empty array.
			Vector2[] gold = { new Vector2(0, 100) };
			game.EndlessConfig = new[] {
				Combo(Obstacle(first, 0, gold), Obstacle(second, 450, null)),
				Combo(Obstacle(second, 0, gold), Obstacle(first, 450, null)),
			};
			game.Goldconfig = new[] { new GoldConfig { Type = Type.CS1, x = 150 } };
			game.rate = 100;
			game.BoxY = new Vector2(ground + 45, ground + 45);
			game.Distance2ComboConfig = new Vector2(400, 600);
			game.portalDistance = 1500;
			game.comboToPortal = 300;
			game.portalToCombo = 600;
			game.portalY = ground + 45;
			game.portalGoldLength = 1500;
			game.portalGoldComboDistance = 300;
			game.portalGoldConfig = new[] { Combo(Obstacle(Type.None, 0, gold)) };
			game.timeScaleConfig = new[] { Band(0, 40, 1), Band(40, 80, 1.2f), Band(80, 80, 1.5f) };
		}

		static ConfigStage Level(float maxLength, params SpwanConfig[] spawns) {
			return new ConfigStage { maxLength = maxLength, spwanData = spawns };
		}

		static SpwanConfig Spawn(float x, Type type) { return new SpwanConfig { x = x, type = type }; }

		static EndlessConfig Combo(params ObjectCombo[] objects) { return new EndlessConfig { Object = objects }; }

		static ObjectCombo Obstacle(Type type, float x, Vector2[] gold) {
			// A null gold list becomes an empty array, so IdGold is never null.
			return new ObjectCombo { spwanData = Spawn(x, type), IdGold = gold ?? new Vector2[0] };
		}

		static TimeScaleConfig Band(float min, float max, float timeScale) {
			return new TimeScaleConfig { min = min, max = max, timeScale = timeScale };
		}
	}
}
