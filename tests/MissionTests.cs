/*
 * Plays levels through the menus and drives the mission and achievement controllers directly. It
 * checks mission progress, stars, level completion, rewards, hall of fame numbers and the
 * superstar achievement. Saved state is checked in two ways: GameWorld.Start reloads a data folder
 * so a test can read what was written, and PlayerPrefs is seeded before a scene opens.
 * RunTheLevelOut is shared by the timed-level test and keeps the runner alive with three shield
 * layers until the level's score opens.
 */
using UnityEngine;
using Xunit;

/// <summary>Missions and stars, the hall of fame's statistics and the achievements.</summary>
public class MissionTests
{
	static GameController Game { get { return GameController.Instance; } }

	[Fact]
	public void ARunCompletesTheLevelsRecordMissionWhoseStarIsSavedAndTheHallOfFameShowsEachCountUnderItsText()
	{
		string data = GameWorld.NewDataFolder();
		PanelsController panels = GameWorld.OpenGame(data, GameWorld.Tutorial);
		// Before the run, the first mission is shown without its star.
		Assert.Equal("Collect 3 records", panels.MainMenu.transform.Find("Mission1/Label").GetComponent<UILabel>().text);
		Assert.False(panels.MainMenu.transform.Find("Mission1/Star").gameObject.activeSelf);
		GameWorld.Click(panels.MainMenu, "Button_Play");
		// The tutorial run completes the first mission before the revive prompt opens.
		GameWorld.RunUntil(() => panels.Revive.gameObject.activeSelf);
		Assert.True(MissionController.instance.GetActiveMissions()[0].IsCompleted());
		GameWorld.Click(panels.Revive, "Popup/Button_No");
		// Declining the revive on an unfinished level opens the level score with 6 s of time and
		// 175 coins.
		GameWorld.RunUntil(() => panels.LevelScore.gameObject.activeSelf);
		Transform score = panels.LevelScore.transform;
		Assert.Equal("Level not finished", score.Find("Result").GetComponent<UILabel>().text);
		Assert.Equal("00:06", score.Find("Counter_Time/Label").GetComponent<UILabel>().text);
		Assert.Equal("175", score.Find("Coins/Label").GetComponent<UILabel>().text);
		// The second slot now shows the next records mission, and stars show for the first two
		// slots only.
		Assert.Equal("Collect 6 records", score.Find("Mission2/Label").GetComponent<UILabel>().text);
		Assert.True(score.Find("Mission1/Star").gameObject.activeSelf && score.Find("Mission2/Star").gameObject.activeSelf);
		Assert.False(score.Find("Mission3/Star").gameObject.activeSelf);

		// Reloading from the folder shows what the run saved. The first two missions have
		// availability false and the third true, both star animation flags are set, and there are
		// two stars in all.
		GameWorld.Start(data);
		LevelSaveData level = Game.GetLevelData(GameWorld.Tutorial);
		Assert.Equal(new[] { false, false, true }, level.missions.ConvertAll(m => m.priority.availability).ToArray());
		Assert.True(level.starAnimation[0] && level.starAnimation[1]);
		Assert.Equal(2, Game.GetStarCount());

		// One purchase, then the hall of fame shows each statistic beside its own text.
		panels = GameWorld.OpenMenu(data);
		// 2500 coins cover the jump upgrade, and the hall of fame then reports the 2000 spent.
		Game.SetPlayerCoins(2500);
		Backstage.Click(panels.Backstage, "Door_Upgrade");
		World.Run(1f);
		Backstage.Click(panels.Upgrade.transform.Find("Background/BG/Scroll View/Table/Jump"), "Button_Buy");
		Backstage.Click(panels.Upgrade, "Button_Back");
		World.Run(1f);
		Backstage.Click(panels.Backstage, "Door_HallOfFame");
		World.Run(1f);
		// Texts and numbers are two labels with one row per line, paired by index below.
		string[] texts = panels.HallOfFame.transform.Find("Content/Scroll View/Text").GetComponent<UILabel>().text.Split('\n');
		string[] values = panels.HallOfFame.transform.Find("Content/Scroll View/Numbers").GetComponent<UILabel>().text.Split('\n');
		var rows = new System.Collections.Generic.Dictionary<string, string>();
		// The NGUI colour tags [989898] and [-] are stripped from both sides so rows can be looked
		// up by plain text.
		for (int i = 0; i < texts.Length; i++) rows[texts[i].Replace("[989898]", "").Replace("[-]", "")] = values[i].Replace("[989898]", "").Replace("[-]", "");
		Assert.Equal("1", rows["Games played"]);
		Assert.Equal("2", rows["Missions completed"]);
		Assert.Equal("2000", rows["Coins spent"]);
		Assert.Equal("0", rows["Items unlocked"]);
		Assert.Equal("6", rows["Frames collected"]);
		// Coins collected equals the 175 the level score showed, and two missions count as
		// completed.
		Assert.Equal("175", rows["Coins collected"]);
	}

