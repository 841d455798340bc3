/*
 * Plays runs in the game scene through clicks, taps, touches and key presses. It checks the menus,
 * HUD, deaths, revive, score, restart, pause, tutorial, analytics prompt, ads and power-ups. Most
 * tests open a new data folder on the endless or tutorial level and then wait on scene state with
 * RunUntil. Some wait fixed World.Run spans instead, and the assertions depend on those lengths.
 * Jumps counts the jump triggers the runner's animator has recorded, so taps can be compared with
 * jumps actually made.
 */
using UnityEngine;
using Xunit;

/// <summary>The run: main menu, running, level objects, dying, revive, score, restart, pause, tutorial, analytics, ads.</summary>
public class RunTests
{
	static GameController Game { get { return GameController.Instance; } }

	[Fact]
	public void TheMainMenuOpensOverTheSceneWithTheMenuHudAndPlayStartsTheRun()
	{
		PanelsController panels = GameWorld.OpenGame(GameWorld.NewDataFolder(), GameWorld.Endless);
		Assert.Equal((int)GameController.Scenes.Game, Application.loadedLevel);
		Assert.Same(panels.MainMenu, panels.getTopPanel());
		Assert.True(panels.MenuHUD.gameObject.activeSelf);
		Assert.False(panels.HudPanel.gameObject.activeSelf);

		GameWorld.Click(panels.MainMenu, "Button_Play");
		Assert.Equal(GameController.GameState.Game, Game.State());
		// The endless run scrolls at 9.5 once Play starts it.
		Assert.Equal(9.5f, Game.ScrollController.GetScrollSpeed());
		Assert.True(panels.HudPanel.gameObject.activeSelf);
		Assert.False(panels.MenuHUD.gameObject.activeSelf);
		Assert.False(panels.MainMenu.gameObject.activeSelf);
	}

	[Fact]
	public void ATapJumpsTheHudShowsMetersAndCoinsAndTouchedRecordsPay()
	{
		PanelsController panels = GameWorld.OpenGame(GameWorld.NewDataFolder(), GameWorld.Endless);
		// A highscore of 12 is set so that the score marker in the level reads 12m.
		Game.GetCurrentLevelData().highscore = 12;
		GameWorld.Click(panels.MainMenu, "Button_Play");
		int coins = Game.GetPlayerCoins();
		GameWorld.Tap();
		Assert.True(Game.Player.GetComponent<Rigidbody2D>().velocity.y > 0f);
		Assert.Contains("TriggerJump", Game.Player.GetComponentInChildren<Animator>().TriggersSet);
		// Run coins are banked as they are collected, so the player's total rises by the same 50.
		GameWorld.RunUntil(() => Game.GetPlayerGameCoins() == 50);
		Assert.Equal(coins + 50, Game.GetPlayerCoins());
		Assert.Equal("50", panels.HudPanel.transform.Find("CoinBar/Coins").GetComponent<UILabel>().text);
		Assert.Equal(Game.ScrollController.GetMeters() + "m", panels.HudPanel.transform.Find("Counter_Meters/Label").GetComponent<UILabel>().text);
		// The endless level shows meters but no time counter.
		Assert.False(panels.HudPanel.transform.Find("Counter_Time").gameObject.activeSelf);
		// The 4016 clone's distance marker reads 10m, and the 4015 clone's score marker shows the
		// 12 set above.
		Assert.Equal("10m", GameObject.Find("4016(Clone)/Distance Text").GetComponent<TextMesh>().text);
		Assert.Equal("12m", GameObject.Find("4015(Clone)/Score Text").GetComponent<TextMesh>().text);
		// The first gap is already left of the camera's right edge when 50 coins are reached.
		Assert.True(GameObject.Find("Gap 0 0").transform.position.x < ScreenInfo.cameraRight);
	}

