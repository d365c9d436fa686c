/*
 * Checks single rules of the game: each test starts a fresh save through Play.Start and sets the
 * state it needs directly on Play.Data, the manager, the player or the endless logic. Some tests
 * build components on new GameObjects or call PoolManager, Soomla.StoreInventory and
 * Application.LoadLevel directly instead of clicking. Endless tests often set the logic's rate to
 * 0, push portalDistance far ahead or replace EndlessConfig, so that only the spawning a test lays
 * out comes into play. Theories repeat one test over distances, power-ups or protections.
 */
using System.Linq;
using Example;
using UnityEngine;
using Xunit;

/// <summary>
/// The rules that the game rests on: store, achievements, pool, shop, endless spawning and score,
/// time scale, combos, coins, deaths, revives and saved data.
/// </summary>
public class RuleTests {
	[Fact]
	public void APaidPackAddsItsDiamondsWhileACancelledOneChangesNothing() {
		Play.Start();
		Host.Wait(0.1f);
		Store store = GameObject.Find("StoreEvents").GetComponent<Store>();
		// Without LetNextPurchasePass the purchase adds nothing and the store stays in its
		// connected state.
		Soomla.StoreInventory.BuyItem(MyStoreAssets.Diamond100.ItemId);
		Assert.Equal(0, Play.Data.Diamond);
		Assert.Equal(Store.STORE_CONNECTED, store.state);

		// LetNextPurchasePass lets the next purchase through: Diamond100 adds 100 and the store
		// state becomes completed.
		Soomla.StoreInventory.LetNextPurchasePass();
		Soomla.StoreInventory.BuyItem(MyStoreAssets.Diamond100.ItemId);
		Assert.Equal(100, Play.Data.Diamond);
		Assert.Equal(Store.STORE_COMPLETED, store.state);
	}

	[Fact]
	public void ExplorerAndCheatDeathUnlockAtTheirThresholdsAsUnseen() {
		Play.Start();
		// Three completed stages are below Explorer's threshold, so nothing unlocks and the
		// achievements count as seen.
		Play.Data.completedStage = 3;
		Host.Wait(0.1f);
		Assert.False(Play.Data.isExplorerAchieved);
		Assert.False(Play.Data.isCheatDeathAchieved);
		Assert.True(Play.Data.isAchievementsViewed);

		// The fourth completed stage earns Explorer and marks the achievements unseen.
		Play.Data.completedStage = 4;
		Host.Wait(0.1f);
		Assert.True(Play.Data.isExplorerAchieved);
		Assert.False(Play.Data.isAchievementsViewed);

		// Seen is set back first, so the clearing below can only come from Cheat Death's own
		// unlock.
		Play.Data.isAchievementsViewed = true;
		Play.Data.continueCount = Achievements.CHEAT_DEATH_CONTINUE;
		Host.Wait(0.1f);
		Assert.True(Play.Data.isCheatDeathAchieved);
		Assert.False(Play.Data.isAchievementsViewed);
	}

	[Fact]
	public void EachFontDrawsWithItsOwnTexture() {
		Play.Start();
		// Two fonts with different textures are drawn, the progress font made after the score
		// font.
		Font score = new GameObject("score").AddComponent<Font>();
		score.fontTexture = "Fonts/score";
		score.content = "1";
		Font progress = new GameObject("progress").AddComponent<Font>();
		progress.fontTexture = "Fonts/progress";
		progress.content = "1";
		Engine.Frame();
		score.recreate("2");
		Engine.Frame();
		// After recreate, the score font's glyph sprite is still named after its own score
		// texture, not after the progress texture made later.
		Assert.Equal("score_28", score.GetComponentInChildren<SpriteRenderer>().sprite.name);
	}

