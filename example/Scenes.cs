using UnityEngine;
using static Example.Build;

namespace Example {
	/// <summary>
	/// The scenes that Unity would load: the menu (0) and Stage1 to Stage4 (1 to 4). Only the
	/// objects, names, tags, layers, components and inspector values that the scripts look up or
	/// read; the art is blank.
	/// </summary>
	static class Scenes {
		/// <summary>
		/// How far each stage's ground is raised; CoinShapeSpawner lifts the coins by as much.
		/// </summary>
		static readonly float[] Heights = { 0, 0, 169.297f, 17.199997f, 32.199997f };

		public static float GroundTop(int stage) { return -150 + Heights[stage]; }

		public static void Register() {
			Engine.AddScene(0, "Menu", Menu);
			for (int stage = 1; stage <= 4; stage++) {
				int n = stage;
				Engine.AddScene(n, "Stage" + n, () => Stage(n));
			}
		}

		static void Menu() {
			Node("Main Camera", 0, 0, null, -10).Tagged("MainCamera").Add<Camera>().Add<Main>().Add<Intro>();
			Node("map_bg", 0, 0, null, 5).Picture(800, 480);
			Node("Music", 0, 0).Add<AudioSource>().Add<MusicEffect>(m => m.Main = Clip("Music/Main"));
			Node("Sound", 0, 0).Add<SoundEffect>();
			Node("Load", 0, 0).Add<Load>();
			Node("Ads", 0, 0).Add<Ads>();

			GameObject menu = Node("MainMenu", 0, 0).Add<Settings>();
			Node("main_logo", 0, 150, menu).Picture(400, 120);
			Button("classic", -250, -20, menu).States();
			Button("endless", -80, -20, menu).States();
			Button("ranking", 80, -20, menu).States();
			Button("shop", 250, -20, menu).States();
			Button("achievements", 300, -180, menu).States();
			// The toggles rest under the settings button, which is nearer the camera.
			Button("settings", -342, -180, menu, "Untagged", -1).States();
			foreach (string toggle in new[] { "music", "sound" }) {
				Button(toggle, -342, -180, menu).Add<SmoothDamp>().Add<Toogle>(t => {
					t.onSprite = Blank(toggle + "_on");
					t.offSprite = Blank(toggle + "_off");
				});
			}

			Node("Map", 0, 0).Add<MapEventHandler>();
			GameObject stages = Node("Stages", 570, 0);
			string[] places = { "forest_button", "atlantic_button", "lavasea_button", "cloud_button" };
			for (int i = 0; i < places.Length; i++) {
				Button(places[i], 190 * i, 0, stages).Add<ButtonHighlight>(b => {
					b.highlighted = Blank(b.name + "_highlighted");
					b.unhighlighted = Blank(b.name);
				});
			}
			Node("title", 0, 200).Picture(300, 60).transform.localScale = Vector3.zero;
			Button("back_button", -340, 200, null).States().transform.localScale = Vector3.zero;

			GameObject highscores = Node("Highscores", Main.ACHIEVEMENTS_POS_RIGHT.x, 0).Picture(600, 400);
			GameObject close = Button("highscores_close", 250, 150, highscores).States();
			GameObject score = Label("highscore_text", 0, 0, highscores);
			highscores.Add<HighscoresHandler>(h => {
				h.closeButton = close;
				h.score = score.GetComponent<TextMesh>();
			});

			Shop();
		}

		/// <summary>
		/// The menu's shop: four upgrades bought with coins, and the diamond packs.
		/// </summary>
		static void Shop() {
			GameObject shop = Node("Shop", Main.ACHIEVEMENTS_POS_RIGHT.x, 0).Picture(700, 440);
			ShopConfig config = shop.AddComponent<ShopConfig>();
			ShopLogic logic = shop.AddComponent<ShopLogic>();
			config.Coin = Label("coins", -250, 180, shop).GetComponent<TextMesh>();
			config.Diamond = Label("diamonds", -100, 180, shop).GetComponent<TextMesh>();
			config.StatusBar = Sprites("GUI/Shop/status_bar_", 4);
			string[] upgrades = { "Magnet", "Shield", "SpeedUp", "DoubleCoin" };
			for (int i = 0; i < upgrades.Length; i++) {
				string up = upgrades[i];
				float y = 110 - 70 * i;
				typeof(ShopConfig).GetField(up + "_CostUp").SetValue(config, Label(up + "_cost", 100, y, shop).GetComponent<TextMesh>());
				typeof(ShopConfig).GetField(up + "_TextUp").SetValue(config, Label(up + "_text", -100, y, shop).GetComponent<TextMesh>());
				typeof(ShopConfig).GetField(up + "_StatusBar").SetValue(config, Node(up + "_bar", 0, y, shop).Picture(100, 20).GetComponent<SpriteRenderer>());
				typeof(ShopLogic).GetField(up + "_ButtonUp").SetValue(logic, Button(up + "_up", 250, y, shop).States());
			}
			logic.ButtonBuy = Button("buy_diamonds", -250, -180, shop).States();
			Button("Button_Close", 320, 180, shop).States();

			logic.ShopPack = Node("ShopPack", 0, 0, shop, -2).Picture(600, 300);
			logic.ShopPack.transform.localScale = Vector3.zero;
			logic.CloseShopPack_Button = Button("pack_close", 260, 110, logic.ShopPack).States();
			logic.Diamond10 = Button("Diamond10", -200, 0, logic.ShopPack).States();
			logic.Diamond50 = Button("Diamond50", 0, 0, logic.ShopPack).States();
			logic.Diamond100 = Button("Diamond100", 200, 0, logic.ShopPack).States();
		}