	[Fact]
	public void ARunMeetsTheLevelsRecordsPowerUpsObstacleAndGapInTheirOrderAndCompletesAMission()
	{
		GameWorld.Play(GameWorld.NewDataFolder(), 5002);
		StateSwitcher player = Game.stateSwitcher;
		GameWorld.RunUntil(player.HasMagnet);
		// The coin counts fix the level's order: 75 at the magnet, 125 at the double coin and 175
		// near the obstacle.
		Assert.Equal(75, Game.GetPlayerGameCoins());
		GameWorld.RunUntil(player.HasDoubleCoin);
		Assert.Equal(125, Game.GetPlayerGameCoins());
		// Held from just before the obstacle, the jump glides over it and the gap behind it.
		Transform obstacle = null;
		// The assignment inside the lambda keeps the found obstacle for the gear check. The wait
		// ends when it is under 3 units ahead.
		GameWorld.RunUntil(() => (obstacle = GameObject.Find("2003(Clone)")?.transform) != null && obstacle.position.x - Game.Player.transform.position.x < 3f);
		Assert.Equal(175, Game.GetPlayerGameCoins());
		// The touch at (640, 300) is held for 2.8 s, over the obstacle and its gap.
		Input.BeginTouch(0, new Vector2(640, 300));
		World.Run(2.8f);
		Input.EndTouch(0);
		Assert.NotEqual(Quaternion.identity, obstacle.Find("Gear").rotation);
		var missions = MissionController.instance.GetActiveMissions();
		// Stopping on death as well lets a failed run end the wait instead of timing out.
		GameWorld.RunUntil(() => GameWorld.Player.playerDead || missions[0].IsCompleted());
		Assert.True(missions[0].IsCompleted());
		Assert.Equal(1, missions[1].progress);
		GameWorld.RunUntil(() => GameWorld.Player.playerDead);
		// This death sets TriggerDeathNoWalk.
		Assert.Contains("TriggerDeathNoWalk", Game.Player.GetComponentInChildren<Animator>().TriggersSet);
	}

	[Fact]
	public void FallingIntoAGapEndsTheRunAndOffersARevive()
	{
		PanelsController panels = GameWorld.Play(GameWorld.NewDataFolder(), GameWorld.Endless);
		GameWorld.RunUntil(() => GameWorld.Player.playerDead);
		Assert.Contains("TriggerDeathGap", Game.Player.GetComponentInChildren<Animator>().TriggersSet);
		// 50 coins are collected before the first gap in the endless level.
		Assert.Equal(50, Game.GetPlayerGameCoins());
		// 1.1 s after death the scroll has stopped and the revive prompt is on top.
		World.Run(1.1f);
		Assert.Equal(0f, Game.ScrollController.GetScrollSpeed());
		Assert.Same(panels.Revive, panels.getTopPanel());
	}

	[Fact]
	public void AShieldLayerTakesTheCrashAndTheInvincibleRunnerSmashesTheObstacle()
	{
		GameWorld.Play(GameWorld.NewDataFolder(), GameWorld.Tutorial);
		Game.stateSwitcher.SetShieldLayers(1);
		// The pattern binds the found object, and the wait ends once the obstacle carries
		// ObjectSmashAway.
		GameWorld.RunUntil(() => GameObject.Find("2003(Clone)") is GameObject obstacle && obstacle.GetComponent<ObjectSmashAway>() != null);
		Assert.False(GameWorld.Player.playerDead);
		// The single layer is spent on the crash and leaves the runner invincible.
		Assert.False(Game.stateSwitcher.HasShieldLayer());
		Assert.True(GameWorld.Player.IsInvincible());
		Assert.Equal(8f, Game.ScrollController.GetScrollSpeed());
	}

	[Fact]
	public void AHeartRevivesThePlayerOnceAndTheRunGoesOn()
	{
		PanelsController panels = GameWorld.Play(GameWorld.NewDataFolder(), GameWorld.Endless);
		int hearts = Game.GetHearts();
		GameWorld.RunUntil(() => panels.Revive.gameObject.activeSelf);
		GameWorld.Click(panels.Revive, "Popup/Button_Revive");
		World.Run(0.5f);
		// One heart pays for the revive.
		Assert.Equal(hearts - 1, Game.GetHearts());
		Assert.False(GameWorld.Player.playerDead);
		Assert.False(panels.Revive.gameObject.activeSelf);
		Assert.Equal(GameController.GameState.Game, Game.State());
		World.Run(1f);
		// 1 s after reviving, the scroll is back at the endless speed.
		Assert.Equal(9.5f, Game.ScrollController.GetScrollSpeed());

		// The second death skips the revive prompt, and the score opens within 5 s.
		GameWorld.RunUntil(() => GameWorld.Player.playerDead, 60f);
		GameWorld.RunUntil(() => panels.Score.gameObject.activeSelf, 5f);
		Assert.False(panels.Revive.gameObject.activeSelf);
	}