	[Fact]
	public void ABorderReportsEachWaypointOnceThoughItWaitsThere() {
		Play.Start();
		BorderMoving border = new GameObject("border").AddComponent<BorderMoving>();
		// End fires for each waypoint reached; over a whole second the border reaches both and
		// waits there, yet each index is reported once.
		border.setMoving(new System.Collections.ArrayList { new Vector2(0, 100), new Vector2(0, 200) },
			new System.Collections.ArrayList { 0.1f, 0.1f }, new System.Collections.ArrayList { 0.3f });
		System.Collections.Generic.List<int> reached = new System.Collections.Generic.List<int>();
		border.End += reached.Add;
		Host.Wait(1);
		Assert.Equal(new[] { 0, 1 }, reached);
	}

	[Fact]
	public void ThePoolReusesADespawnedObjectWholeAndDropsOnesDestroyedByALoad() {
		Play.Start();
		Play.Classic();
		// A shape despawned with a child switched off comes back as the same object with that
		// child active again.
		GameObject shape = PoolManager.Spawn("CShape01");
		shape.transform.GetChild(0).gameObject.SetActive(false);
		PoolManager.Despawn(shape);
		Assert.Same(shape, PoolManager.Spawn("CShape01"));
		Assert.True(shape.transform.GetChild(0).gameObject.activeSelf);
		// A second spawn while the first shape is out gives another object.
		Assert.NotSame(shape, PoolManager.Spawn("CShape01"));

		// The level load destroys the despawned shape, so the pool hands out a new, active object.
		PoolManager.Despawn(shape);
		Application.LoadLevel(1);
		Host.Wait(0.1f);
		GameObject after = PoolManager.Spawn("CShape01");
		Assert.NotSame(shape, after);
		Assert.True(after.activeInHierarchy);
	}

	[Fact]
	public void UpgradesChargeTheCostOfTheNextLevelAndApplyTheirStats() {
		Play.Start();
		// The coins are exactly the four DoubleCoin costs (1000, 2000, 2500, 5000) and the four
		// Shield costs (900, 1800, 2600, 3600).
		Play.Data.Coin = 1000 + 2000 + 2500 + 5000 + 900 + 1800 + 2600 + 3600;
		Host.Click("shop");
		Host.Wait(1.1f);
		// Expected DoubleCoin duration and transmute rate after each level: level 1 gives 15 s and
		// 0, level 4 gives 20 s and 20.
		float[] durations = { 15, 15, 20, 20 };
		float[] rates = { 0, 10, 10, 20 };
		for (int level = 1; level <= 4; level++) {
			Host.Click("DoubleCoin_up");
			Assert.Equal(level, Play.Data.DoubleCoinLevel);
			Assert.Equal(durations[level - 1], Play.Data.DoubleCoinDuration);
			Assert.Equal(rates[level - 1], Play.Data.TransmuteCoinToDiamondRate);
		}
		Assert.Equal(900 + 1800 + 2600 + 3600, Play.Data.Coin);
		// At the top level the DoubleCoin button can no longer be found.
		Assert.False(GameObject.Find("DoubleCoin_up"));

		// Four Shield clicks spend the last 8900 coins, leaving Shield at 3 with a duration of 20
		// s.
		for (int level = 1; level <= 4; level++) {
			Host.Click("Shield_up");
		}
		Assert.Equal(0, Play.Data.Coin);
		Assert.Equal(3, Play.Data.Shield);
		Assert.Equal(20f, Play.Data.ShieldDuration);
	}

	[Fact]
	public void AnUpgradeButtonWorksOnlyWhileTheCoinsCoverItsCost() {
		Play.Start();
		// 899 is one coin short of the first Magnet cost of 900: the button shows its disabled
		// sprite and a click does nothing.
		Play.Data.Coin = 899;
		Host.Click("shop");
		Host.Wait(1.1f);
		Assert.Equal("Magnet_up_disabled", GameObject.Find("Magnet_up").GetComponent<SpriteRenderer>().sprite.name);
		Host.Click("Magnet_up");
		Assert.Equal(0, Play.Data.MagnetLevel);

		Play.Data.Coin = 900;
		// After a tenth of a second the button works, and the click spends exactly 900.
		Host.Wait(0.1f);
		Host.Click("Magnet_up");
		Assert.Equal(1, Play.Data.MagnetLevel);
		Assert.Equal(0, Play.Data.Coin);
	}