		/// <summary>
		/// A stage: camera, background, ground, game logic, manager, player, music and sound.
		/// </summary>
		static void Stage(int n) {
			float ground = GroundTop(n);
			Node("MainCamera", -150, 0, null, -10).Tagged("MainCamera").Add<Camera>().Add<CameraLogic>(c => c.viewRange = 250);
			GameObject background = Node("background", 0, 0, null, 10).Tagged("Scroller").Add<Scroller>(s => {
				s.speed = new Vector2(20, 0);
				s.isLooping = true;
			});
			Node("bg_1", 0, 0, background).Picture(800, 480);
			Node("bg_2", 800, 0, background).Picture(800, 480);
			Node("sky", 0, 0, null, 9).Picture(800, 480);
			Node("ground", 0, ground - 50).Tagged("Untagged", GroundLayer).Box(10000000, 100, false);

			GameObject logic = Node("GameLogic", 0, 0).Tagged("GameLogic");
			LevelData.Configure(n, logic, ground);
			if (n < 4) {
				logic.Add<StageSceneSwitcher>(s => s.distanceToDisappear = 300);
			} else {
				logic.Add<Stage4SceneSwitcher>(s => s.distanceToDisappear = 300);
			}

			Node("GameManager", 0, 0).Tagged("GameManager").Add<GameManager>();
			GameObject player = Node("Player", -150, ground + 45).Tagged("Player").Animated("run").Box(60, 80, false);
			Runner(player.AddComponent<PlayerLogic>(), 300);
			player.Add<StageStarter>(s => {
				s.whiteTime = 0.5f;
				s.darkSceneTime = 0.2f;
				s.standStillTime = 0.5f;
			});
			Node("DoubleJump", 0, 0).Animated();
			if (n == 4) {
				// It tracks the player from below the ground, where no one lands on it.
				GameObject platform = Node("FlyPlatform", -140, ground - 60).Tagged("FlyPlatform").Animated().Box(100, 20, false);
				Node("cloud", 0, 0, platform).Animated();
				Runner(platform.AddComponent<FlyPlatformLogic>(), 300);
			}
			Node("GarbageCollector", -800, 0).Add<GarbageCollector>().Box(50, 2000);
			Node("Music", 0, 0).Add<AudioSource>().Add<MusicEffect>(m => {
				m.level1_stage1 = Clip("Music/level1_stage1");
				m.level1_stage2 = Clip("Music/level1_stage2");
				m.level1_stage3 = Clip("Music/level1_stage3");
				m.level1_stage4 = Clip("Music/level1_stage4");
				m.level2_stage1 = Clip("Music/level2_stage1");
				m.level2_stage2 = Clip("Music/level2_stage2");
				m.level2_stage3 = Clip("Music/level2_stage3");
				m.level2_stage4 = Clip("Music/level2_stage4");
			});
			Node("Sound", 0, 0).Add<SoundEffect>();
			Node("CountSound", 0, 0).Add<AudioSource>(a => a.clip = Clip("Sound/count"));
		}

		/// <summary>
		/// Movement values of a runner, the same at each level: a jump of 700 px/s against a gravity
		/// of 2000 px/s² clears about 120 px and 210 px of ground. The feet rest up to skinY above the
		/// ground.
		/// </summary>
		public static void Runner(PlayerLogic runner, float speed) {
			runner.gravity = Levels(2000);
			runner.runSpeed = Levels(speed);
			runner.jumpSpeed = Levels(speed);
			runner.jumpHeight = Levels(700);
			runner.jumpHeight2 = Levels(450);
			runner.jumpafter = 800;
			PlayerPhysics physics = runner.GetComponent<PlayerPhysics>();
			physics.collisionMask = 1 << GroundLayer;
			physics.skinY = 20;
		}
	}
}
