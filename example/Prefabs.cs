/*
 * Registers builder functions under Prefabs/ paths; each builder creates its prefab's object tree
 * when called. Register is the single entry point, and every entry goes through Add, which
 * prefixes the path and hands the builder to Engine.AddPrefab. The helpers compose Build's
 * chainable calls. Obstacle makes tagged sprites with trigger boxes, Mob and Cloud make moving
 * PlayerLogic subclasses set up through Scenes.Runner, and Chase makes a chaser with an offset
 * body. CoinShape makes coin rows and Dialog makes button dialogs, while two larger builders make
 * the achievements panel and the in-game GUI and wire their fields to the objects they create.
 */
using System;
using UnityEngine;
using static Example.Build;

namespace Example {
	/// <summary>
	/// The prefabs under Resources whose objects the scripts use beyond a plain sprite; every other
	/// path gets the engine's blank placeholder.
	/// </summary>
	static class Prefabs {
		public static void Register() {
			Add("Achievements/Achievements", AchievementsPanel);
			Add("GUI", Gui);
			Add("Facebook", () => Node("Facebook", 0, 0).Add<Social>());
			Add("GA", () => Node("GA", 0, 0).Add<GoogleAnalytics>());
			Add("StoreEvents", () => Node("StoreEvents", 0, 0));
			Add("ScoreEffect", () => Node("ScoreEffect", 0, 0).Animated("effect"));
			Add("DoubleJumpUnlockedDialog", () => Dialog("DoubleJumpUnlockedDialog", "done"));

			Add("Load/Load", () => Node("Load", 0, 0).Add<Load>());
			// The four Dido paths share one builder. Box makes the 20 × 20 trigger, and the
			// following Add<BoxCollider> reuses that same collider and moves its centre to x =
			// -60, under the body.
			for (int stage = 1; stage <= 4; stage++) {
				// The chaser's catch box trails it by 60 px, so the chase lasts 40 px.
				Add("Load/Dido" + stage, () => Chase("Dido", -60).Add<Catch>().Box(20, 20).Add<BoxCollider>(b => b.center = new Vector3(-60, 0)));
			}
			// Pig and Pig2 are built identically: a body at the runner's own position and a solid
			// 20 × 20 box.
			Add("Load/Pig", () => Chase("Pig", 0).Box(20, 20, false));
			Add("Load/Pig2", () => Chase("Pig", 0).Box(20, 20, false));
			Add("Load/Loading", () => Node("Loading", 0, 0).Add<MeshRenderer>());
			Add("Load/Background", () => {
				GameObject background = Node("Background", 0, 0).Picture(800, 480);
				Node("ground", 0, 0, background).Picture(800, 40);
				Node("sky", 0, 0, background).Picture(800, 200);
				return background;
			});

			Add("Level1/GroundObject", () => Obstacle("GroundObject", "GroundObstacle", 40, 60));
			Add("Level1/FlyObject", () => Obstacle("FlyObject", "FlyObstacle", 40, 40));
			Add("Level2/Spider", () => Mob<Spider>("Spider", "FlyObstacle", 0, 0, 1));
			Add("Level1/SeaLion1", () => Mob<MobLogicStage2>("SeaLion1", "GroundObstacle", 0, 2000, -1));
			Add("Level1/SeaLion2", () => Mob<MobLogicStage2>("SeaLion2", "GroundObstacle", 0, 2000, -1));
			// GroundTop(2) is 19.297, so the octopus starts at y 59.297 and the pelican at
			// 129.297.
			Add("Level2/Octopus", () => Obstacle("Octopus", "GroundObstacle", 60, 60, Scenes.GroundTop(2) + 40).Animated("idle").Add<MobTimingLogic>());
			Add("Level2/Pelican", () => Obstacle("Pelican", "FlyObstacle", 60, 40, Scenes.GroundTop(2) + 110).Animated("idle").Add<MobTimingLogic>());
			Add("Level2/Lava1", () => Obstacle("Lava1", "GroundObstacle", 60, 40).Animated("run").Add<LavaLogic>(l => l.runspeed = Levels(100)));
			Add("Level2/Lava2", () => Obstacle("Lava2", "GroundObstacle", 80, 40).Animated("run").Add<LavaLogic>(l => l.runspeed = Levels(150)));
			Add("Level1/Cloud", () => Cloud("Cloud"));
			Add("Level1/Cloud2", () => Cloud("Cloud2"));
			Add("Level2/Bird", () => Obstacle("Bird", "FlyObstacle", 50, 30).Add<BasicMove>(b => {
				b.runspeed = Levels(200);
				b.dir = -1;
			}));

			// coins is declared inside the loop, so each builder keeps its own count. i = 1 gives
			// 4 coins, i = 2 gives 5 and i = 3 gives 3, and the cycle repeats through CShape01 to
			// CShape15.
			for (int i = 1; i <= 15; i++) {
				int coins = 3 + i % 3;
				Add(string.Format("CShape{0:00}", i), () => CoinShape(coins));
			}
			Add("CoinEffect6", () => Node("CoinEffect6", 0, 0).Animated().Add<Animator>().Add<PoolObject>());
			Add("Portal", () => Node("Portal", 0, 0).Tagged("Portal").Animated("idle").Box(60, 100));
			Add("MagicBox", () => Node("MagicBox", 0, 0).Picture(40, 40).Add<Rigidbody>().Box(40, 40).Add<MagicBox>());
			Add("Item/SpeedUp", () => Node("SpeedUp", 0, 0).Animated("run").Add<SpeedUp>());
			Add("Item/Magnet", () => Node("Magnet", 0, 0).Tagged("Magnet").Animated("run").Box(400, 400).Add<Magnet>());
			Add("Item/Shield", () => Node("Shield", 0, 0).Animated("run").Box(70, 90).Add<Shield>());
			Add("Item/DoubleCoin", () => Node("DoubleCoin", 0, 0).Animated("run").Add<DoubleCoin>());
			foreach (string item in new[] { "SpeedUp", "Magnet", "Shield", "DoubleCoin" }) {
				// name is a fresh variable for each item, so each builder names its object after
				// its own item.
				string name = "Text" + item;
				Add("Item/" + name, () => Node(name, 0, 0).Picture(200, 40).Add<Move>(m => m.posEnd = new Vector3(0, 100, -2)));
			}
		}