	[Fact]
	public void EndlessGoldCanComeFromTheLastEntryOfACombo() {
		Play.Start();
		Play.Endless("forest_button", 1);
		AbstractGameLogic logic = GameObject.Find("GameLogic").GetComponent<AbstractGameLogic>();
		// Rate 0 and a portal far ahead leave only the combos set below to spawn.
		logic.rate = 0;
		logic.portalDistance = 100000;
		// Entry 0 names no gold; only the last entry can bring some.
		Vector2[] gold = { new Vector2(9, 100), new Vector2(0, 100) };
		SpwanConfig none = new SpwanConfig { type = SpwanConfig.ObjectType.None };
		EndlessConfig combo = new EndlessConfig { Object = new[] { new ObjectCombo { spwanData = none, IdGold = gold } } };
		logic.EndlessConfig = new[] { combo, combo };
		// The first combo was laid out before, with its gold at 650.
		Play.Until(() => Play.X > 700, 5, true);
		// Taken once the player is past the first combo's gold at 650; any growth after this comes
		// from the gold of later combos.
		int before = Play.Data.coinsPerStage;
		Play.Until(() => Play.X > 3000, 20, true);
		Assert.True(Play.Data.coinsPerStage > before);
	}

	[Fact]
	public void AGoldRunAfterAPortalHandsBackToTheCombosAtAComboBoundary() {
		Play.Start();
		Play.Data.hasJumpedToPortal = true;
		Play.Endless("forest_button", 1);
		// Gold combos without objects keep the spawning at a combo boundary till the run ends.
		GameObject.Find("GameLogic").GetComponent<AbstractGameLogic>().portalGoldConfig[0].Object = new ObjectCombo[0];
		// Runs until the gold run clears hasJumpedToPortal; the handing back must log no error.
		Play.Until(() => !Play.Data.hasJumpedToPortal, 10, true);
		Host.Wait(0.1f);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void TransmuteStaysLockedUntilAThousandMetersOfNewTravel() {
		Play.Start();
		Play.Endless("forest_button", 1);
		// With spawning off and CanTransmute cleared, running on to x 1500 is too little new
		// travel to unlock it.
		GameObject.Find("GameLogic").GetComponent<AbstractGameLogic>().rate = 0;
		Play.Player.CanTransmute = false;
		Play.Until(() => Play.X > 1500, 20, true);
		Assert.False(Play.Player.CanTransmute);
	}

	[Fact]
	public void TheEndlessScoreAddsDistanceComboAndCoinsAndMarksANewRecord() {
		Play.Start();
		Play.Endless("forest_button", 1);
		// With maxCombo 2 and 3 coins the score is whole pixels × pointPerPixel + 5² = 25 + 3 ×
		// pointPerCoin, and endlessScore takes its integer part.
		Play.Manager.maxCombo = 2;
		Play.Data.coinsPerStage = 3;
		Play.Die();
		float expected = (int)Play.Manager.Lenght * Play.Manager.pointPerPixel + 25 + 3 * Play.Manager.pointPerCoin;
		Assert.Equal(expected, Play.Data.currentScore);
		Assert.Equal((int)expected, Play.Data.endlessScore);
		Play.Tally();
		// Beating the best shows the NewRecord object on the tally.
		Play.Until(() => GameObject.Find("NewRecord(Clone)") != null, 10);

		// A best of 1000000 is not beaten, so it stays and no NewRecord object appears even after
		// 6 s.
		Play.Data.endlessScore = 1000000;
		Host.Click("button_play");
		Play.Until(() => Play.Running, 10);
		Play.Die();
		Assert.Equal(1000000, Play.Data.endlessScore);
		Play.Tally();
		Host.Wait(6);
		Assert.Null(GameObject.Find("NewRecord(Clone)"));
	}

	[Theory]
	[InlineData(50, 1.2f)]
	[InlineData(100, 1.5f)]
	public void TheEndlessTimeScaleFollowsTheDistanceBands(float carried, float timeScale) {
		Play.Start();
		Play.Data.Lenght = carried;
		Play.Endless("forest_button", 1);
		Host.Wait(0.1f);
		Assert.Equal(timeScale, Time.timeScale);
	}

	[Fact]
	public void JumpsChainedRightAfterLandingCountAsACombo() {
		Play.Start();
		Play.Classic();
		// Each pass taps, waits for take-off, then waits for landing; the second tap comes right
		// after the first landing, giving a combo of 2.
		for (int jump = 0; jump < 2; jump++) {
			Host.Tap();
			Play.Until(() => !Play.Player.GetComponent<PlayerPhysics>().grounded, 1);
			Play.Until(() => Play.Player.GetComponent<PlayerPhysics>().grounded, 2);
		}
		Assert.Equal(2, Play.Player.combo);
		Host.Wait(0.1f);
		Assert.Equal("combo_0", GameObject.Find("Combo").GetComponent<SpriteRenderer>().sprite.name);

		// Another 0.5 s without a jump breaks the chain: combo returns to 0 while maxCombo keeps
		// 2.
		Host.Wait(0.5f);
		Assert.Equal(0, Play.Player.combo);
		Assert.Equal(2, Play.Manager.maxCombo);

		// A new chain, begun over the first obstacle, has the whole window again: a jump 0.32 s
		// after landing still counts.
		Play.Until(() => Play.X > 700, 3, true);
		Play.Until(() => Play.Player.GetComponent<PlayerPhysics>().grounded, 1);
		Host.Wait(0.32f);
		Host.Tap();
		Assert.Equal(2, Play.Player.combo);
	}

	[Fact]
	public void AFallOfMoreThanTheSkinAStepLandsOnTheGround() {
		Play.Start();
		Play.Classic();
		// Back down at about 1550 px/s: 31 px a step, past the 20 px skin.
		Play.Player.jumpHeight[0] = 1550;
		// After the fall, the bottom of the player's box must be at or above the top of the
		// ground, not sunk into it.
		float ground = GameObject.Find("ground").GetComponent<BoxCollider>().bounds.max.y;
		Host.Tap();
		Play.Until(() => !Play.Player.GetComponent<PlayerPhysics>().grounded, 1);
		Play.Until(() => Play.Player.GetComponent<PlayerPhysics>().grounded, 3);
		Assert.True(Play.Player.GetComponent<BoxCollider>().bounds.min.y >= ground);
	}

	[Fact]
	public void OnlyTheSecondLevelJumpsAgainInTheAir() {
		Play.Start();
		Play.Classic();
		// One jump rises about 120 px above the ground.
		Assert.True(HighestOfTwoTaps() < Play.Player.transform.position.y + 130);

		// currentLevel 2 and a reload of scene 1 give the double jump, so two taps rise past 130
		// px.
		Singleton<Level>.Instance.currentLevel = 2;
		Application.LoadLevel(1);
		Engine.Frame();
		Play.Until(() => Play.Running, 5);
		Assert.True(HighestOfTwoTaps() > Play.Player.transform.position.y + 130);
	}

	/// <summary>
	/// Taps, taps again in the air, and gives the highest point reached before landing.
	/// </summary>
	static float HighestOfTwoTaps() {
		// The peak is tracked inside Until's condition, which is checked before every frame, so
		// each frame's height is seen.
		float highest = Play.Player.transform.position.y;
		Host.Tap();
		// The second tap comes 0.2 s into the first jump, while the player is still in the air.
		Host.Wait(0.2f);
		Host.Tap();
		Play.Until(() => {
			highest = Mathf.Max(highest, Play.Player.transform.position.y);
			return Play.Player.GetComponent<PlayerPhysics>().grounded;
		}, 3);
		return highest;
	}

	[Theory]
	[InlineData("Magnet")]
	[InlineData("SpeedUp")]
	[InlineData("Shield")]
	[InlineData("DoubleCoin")]
	public void APowerUpEndsWhenItsUpgradedDurationRunsOut(string name) {
		Play.Start();
		// Every power-up lasts 2 s, so each case can end well within the 5 s Until below.
		Play.Data.MagnetDuration = Play.Data.ShieldDuration = Play.Data.DoubleCoinDuration = Play.Data.SpeedDuration = 2;
		Play.Endless("forest_button", 1);
		AbstractGameLogic logic = GameObject.Find("GameLogic").GetComponent<AbstractGameLogic>();
		logic.rate = 0;
		logic.portalDistance = 100000;
		// Given as a magic box gives it.
		ResourcesManager items = Singleton<ResourcesManager>.Instance;
		GameObject item = Object.Instantiate(name == "Magnet" ? items.Magnet : name == "SpeedUp" ? items.Speedup : name == "Shield" ? items.Shield : items.DoubleCoin,
			Play.Player.transform.position, Quaternion.identity) as GameObject;
		// The instance is named after the power-up, as a box's item is.
		item.name = name;
		Engine.Frame();
		Play.Until(() => Play.Running, 3);
		PlayerLogic player = Play.Player;
		Assert.True(player.Magnet || player.SpeedUp || player.Shield > 0 || player.DoubleCoin);

		// Waits for the item to be gone; by then none of the four power-ups may still be on.
		Play.Until(() => item == null, 5, true);
		Assert.False(player.Magnet || player.SpeedUp || player.Shield > 0 || player.DoubleCoin);
	}

	[Fact]
	public void AMagicBoxBackFromThePoolOffersEveryPowerUpAgain() {
		Play.Start();
		Play.Data.MagnetDuration = Play.Data.ShieldDuration = Play.Data.DoubleCoinDuration = Play.Data.SpeedDuration = 1;
		Play.Endless("forest_button", 1);
		// No more boxes, obstacles or portals than those laid out already.
		AbstractGameLogic logic = GameObject.Find("GameLogic").GetComponent<AbstractGameLogic>();
		logic.rate = 0;
		logic.portalDistance = 100000;
		// Every combo lays out nothing, and the boxes already in the stage are destroyed, so only
		// the pooled box below can be opened.
		ObjectCombo none = new ObjectCombo { spwanData = new SpwanConfig { type = SpwanConfig.ObjectType.None }, IdGold = new Vector2[0] };
		logic.EndlessConfig = new[] { new EndlessConfig { Object = new[] { none } } };
		foreach (GameObject level in Engine.Live().Where(go => go.GetComponent<MagicBox>() != null)) {
			Object.Destroy(level);
		}
		PlayerLogic player = Play.Player;
		// With Magnet, DoubleCoin and Shield already on, the box can only give SpeedUp.
		player.Magnet = player.DoubleCoin = true;
		player.Shield = 1;
		GameObject box = PoolManager.Spawn("MagicBox");
		Assert.Equal("SpeedUp", Open(box));

		// With all off, the same pooled box is spawned again up to four times; some opening must
		// give a power-up other than SpeedUp.
		player.Magnet = player.DoubleCoin = false;
		player.Shield = 0;
		string given = "SpeedUp";
		for (int i = 0; i < 4 && given == "SpeedUp"; i++) {
			Assert.Same(box, PoolManager.Spawn("MagicBox"));
			given = Open(box);
		}
		Assert.NotEqual("SpeedUp", given);
	}

	/// <summary>
	/// Puts the box on the player and gives the name of the power-up it brings, once that is over.
	/// </summary>
	static string Open(GameObject box) {
		// Placed 40 px ahead so that the running player reaches it.
		box.transform.position = Play.Player.transform.position + new Vector3(40, 0, 0);
		Play.Until(() => Engine.Live().Any(go => go.GetComponent<Item>() != null), 3);
		Item item = Engine.Live().Select(go => go.GetComponent<Item>()).First(i => i != null);
		string name = item.name;
		// Jumps on until the item is gone, so the next opening starts with no power-up on.
		Play.Until(() => item == null, 10, true);
		return name;
	}

	[Fact]
	public void DoubleCoinPaysTwiceAndTransmutesOneCoinToADiamond() {
		Play.Start();
		Play.Data.TransmuteCoinToDiamondRate = 100;
		Play.Classic();
		Play.Player.DoubleCoin = true;
		Play.Until(() => Play.X > 800, 10, true);
		// With DoubleCoin on, the four coins before x 800 pay 8, and rate 100 turns a coin into
		// one diamond, after which CanTransmute is off.
		Assert.Equal(8, Play.Data.Coin);
		Assert.Equal(1, Play.Data.Diamond);
		Assert.False(Play.Player.CanTransmute);
	}

	[Theory]
	[InlineData(true)]
	[InlineData(false)]
	public void AShieldOrASpeedUpCarriesThePlayerThroughAnObstacle(bool shield) {
		Play.Start();
		Play.Classic();
		if (shield) {
			Play.Player.Shield = 1;
		} else {
			Play.Player.SpeedUp = true;
		}
		// Either protection carries the player past the obstacle before x 700 still running, and
		// no shield is left afterwards.
		Play.Until(() => Play.X > 700, 5);
		Assert.True(Play.Running);
		Assert.Equal(0, Play.Player.Shield);
	}

	[Fact]
	public void ARevivalWithoutADiamondOpensTheShopUntilAPackIsPaid() {
		Play.Start();
		Play.Classic();
		Play.Die();
		// With no diamond, yes opens the diamond packs instead of continuing, so continueCount
		// stays 0.
		Host.Click("button_yes");
		Host.Wait(0.6f);
		Assert.True(Play.Shown("Diamond10"));
		Assert.Equal(0, Play.Data.continueCount);

		// The paid Diamond10 pack adds 10; the popup's yes then spends one, leaving 9, and counts
		// the continue.
		Soomla.StoreInventory.LetNextPurchasePass();
		Host.Click("Diamond10");
		Host.Wait(0.6f);
		Assert.Equal(10, Play.Data.Diamond);
		Assert.True(Play.Shown("Diamond_popup"));
		Host.Click("button_yes");
		Play.Until(() => Play.Running, 5);
		Assert.Equal(9, Play.Data.Diamond);
		Assert.Equal(1, Play.Data.continueCount);
	}

	[Fact]
	public void AnEndlessRevivalKeepsTheDistanceAndTheBestCombo() {
		Play.Start();
		Play.Data.Diamond = 1;
		Play.Endless("forest_button", 1);
		Play.Manager.maxCombo = 3;
		Play.Die();
		// The revived stage starts from at least the distance reached at death and keeps maxCombo
		// at 3.
		float distance = Play.Manager.Lenght;
		Host.Click("button_yes");
		Play.Until(() => Play.Running, 5);
		Host.Wait(0.1f);
		Assert.True(Play.Manager.Lenght >= distance);
		Assert.Equal(3, Play.Manager.maxCombo);
	}

	[Fact]
	public void PerRunCountersStartOverWhenTheGameStartsAgain() {
		Play.Start();
		Play.Data.Coin = 5;
		Play.Data.coinsPerStage = 5;
		Play.Data.continueCount = 1;
		Host.Quit();
		Play.Start(Play.Prefs);
		// Coin comes back from the file, while coinsPerStage and continueCount start at 0 again
		// after the restart.
		Assert.Equal(5, Play.Data.Coin);
		Assert.Equal(0, Play.Data.coinsPerStage);
		Assert.Equal(0, Play.Data.continueCount);
	}
}
