using InControl;
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

// The stand-in engine is one static world, as Unity is: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts the game on an emptied world, as a new process of the player would: the first scene
/// holds the game's root object, the loading scene its LoadingScreen.
/// </summary>
static class GameWorld
{
	/// <summary>A save folder of its own for each test.</summary>
	public static string NewDataFolder()
	{
		return Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
	}

	public static void Reset(string dataFolder)
	{
		World.Reset();
		MasterAudio.Clear();
		// Static fields start fresh in a new process of the game.
		SetStatic(typeof(LoadingScreen), "firstCheck", true);
		SetStatic(typeof(LoadingScreen), "firstLoadingTime", true);
		SetStatic(typeof(AchievementController), "mInstance", null);
		GameController.Instance = null;
		AudioController.Instance = null;
		PanelsController.Instance = null;
		MiniGameController.Instance = null;
		WorldMapController.Instance = null;
		GameNotification.instance = null;
		foreach (Type type in new[] { typeof(SocialGamingManager), typeof(InputController), typeof(GPIconController), typeof(AchievementNotification) })
			World.ClearStatics(type);
		foreach (Type type in new[] { typeof(AssetLoaderSDL), typeof(CoinBar), typeof(TutorialController), typeof(UIEffectsController) })
			World.ClearStatics(type);
		MissionController.instance = new MissionController();
		HOFController.instance = new HOFController();
		foreach (Type type in typeof(PluginManager).Assembly.GetTypes())
		{
			if (type.Namespace != "galrerel" && type.Namespace != "miberen") continue;
			World.ClearStatics(type);
			// A manager's instance is held by its generic base.
			if (type.BaseType != null && type.BaseType.IsConstructedGenericType) World.ClearStatics(type.BaseType);
		}
		Application.persistentDataPath = dataFolder;
		Scenes.Register();
	}

	static void SetStatic(Type type, string field, object value)
	{
		type.GetField(field, BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, value);
	}

	/// <summary>Starts the game and runs it until the loading screen has handed on.</summary>
	public static void Start(string dataFolder)
	{
		Reset(dataFolder);
		World.LoadScene(0);
		World.Run(1f);
	}

	/// <summary>The player leaves the game: Android pauses it.</summary>
	public static void Leave()
	{
		World.Broadcast("OnApplicationPause", true);
	}

	public static PlayerSaveData Save
	{
		get { return GameController.Instance.GetSaveDataContainer().playerSaveData; }
	}

	/// <summary>
	/// Starts the game and goes to the backstage menu, as the menus' backstage buttons go there;
	/// created says whether the character was created before.
	/// </summary>
	public static PanelsController OpenMenu(string dataFolder, bool created = true)
	{
		Start(dataFolder);
		Save.characterCustomization = !created;
		GameController.Instance.LoadMenuRoom(false);
		World.Run(1.5f);
		return PanelsController.Instance;
	}

	/// <summary>Opens the in-app shop from the menu bar's coin counter.</summary>
	public static Panel_InApp OpenShop(string dataFolder)
	{
		PanelsController panels = OpenMenu(dataFolder);
		UICamera.Click(panels.MenuHUD.transform.Find("HUD_Coin Counter").gameObject);
		return (Panel_InApp)panels.InApp;
	}

	/// <summary>The shop's buy button of a product (its row is the id after the last '.').</summary>
	public static GameObject BuyButton(Panel_InApp shop, string item)
	{
		return shop.transform.Find("Content/Scroll View/" + item.Substring(item.LastIndexOf('.') + 1) + "/" + item).gameObject;
	}

	/// <summary>
	/// Starts the game with a created character and loads the mini game scene, until the guitar
	/// has grown in; firstRun says whether it is the player's first mini game.
	/// </summary>
	public static MiniGameController OpenMiniGame(string dataFolder, bool firstRun = false)
	{
		Start(dataFolder);
		Save.characterCustomization = false;
		Save.miniGameFirstRun = firstRun;
		World.LoadScene((int)GameController.Scenes.MiniGame);
		World.Run(1f);
		return MiniGameController.Instance;
	}

	/// <summary>
	/// Starts the game of a returning player (character made, analytics answered unless asked is
	/// false) and goes through the loading screen to the game scene of the level (its code), with
	/// its main menu open.
	/// </summary>
	public static PanelsController OpenGame(string dataFolder, int level = 5001, bool asked = true)
	{
		Start(dataFolder);
		Save.characterCustomization = false;
		if (asked) Save.analyticsEnabled = 0;
		GameController.Instance.SetLevelInfo(null, level - 5001);
		GameController.Instance.LoadGameRoom();
		World.Run(1.5f);
		return PanelsController.Instance;
	}

	public static PlayerControl_Default Player
	{
		get { return GameController.Instance.Player.GetComponent<PlayerControl_Default>(); }
	}

	public const int Tutorial = 5001, Endless = 5004;