		static void Add(string path, Func<GameObject> build) { Engine.AddPrefab("Prefabs/" + path, build); }

		/// <summary>
		/// The trigger box is the same size as the sprite. The default y of 0 is the world origin,
		/// because no parent is given.
		/// </summary>
		static GameObject Obstacle(string name, string tag, float width, float height, float y = 0) {
			return Node(name, 0, y).Tagged(tag).Picture(width, height).Box(width, height);
		}

		/// <summary>
		/// A mob moving with the runner's physics, toward dir.
		/// </summary>
		static GameObject Mob<T>(string name, string tag, float speed, float gravity, int dir) where T : PlayerLogic {
			GameObject mob = Node(name, 0, 0).Tagged(tag).Animated("idle").Box(60, 60);
			// Runner runs before gravity is set, so the mob's own gravity replaces Runner's 2000.
			// The spider gets 0, while the sea lions keep 2000.
			T logic = mob.AddComponent<T>();
			Scenes.Runner(logic, speed);
			logic.gravity = Levels(gravity);
			logic.dir = dir;
			return mob;
		}

		/// <summary>
		/// A cloud drifts toward the player: landing on it bounces, running into it kills.
		/// </summary>
		static GameObject Cloud(string name) {
			// Its layer is the one that Runner puts in a runner's collisionMask. It moves at 100
			// with dir -1.
			GameObject cloud = Node(name, 0, 0).Tagged("Cloud", GroundLayer).Animated("idle").Box(120, 20);
			CloudLogic logic = cloud.AddComponent<CloudLogic>();
			Scenes.Runner(logic, 100);
			logic.dir = -1;
			return cloud;
		}