	/// <summary>Starts the run from the main menu and lets it last, shielded, until the level's score opens.</summary>
	static void RunTheLevelOut(PanelsController panels)
	{
		GameWorld.Click(panels.MainMenu, "Button_Play");
		// Three shield layers let the run absorb crashes until time is up. The wait allows up to
		// 70 s.
		Game.stateSwitcher.SetShieldLayers(3);
		GameWorld.RunUntil(() => panels.LevelScore.gameObject.activeSelf, 70f);
	}

	[Fact]
	public void TheTimeUpCompletesATimedLevelUnlocksTheNextOneAndGrantsItsRewardsOnce()
	{
		PanelsController panels = GameWorld.OpenGame(GameWorld.NewDataFolder(), GameWorld.Tutorial);
		RunTheLevelOut(panels);
		Assert.True(Game.GetLevelData(GameWorld.Tutorial).completed);
		// Completing the level makes the data under 5002 available, and the game goes to GameOver.
		Assert.NotNull(Game.GetLevelData(5002));
		Assert.Equal(GameController.GameState.GameOver, Game.State());
		Assert.Equal("Level finished!", panels.LevelScore.transform.Find("Result").GetComponent<UILabel>().text);

		// Berlin's rewards, the cap and the balloon upgrade, show one after another and become buyable.
		World.Run(1f);
		// 1 s after the score opens, the first reward row shows.
		Assert.True(panels.LevelScore.transform.Find("Rewards/Overlay/Grid/Item").gameObject.activeInHierarchy);
		// The back key waits for the rewards instead of restarting before they are granted.
		Input.SetKey(KeyCode.Escape, true);
		World.Step();
		Input.SetKey(KeyCode.Escape, false);
		// No fade starts from the back key while rewards are still being shown.
		Assert.False(panels.IsFading());
		World.Run(3f);
		// 3 s later the power-up reward shows too.
		Assert.True(panels.LevelScore.transform.Find("Rewards/Overlay/Grid/Powerup").gameObject.activeInHierarchy);
		GameWorld.Click(panels.LevelScore, "NavButtons/NavButtons_BG/Buttons/Button_Backstage");
		// Waits for the map menu scene with its backstage panel enabled, then takes the new panel
		// controller.
		GameWorld.RunUntil(() => Application.loadedLevel == (int)GameController.Scenes.MapMenu && PanelsController.Instance.Backstage.IsEnabled);
		panels = PanelsController.Instance;
		Game.SetPlayerCoins(1000);
		Backstage.Click(panels.Backstage, "Door_Customization");
		World.Run(1f);
		// Item 3001 is searched among inactive children too, and it is priced 100 once granted.
		CustomizationItem cap = System.Array.Find(panels.Customization.GetComponentsInChildren<CustomizationItem>(true), item => item.itemCode == 3001);
		Assert.Equal("100", cap.transform.Find("Price").GetComponent<UILabel>().text);
		Backstage.Click(panels.Customization, "Button_Back");
		World.Run(1f);
		Backstage.Click(panels.Backstage, "Door_Upgrade");
		World.Run(1f);
		Backstage.Click(panels.Upgrade.transform.Find("Background/BG/Scroll View/Table/Balloon"), "Button_Buy");
		// Buying raises the balloon upgrade to level 1, paid from the 1000 coins set above.
		Assert.Equal(1, Game.GetPowerupUpgradeLevel(GameController.Upgradeable.Balloon));

		// Completed again, the level shows and grants nothing: the bought upgrade stays.
		Game.LoadGameRoom();
		// 1.5 s lets the game room load before the new panel controller is read.
		World.Run(1.5f);
		panels = PanelsController.Instance;
		RunTheLevelOut(panels);
		World.Run(4f);
		// 4 s covers the span in which rewards showed the first time. The Rewards group stays
		// hidden, and the bought level is not reset.
		Assert.False(panels.LevelScore.transform.Find("Rewards").gameObject.activeSelf);
		Assert.Equal(1, Game.GetPowerupUpgradeLevel(GameController.Upgradeable.Balloon));
	}