	/// <summary>A click on the object at the path under the component.</summary>
	public static void Click(Component under, string path)
	{
		UICamera.Click(under.transform.Find(path).gameObject);
		World.Step();
	}

	/// <summary>Opens the level's game scene and starts the run from its main menu.</summary>
	public static PanelsController Play(string dataFolder, int level)
	{
		PanelsController panels = OpenGame(dataFolder, level);
		Click(panels.MainMenu, "Button_Play");
		return panels;
	}

	/// <summary>Runs the frame loop until the condition holds, at most the seconds given.</summary>
	public static void RunUntil(System.Func<bool> condition, float seconds = 15f)
	{
		for (float t = 0f; t < seconds && !condition(); t += 1f / 30f) World.Step();
	}

	/// <summary>A tap on the screen: finger down for a frame, then up.</summary>
	public static void Tap()
	{
		Input.BeginTouch(0, new Vector2(640, 300));
		World.Step();
		Input.EndTouch(0);
		World.Step();
	}

	/// <summary>A gamepad of that joystick name connects; the game polls for it once a second.</summary>
	public static void ConnectPad(string name)
	{
		Input.SetJoystickNames(name);
		InputManager.ActiveDevice = new UnityInputDevice(UnityInputDeviceProfile.ForJoystick(name));
		World.Run(1.2f);
	}

	/// <summary>A press and release of the gamepad's control.</summary>
	public static void Pad(InputControlType control)
	{
		InputManager.ActiveDevice.GetControl(control).SetValue(1f);
		World.Step();
		InputManager.ActiveDevice.GetControl(control).SetValue(0f);
		World.Step();
	}
}

/// <summary>The world map's scene, as a returning player reaches it.</summary>
static class MapWorld
{
	/// <summary>
	/// Starts the game of a returning player whose save holds the levels (code and stars: missions
	/// done, each a new star to animate) and goes to the world map.
	/// </summary>
	public static PanelsController OpenMap(string dataFolder, params (int code, int stars)[] levels)
	{
		GameWorld.Start(dataFolder);
		GameWorld.Save.characterCustomization = false;
		GameWorld.Save.analyticsEnabled = 0;
		foreach (var (code, stars) in levels) Record(code, stars);
		return Reopen();
	}

	/// <summary>The level's record in the save, made when missing, with its first missions done.</summary>
	public static LevelSaveData Record(int code, int stars)
	{
		LevelSaveData data = GameController.Instance.GetLevelData(code);
		if (data == null) GameController.Instance.GetSaveDataContainer().levelSaveData.Add(data = LevelSaveData.Create(code));
		data.starAnimation = new bool[LevelSaveData.MissionCount];
		for (int i = 0; i < stars; i++)
		{
			data.missions[i].priority.availability = false;
			data.starAnimation[i] = true;
		}
		return data;
	}

	/// <summary>Goes through the loading screen to the world map, as the map buttons go there.</summary>
	public static PanelsController Reopen()
	{
		GameController.Instance.LoadWorldRoom();
		World.Step();
		GameWorld.RunUntil(() => Application.loadedLevel == (int)GameController.Scenes.WorldMap);
		World.Step();
		return PanelsController.Instance;
	}

	public static WorldMapLevel Level(string name)
	{
		return GameObject.Find("Map/HUD/" + name).GetComponent<WorldMapLevel>();
	}

	/// <summary>A tap on the level's button on the map: the finger down and up on it, then NGUI's click.</summary>
	public static void Tap(string level)
	{
		Input.BeginTouch(0, Camera.main.WorldToScreenPoint(Level(level).transform.position));
		World.Step();
		Input.EndTouch(0);
		World.Step();
		UICamera.Click(Level(level).gameObject);
		World.Step();
	}
}

/// <summary>The backstage's rooms: customization, colours and upgrades.</summary>
static class Backstage
{
	/// <summary>A tap on the object at the path under the component.</summary>
	public static void Click(Component parent, string path)
	{
		UICamera.Click(parent.transform.Find(path).gameObject);
	}

	/// <summary>Opens the menu with the coins and the items unlocked (new) and goes through the backstage's door to its room.</summary>
	public static PanelsController OpenRoom(string door, int coins, params int[] unlocked)
	{
		PanelsController panels = GameWorld.OpenMenu(GameWorld.NewDataFolder());
		GameController.Instance.SetPlayerCoins(coins);
		foreach (int code in unlocked) GameController.Instance.AddShoppedItem(code, ShopItemState.New);
		Click(panels.Backstage, door);
		World.Run(1f);
		return panels;
	}

	/// <summary>The part of a figure for the slot.</summary>
	public static CustomizablePart Part(Component figure, Customizable slot)
	{
		return Array.Find(figure.GetComponentsInChildren<CustomizablePart>(true), part => part.type == slot);
	}

	/// <summary>The sprite a figure wears in the slot (null: none).</summary>
	public static string Worn(Component figure, Customizable slot)
	{
		Sprite sprite = Part(figure, slot).GetSprite();
		return sprite != null ? sprite.name : null;
	}
}