		static GameObject Chase(string name, float offset) {
			GameObject runner = Node(name, 0, 0);
			Node(name + "_body", offset, 0, runner).Add<MeshRenderer>();
			return runner;
		}

		/// <summary>
		/// Coins in a row at the height where the stage 1 runner picks them up.
		/// </summary>
		static GameObject CoinShape(int coins) {
			// The row sits 45 above stage 1's ground top, at y -105.
			GameObject shape = Node("CShape", 0, Scenes.GroundTop(1) + 45).Tagged("CoinShape").Add<CoinShapeResetter>()
				.Add<BoxCollider>(b => {
					// The coins sit at x 0, 40 and so on up to 40(coins - 1), and this centre and
					// width make the trigger cover each coin's 40 px slot. For 3 coins the centre
					// is 40 and the width 120, spanning -20 to 100.
					b.center = new Vector3(20 * (coins - 1), 0);
					b.size = new Vector3(40 * coins, 40);
					b.isTrigger = true;
				});
			for (int i = 0; i < coins; i++) {
				Node("coin", 40 * i, 0, shape).Animated("dead1").Box(20, 20).Add<CoinLogic>();
			}
			return shape;
		}

		static GameObject Dialog(string name, params string[] buttons) {
			GameObject dialog = Node(name, 0, 0).Picture(400, 250);
			// The buttons form a row 100 apart, starting at the dialog's centre x and 80 below it.
			// Each is tagged Gui and gets its state sprites.
			for (int i = 0; i < buttons.Length; i++) {
				Button(buttons[i], 100 * i, -80, dialog, "Gui").States();
			}
			return dialog;
		}

		/// <summary>
		/// The achievements panel, parked off screen to the right; the list scrolls by drag.
		/// </summary>
		static GameObject AchievementsPanel() {
			GameObject panel = Node("Achievements", Main.ACHIEVEMENTS_POS_RIGHT.x, 0).Tagged("Achievements");
			// The background sits at local z 1, behind the close button and the rows at z 0.
			Node("achievements_bg", 0, 0, panel, 1).Picture(700, 440).Add<BoxCollider2D>(b => b.size = new Vector2(700, 440));
			GameObject close = Button("achievements_close", 310, 190, panel, "Gui").States();
			GameObject list = Node("achievements_list", 100, 0, panel).Add<Drag>(d => {
				d.topBorder = 0;
				d.bottomBorder = 400;
			});
			Achievements.Type[] shown = {
				Achievements.Type.FastRunner, Achievements.Type.Sprinter, Achievements.Type.Explorer, Achievements.Type.CrashAndFall,
				Achievements.Type.BurialAtSea, Achievements.Type.StomperOf8Legs, Achievements.Type.CloudWalker,
				Achievements.Type.CheatDeath, Achievements.Type.ProDidoRunner,
			};
			// Nine rows, 50 apart, run from y 160 down to -240. Each is named after its
			// achievement type and its ProgressFont is set to that type.
			for (int i = 0; i < shown.Length; i++) {
				Achievements.Type type = shown[i];
				Node(type.ToString(), 0, 160 - 50 * i, list).Add<ProgressFont>(f => {
					f.type = type;
					f.fontTexture = "Fonts/progress";
				});
			}
			// The close button built above is handed to EventHandler.
			return panel.Add<Achievements>().Add<EventHandler>(e => e.closeButton = close);
		}

