/*
 * Checks where the loading screen sends each start and that the save file is created on the first
 * start and read on the next one.
 */
using System.IO;
using UnityEngine;
using Xunit;

public class StartTests
{
	[Fact]
	public void FirstStartWritesANewSaveAndLaterStartsLoadIt()
	{
		string data = GameWorld.NewDataFolder();
		GameWorld.Start(data);

		Assert.True(File.Exists(Path.Combine(data, "savegame.xml")));
		// No character yet: the loading screen sends the first start to the menu room.
		Assert.Equal((int)GameController.Scenes.MapMenu, Application.loadedLevel);

		GameWorld.Save.characterCustomization = false;
		// The flag is written to the save so that the next start from this folder reads it and
		// goes to the game scene instead.
		GameController.Instance.WriteSaveGame(false);

		GameWorld.Start(data);
		Assert.False(GameController.Instance.GetCharacterCustomization());
		Assert.Equal((int)GameController.Scenes.Game, Application.loadedLevel);
	}

	[Fact]
	public void LaterLoadingScreensGoToTheNextScene()
	{
		GameWorld.Start(GameWorld.NewDataFolder());
		Assert.Equal(GameController.Scenes.MapMenu, GameController.Instance.sceneLoaded);

		// After the first start, a later load goes to the requested scene, and sceneLoaded records
		// that scene.
		GameController.Instance.LoadWorldRoom();
		World.Run(1f);

		Assert.Equal((int)GameController.Scenes.WorldMap, Application.loadedLevel);
		Assert.Equal(GameController.Scenes.WorldMap, GameController.Instance.sceneLoaded);
	}
}