	[Fact]
	public void ARevivedRunnerWhoFallsIntoAGapIsBackOnTheCrowdAfterIt()
	{
		PanelsController panels = GameWorld.Play(GameWorld.NewDataFolder(), GameWorld.Endless);
		GameWorld.RunUntil(() => panels.Revive.gameObject.activeSelf);
		GameWorld.Click(panels.Revive, "Popup/Button_Revive");
		World.Run(1f);
		Transform player = Game.Player.transform;
		// Waits for the fall below -1.5 into a gap. The revived runner is still invincible, and 1
		// s later it stands between -0.1 and 0 again, alive.
		GameWorld.RunUntil(() => player.position.y < -1.5f);
		Assert.True(GameWorld.Player.IsInvincible());
		World.Run(1f);
		Assert.InRange(player.position.y, -0.1f, 0f);
		Assert.False(GameWorld.Player.playerDead);
	}

	[Fact]
	public void DecliningTheReviveCountsTheScoreSavesTheHighscoreAndItsButtonsLeave()
	{
		PanelsController panels = GameWorld.Play(GameWorld.NewDataFolder(), GameWorld.Endless);
		GameWorld.RunUntil(() => panels.Revive.gameObject.activeSelf);
		GameWorld.Click(panels.Revive, "Popup/Button_No");
		Assert.Same(panels.Score, panels.getTopPanel());
		// The meters are read right after declining, before the score panels play out.
		int meters = Game.ScrollController.GetMeters();
		GameWorld.RunUntil(() => panels.EndlessMissionScorePanel.gameObject.activeSelf);
		Assert.Equal("Collect 10 records", panels.EndlessMissionScorePanel.transform.Find("Mission1/Label").GetComponent<UILabel>().text);
		Assert.False(panels.EndlessMissionScorePanel.transform.Find("Mission1/Star").gameObject.activeSelf);
		// With no highscore before, the run's meters become the highscore.
		Assert.Equal(meters, Game.GetPlayerHighscore());
		// Index 3 of the hall of fame's game counters is 1 after this run.
		Assert.Equal(1, Game.GetSaveDataContainer().hallOfFameSaveData.game[3]);
		GameWorld.RunUntil(() => panels.Score.scoreState == Panel_Score.ScoreState.Finished);
		Assert.Equal(meters + "m", panels.Score.transform.Find("Background/Actual Distance").GetComponent<UILabel>().text);
		Assert.True(panels.Score.transform.Find("Background/NewHighScore").gameObject.activeSelf);
		Assert.Equal("50", panels.Score.transform.Find("Background/Coins/Label").GetComponent<UILabel>().text);
		// The menu HUD's coin counter shows along with the finished score.
		Assert.True(panels.MenuHUD.coinCounterLabel.gameObject.activeInHierarchy);

		GameWorld.Click(panels.Score, "NavButtons/NavButtons_BG/Buttons/Button_Map");
		World.Run(1f);
		Assert.Equal((int)GameController.Scenes.WorldMap, Application.loadedLevel);
	}

