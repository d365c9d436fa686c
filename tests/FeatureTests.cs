/*
 * Plays the game through the Play helpers and the Host as a player would, then checks saved data
 * in Play.Data, sprite names, positions and what Engine records as sounds, log lines and errors.
 * Each test begins with Play.Start, which makes a fresh saved-data file in the temp folder. Tests
 * that restart pass Play.Prefs back, so the second start reads that same file. Time passes either
 * in game seconds through Host.Wait or frame by frame through Play.Until, which fails after
 * seconds × 60 passes of its loop. Every test ends by asserting that Engine.Errors stayed empty.
 */
using System.Linq;
using Example;
using UnityEngine;
using Xunit;

/// <summary>
/// One test for each thing the game does, played through the host's scenes as a player would.
/// </summary>
public class FeatureTests {
	[Fact]
	public void TheGameStartsAtTheMenuWithItsSavedDataMusicAdAndStore() {
		Play.Start();
		// Coin is set only in memory and is then carried over by the quit and the restart on the
		// same file, so the 42 checked below can only have come from saved data.
		Play.Data.Coin = 42;
		Host.Quit();
		Play.Start(Play.Prefs);
		Host.Wait(0.1f);

		Assert.Equal(42, Play.Data.Coin);
		Assert.Contains("Main", Engine.Sounds);
		Assert.Contains("Ad cached: Main", Engine.Logged);
		Assert.Equal(Store.STORE_CONNECTED, GameObject.Find("StoreEvents").GetComponent<Store>().state);
		// On a fresh save the endless button shows its disabled sprite; Play.Endless sets
		// isExplorerAchieved before it presses this button.
		Assert.Equal("endless_disabled", GameObject.Find("endless").GetComponent<SpriteRenderer>().sprite.name);

		Play.Classic();
		// Going home from the pause menu loads scene 0, and the ad cached when the menu opened is
		// then shown.
		Host.Click("button_pause");
		Host.Click("button_home");
		Host.Wait(0.1f);
		Assert.Equal(0, Engine.LoadedScene);
		Assert.Contains("Ad shown: Main", Engine.Logged);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void MusicAndSoundToggleInTheMenuSettingsAndThePauseMenu() {
		Play.Start();
		Host.Click("settings");
		Host.Wait(1);
		Vector3 music = GameObject.Find("music").transform.position;
		// After a second the settings panel has slid in, with the music button about 342 px left
		// of the centre line, to within a pixel on each axis.
		Assert.True(Mathf.Abs(music.x + 342) < 1 && Mathf.Abs(music.y) < 1);
		// Each click flips its setting, so one click on each button turns both music and sound
		// off.
		Host.Click("music");
		Host.Click("sound");
		Host.Wait(0.1f);
		Assert.False(Play.Data.MusicEnable);
		Assert.False(Play.Data.SoundEnable);
		Assert.False(GameObject.Find("Music").GetComponent<AudioSource>().enabled);
		Assert.Equal("sound_off", GameObject.Find("sound").GetComponent<SpriteRenderer>().sprite.name);

		Play.Classic();
		// The pause menu has its own pair of buttons, and one click on each turns both settings
		// back on.
		Host.Click("button_pause");
		Host.Click("button_music");
		Host.Click("button_sound");
		Host.Wait(0.1f);
		Assert.True(Play.Data.MusicEnable);
		Assert.True(Play.Data.SoundEnable);
		Assert.Equal("button_music", GameObject.Find("button_music").GetComponent<SpriteRenderer>().sprite.name);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void ClassicModePlaysTheStagesInOrderAndRaisesTheLevel() {
		Play.Start();
		Host.Click("classic");
		Host.Wait(1);
		Host.Tap();
		// A second after the classic button, one tap leaves exactly two intro pictures, counted as
		// live objects whose sprite name starts with intro_.
		Assert.Equal(2, Engine.Live().Count(go => go.GetComponent<SpriteRenderer>() != null && go.GetComponent<SpriteRenderer>().sprite != null
			&& go.GetComponent<SpriteRenderer>().sprite.name.StartsWith("intro_")));
		Host.Click("skip");
		// Dido showing up marks the stage scene; Running then also waits for the StageStarter to
		// leave the player and for the manager to reach RUNNING.
		Play.Until(() => Engine.Live().Any(go => go.name == "Dido"));
		Play.Until(() => Play.Running);
		Assert.Equal(1, Engine.LoadedScene);

		Play.FinishStage();
		// The tally of stage 1 offers Next, and another intro has to be skipped before scene 2
		// runs.
		Host.Click("button_next");
		Host.Wait(1);
		Host.Click("skip");
		Play.Until(() => Engine.LoadedScene == 2 && Play.Running);
		// Each pass finishes the running stage and taps through to scene stage: the first pass
		// finishes 2 and reaches 3, the second finishes 3 and reaches 4.
		for (int stage = 3; stage <= 4; stage++) {
			Play.FinishStage();
			Play.NextStage(stage);
		}
		// Finishing stage 4 plays the level1_stage4 sound and earns Explorer.
		Play.FinishStage();
		Assert.Contains("level1_stage4", Engine.Sounds);
		Assert.True(Play.Data.isExplorerAchieved);
		// After the last stage, a done dialog and two skipped pictures lead back to scene 1 with
		// the manager's curLevel at 2.
		Host.Click("button_next");
		Host.Wait(1);
		Assert.True(Play.Shown("done"));
		Host.Click("done");
		Host.Wait(1);
		Host.Click("skip");
		Host.Click("skip");
		Play.Until(() => Engine.LoadedScene == 1 && Play.Running);
		Assert.Equal(2, Play.Manager.curLevel);

		// On level 2 a double-jump dialog pauses the game until done is pressed;
		// OnlyTheSecondLevelJumpsAgainInTheAir checks the jump itself.
		Play.Until(() => GameObject.Find("DoubleJumpUnlockedDialog(Clone)") != null && Play.Shown("done"));
		Assert.Equal(GameManager.PAUSED, Play.Manager.getGameState());
		Host.Click("done");
		Host.Wait(0.6f);
		Assert.True(Play.Running);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void ThePlayerRunsJumpsDiesAndPlaysAgainOrGoesHome() {
		Play.Start();
		Play.Classic();
		float start = Play.X;
		Host.Wait(0.5f);
		// Half a second of running must cover more than 100 px.
		Assert.True(Play.X > start + 100);
		Host.Tap();
		// 0.2 s after the tap the player is in the air, and the Until below waits for it to land.
		Host.Wait(0.2f);
		Assert.False(Play.Player.GetComponent<PlayerPhysics>().grounded);
		Play.Until(() => Play.Player.GetComponent<PlayerPhysics>().grounded);

		// Play.Die only waits for the crash and the continue offer; Play.Tally then answers no.
		Play.Die();
		Assert.Equal(ObjectState.DEAD, Play.Player.ObjState);
		Assert.Contains("collide", Engine.Sounds);
		Play.Tally();
		Host.Click("button_play");
		Play.Until(() => Play.Running);
		// runCount reads 1 after play again and 2 after going home mid-run, so leaving a run also
		// counts it.
		Assert.Equal(1, Play.Data.runCount);

		Host.Click("button_pause");
		Host.Click("button_home");
		Host.Wait(0.1f);
		Assert.Equal(0, Engine.LoadedScene);
		Assert.Equal(2, Play.Data.runCount);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void CoinsArePickedUpWithASoundCountedAndSaved() {
		Play.Start();
		Play.Classic();
		// Jumping on, the player runs past x 800, picking up the four coins that lie before it.
		Play.Until(() => Play.X > 800, 10, true);

		// Coin is the saved total and coinsPerStage the count for this run; both start at 0 on a
		// fresh save, so both read 4.
		Assert.Equal(4, Play.Data.Coin);
		Assert.Equal(4, Play.Data.coinsPerStage);
		Assert.Contains("Coin", Engine.Sounds);
		// Picked-up coins leave the live objects, so no coin is left before x 700.
		Assert.DoesNotContain(Engine.Live(), go => go.name == "coin" && go.transform.position.x < 700);
		Host.Quit();
		// The restart reads the same file, so the four coins were saved.
		Play.Start(Play.Prefs);
		Assert.Equal(4, Play.Data.Coin);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void ContinuingSpendsADiamondAndReloadsTheStageWhileNoShowsTheTally() {
		Play.Start();
		Play.Data.Diamond = 1;
		Play.Classic();
		Play.Die();
		// With one diamond, yes continues: the stage reloads, the player is back before x -100,
		// the diamond is spent and continueCount reads 1.
		Host.Click("button_yes");
		Play.Until(() => Play.Running && Play.X < -100, 5);
		Assert.Equal(0, Play.Data.Diamond);
		Assert.Equal(1, Play.Data.continueCount);

		// With no diamond left, the second death goes through No to the tally, whose Distance
		// number counts up until it reaches the manager's length.
		Play.Die();
		Play.Tally();
		Assert.True(Play.Shown("background"));
		Play.Until(() => GameObject.Find("Distance").GetComponent<Number>().point >= Play.Manager.Lenght, 5);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void PauseStopsThePlayAndResumeGoesOn() {
		Play.Start();
		Play.Classic();
		// Pausing sets timeScale to 0, so a whole second of waiting leaves the player where it
		// stood.
		Host.Click("button_pause");
		float x = Play.X;
		Host.Wait(1);
		Assert.Equal(0, Time.timeScale);
		Assert.Equal(x, Play.X);
		Assert.True(Play.Shown("button_resume"));

		// Resuming sets timeScale back to 1, and half a second covers more than 100 px again.
		Host.Click("button_resume");
		Host.Wait(0.5f);
		Assert.Equal(1, Time.timeScale);
		Assert.True(Play.X > x + 100);

		// The game over darkens the screen after a pause too.
		Play.Die();
		Assert.True(Play.Shown("Sceneblack"));
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void EndlessModeRunsThroughPortalsAndSavesTheBestScore() {
		Play.Start();
		// Endless on the forest place loads scene 1 with the manager's curLevel at 3.
		Play.Endless("forest_button", 1);
		Assert.Equal(3, Play.Manager.curLevel);
		// The login with publish rights is what lets the best score be posted to the user's
		// scores, which Play.Posted reads back below.
		FB.Login("publish_actions", r => { });
		int coinsBefore = Play.Data.Coin;

		// The endless time scale rises above 1 as distance grows; jumping on, the run then reaches
		// a portal and sets hasJumpedToPortal.
		Play.Until(() => Time.timeScale > 1, 10, true);
		Play.Until(() => Play.Data.hasJumpedToPortal, 30, true);
		// maxCombo is read before the portal switches scenes, since the score checked below is
		// built from it.
		int combo = Play.Manager.maxCombo;
		// The portal loads another scene, carrying the distance in Data.Lenght; the new scene's
		// manager starts from at least that much.
		Play.Until(() => Engine.LoadedScene != 1, 10);
		float carried = Play.Data.Lenght;
		Assert.True(carried > 0);
		Play.Until(() => Play.Running, 10);
		Host.Wait(0.1f);
		Assert.True(Play.Manager.Lenght >= carried);

		Play.Die();
		GameManager manager = Play.Manager;
		Assert.True(combo > 0);
		// The score is the whole pixels run × pointPerPixel, plus 5 to the power of the best
		// combo, plus the coins earned in this test × pointPerCoin; a best combo of 2, for
		// example, adds 25.
		Assert.Equal((int)manager.Lenght * manager.pointPerPixel + Mathf.Pow(5, combo) + (Play.Data.Coin - coinsBefore) * manager.pointPerCoin,
			Play.Data.currentScore);
		// endlessScore holds the integer part of the score, since this first run beats the fresh
		// best; it is posted as the text field score.
		Assert.Equal((int)Play.Data.currentScore, Play.Data.endlessScore);
		Assert.Contains("\"score\":\"" + Play.Data.endlessScore + "\"", Play.Posted(FB.UserId + "/scores"));
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void MagicBoxesGivePowerUps() {
		Play.Start();
		Play.Endless("forest_button", 1);
		// Jumping on until an Item appears means a magic box was hit; one more frame lets the box
		// pause the game, and it runs again within 3 seconds.
		Play.Until(() => Engine.Live().Any(go => go.GetComponent<Item>() != null), 10, true);
		Engine.Frame();
		Item item = Engine.Live().Select(go => go.GetComponent<Item>()).First(i => i != null);
		Assert.Equal(GameManager.PAUSED, Play.Manager.getGameState());
		Play.Until(() => Play.Running, 3);

		PlayerLogic player = Play.Player;
		// The item's name is the failure message, naming the power-up the box gave.
		Assert.True(player.Magnet || player.SpeedUp || player.Shield > 0 || player.DoubleCoin, item.name);
		Assert.Contains("Item", Engine.Sounds);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void UpgradesAreBoughtWithCoinsAndDiamondPacksGoToTheStore() {
		Play.Start();
		Play.Data.Coin = 1000;
		Host.Click("shop");
		Host.Wait(1.1f);
		// From 1000 coins the first Magnet upgrade costs 900, leaving 100; level 1 gives a radius
		// of 1 and shows the next cost, 1800.
		Host.Click("Magnet_up");
		Assert.Equal(100, Play.Data.Coin);
		Assert.Equal(1, Play.Data.MagnetLevel);
		Assert.Equal(1f, Play.Data.MagnetRadius);
		Assert.Equal("1800", GameObject.Find("Magnet_cost").GetComponent<TextMesh>().text);
		// 100 coins cannot pay for a Shield level, so the click does nothing.
		Host.Click("Shield_up");
		Assert.Equal(0, Play.Data.ShieldLevel);

		Host.Click("buy_diamonds");
		Host.Wait(0.6f);
		// Without Soomla.StoreInventory.LetNextPurchasePass a purchase adds no diamonds, as
		// APaidPackAddsItsDiamondsWhileACancelledOneChangesNothing shows.
		Host.Click("Diamond50");
		Assert.Equal(0, Play.Data.Diamond);
		Host.Click("pack_close");
		// Closing the pack panel and then the shop slides the shop away and brings back the menu's
		// classic button.
		Host.Click("Button_Close");
		Host.Wait(1.1f);
		Assert.False(Play.Shown("Magnet_up"));
		Assert.True(Play.Shown("classic"));
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void AchievementsShowProgressScrollCloseAndFlagNewUnlocks() {
		Play.Start();
		Play.Data.totalLength = 1234;
		Host.Click("achievements");
		Host.Wait(1.1f);
		// The achievements panel settles at x -36, and the FastRunner row is compared glyph by
		// glyph through Glyphs.
		Assert.Equal(new Vector3(-36, 0, 0), GameObject.FindWithTag(ObjectTag.Achievements).transform.position);
		Assert.Equal(new[] { 1, 0, 0, 0, 10, 1, 0, 0, 0 }, Glyphs("FastRunner"));
		// Dragging the list up by 100 moves it above y 0.
		Host.Drag("achievements_list", 100);
		Assert.True(GameObject.Find("achievements_list").transform.position.y > 0);
		Host.Click("achievements_close");
		Host.Wait(1.1f);
		Assert.True(Play.Shown("classic"));

		// Reaching SPRINTER_LENGTH earns Sprinter within a tenth of a second and clears
		// isAchievementsViewed, marking the unlock as unseen.
		Play.Data.totalLength = Achievements.SPRINTER_LENGTH;
		Play.Data.continueCount = 1;
		Host.Wait(0.1f);
		Assert.True(Play.Data.isSprinterAchieved);
		Assert.False(Play.Data.isAchievementsViewed);
		Play.Classic();
		Play.Die();
		Play.Tally();
		Host.Wait(1);
		// While an unlock is unseen, the tally shows the exclamation mark at full scale; opening
		// the achievements marks them seen and scales the mark to zero.
		Assert.Equal(Vector3.one, GameObject.Find("exclaimation").transform.localScale);
		Host.Click("button_achievements");
		Assert.True(Play.Data.isAchievementsViewed);
		Assert.Equal(Vector3.zero, GameObject.Find("exclaimation").transform.localScale);
		Assert.Empty(Engine.Errors);
	}

	/// <summary>
	/// The glyph indices of a progress text, in order.
	/// </summary>
	static int[] Glyphs(string row) {
		// Takes the number after the last underscore of each child sprite's name, so a sprite
		// named score_28 gives 28.
		return GameObject.Find(row).GetComponentsInChildren<SpriteRenderer>().Select(r => int.Parse(r.sprite.name.Split('_').Last())).ToArray();
	}

	[Fact]
	public void TheHighscoresPanelShowsTheBestEndlessScore() {
		Play.Start();
		Play.Data.endlessScore = 4321;
		Host.Click("ranking");
		Host.Wait(1.1f);
		// The highscores panel slides to the origin and shows the best endless score as text.
		Assert.Equal(Vector3.zero, GameObject.Find("Highscores").transform.position);
		Assert.Equal("4321", GameObject.Find("highscore_text").GetComponent<TextMesh>().text);
		Host.Click("highscores_close");
		Host.Wait(1.1f);
		// Closing the panel switches off the text's renderer and brings the ranking button back on
		// screen.
		Assert.False(GameObject.Find("highscore_text").renderer.enabled);
		Assert.True(Play.Shown("ranking"));
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void SharingPostsTheScreenOnFacebookOnceAndCountsIt() {
		Play.Start();
		Play.Classic();
		Play.Die();
		Play.Tally();
		// The share button logs in to Facebook and posts the screen as an image to me/photos,
		// which Play.Posted reads back.
		Host.Click("button_share");
		Host.Wait(2);

		Assert.True(FB.IsLoggedIn);
		Assert.Contains("\"image\"", Play.Posted("me/photos"));
		Assert.Equal(new Vector3(20, 0, -8), GameObject.Find("ShareDialog").transform.localPosition);
		// One share sets fbSharingCount to 1 and earns the SocialDido achievement.
		Assert.Equal(1, Play.Data.fbSharingCount);
		Assert.True(Play.Data.isSocialDidoAchieved);
		Host.Click("button_done");
		Host.Wait(1);
		Assert.False(Play.Shown("button_done"));
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void SavedDataIsKeptBetweenRuns() {
		Play.Start();
		Host.Click("settings");
		Host.Wait(1);
		// The music click turns music off and ShieldLevel is set directly; after the wait and the
		// quit, both come back from the same file.
		Host.Click("music");
		Play.Data.ShieldLevel = 2;
		Host.Wait(0.1f);
		Host.Quit();

		Play.Start(Play.Prefs);
		Host.Wait(0.1f);
		Assert.Equal(2, Play.Data.ShieldLevel);
		Assert.False(MusicEffect.Instance.Enable);
		Assert.False(GameObject.Find("Music").GetComponent<AudioSource>().enabled);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void AnalyticsEventsAreLoggedForContinuesDistanceAndCoins() {
		Play.Start();
		Play.Data.Diamond = 1;
		Play.Endless("atlantic_button", 2);
		Play.Die();
		Host.Click("button_yes");
		// Continuing with the diamond logs the item use event at once, before the stage has
		// reloaded.
		Assert.Contains("GA event: item / use / stage_2_3 / 1", Engine.Logged);
		Play.Until(() => Play.Running, 5);
		Play.Die();
		// The second death logs distance and coin events by band; only the start of each line is
		// matched.
		Assert.Contains(Engine.Logged, line => line.StartsWith("GA event: distance / play_0_to_100_m_dead / stage_2_3"));
		Assert.Contains(Engine.Logged, line => line.StartsWith("GA event: coin / earn_0_to_10_coins / stage_2_3"));
		Assert.Empty(Engine.Errors);
	}
}
