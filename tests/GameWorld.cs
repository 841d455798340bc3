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
		GameController.Instance = null;
		AudioController.Instance = null;
		PanelsController.Instance = null;
		GameNotification.instance = null;
		World.ClearStatics(typeof(SocialGamingManager));
		foreach (Type type in typeof(PluginManager).Assembly.GetTypes())
		{
			if (type.Namespace != "galrerel" && type.Namespace != "miberen") continue;
			World.ClearStatics(type);
			// A manager's instance is held by its generic base.
			if (type.BaseType != null && type.BaseType.IsConstructedGenericType) World.ClearStatics(type.BaseType);
		}
		Application.persistentDataPath = dataFolder;
		World.RegisterScene(0, "Splash", () =>
		{
			var root = new GameObject("GameController");
			root.AddComponent<MasterAudio>();
			root.AddComponent<AudioController>();
			root.AddComponent<GameController>();
			new GameObject("PluginManager").AddComponent<PluginManager>();
		});
		World.RegisterScene((int)GameController.Scenes.Loading, "Loading", () => new GameObject("LoadingScreen").AddComponent<LoadingScreen>());
		foreach (GameController.Scenes scene in Enum.GetValues(typeof(GameController.Scenes)))
			if (scene != GameController.Scenes.Loading) World.RegisterScene((int)scene, scene.ToString(), null);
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

	static readonly string[] shopRows = { "hearts1", "hearts2", "hearts3", "coins1", "coins2", "coins3", "removeads", "freecoins" };

	/// <summary>
	/// Opens the in-app shop from the menu bar's coin counter. The menu objects the shop reaches are
	/// built as the scene holds them: the panels controller with the shop (a row per product, each
	/// with a buy button, its price and spinner), the menu bar and the overlay; the notification
	/// banner. The controller's own start (the menu's fade-in and first panels) is no part of the
	/// shop: its object stays asleep, with the instance and stack its Awake sets.
	/// </summary>
	public static Panel_InApp OpenShop()
	{
		var root = new GameObject("PanelsController");
		root.SetActive(false);
		PanelsController panels = root.AddComponent<PanelsController>();
		PanelsController.Instance = panels;
		panels.PanelStack = new List<Panel>();
		SetField(panels, "InactivityPanel", Child(root.transform, "InactivityPanel").AddComponent<UIPanel>());

		panels.MenuHUD = AddPanel<Panel_MenuHUD>("MenuHUD", true);
		panels.MenuHUD.coinCounterLabel = Child(panels.MenuHUD.transform, "Coins").AddComponent<UILabel>();
		SetField(panels.MenuHUD, "heartCounterLabel", Child(panels.MenuHUD.transform, "Hearts").AddComponent<UILabel>());

		Panel_InApp shop = AddPanel<Panel_InApp>("InApp", false);
		Child(shop.transform, "Content/Scroll View/restoretransaction");
		foreach (string row in shopRows)
		{
			Transform buy = Child(shop.transform, "Content/Scroll View/" + row + "/Buy_BG").transform;
			Child(buy, "Label_Price").AddComponent<UILabel>();
			Child(buy, "Spinner");
		}
		panels.InApp = shop;

		var banner = new GameObject("GameNotification");
		banner.AddComponent<TweenOffset>();
		Child(banner.transform, "Description").AddComponent<UILabel>();
		banner.AddComponent<GameNotification>();

		World.Step();
		panels.MenuHUD.Button_InApp();
		return shop;
	}

	/// <summary>The shop's buy button of a product (its row is the id after the last '.').</summary>
	public static GameObject BuyButton(Panel_InApp shop, string item)
	{
		return shop.transform.Find("Content/Scroll View/" + item.Substring(item.LastIndexOf('.') + 1) + "/" + item).gameObject;
	}

	/// <summary>A panel as the scene holds it, its tween lists loaded empty.</summary>
	static T AddPanel<T>(string name, bool active) where T : Panel
	{
		var go = new GameObject(name);
		go.SetActive(active);
		go.AddComponent<UIPanel>();
		T panel = go.AddComponent<T>();
		SetField(panel, "PanelOpeningTweens", new List<UITweener>());
		SetField(panel, "PanelClosingTweens", new List<UITweener>());
		return panel;
	}

	/// <summary>The object at the path under the parent, made with the missing steps.</summary>
	static GameObject Child(Transform parent, string path)
	{
		foreach (string name in path.Split('/'))
		{
			Transform child = parent.Find(name);
			if (child == null)
			{
				child = new GameObject(name).transform;
				child.parent = parent;
			}
			parent = child;
		}
		return parent.gameObject;
	}

	static void SetField(object target, string field, object value)
	{
		target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(target, value);
	}
}