	[Fact]
	public void RestartFadesToTheMainMenuWithNothingLeftOfTheLastRun()
	{
		PanelsController panels = GameWorld.Play(GameWorld.NewDataFolder(), GameWorld.Endless);
		GameWorld.RunUntil(() => panels.Revive.gameObject.activeSelf);
		GameWorld.Click(panels.Revive, "Popup/Button_Revive");
		// A revived run lasts longer, so the wait allows 60 s.
		GameWorld.RunUntil(() => panels.Score.scoreState == Panel_Score.ScoreState.Finished, 60f);
		GameWorld.Click(panels.Score, "NavButtons/NavButtons_BG/Buttons/Button_Restart");
		World.Run(2f);
		// 2 s after Restart all run state is back at its start, including the revive count.
		Assert.Same(panels.MainMenu, panels.getTopPanel());
		Assert.False(panels.Score.gameObject.activeSelf);
		Assert.False(panels.IsFading());
		Assert.Equal(GameController.GameState.Menu, Game.State());
		Assert.False(Game.GetGameStarted());
		Assert.Equal(0, Game.ScrollController.GetMeters());
		Assert.Equal(0f, Game.ScrollController.GetScrollSpeed());
		Assert.Equal(0, Game.GetPlayerGameCoins());
		Assert.False(GameWorld.Player.playerDead);
		Assert.False(Game.stateSwitcher.HasDoubleCoin() || Game.stateSwitcher.HasMagnet());
		Assert.Equal(0, panels.Revive.TimesRevived);

		GameWorld.Click(panels.MainMenu, "Button_Play");
		GameWorld.RunUntil(() => panels.Revive.gameObject.activeSelf);
		// The new run reaches the revive prompt with the same 50 coins, so nothing was carried
		// over from the last run.
		Assert.Equal(50, Game.GetPlayerGameCoins());
	}

	[Fact]
	public void TheBackKeyPausesContinueGoesOnAfterTheCountdownAndQuitLeaves()
	{
		PanelsController panels = GameWorld.Play(GameWorld.NewDataFolder(), GameWorld.Endless);
		Input.SetKey(KeyCode.Escape, true);
		World.Step();
		Input.SetKey(KeyCode.Escape, false);
		World.Step();
		Assert.Same(panels.PausePanel, panels.getTopPanel());
		Assert.Equal(0f, Time.timeScale);
		float meters = Game.ScrollController.GetMetersF();

		GameWorld.Click(panels.PausePanel, "Button_Resume");
		// 2.5 s after Resume the panel is gone, but time is still stopped and the meters are
		// unchanged. 0.6 s later time runs again.
		World.Run(2.5f);
		Assert.False(panels.PausePanel.gameObject.activeSelf);
		Assert.Equal(0f, Time.timeScale);
		Assert.Equal(meters, Game.ScrollController.GetMetersF());
		World.Run(0.6f);
		Assert.Equal(1f, Time.timeScale);
		Assert.True(Game.ScrollController.GetMetersF() > meters);

		// With a pad connected, its Action4 press while paused must leave the pause panel on top.
		GameWorld.ConnectPad("Xbox 360 Controller");
		GameWorld.Click(panels.HudPanel, "Button_Options");
		// The pad's shop button opens no shop over the pause.
		GameWorld.Pad(InControl.InputControlType.Action4);
		Assert.Same(panels.PausePanel, panels.getTopPanel());
		GameWorld.Click(panels.PausePanel, "Button_Quit");
		World.Run(1f);
		// Quit from the pause loads the map menu within 1 s.
		Assert.Equal((int)GameController.Scenes.MapMenu, Application.loadedLevel);
	}

	static int Jumps()
	{
		int jumps = 0;
		// TriggersSet keeps every trigger set during the run, so repeated jumps add up. The
		// tutorial test relies on the count growing by one per jump.
		foreach (string trigger in Game.Player.GetComponentInChildren<Animator>().TriggersSet)
			if (trigger == "TriggerJump" || trigger == "TriggerDoubleJump") jumps++;
		return jumps;
	}

	[Fact]
	public void TheJumpUpgradeGivesTheJumpsInTheAir()
	{
		// Upgrade levels -1 and 1 are compared, each pass on a new data folder.
		foreach (int upgrade in new[] { -1, 1 })
		{
			GameWorld.Play(GameWorld.NewDataFolder(), GameWorld.Endless);
			Game.SetPowerupUpgradeLevel(GameController.Upgradeable.Jump, upgrade);
			// Restart is called after the level is set so the run uses it.
			GameWorld.Player.Restart();
			// Three quick taps: level -1 allows one jump and level 1 allows two, the second in the
			// air.
			for (int i = 0; i < 3; i++) GameWorld.Tap();
			Assert.Equal(upgrade == 1 ? 2 : 1, Jumps());
		}
	}

