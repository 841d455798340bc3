/*
 * Runs purchases, restores and offerwall payouts through the shop panel against the Java billing
 * and currency managers. Items are marked paid on the billing manager before their buy buttons are
 * clicked. A frame step delivers the results. Restarting from the same folder checks that coins,
 * hearts and the ads flag were saved.
 */
using System.Collections.Generic;
using Android;
using galrerel;
using UnityEngine;
using Xunit;

public class ShopTests
{
	static int Coins { get { return GameController.Instance.GetPlayerCoins(); } }

	[Fact]
	public void AnUnpaidPurchaseFailsAndPaidOnesGiveTheirGoodsAndAreSaved()
	{
		string data = GameWorld.NewDataFolder();
		GameWorld.Start(data);
		PluginManager plugins = GameController.Instance.PluginManager;
		// The IAP name list and the keys of the item map must match in content and in order.
		Assert.Equal(plugins.GetIAPNameList(), plugins.GetIAPItems().Keys);
		Assert.Equal(JavaAdManager.BannerHeight, GameController.Instance.GetAdHeight());
		Panel_InApp shop = GameWorld.OpenShop(data);
		GameObject coins1 = GameWorld.BuyButton(shop, "com.hg.sdl.coins1");
		Assert.Equal(JavaBillingManager.Price, coins1.transform.Find("Label_Price").GetComponent<UILabel>().text);
		// Baseline values, taken before any click, so the later checks only count what the
		// purchases added.
		int coins = Coins, hearts = GameWorld.Save.hearts;

		UICamera.Click(coins1);
		GameObject spinner = coins1.transform.Find("Spinner").gameObject;
		Assert.True(spinner.activeSelf);
		// An item not marked paid shows the spinner while it waits, hides it after one frame and
		// grants no coins.
		World.Step();
		Assert.False(spinner.activeSelf);
		Assert.Equal(coins, Coins);

		foreach (string item in new[] { "com.hg.sdl.coins1", "com.hg.sdl.hearts1", "com.hg.sdl.removeads" })
		{
			// Each item is marked paid just before its click, so all three purchases complete in
			// the single step that follows.
			JavaBillingManager.MarkPaid(item);
			UICamera.Click(GameWorld.BuyButton(shop, item));
		}
		World.Step();
		// The counter rises by 10000, which comes from the coins pack alone. The hearts and
		// ad-removal items leave the coins unchanged.
		Assert.Equal((coins + 10000).ToString(), PanelsController.Instance.MenuHUD.coinCounterLabel.text);
		Assert.Equal(Language.Get("T_IAP_SUCCESS"), GameObject.Find("GameNotification/Description").GetComponent<UILabel>().text);
		Assert.False(AdManager.Instance.GetAdVisibility());

		GameWorld.Start(data);
		Assert.Equal(coins + 10000, Coins);
		Assert.Equal(hearts + 25, GameWorld.Save.hearts);
		Assert.True(GameController.Instance.GetAdsAway());
	}

	[Fact]
	public void RestoringAnswersTheManagedItemsPaidFor()
	{
		Panel_InApp shop = GameWorld.OpenShop(GameWorld.NewDataFolder());
		var listener = new RestoreListener();
		BillingManager.Instance.AddDelegate(listener);
		JavaBillingManager.MarkPaid("com.hg.sdl.removeads");
		JavaBillingManager.MarkPaid("com.hg.sdl.coins1");

		shop.Button_SelectItem(shop.transform.Find("Content/Scroll View/restoretransaction").gameObject);
		World.Step();
		// Both items were paid for, yet only the ad-removal item is restored. Coins are not
		// answered by a restore.
		Assert.Equal(new[] { "com.hg.sdl.removeads" }, listener.restored);
	}

	[Fact]
	public void FreeCoinsOpenAnOfferwallWhoseCompletedOffersPayCoins()
	{
		Panel_InApp shop = GameWorld.OpenShop(GameWorld.NewDataFolder());
		int coins = Coins;
		// The offer is completed before the wall is opened. Its 300 coins arrive during the step
		// after the click.
		JavaVirtualCurrencyManager.CompleteOffer(300);

		UICamera.Click(GameWorld.BuyButton(shop, "freecoins"));
		World.Step();
		Assert.Single(JavaVirtualCurrencyManager.shown);
		Assert.Equal(coins + 300, Coins);
	}

	/// <summary>
	/// Records only restored item identifiers. The other callbacks are empty so that the listener
	/// can be registered.
	/// </summary>
	class RestoreListener : BillingManager.Delegate
	{
		public readonly List<string> restored = new List<string>();

		public void OnPurchaseRestored(string moduleIdentifier, BillingManager.PurchaseInfo info) { restored.Add(info.itemIdentifier); }
		public void OnInAppPurchaseAvailable(string moduleIdentifier, bool available) { }
		public void OnPurchaseSuccess(string moduleIdentifier, BillingManager.PurchaseInfo info) { }
		public void OnPurchaseFailure(string moduleIdentifier, BillingManager.PurchaseInfo info) { }
		public void OnReceivedProductInformation(string moduleIdentifier) { }
	}
}
