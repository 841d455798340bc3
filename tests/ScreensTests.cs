/*
 * Drives the menu screens over the backstage through real UI clicks, then checks which panel ends
 * up on top of the panel stack and what the labels show. Each test starts from a fresh data
 * folder. Some tests reopen or restart the game on the same folder to prove that a value was
 * written to the save. World.Run and World.Step advance frames so that transitions and fades can
 * finish before the next click or assertion.
 */
using System;
using Android;
using UnityEngine;
using Xunit;

/// <summary>The menu screens over the backstage: offers, hall of fame, options and info, quit, rate-me.</summary>
public class ScreensTests
{
	/// <summary>
	/// Compared with Assert.Same, so the tests check that the top panel is the same instance, not
	/// one that merely looks equal.
	/// </summary>
	static Panel Top { get { return PanelsController.Instance.getTopPanel(); } }

	/// <summary>
	/// The path is resolved under the panel's transform. A wrong path makes Find return null, so
	/// the test fails with an exception at that click instead of at a later assertion.
	/// </summary>
	static void Click(Component panel, string path)
	{
		UICamera.Click(panel.transform.Find(path).gameObject);
	}

	[Fact]
	public void OffersLeadToTheOfferwallOrTheShopAndCloseBackToTheScreenThatAsked()
	{
		PanelsController panels = GameWorld.OpenMenu(GameWorld.NewDataFolder());
		// The shown items must be set before OpenPanel, because the title and whether the coin
		// section is visible both come from this choice.
		panels.Offers.SetShownItems(Panel_Offers.Items.Hearts);
		panels.OpenPanel(panels.Offers);
		Assert.Equal("Not enough hearts!", panels.Offers.transform.Find("Background/Titel").GetComponent<UILabel>().text);
		Assert.False(panels.Offers.transform.Find("Coins").gameObject.activeSelf);
		Click(panels.Offers, "Button_Close");
		Assert.Same(panels.Backstage, Top);

		panels.Offers.SetShownItems(Panel_Offers.Items.Coins);
		panels.OpenPanel(panels.Offers);
		Click(panels.Offers, "Coins/freecoins/freecoins");
		// The offerwall opens while Offers stays up. The following Button_Offers click replaces
		// Offers with the shop instead of stacking the shop over it.
		Assert.Single(JavaVirtualCurrencyManager.shown);
		Click(panels.Offers, "Background/Button_Offers");
		Assert.Same(panels.InApp, Top);
		Assert.False(panels.PanelIsInStack(panels.Offers));
	}

	[Fact]
	public void AfterTheOffersOverARoomTheBackstageGetsItsMenuBarBack()
	{
		PanelsController panels = Backstage.OpenRoom("Door_Upgrade", 0);
		UILabel title = panels.MenuHUD.transform.Find("Title").GetComponent<UILabel>();
		Assert.Equal("Upgrades", title.text);
		Click(panels.Upgrade, "Background/BG/Scroll View/Table/Jump/Button_Buy");
		// Half a second lets the Buy click's transition finish, so the menu bar title has switched
		// to the shop's.
		World.Run(0.5f);
		Assert.Equal("Shop", title.text);
		Click(panels.Offers, "Button_Close");
		Click(panels.Upgrade, "Button_Back");
		World.Run(1f);
		Assert.Equal("Backstage", title.text);
		Assert.True(panels.MenuHUD.transform.Find("HUD_Button_Play").gameObject.activeSelf);
	}

