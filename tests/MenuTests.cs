/*
 * Exercises the backstage menu's panel stack through clicks, key presses, touches and gamepad
 * input. Each test starts from GameWorld.OpenMenu and moves time forward with World.Run or
 * World.Step, because panels open and close through fades of up to a second. Most assertions
 * compare the panel on top of the stack. Cheat combinations are replayed through a map from the
 * cheat controller's key names to InControl controls.
 */
using InControl;
using UnityEngine;
using Xunit;

/// <summary>The backstage menu's spine: its start, the panel stack, the gamepad, the banners and the cheats.</summary>
public class MenuTests
{
	static Panel Top { get { return PanelsController.Instance.getTopPanel(); } }

	/// <summary>
	/// Holds the key down for one frame and releases it on the next, so the game sees both a
	/// key-down and a key-up.
	/// </summary>
	static void Press(KeyCode key)
	{
		Input.SetKey(key, true);
		World.Step();
		Input.SetKey(key, false);
		World.Step();
	}

	[Fact]
	public void TheMenuFadesInToTheBackstageOrOnANewSaveToCharacterCreationAndPlayLeavesIt()
	{
		PanelsController panels = GameWorld.OpenMenu(GameWorld.NewDataFolder());
		Assert.False(panels.IsFading());
		Assert.Equal(Panel.States.Opened, panels.Backstage.currentState);
		Assert.Same(panels.Backstage, Top);
		Assert.True(panels.MenuHUD.gameObject.activeSelf);
		Assert.Equal("Backstage", panels.MenuHUD.transform.Find("Title").GetComponent<UILabel>().text);

		// Marks analytics as answered, as OpenGame does, before Play leads to the game scene.
		GameWorld.Save.analyticsEnabled = 0;
		UICamera.Click(panels.MenuHUD.transform.Find("HUD_Button_Play").gameObject);
		World.Run(1f);
		Assert.Equal((int)GameController.Scenes.Game, Application.loadedLevel);
		// The run started from there counts its level as played.
		GameWorld.Click(PanelsController.Instance.MainMenu, "Button_Play");
		Assert.True(GameController.Instance.GetLevelData(GameWorld.Tutorial).levelPlayed);

		// A fresh save lands on the map menu scene with character creation on top. Confirming
		// leaves only the backstage in the stack and clears the creation flag.
		GameWorld.Start(GameWorld.NewDataFolder());
		panels = PanelsController.Instance;
		Assert.Equal((int)GameController.Scenes.MapMenu, Application.loadedLevel);
		Assert.Same(panels.CharacterCustomization, Top);
		Assert.False(panels.Backstage.gameObject.activeSelf);
		UICamera.Click(panels.CharacterCustomization.transform.Find("Button_Confirm").gameObject);
		World.Run(1f);
		Assert.Equal(new Panel[] { panels.Backstage }, panels.PanelStack);
		Assert.False(GameWorld.Save.characterCustomization);
	}

	[Fact]
	public void PanelsStackOverTheBackstageAndTheBackKeyGoesBackThenAsksToQuit()
	{
		PanelsController panels = GameWorld.OpenMenu(GameWorld.NewDataFolder());
		UIPanel overlay = panels.transform.Find("InactivityPanel").GetComponent<UIPanel>();
		UICamera.Click(panels.MenuHUD.transform.Find("HUD_Coin Counter").gameObject);
		Assert.Same(panels.InApp, Top);
		Assert.False(panels.Backstage.IsEnabled);
		Assert.True(overlay.gameObject.activeSelf);
		// The inactivity overlay sits one depth below the top panel, covering everything beneath
		// it.
		Assert.Equal(panels.InApp.GetDepth() - 1, overlay.depth);

		// Escape closes the shop back to the backstage, re-enabling it and hiding the overlay; a
		// second Escape from the backstage opens the quit panel.
		Press(KeyCode.Escape);
		Assert.False(panels.InApp.gameObject.activeSelf);
		Assert.Same(panels.Backstage, Top);
		Assert.True(panels.Backstage.IsEnabled);
		Assert.False(overlay.gameObject.activeSelf);

		Press(KeyCode.Escape);
		Assert.Same(panels.QuitPanel, Top);
		// The covered backstage and the menu bar take no tap: their colliders are off.
		World.Step();
		UICamera.Click(panels.Backstage.transform.Find("Door_Customization").gameObject);
		UICamera.Click(panels.MenuHUD.transform.Find("HUD_Button_Play").gameObject);
		World.Run(0.5f);
		Assert.False(panels.IsFading());
		Assert.Equal((int)GameController.Scenes.MapMenu, Application.loadedLevel);
		UICamera.Click(panels.QuitPanel.transform.Find("Button_No").gameObject);
		Assert.Same(panels.Backstage, Top);
	}

