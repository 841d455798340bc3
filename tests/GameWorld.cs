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
		GameNotification.instance = null;
		foreach (Type type in new[] { typeof(SocialGamingManager), typeof(InputController), typeof(GPIconController), typeof(AchievementNotification) })
			World.ClearStatics(type);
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
}