	[Fact]
	public void DoubleCoinDoublesTheRecordsForItsUpgradesSeconds()
	{
		GameWorld.Play(GameWorld.NewDataFolder(), GameWorld.Tutorial);
		// Starts the double coin directly. 3.3 s gives 150 coins, the power is still on at 4.9 s,
		// and it is off by 5.1 s.
		Game.stateSwitcher.GetPowerup(StateSwitcher.PowerUps.DoubleCoin);
		World.Run(3.3f);
		Assert.Equal(150, Game.GetPlayerGameCoins());
		World.Run(1.6f);
		Assert.True(Game.stateSwitcher.HasDoubleCoin());
		World.Run(0.2f);
		Assert.False(Game.stateSwitcher.HasDoubleCoin());
	}

	[Fact]
	public void WithNoHeartTheReviveOpensTheHeartOffersAndTheScoreFollowsTheOffer()
	{
		PanelsController panels = GameWorld.Play(GameWorld.NewDataFolder(), GameWorld.Endless);
		GameWorld.Save.hearts = 0;
		GameWorld.RunUntil(() => panels.Revive.gameObject.activeSelf);
		// With no hearts the revive click opens the heart offers, and the runner stays dead.
		GameWorld.Click(panels.Revive, "Popup/Button_Revive");
		Assert.Same(panels.Offers, panels.getTopPanel());
		Assert.Equal(Panel_Offers.Items.Hearts, panels.Offers.shownItems);
		Assert.True(GameWorld.Player.playerDead);

		GameWorld.Click(panels.Offers, "Button_Close");
		Assert.Same(panels.Revive, panels.getTopPanel());
		// After the offers close, the revive prompt gives way to the score within 3.5 s without
		// taking a heart.
		World.Run(3.5f);
		Assert.Same(panels.Score, panels.getTopPanel());
		Assert.Equal(0, GameWorld.Save.hearts);
	}

	[Fact]
	public void TheHighscoreIsOnlyRaised()
	{
		PanelsController panels = GameWorld.OpenGame(GameWorld.NewDataFolder(), GameWorld.Endless);
		// A preset 1000 is above what this run reaches, so the highscore stays and NewHighScore
		// stays hidden.
		Game.GetCurrentLevelData().highscore = 1000;
		GameWorld.Click(panels.MainMenu, "Button_Play");
		GameWorld.RunUntil(() => panels.Revive.gameObject.activeSelf);
		GameWorld.Click(panels.Revive, "Popup/Button_No");
		GameWorld.RunUntil(() => panels.Score.scoreState == Panel_Score.ScoreState.Finished);
		Assert.Equal(1000, Game.GetPlayerHighscore());
		Assert.False(panels.Score.transform.Find("Background/NewHighScore").gameObject.activeSelf);
	}

	[Fact]
	public void TheFirstLevelIsTheTutorialWhoseHintsTickOffThePlayersMoves()
	{
		PanelsController panels = GameWorld.OpenGame(GameWorld.NewDataFolder(), GameWorld.Tutorial);
		// Before Play, the tutorial panel and the run HUD are up instead of the menu HUD.
		Assert.True(panels.Tutorial.gameObject.activeSelf);
		Assert.True(panels.HudPanel.gameObject.activeSelf);
		Assert.False(panels.MenuHUD.gameObject.activeSelf);
		Transform hint = panels.Tutorial.transform.Find("Description");
		GameWorld.Click(panels.MainMenu, "Button_Play");
		Assert.Equal("Collect the coins on your way!", hint.GetComponent<UILabel>().text);
		// 2.6 s in, the hint moves on to jumping, with its first check reset.
		World.Run(2.6f);
		Assert.Equal("Tap the screen to jump!", hint.GetComponent<UILabel>().text);
		Assert.Equal("spr_MissonDoneBg01", hint.Find("Check1").GetComponent<UISprite>().spriteName);
		// A jump lands on the crowd, and only then is the next one allowed.
		Rigidbody2D body = Game.Player.GetComponent<Rigidbody2D>();
		// Each pass taps twice but the jump count grows by one, and the check of that number
		// ticks. Waiting for zero vertical velocity lets the runner land before the next pass.
		for (int i = 1; i <= 3; i++)
		{
			GameWorld.Tap();
			GameWorld.Tap();
			Assert.Equal("spr_MissionDone01", hint.Find("Check" + i).GetComponent<UISprite>().spriteName);
			Assert.Equal(i, Jumps());
			GameWorld.RunUntil(() => body.velocity.y == 0f);
		}
		// After the third landing and 1 s more, the hint moves on to gaps and the checks reset.
		World.Run(1f);
		Assert.Equal("Jump over the gaps!", hint.GetComponent<UILabel>().text);
		Assert.Equal("spr_MissonDoneBg01", hint.Find("Check1").GetComponent<UISprite>().spriteName);

		// Held from just before the obstacle, the jump glides on over the gap that follows it.
		Transform player = Game.Player.transform;
		GameWorld.RunUntil(() => GameObject.Find("2003(Clone)") is GameObject obstacle && obstacle.transform.position.x - player.position.x < 3f);
		Input.BeginTouch(0, new Vector2(640, 300));
		// The touch is held until the first gap check ticks, for at most 4 s.
		GameWorld.RunUntil(() => hint.Find("Check1").GetComponent<UISprite>().spriteName == "spr_MissionDone01", 4f);
		Input.EndTouch(0);
		Assert.False(GameWorld.Player.playerDead);
		Assert.Equal("spr_MissionDone01", hint.Find("Check1").GetComponent<UISprite>().spriteName);
	}

