/*
 * Builds world maps from a level database plus save records and checks them through each level's
 * renderer, collider, material and star children. It also checks camera dragging and zooming
 * within the continent borders, the level panel, the airport between continents, the unlock cheat
 * and the one-time star animation. MapWorld opens, reopens or taps the map. World and GameWorld
 * advance frames and wait for scene loads.
 */
using InControl;
using UnityEngine;
using Xunit;

/// <summary>The world map: levels from the database and the save, moving, the level panel, the airport, unlocking.</summary>
public class WorldMapTests
{
	/// <summary>
	/// Shown depends only on the sprite renderer. A level can be visible and still not playable.
	/// </summary>
	static bool Shown(string level) { return MapWorld.Level(level).GetComponent<SpriteRenderer>().enabled; }

	/// <summary>
	/// Playability is read from whether the 2D collider is enabled.
	/// </summary>
	static bool Playable(string level) { return MapWorld.Level(level).GetComponent<Collider2D>().enabled; }

	/// <summary>
	/// A greyed level is one whose shared material is the same loaded Desaturate material.
	/// </summary>
	static bool Grey(string level) { return MapWorld.Level(level).GetComponent<SpriteRenderer>().sharedMaterial == Resources.Load("Materials/Desaturate"); }

	/// <summary>
	/// Star children are named Star1 to Star3.
	/// </summary>
	static bool Star(string level, int i) { return MapWorld.Level(level).transform.Find("Star" + i).gameObject.activeSelf; }

	[Fact]
	public void TheGamesBackButtonOpensTheMapWithEachLevelFromTheDatabaseAndTheSave()
	{
		// The records are edited while the game room is open, so the map built after the back
		// button reflects them.
		PanelsController panels = GameWorld.OpenGame(GameWorld.NewDataFolder(), 5002);
		MapWorld.Record(5001, 2).levelPlayed = true;
		MapWorld.Record(5003, 0).unlockAnimation = true;
		GameWorld.Click(panels.MenuHUD, "HUD_Button_Back");
		GameWorld.RunUntil(() => Application.loadedLevel == (int)GameController.Scenes.WorldMap);
		World.Step();
		Assert.Equal("Europe Tour", PanelsController.Instance.MenuHUD.transform.Find("Title").GetComponent<UILabel>().text);
		// Two stars recorded, so Star1 and Star2 are active and Star3 is not.
		Assert.True(Star("Berlin", 1) && Star("Berlin", 2) && !Star("Berlin", 3));
		Assert.True(Playable("Amsterdam") && !Grey("Amsterdam"));
		Assert.True(MapWorld.Level("Paris").transform.localScale.x < 0.5f);
		// London is shown greyed but has no active collider. Rome is neither shown nor playable.
		Assert.True(Shown("London") && Grey("London") && !Playable("London"));
		Assert.False(Shown("Rome") || Playable("Rome"));
		Assert.False(Shown("Airport Europe"));
		// The bus starts at the x position of the picked level.
		Assert.Equal(MapWorld.Level("Amsterdam").transform.position.x, GameObject.Find("Map/HUD/TourBus").transform.position.x);

		World.Run(1f);
		// The unlock animation brings Paris from under half scale to full scale within a second.
		// The check uses a precision of one digit.
		Assert.Equal(1f, MapWorld.Level("Paris").transform.localScale.x, 1);
		// Picked but not run yet, Amsterdam pulses; Berlin, played, does not.
		Assert.NotEqual(1f, MapWorld.Level("Amsterdam").transform.localScale.x);
		Assert.Equal(1f, MapWorld.Level("Berlin").transform.localScale.x);
	}

