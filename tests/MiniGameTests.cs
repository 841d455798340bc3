/*
 * Drives the guitar mini game through its scene and checks what the player pays, sees and keeps.
 * The tests cover the entry cost, the first-run introduction, hitting and missing coins, pause,
 * the game over and the winnings carried into the next run. The helpers read the scene live. Neon
 * and the coin list are looked up on every access. Strum and Miss wait on coin x positions
 * relative to Neon before tapping, and BrokenStrings counts strings that have lost their child.
 * Tests that assert on coin sprites or caught powers seed Random first so the coin sequence
 * repeats.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The guitar mini game: its start, strumming the coins, pause, the result and what the run gets.</summary>
public class MiniGameTests
{
	/// <summary>
	/// Looked up anew on each access, so a reloaded scene is followed. The neon child's x position
	/// is the hit window that Strum and Miss measure coins against.
	/// </summary>
	static Transform Neon { get { return GameObject.Find("Guitar").transform.Find("Neon"); } }

	static Panel_MiniGameUI UI { get { return PanelsController.Instance.MiniGameUI; } }

	/// <summary>
	/// Searched on every read. It is an empty array once the coins are cleared, which the game-over
	/// test asserts.
	/// </summary>
	static MiniGameCoin[] Coins { get { return Object.FindObjectsOfType<MiniGameCoin>(); } }

	/// <summary>Waits for the next coin in the neon window and strums it, then lets it go.</summary>
	static void Strum()
	{
		// Waits at most 3 s for any coin within 0.4 units of Neon on x, so the tap lands while
		// that coin is in the window.
		GameWorld.RunUntil(() => Coins.Any(c => Mathf.Abs(c.transform.position.x - Neon.position.x) < 0.4f), 3f);
		GameWorld.Tap();
		// Runs 0.3 s after the tap so the struck coin moves on and the next call does not wait on
		// the same coin.
		World.Run(0.3f);
	}

	/// <summary>Strums while no coin is in or near the neon window.</summary>
	static void Miss()
	{
		// The quiet zone is lopsided, from 0.65 units behind Neon to 1 unit ahead of it, so no
		// coin is about to enter the window either. It waits at most 3 s.
		GameWorld.RunUntil(() => !Coins.Any(c => c.transform.position.x > Neon.position.x - 0.65f && c.transform.position.x < Neon.position.x + 1f), 3f);
		// No run follows the tap, so a caller that needs the break to play out must advance the
		// world itself, as the game-over tests do with 0.35 s.
		GameWorld.Tap();
	}

	/// <summary>Android's back key.</summary>
	static void Back()
	{
		// The key is held for one step and released for the next, so the game sees it go down and
		// up in separate frames.
		Input.SetKey(KeyCode.Escape, true);
		World.Step();
		Input.SetKey(KeyCode.Escape, false);
		World.Step();
	}

	static int BrokenStrings()
	{
		// A string counts as broken once its child named String is gone. The miss test shows that
		// child removed from String E Low.
		return Object.FindObjectsOfType<MiniGameString>().Count(s => s.transform.Find("String") == null);
	}

	static T Find<T>(string name) where T : Component
	{
		// GameObject.Find returns null for a missing or inactive object, so the name must match an
		// active object in the scene.
		return GameObject.Find(name).GetComponent<T>();
	}

	[Fact]
	public void TheMainMenusMiniGameButtonLoadsTheMiniGameForAHeart()
	{
		PanelsController panels = GameWorld.OpenGame(GameWorld.NewDataFolder());
		Transform button = panels.MainMenu.transform.Find("Button_MiniGame");
		Assert.True(button.gameObject.activeInHierarchy);
		Assert.True(button.Find("Cost_Heart").gameObject.activeSelf);
		Assert.False(button.Find("Cost_Free").gameObject.activeSelf);
		int hearts = GameController.Instance.GetHearts();

		// The heart count is read before the click and compared after the scene has had 1 s to
		// load: the mini game costs exactly one heart.
		GameWorld.Click(panels.MainMenu, "Button_MiniGame");
		World.Run(1f);
		Assert.Equal((int)GameController.Scenes.MiniGame, Application.loadedLevel);
		Assert.NotNull(MiniGameController.Instance);
		Assert.Equal(hearts - 1, GameController.Instance.GetHearts());
	}

	[Fact]
	public void TheFirstRunExplainsTheGameUntilOKThenATapStartsIt()
	{
		MiniGameController game = GameWorld.OpenMiniGame(GameWorld.NewDataFolder(), true);
		PanelsController panels = PanelsController.Instance;
		Panel info = panels.getTopPanel();
		Assert.Equal("Infotext", info.name);
		Assert.Equal(MiniGameController.GameState.Introduction, game.gameState);
		// A tap while the introduction is up must not start the game.
		GameWorld.Tap();
		Assert.False(game.GetGameStarted());

		GameWorld.Click(info, "Button_OK");
		// OK clears the first-run flag in the save, and the mini game UI with its hint comes to
		// the top.
		Assert.False(GameWorld.Save.miniGameFirstRun);
		Assert.Same(UI, panels.getTopPanel());
		UILabel text = UI.transform.Find("Info").GetComponent<UILabel>();
		Assert.Equal("Tap the strings in time with the music!", text.text);
		Assert.True(text.gameObject.activeInHierarchy);

		// The first tap on the mini game UI starts the song. The state moves to Game, the hint
		// hides and the options button shows the pause sprite.
		GameWorld.Tap();
		Assert.Equal(MiniGameController.GameState.Game, game.gameState);
		Assert.False(text.gameObject.activeInHierarchy);
		Assert.Equal("spr_ButtonPause01", UI.transform.Find("Button_Options").GetComponent<UIButton>().normalSprite);
		Assert.Equal(0, BrokenStrings());
	}

	[Fact]
	public void StrummingTheCoinsInTheNeonWindowFillsTheGaugeAndLayersAndCatchesThePowers()
	{
		// Seed 1 fixes the coin sequence. The silver coin and both caught powers asserted below
		// depend on it.
		Random.InitState(1);
		MiniGameController game = GameWorld.OpenMiniGame(GameWorld.NewDataFolder());
		Assert.Equal(MiniGameController.GameState.Menu, game.gameState);
		GameWorld.Tap();
		for (int i = 0; i < 16; i++) Strum();
		// Each hit adds 3.125 %, so 16 hits give 50 % and fill the first layer, and 32 hits give
		// 100 %.
		Assert.Equal(50f, game.GetPercentage(), 3);
		Assert.Equal(1, game.layers);
		Assert.Equal("spr_LayerCounterFull", Find<SpriteRenderer>("LayerCounter_1").sprite.name);
		Assert.True(Find<SpriteRenderer>("Glow1").enabled);
		Assert.False(Find<SpriteRenderer>("Glow2").enabled);
		Assert.Contains(Coins, c => c.GetComponent<SpriteRenderer>().sprite?.name == "spr_CoinSilver");

		// The loop stops early if the game ends first. Afterwards the state is GameOver with 100 %
		// on the result.
		for (int i = 0; i < 16 && !game.IsGameOver(); i++) Strum();
		World.Run(1f);
		Assert.Equal(0, BrokenStrings());
		Assert.Equal(2, game.layers);
		Assert.True(Find<SpriteRenderer>("Glow2").enabled);
		Assert.True(game.magnetCollected && game.doubleCoinCollected);
		Assert.True(UI.transform.Find("PowerUp").gameObject.activeSelf);
		// A coin a hit, two once a layer is full.
		Assert.Equal(15 + 17 * 2, GameController.Instance.GetPlayerCoins());
		Assert.Equal("49", UI.coinsLabel.text);
		Assert.Equal(MiniGameController.GameState.GameOver, game.gameState);
		Assert.Equal("100%", UI.transform.Find("Result/Percentage").GetComponent<UILabel>().text);
	}

	[Fact]
	public void PauseHoldsTheSongItsOptionsGoOnAfterACountdownAndQuitGoesBackToTheRun()
	{
		MiniGameController game = GameWorld.OpenMiniGame(GameWorld.NewDataFolder());
		PanelsController panels = PanelsController.Instance;
		GameWorld.Tap();
		Strum();
		GameWorld.Click(UI, "Button_Options");
		Assert.Same(panels.OptionsInMenu, panels.getTopPanel());
		// Opening the options stops time and hides the options button until play goes on.
		Assert.Equal(0f, Time.timeScale);
		Assert.False(UI.transform.Find("Button_Options").gameObject.activeSelf);
		// The last coin found is pinned down: with the time scale at 0, a 1 s run must leave it
		// where it was.
		Transform coin = Coins.Last().transform;
		Vector3 held = coin.position;
		World.Run(1f);
		Assert.Equal(held, coin.position);

		GameWorld.Click(panels.OptionsInMenu, "Button_Close");
		Assert.False(panels.OptionsInMenu.gameObject.activeSelf);
		// Closing the options does not resume at once. A countdown starts at 3, and 1.4 s later
		// time runs again and the coin has moved.
		Assert.Equal("3", panels.CountdownEffect.transform.Find("label").GetComponent<UILabel>().text);
		World.Run(1.4f);
		Assert.False(panels.CountdownEffect.gameObject.activeSelf);
		Assert.Equal(1f, Time.timeScale);
		Assert.Equal(MiniGameController.GameState.Game, game.gameState);
		Assert.NotEqual(held, coin.position);

		// The back key pauses and goes on as well.
		Back();
		Assert.Same(panels.OptionsInMenu, panels.getTopPanel());
		// The second press during the pause starts the countdown instead of dropping straight back
		// into play.
		Back();
		Assert.True(panels.CountingDown);
		World.Run(1.4f);
		// After 1.4 s the countdown is over, so this press pauses again and Quit can be clicked.
		Back();
		GameWorld.Click(panels.OptionsInMenu, "Button_Quit");
		World.Run(1.5f);
		Assert.Equal((int)GameController.Scenes.Game, Application.loadedLevel);
		// Quitting from a pause leaves the time scale at 1 in the game scene, and the mini game
		// reports itself as no longer enabled.
		Assert.Equal(1f, Time.timeScale);
		Assert.False(GameController.Instance.MiniGameIsEnabled());
	}

	[Fact]
	public void TheGameOverShowsWhatWasWonAndTheNextRunStartsWithIt()
	{
		Random.InitState(1);
		MiniGameController game = GameWorld.OpenMiniGame(GameWorld.NewDataFolder());
		GameWorld.Tap();
		for (int i = 0; i < 16; i++) Strum();
		// Each miss is followed by 0.35 s so that break has run its course before the next quiet
		// window is sought.
		for (int i = 0; i < 6; i++)
		{
			Miss();
			World.Run(0.35f);
		}
		// The sixth broken string clears the coins and ends the game a moment later.
		Assert.Equal(6, BrokenStrings());
		Assert.Empty(Coins);
		// Between the sixth break and the game over, input is blocked and the state is still Game.
		// Another 0.4 s reaches GameOver.
		Assert.True(game.blockInput);
		Assert.Equal(MiniGameController.GameState.Game, game.gameState);
		World.Run(0.4f);
		Assert.Equal(MiniGameController.GameState.GameOver, game.gameState);
		Transform result = UI.transform.Find("Result");
		Assert.True(result.gameObject.activeSelf);
		// 16 hits, 50 %, fill exactly one layer, so OneLayer shows and TwoLayer does not.
		Assert.Equal("50%", result.Find("Percentage").GetComponent<UILabel>().text);
		Assert.True(result.Find("OneLayer").gameObject.activeSelf);
		Assert.False(result.Find("TwoLayer").gameObject.activeSelf);
		// With seed 1 and 16 hits only the double coin was caught, and the result's first bubble
		// shows it.
		Assert.True(game.doubleCoinCollected && !game.magnetCollected);
		Assert.Equal("spr_CollectDoubleCoinl", result.Find("Collected1/Bubble1/Sprite").GetComponent<UISprite>().spriteName);
		Assert.False(UI.transform.Find("Button_Options").gameObject.activeSelf);

		GameWorld.Click(UI, "Result/Button_Continue");
		World.Run(1.5f);
		PanelsController panels = PanelsController.Instance;
		Assert.Equal((int)GameController.Scenes.Game, Application.loadedLevel);
		// After a mini game run the main menu hides its mini game button.
		Assert.False(panels.MainMenu.transform.Find("Button_MiniGame").gameObject.activeSelf);
		// A new save shows the analytics prompt first, and No dismisses it so Play can be clicked.
		GameWorld.Click(panels.Analytics, "Button_No");
		GameWorld.Click(panels.MainMenu, "Button_Play");
		StateSwitcher player = GameController.Instance.stateSwitcher;
		// The one full layer and the double coin both carry over into the run that Play starts.
		Assert.True(player.HasShieldLayer());
		Assert.True(player.HasDoubleCoin());
	}

	[Fact]
	public void TheFirstGamesContinueGoesBackToTheRun()
	{
		// Opened as a first run, so OK must close the introduction before the tap that starts the
		// song.
		MiniGameController game = GameWorld.OpenMiniGame(GameWorld.NewDataFolder(), true);
		GameWorld.Click(PanelsController.Instance.getTopPanel(), "Button_OK");
		GameWorld.Tap();
		// Six misses with no hits end this game too, and Continue must still load the game scene.
		for (int i = 0; i < 6; i++)
		{
			Miss();
			World.Run(0.35f);
		}
		World.Run(0.4f);
		Assert.Equal(MiniGameController.GameState.GameOver, game.gameState);
		GameWorld.Click(UI, "Result/Button_Continue");
		World.Run(1.5f);
		Assert.Equal((int)GameController.Scenes.Game, Application.loadedLevel);
	}

	[Fact]
	public void AMissBreaksOneStringAndTakesFromTheGauge()
	{
		MiniGameController game = GameWorld.OpenMiniGame(GameWorld.NewDataFolder());
		GameWorld.Tap();
		Strum();
		Strum();
		// Two hits: 2 × 3.125 = 6.25 %.
		Assert.Equal(6.25f, game.GetPercentage(), 3);
		// The first miss breaks String E Low. Its String child is replaced by a BrokenString clone
		// under StringEnding, that animator starts and the lightning trigger is set.
		Miss();
		Assert.Equal(1, BrokenStrings());
		Transform low = GameObject.Find("String E Low").transform;
		Assert.Null(low.Find("String"));
		Assert.NotNull(low.Find("StringEnding/attach/BrokenString(Clone)"));
		Assert.True(low.Find("StringEnding").GetComponent<Animator>().enabled);
		Assert.Contains("LightningTrigger", Find<Animator>("Lightning").TriggersSet);
		// A miss takes one hit's worth: 6.25 − 3.125 = 3.125 %.
		Assert.Equal(3.125f, game.GetPercentage(), 3);
		// A second miss at once takes from the gauge but breaks no other string.
		GameWorld.Tap();
		Assert.Equal(1, BrokenStrings());
		// 3.125 − 3.125 leaves the gauge at 0.
		Assert.Equal(0f, game.GetPercentage(), 3);
	}
}