	[Fact]
	public void ADeathJustBeforeTheTimeIsUpCompletesNothingAndOffersTheReviveAlone()
	{
		PanelsController panels = GameWorld.Play(GameWorld.NewDataFolder(), GameWorld.Tutorial);
		Game.stateSwitcher.SetShieldLayers(3);
		// Shielded until under 1 s remains, then stripped of shields and made vulnerable.
		GameWorld.RunUntil(() => Game.GetRemainLevelTime() < 1f, 70f);
		Game.stateSwitcher.SetShieldLayers(0);
		GameWorld.Player.SetVincible();
		// Asset 2003 is moved onto the runner so the crash happens right away.
		AssetLoaderSDL.Instance.GetAsset(2003).transform.position = Game.Player.transform.position;
		// 2.5 s outlasts the time left, yet the dead runner gets only the revive prompt and the
		// level stays incomplete.
		World.Run(2.5f);
		Assert.True(GameWorld.Player.playerDead);
		Assert.Same(panels.Revive, panels.getTopPanel());
		Assert.False(panels.LevelScore.gameObject.activeSelf);
		Assert.False(Game.GetLevelData(GameWorld.Tutorial).completed);
	}

	[Fact]
	public void AMissionCountsOnlyItsOwnEventsAndStaysDone()
	{
		GameWorld.OpenGame(GameWorld.NewDataFolder(), GameWorld.Tutorial);
		// Slot 0 counts records and slot 2 counts gaps, as the progress checks below show.
		Mission records = MissionController.instance.GetActiveMissions()[0], gaps = MissionController.instance.GetActiveMissions()[2];
		// A missed gap counts for the gap mission only, and a touched bomb counts for neither.
		MissionController.instance.SendInfo(new MissionInfo.MissionMissInfo(MissionInfo.MissionMissInfo.Target.Gap));
		MissionController.instance.SendInfo(new MissionInfo.MissionTouchInfo(MissionInfo.MissionTouchInfo.Target.Bomb));
		Assert.Equal(0, records.progress);
		Assert.Equal(1, gaps.progress);
		// Four record touches stop at the target of 3.
		for (int i = 0; i < 4; i++) MissionController.instance.SendInfo(new MissionInfo.MissionTouchInfo(MissionInfo.MissionTouchInfo.Target.Record));
		Assert.Equal(3, records.progress);
		Assert.True(records.IsCompleted());

		// Ending the game replaces the completed slot 0 with null and keeps slot 1, and the star
		// count is 2.
		MissionController.instance.GameEnded();
		Assert.Null(MissionController.instance.GetActiveMissions()[0]);
		Assert.NotNull(MissionController.instance.GetActiveMissions()[1]);
		Assert.Equal(2, Game.GetStarCount());
	}

	[Fact]
	public void TheSuperstarUnlocksOnceItsLevelsArePlayedAndShowsItsNotice()
	{
		string data = GameWorld.NewDataFolder();
		GameWorld.Start(data);
		// The stored value has three fields split by |: 89, 0, and the comma list 1 to 89. One new
		// level played makes it 90.
		PlayerPrefs.SetString("achievement_globalsuperstar", "89|0|" + string.Join(",", System.Linq.Enumerable.Range(1, 89)));
		PlayerPrefs.Save();
		// Playing the endless level adds a level not yet in the list, so the count reaches 90 and
		// the second field turns 1.
		PanelsController panels = GameWorld.OpenGame(data, GameWorld.Endless);
		GameWorld.Click(panels.MainMenu, "Button_Play");
		World.Run(0.5f);
		Assert.Equal("Global Superstar", GameObject.Find("AchievementNotification/achievement").GetComponent<UILabel>().text);
		Assert.StartsWith("90|1|", PlayerPrefs.GetString("achievement_globalsuperstar"));

		// Level 1 is already in the list, so reporting it again leaves the stored value starting
		// 90|1|.
		AchievementController.instance.SendInfo(new AchievementInfo.AchievementSendInfo(AchievementInfo.AchievementSendInfo.Target.LevelPlayed, 1));
		Assert.StartsWith("90|1|", PlayerPrefs.GetString("achievement_globalsuperstar"));
	}
}