	[Fact]
	public void DraggingAndZoomingStayWithinTheBordersAndTheBusDrivesToTheLevel()
	{
		MapWorld.OpenMap(GameWorld.NewDataFolder(), (5001, 0), (5002, 0), (5003, 0));
		World.Run(1f);
		Transform cam = Camera.main.transform;
		// The finger starts at (1240, 500) and moves 20 steps of (-60, -20), ending at (40, 100).
		// A drag left and down leaves the camera to the right of x 20 and above y -30.
		Input.BeginTouch(0, new Vector2(1240, 500));
		World.Step();
		for (int i = 1; i <= 20; i++)
		{
			Input.MoveTouch(0, new Vector2(1240 - 60 * i, 500 - 20 * i));
			World.Step();
		}
		Assert.True(cam.position.x > 20f && cam.position.y > -30f);
		Input.EndTouch(0);
		// Holding K for two seconds ends at z -150, with x still inside the continent's border.
		Input.SetKey(KeyCode.K, true);
		World.Run(2f);
		Assert.Equal(-150f, cam.position.z, 1);
		Assert.InRange(cam.position.x, 50f, (float)WorldMapController.Border_Europe.MAX_X);
		Input.SetKey(KeyCode.K, false);
		// Zoomed out at the left border, the other continent stays out of view.
		Input.BeginTouch(0, new Vector2(40, 360));
		World.Step();
		for (int i = 1; i <= 30; i++)
		{
			Input.MoveTouch(0, new Vector2(40 + 60 * i, 360));
			World.Step();
		}
		Input.EndTouch(0);
		World.Run(1f);
		Assert.InRange(cam.position.x, (float)WorldMapController.Border_Europe.MIN_X, -70f);
		// The other continent's airport projects to a negative screen x, so it is left of the
		// view.
		Assert.True(Camera.main.WorldToScreenPoint(MapWorld.Level("Airport North America").transform.position).x < 0f);
		// Holding L for two seconds ends at z -80.
		Input.SetKey(KeyCode.L, true);
		World.Run(2f);
		Assert.Equal(-80f, cam.position.z, 1);

		Transform bus = GameObject.Find("Map/HUD/TourBus").transform;
		MapWorld.Tap("Paris");
		World.Run(0.5f);
		GameWorld.Click(PanelsController.Instance.MapMissions, "Button_Play");
		World.Run(1f);
		// One second after Play, the bus is between Paris and Berlin, and the camera follows it
		// within 6 units. The game then loads level 5003.
		Assert.InRange(bus.position.x, MapWorld.Level("Paris").transform.position.x, MapWorld.Level("Berlin").transform.position.x - 1f);
		Assert.InRange(cam.position.x - bus.position.x, -6f, 6f);
		GameWorld.RunUntil(() => Application.loadedLevel == (int)GameController.Scenes.Game);
		Assert.Equal(5003, GameController.Instance.CurrentLevel.code);
	}

	[Fact]
	public void ALevelOpensItsPanelWithItsMissionsWhichPlaysGoesBackstageOrCloses()
	{
		// Two recorded stars show as stars on missions 1 and 2 and not on mission 3.
		PanelsController panels = MapWorld.OpenMap(GameWorld.NewDataFolder(), (5001, 2));
		World.Run(1f);
		MapWorld.Tap("Berlin");
		Assert.Same(panels.MapMissions, panels.getTopPanel());
		Transform missions = panels.MapMissions.transform;
		Assert.True(missions.Find("Mission1/Star").gameObject.activeSelf && missions.Find("Mission2/Star").gameObject.activeSelf);
		Assert.False(missions.Find("Mission3/Star").gameObject.activeSelf);
		// The menu bar beside the panel stays usable: its coin counter opens the shop.
		GameWorld.Click(panels.MenuHUD, "HUD_Coin Counter");
		Assert.Same(panels.InApp, panels.getTopPanel());
		GameWorld.Click(panels.InApp, "Button_Back");
		Assert.Same(panels.MapMissions, panels.getTopPanel());
		GameWorld.Click(panels.MapMissions, "ButtonClose");
		Assert.Same(panels.MenuHUD, panels.getTopPanel());
		// Closing the panel returns the menu bar to the top and clears the map's input block.
		Assert.False(WorldMapController.Instance.blockInput);

		MapWorld.Tap("Berlin");
		GameWorld.Click(panels.MapMissions, "Button_Backstage");
		GameWorld.RunUntil(() => Application.loadedLevel == (int)GameController.Scenes.MapMenu);
		// Going backstage from the panel loads the menu room with level 5001 as the current level.
		Assert.Equal(5001, GameController.Instance.CurrentLevel.code);

		panels = MapWorld.Reopen();
		World.Run(1f);
		MapWorld.Tap("Berlin");
		GameWorld.Click(panels.MapMissions, "Button_Play");
		GameWorld.RunUntil(() => Application.loadedLevel == (int)GameController.Scenes.Game);
		Assert.Equal(5001, GameController.Instance.CurrentLevel.code);
	}

	[Fact]
	public void CompletingALevelUnlocksTheNextAsDoesTheDevelopmentBuildsCheat()
	{
		MapWorld.OpenMap(GameWorld.NewDataFolder());
		// Input is prepared for a debug build with an Xbox 360 profile on the active device. The
		// wait of 1.2 seconds comes before the cheat sequence starts.
		Debug.isDebugBuild = true;
		Input.SetJoystickNames("Xbox 360 Controller");
		InputManager.ActiveDevice = new UnityInputDevice(UnityInputDeviceProfile.ForJoystick("Xbox 360 Controller"));
		World.Run(1.2f);
		// Both triggers and then the four D-pad directions, each pressed for one frame and
		// released for one frame.
		foreach (InputControlType control in new[] { InputControlType.LeftTrigger, InputControlType.RightTrigger, InputControlType.DPadUp, InputControlType.DPadDown, InputControlType.DPadLeft, InputControlType.DPadRight })
		{
			InputManager.ActiveDevice.GetControl(control).SetValue(1f);
			World.Step();
			InputManager.ActiveDevice.GetControl(control).SetValue(0f);
			World.Step();
		}
		// After the cheat, level 5001 is completed, Berlin has all three stars and Amsterdam is
		// playable, while Paris is still locked.
		Assert.True(GameController.Instance.GetLevelData(5001).completed);
		Assert.True(Star("Berlin", 3) && Playable("Amsterdam"));
		Assert.False(Playable("Paris"));

		// The ends of completed runs: Paris, before the endless London, also unlocks Madrid.
		GameController.Instance.CompleteLevel(5002, new bool[LevelSaveData.MissionCount], true);
		GameController.Instance.CompleteLevel(5003, new bool[LevelSaveData.MissionCount], true);
		MapWorld.Reopen();
		// Reopening rebuilds the map from the save, now with Paris, London and Madrid playable.
		Assert.True(Playable("Paris") && Playable("London") && Playable("Madrid"));
	}