	[Fact]
	public void TheHallOfFameShowsTheStatisticsWithoutZeroRowsAndLeadsToOptionsAndShop()
	{
		PanelsController panels = GameWorld.OpenMenu(GameWorld.NewDataFolder());
		HallOfFameSaveData statistics = GameController.Instance.GetSaveDataContainer().hallOfFameSaveData;
		// 3700 seconds is 1 h 1 min 40 s, so the expected value is "01h 01m" with the seconds
		// dropped. The distance of 12.7 is expected to appear as "12m".
		statistics.time = 3700;
		statistics.distance[1] = 12.7f;
		Click(panels.Backstage, "Door_HallOfFame");
		World.Run(1f);
		Assert.Same(panels.HallOfFame, Top);
		string text = panels.HallOfFame.transform.Find("Content/Scroll View/Text").GetComponent<UILabel>().text;
		string values = panels.HallOfFame.transform.Find("Content/Scroll View/Numbers").GetComponent<UILabel>().text;
		Assert.StartsWith("[ECB41C]General[-]\n\nTime played\n[989898]Coins spent[-]\n", text);
		Assert.StartsWith("\n\n01h 01m\n[989898]0[-]\n", values);
		Assert.Contains("12m", values);
		// Equal line counts keep each label in the text column level with its value in the numbers
		// column.
		Assert.Equal(text.Split('\n').Length, values.Split('\n').Length);
		Assert.DoesNotContain(galrerel.Language.Get("T_STATISTICS_7"), text);

		Click(panels.HallOfFame, "Button_Options");
		Assert.Same(panels.OptionsInMenu, Top);
		Click(panels.OptionsInMenu, "Button_Close");
		Click(panels.HallOfFame, "Button_InApp");
		World.Run(1f);
		Assert.Same(panels.InApp, Top);
	}

	[Fact]
	public void TheOptionsLeadToTheInfoMenuAndItsPrivacyLink()
	{
		PanelsController panels = GameWorld.OpenMenu(GameWorld.NewDataFolder());
		Click(panels.MenuHUD, "HUD_Button_Options");
		Assert.Same(panels.OptionsInMenu, Top);
		Click(panels.OptionsInMenu, "Button_Info");
		Assert.Same(panels.InfoMenu, Top);
		// One frame has to pass after the info menu opens before its privacy button gives the
		// single URL open.
		World.Step();
		Click(panels.InfoMenu, "Button_PrivacyPolicy");
		Assert.Single(Application.openedURLs);
		Click(panels.InfoMenu, "Button_Close");
		Click(panels.OptionsInMenu, "Button_Close");
		Assert.Same(panels.Backstage, Top);
	}

	[Fact]
	public void QuittingSavesAndQuits()
	{
		string data = GameWorld.NewDataFolder();
		PanelsController panels = GameWorld.OpenMenu(data);
		GameController.Instance.IncrementPlayerCoins(70);
		// The back action on the backstage opens the quit panel, and Yes asks the application to
		// quit.
		panels.TriggerBack();
		Click(panels.QuitPanel, "Button_Yes");
		Assert.True(Application.quitRequested);
		Assert.Same(panels.Backstage, Top);
		// Restarting from the same folder shows that the 70 coins were saved before the quit
		// request.
		GameWorld.Start(data);
		Assert.Equal(70, GameController.Instance.GetPlayerCoins());
	}

	[Fact]
	public void ADueRatingPromptOpensOnTheBackstageAndLaterOrRatingIsSaved()
	{
		string data = GameWorld.NewDataFolder();
		// Two passes run on one save: the first dismisses the prompt, the second rates. The
		// assertions after the loop check both passes together.
		foreach (string button in new[] { "Button_Close", "Button_Rate" })
		{
			GameWorld.Start(data);
			// A timeout one second in the past makes the prompt due when the menu opens next.
			GameWorld.Save.rateMeTimeout = DateTime.Now.AddSeconds(-1).Ticks;
			GameWorld.Leave();
			PanelsController panels = GameWorld.OpenMenu(data);
			Assert.Same(panels.RateMe, Top);
			Assert.False(panels.MenuHUD.IsEnabled);
			Click(panels.RateMe, button);
			Assert.Same(panels.Backstage, Top);
			GameWorld.Leave();
		}
		// Only the rate pass opens a URL, so the close pass added none.
		Assert.Equal(new[] { "market://details?id=com.example.gamefree" }, Application.openedURLs);
		GameWorld.Start(data);
		// After both passes the index has moved to 1 and the timeout is -1.
		Assert.Equal(1, GameWorld.Save.rateMeIndex);
		Assert.Equal(-1, GameWorld.Save.rateMeTimeout);
	}
}