	[Fact]
	public void ADoorFadesToItsRoomAndTheRoomFadesBackToTheBackstage()
	{
		PanelsController panels = GameWorld.OpenMenu(GameWorld.NewDataFolder());
		// A door starts a fade at once and disables the backstage. A second later the room is on
		// top and the backstage is hidden but still in the stack, so Back can return to it.
		UICamera.Click(panels.Backstage.transform.Find("Door_HallOfFame").gameObject);
		World.Step();
		Assert.True(panels.IsFading());
		Assert.False(panels.Backstage.IsEnabled);
		World.Run(1f);
		Assert.Same(panels.HallOfFame, Top);
		Assert.False(panels.Backstage.gameObject.activeSelf);
		Assert.True(panels.PanelIsInStack(panels.Backstage));

		UICamera.Click(panels.HallOfFame.transform.Find("Button_Back").gameObject);
		World.Run(1f);
		Assert.Same(panels.Backstage, Top);
		Assert.Equal(Panel.States.Opened, panels.Backstage.currentState);
		Assert.False(panels.PanelIsInStack(panels.HallOfFame));
	}

	[Fact]
	public void ARoomComesBackWhenItsShopCloses()
	{
		PanelsController panels = Backstage.OpenRoom("Door_HallOfFame", 0);
		// A shop opened from a room closes back to that room, and the menu bar shows the room's
		// title again.
		Backstage.Click(panels.HallOfFame, "Button_InApp");
		World.Run(1f);
		Assert.Same(panels.InApp, Top);
		Backstage.Click(panels.InApp, "Button_Back");
		World.Run(0.5f);
		Assert.Same(panels.HallOfFame, Top);
		Assert.Equal("Hall of Fame", panels.MenuHUD.transform.Find("Title").GetComponent<UILabel>().text);
		Backstage.Click(panels.HallOfFame, "Button_Back");
		World.Run(1f);
		Assert.Same(panels.Backstage, Top);
	}

	[Fact]
	public void TheCoinCounterCountsUpToTheNewCoins()
	{
		PanelsController panels = GameWorld.OpenMenu(GameWorld.NewDataFolder());
		int coins = GameController.Instance.GetPlayerCoins();
		// Counting from the old total animates the label. After half a second it shows a value
		// strictly between the two totals, and after another second the full total.
		GameController.Instance.IncrementPlayerCoins(300);
		panels.MenuHUD.StartCounting(coins);
		World.Run(0.5f);
		int shown = int.Parse(panels.MenuHUD.coinCounterLabel.text);
		Assert.InRange(shown, coins + 1, coins + 299);
		World.Run(1f);
		Assert.Equal((coins + 300).ToString(), panels.MenuHUD.coinCounterLabel.text);
	}

	[Fact]
	public void TheBannerShowsQueuedMessagesOneAfterAnotherAndUnlocksShowTheAchievementNotice()
	{
		GameWorld.OpenMenu(GameWorld.NewDataFolder());
		UILabel text = GameObject.Find("GameNotification/Description").GetComponent<UILabel>();
		// Queued messages show in order: the first within a second, the second after three more.
		GameNotification.instance.Show("first");
		GameNotification.instance.Show("second");
		World.Run(1f);
		Assert.Equal("first", text.text);
		World.Run(3f);
		Assert.Equal("second", text.text);

		// Unlocking "rockstar" shows its display name in the achievement notice.
		AchievementController.instance.Unlock("rockstar");
		World.Run(0.5f);
		Assert.Equal("Rock Star", GameObject.Find("AchievementNotification/achievement").GetComponent<UILabel>().text);
	}