	[Fact]
	public void ALockedLevelCannotBePlayed()
	{
		PanelsController panels = MapWorld.OpenMap(GameWorld.NewDataFolder());
		World.Run(1f);
		foreach (string level in new[] { "Amsterdam", "Paris" })
		{
			MapWorld.Tap(level);
			Assert.Same(panels.MenuHUD, panels.getTopPanel());
		}
		// Tapping locked levels opens no panel and creates no record for level 5002.
		Assert.Null(GameController.Instance.GetLevelData(5002));
	}

	[Fact]
	public void TheAirportFliesToTheOtherContinentOnceTheFirstContinentsLevelsAreDoneWithThreeStars()
	{
		// The save of a player who has done every level of the first continent, its airport unlocked, Berlin with a star short.
		var levels = DB.instance.GetCategory((uint)DB.Category.Levels).getItemsFromSubCategory(1).ConvertAll(item => (item.code, item.levelType == null ? 0 : item.code == 5001 ? 2 : 3));
		PanelsController panels = MapWorld.OpenMap(GameWorld.NewDataFolder(), levels.ToArray());
		World.Run(1f);
		MapWorld.Tap("Airport Europe");
		UILabel stars = panels.Airport.transform.Find("starAmount").GetComponent<UILabel>();
		// With a shortfall the total shows "60" in red, and eight seconds after Fly the first
		// continent is still active.
		Assert.Equal("60", stars.text);
		Assert.Equal(Color.red, stars.color);
		GameWorld.Click(panels.Airport, "Button_Fly");
		World.Run(8f);
		Assert.Equal(1, WorldMapController.Instance.GetActiveContinent().ID);

		GameWorld.Click(panels.Airport, "Button_Abort");
		// The two extra records are enough to turn the total white and enable the fly button.
		MapWorld.Record(5001, 3);
		MapWorld.Record(5008, 0);
		MapWorld.Tap("Airport Europe");
		Assert.Equal(Color.white, stars.color);
		Assert.True(panels.Airport.transform.Find("Button_Fly").GetComponent<UIButton>().enabled);
		GameWorld.Click(panels.Airport, "Button_Fly");
		// The bus drives the road through the continent's levels to its airport.
		GameWorld.RunUntil(() => WorldMapController.Instance.GetActiveContinent().ID == 2, 20f);
		Assert.Equal("North America Tour", panels.MenuHUD.transform.Find("Title").GetComponent<UILabel>().text);
		Assert.Equal(MapWorld.Level("Airport North America").transform.position.x, GameObject.Find("Map/HUD/TourBus").transform.position.x);
		Assert.Same(panels.MenuHUD, panels.getTopPanel());

		// Flying back at once, while the landing's fade runs, takes off once the fade is over.
		MapWorld.Tap("Airport North America");
		// The fade from the landing is still running when the airport is tapped. The Fly click
		// made during it completes within one second.
		Assert.True(panels.IsFading());
		GameWorld.Click(panels.Airport, "Button_Fly");
		GameWorld.RunUntil(() => WorldMapController.Instance.GetActiveContinent().ID == 1, 1f);
		Assert.Equal("Europe Tour", panels.MenuHUD.transform.Find("Title").GetComponent<UILabel>().text);
	}

	[Fact]
	public void TheBackKeyOnTheMapAsksToQuit()
	{
		PanelsController panels = MapWorld.OpenMap(GameWorld.NewDataFolder());
		World.Run(1f);
		// Escape held for one frame on the map puts the quit panel on top.
		Input.SetKey(KeyCode.Escape, true);
		World.Step();
		Assert.Same(panels.QuitPanel, panels.getTopPanel());
	}

	[Fact]
	public void ANewStarAnimatesOnce()
	{
		MapWorld.OpenMap(GameWorld.NewDataFolder(), (5001, 1));
		Transform star = MapWorld.Level("Berlin").transform.Find("Star1");
		// A new star starts at or under half scale and reaches full scale within a second. Then
		// its starAnimation flag is cleared, so a reopened map shows it at full size at once.
		Assert.InRange(star.localScale.x, 0f, 0.5f);
		World.Run(1f);
		Assert.Equal(Vector3.one, star.localScale);
		Assert.False(GameController.Instance.GetLevelData(5001).starAnimation[0]);

		MapWorld.Reopen();
		Assert.Equal(Vector3.one, MapWorld.Level("Berlin").transform.Find("Star1").localScale);
	}
}