	[Fact]
	public void OnASavesFirstRunTheAnalyticsPromptFollowsTheMainMenuAndYesIsSavedAndTracked()
	{
		// Opened with false as the third argument, the analytics prompt is on top and the menu HUD
		// is disabled.
		PanelsController panels = GameWorld.OpenGame(GameWorld.NewDataFolder(), GameWorld.Endless, false);
		Assert.Same(panels.Analytics, panels.getTopPanel());
		Assert.False(panels.MenuHUD.IsEnabled);
		GameWorld.Click(panels.Analytics, "Button_Yes");
		Assert.Equal(1, GameWorld.Save.analyticsEnabled);
		// Yes is stored as 1 and reported to analytics, and the main menu then returns to the top.
		Assert.Contains("MyAnalytics: ANALYTICS_POPUP/USE_ANALYTICS_ANSWER/YES", Android.JavaAnalyticsManager.reported);
		Assert.Same(panels.MainMenu, panels.getTopPanel());
	}

	[Fact]
	public void BetweenRunsTheInterstitialShowsUnlessTheAdsWereBoughtAway()
	{
		foreach (bool adsAway in new[] { false, true })
		{
			PanelsController panels = GameWorld.Play(GameWorld.NewDataFolder(), GameWorld.Endless);
			// Set after Play, with the recorded interstitials cleared, so the two passes differ
			// only in this flag.
			Game.SetAdsAway(adsAway);
			Android.JavaInterstitialManager.shown.Clear();
			GameWorld.RunUntil(() => panels.Revive.gameObject.activeSelf);
			GameWorld.Click(panels.Revive, "Popup/Button_No");
			GameWorld.RunUntil(() => panels.Score.scoreState == Panel_Score.ScoreState.Finished);
			GameWorld.Click(panels.Score, "NavButtons/NavButtons_BG/Buttons/Button_Restart");
			World.Run(1f);
			// Restart shows one interstitial unless the ads were bought away.
			Assert.Equal(adsAway ? 0 : 1, Android.JavaInterstitialManager.shown.Count);
		}
	}

	[Fact]
	public void TheMagnetPullsFreeCoinsInReachForItsUpgradesSeconds()
	{
		GameWorld.OpenGame(GameWorld.NewDataFolder(), GameWorld.Endless);
		Game.stateSwitcher.GetPowerup(StateSwitcher.PowerUps.Magnet);
		// The first placement comes 0.5 s after the magnet starts. The second comes 5.9 s after,
		// once 0.4 s and 5 s more have run.
		foreach (float wait in new[] { 0.5f, 5f })
		{
			World.Run(wait);
			int coins = Game.GetPlayerCoins();
			// Asset 1063 is placed 4 units above the runner. While the magnet is on, it is pulled
			// in within 0.4 s and adds one coin.
			GameObject coin = AssetLoaderSDL.Instance.GetAsset(1063);
			coin.transform.position = Game.Player.transform.position + new Vector3(0f, 4f, 0f);
			World.Run(0.4f);
			Assert.Equal(wait < 5f ? coins + 1 : coins, Game.GetPlayerCoins());
		}
	}
}