	[Fact]
	public void AGamepadTakesOverTheMenuUntilATouch()
	{
		PanelsController panels = GameWorld.OpenMenu(GameWorld.NewDataFolder());
		UILabel banner = GameObject.Find("GameNotification/Description").GetComponent<UILabel>();
		// Connecting a pad shows a banner, switches input to the gamepad, selects the
		// customization door first and puts the Xbox X icon beside the options button.
		GameWorld.ConnectPad("Xbox 360 Controller");
		Assert.Equal("Controller connected", banner.text);
		Assert.True(InputController.useGamepad);
		Assert.Same(panels.Backstage.transform.Find("Door_Customization").GetComponent<GPSelectableElement>(), panels.GamepadController.activeElement);
		GPIcon x = GameObject.Find("GPIcon_X").GetComponent<GPIcon>();
		Assert.Equal("spr_XBox_X01", x.sprite.spriteName);
		Assert.Equal("HUD_Button_Options", x.transform.parent.name);

		GameWorld.Pad(InputControlType.DPadRight);
		GameObject door = panels.Backstage.transform.Find("Door_HallOfFame").gameObject;
		Assert.Same(door, panels.GamepadController.activeElement.gameObject);
		Assert.Same(door.transform, GameObject.Find("ControllerHighlight").transform.parent);
		GameWorld.Pad(InputControlType.Action1);
		World.Run(1f);
		Assert.Same(panels.HallOfFame, Top);

		// Any touch hands control back to touch. Clearing the joystick names is seen by the
		// once-a-second poll, hence the 1.2 seconds.
		Input.BeginTouch(0, new Vector2(10, 10));
		World.Step();
		Assert.False(InputController.useGamepad);
		Input.SetJoystickNames();
		World.Run(1.2f);
		Assert.Equal("Controller disconnected", banner.text);
	}

	[Fact]
	public void PadCheatsGiveHeartsAndCoinsInADevelopmentBuildOnly()
	{
		// Runs once as a release build and once as a development build. Only the development build
		// applies the combinations, and either way the counter label must match the coins.
		foreach (bool dev in new[] { false, true })
		{
			GameWorld.OpenMenu(GameWorld.NewDataFolder());
			Debug.isDebugBuild = dev;
			GameWorld.ConnectPad("Xbox 360 Controller");
			int hearts = GameController.Instance.GetHearts(), coins = GameController.Instance.GetPlayerCoins();
			foreach (CheatController.GPKey key in CheatController.Combination_10Hearts) GameWorld.Pad(Control(key));
			foreach (CheatController.GPKey key in CheatController.Combination_1000Coins) GameWorld.Pad(Control(key));
			Assert.Equal(dev ? hearts + 10 : hearts, GameController.Instance.GetHearts());
			Assert.Equal(dev ? coins + 1000 : coins, GameController.Instance.GetPlayerCoins());
			Assert.Equal(GameController.Instance.GetPlayerCoins().ToString(), PanelsController.Instance.MenuHUD.coinCounterLabel.text);
		}
	}

	/// <summary>
	/// L1 and R1 map to the triggers and the arrows to the d-pad; any key not listed, RIGHT
	/// included, maps to DPadRight.
	/// </summary>
	static InputControlType Control(CheatController.GPKey key)
	{
		switch (key)
		{
			case CheatController.GPKey.L1: return InputControlType.LeftTrigger;
			case CheatController.GPKey.R1: return InputControlType.RightTrigger;
			case CheatController.GPKey.UP: return InputControlType.DPadUp;
			case CheatController.GPKey.DOWN: return InputControlType.DPadDown;
			case CheatController.GPKey.LEFT: return InputControlType.DPadLeft;
			default: return InputControlType.DPadRight;
		}
	}
}