		/// <summary>
		/// The in-game GUI, parented to the camera: pause, game over, score tally, diamond shop,
		/// endless-mode and share dialogs. Panels wait out of sight until GUImanager slides them in.
		/// The GUI is nearer the camera than the stage, and dialogs nearer than the panels they cover,
		/// so their buttons take the clicks.
		/// </summary>
		static GameObject Gui() {
			GameObject gui = Node("GUI", 0, 0).Tagged("GuiContainer");
			GUImanager m = gui.AddComponent<GUImanager>();
			m.button_pause = Button("button_pause", 350, 190, gui, "Gui", -5);
			m.race_dido = Node("race_dido", -126, 210, gui).Picture(30, 30);
			m.DiamondInGame = Digits("DiamondInGame", 325, 150, gui).gameObject;
			// Shown in endless mode only.
			m.Score = Digits("Score", 0, 190, gui).gameObject;
			m.Score.SetActive(false);
			m.Combo = Node("Combo", 0, 100, gui).Picture(80, 40).Add<Combo>(c => c.sprite = Sprites("GUI/Combo/combo_", 13));

			// Starting positions: the pause menu sits 400 left of centre, and the game-over,
			// score, shop, popup and endless panels 1000 below. The share dialog sits 500 below.
			m.Pause_Menu = Node("Pause_Menu", -400, 0, gui, -6).Picture(300, 320);
			Button("button_resume", 0, 80, m.Pause_Menu, "Gui");
			Button("button_home", 0, -20, m.Pause_Menu, "Gui");
			Button("button_music", -60, -120, m.Pause_Menu, "Gui");
			Button("button_sound", 60, -120, m.Pause_Menu, "Gui");

			m.Gameover_Menu = Node("Gameover_Menu", -24, -1000, gui, -6).Picture(400, 250);
			Button("button_yes", -80, -60, m.Gameover_Menu, "Gui");
			Button("button_no", 80, -60, m.Gameover_Menu, "Gui");

			m.Detail_Score = Node("Detail_Score", 0, -1000, gui, -5);
			// The background is at local z 1, behind the tally's digits and buttons.
			Node("background", 0, 0, m.Detail_Score, 1).Picture(600, 400);
			m.GameOver_score = Digits("GameOver_score", 0, 120, m.Detail_Score).gameObject;
			m.Distance = Digits("Distance", -150, 30, m.Detail_Score).gameObject;
			m.comboJump = Digits("comboJump", 0, 30, m.Detail_Score).gameObject;
			m.Coin = Digits("Coin", 150, 30, m.Detail_Score).gameObject;
			Button("button_play", -150, -120, m.Detail_Score, "Gui");
			m.button_share = Button("button_share", 0, -120, m.Detail_Score, "Gui");
			Button("button_achievements", 150, -120, m.Detail_Score, "Gui");
			// Zero scale keeps it from drawing, and Host.Seen also skips sprites whose x scale is
			// zero.
			Node("exclaimation", 185, -85, m.Detail_Score).Picture(20, 20).transform.localScale = Vector3.zero;

			m.Shop = Node("Shop", 0, -1000, gui, -6).Picture(600, 400);
			Button("Diamond10", -200, 0, m.Shop, "Diamond");
			Button("Diamond50", 0, 0, m.Shop, "Diamond");
			Button("Diamond100", 200, 0, m.Shop, "Diamond");
			Button("button_x", 260, 160, m.Shop, "Gui");

			m.Shop_popup = Node("Shop_popup", 0, -1000, gui, -7).Picture(400, 250);
			m.Diamond_popup = Digits("Diamond_popup", 33, 60, m.Shop_popup).gameObject;
			Button("button_yes", -80, -60, m.Shop_popup, "Gui");
			Button("button_no", 80, -60, m.Shop_popup, "Gui");

			// Only the done button of the endless dialog gets a name to look up; the dialog itself
			// is not stored in GUImanager.
			Button("done", 0, -100, Node("EndlessDialog", 0, -1000, gui, -7).Picture(500, 300), "Gui");
			m.shareDialog = Node("ShareDialog", 20, -500, gui, -8).Picture(400, 250);
			Button("button_done", 0, -80, m.shareDialog, "Gui");
			return gui;
		}
	}
}
