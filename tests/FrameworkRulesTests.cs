/*
 * Checks how backends are picked and set up: a weighted random choice from the save's offerwall
 * weights, the Android modules and their Android values, and no ad module at all once ads are
 * bought away.
 */
using System.Linq;
using Android;
using galrerel;
using UnityEngine;
using Xunit;

public class FrameworkRulesTests
{
	/// <summary>Restarts the game with the offerwall weights in its save.</summary>
	static void StartWithWeights(string data, int sponsorpay, int supersonic)
	{
		// Edits the loaded save's weights and restarts on the same folder, so the new weights are
		// read at start.
		OfferwallInformation weights = GameController.Instance.GetSaveDataContainer().offerwallInformationData;
		weights.sponsorpay_weigth = sponsorpay;
		weights.supersonic_weight = supersonic;
		GameController.Instance.WriteSaveGame(false);
		GameWorld.Start(data);
	}

	static void RequestOffers(int times)
	{
		for (int i = 0; i < times; i++) VirtualCurrencyManager.Instance.RequestOffers("DefaultVirtualCurrency");
	}

	[Fact]
	public void AMetaconfigModulePicksItsBackendsByWeightAndNeverAZeroWeight()
	{
		string data = GameWorld.NewDataFolder();
		GameWorld.Start(data);
		StartWithWeights(data, 3, 1);
		Random.InitState(7);
		RequestOffers(400);
		// With weights 3 and 1, Sponsorpay should take about 3/4 of 400 requests, about 300; the
		// range 260 to 340 allows for chance under the fixed seed.
		Assert.InRange(JavaVirtualCurrencyManager.shown.Count(m => m == "Sponsorpay"), 260, 340);

		// With Sponsorpay's weight at 0, SuperSonic must be picked for every request.
		StartWithWeights(data, 0, 1);
		RequestOffers(20);
		Assert.All(JavaVirtualCurrencyManager.shown, m => Assert.Equal("SuperSonic", m));
	}

	[Fact]
	public void ModulesAndBackendDataOfTheOtherPlatformAreLeftOut()
	{
		GameWorld.Start(GameWorld.NewDataFolder());
		// AdColony is declared for Android alone; this is the Android build.
		Assert.Contains("AdColonyInterstitial", JavaInterstitialManager.modules.Keys);
		JavaHashMap sponsorpay = JavaVirtualCurrencyManager.modules["Sponsorpay"];
		Assert.Equal("YOUR_SPONSORPAY_ANDROID_APP_ID", sponsorpay.get("sponsorpay.application.identifier"));
		Assert.Equal("true", sponsorpay.get("sponsorpay.debug.testmode"));
	}

	[Fact]
	public void WithTheAdsBoughtAwayNoAdModuleIsConfiguredAndShowingOneDoesNothing()
	{
		string data = GameWorld.NewDataFolder();
		GameWorld.Start(data);
		// Ads bought away and saved before a restart: no interstitial module exists, the banner
		// height is 0 and the rewarded video pays nothing.
		GameController.Instance.SetAdsAway(true);
		GameController.Instance.WriteSaveGame(false);
		GameWorld.Start(data);
		int coins = GameController.Instance.GetPlayerCoins();

		GameController.Instance.ShowVideoInterstitial();
		GameController.Instance.ShowRewardedInterstitial();
		World.Step();
		Assert.Empty(JavaInterstitialManager.modules);
		Assert.Empty(JavaInterstitialManager.shown);
		Assert.Equal(0f, AdManager.Instance.GetAdDimension().y);
		Assert.Equal(coins, GameController.Instance.GetPlayerCoins());
	}
}
