using System;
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
		Application.persistentDataPath = dataFolder;
		World.RegisterScene(0, "Splash", () =>
		{
			var root = new GameObject("GameController");
			root.AddComponent<MasterAudio>();
			root.AddComponent<AudioController>();
			root.AddComponent<GameController>();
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
}
