/*
 * Checks that a video interstitial shows the AdMob interstitial and pays nothing, while a rewarded
 * video adds its configured reward to the player's coins.
 */
using Android;
using UnityEngine;
using Xunit;

public class AdsTests
{
	[Fact]
	public void AVideoAdShowsTheWeightedInterstitialAndARewardedVideoPaysItsReward()
	{
		GameWorld.Start(GameWorld.NewDataFolder());
		// The plugin manager must pay JavaInterstitialManager.RewardedVideoCoins, so the final
		// coin check can add that constant.
		Assert.Equal(JavaInterstitialManager.RewardedVideoCoins, GameController.Instance.PluginManager.interstitialVideoReward);
		int coins = GameController.Instance.GetPlayerCoins();

		GameController.Instance.ShowVideoInterstitial();
		World.Step();
		// DefaultInterstitial weighs AdMob alone.
		Assert.Equal(new[] { "AdmobInterstitial" }, JavaInterstitialManager.shown);
		Assert.Equal(coins, GameController.Instance.GetPlayerCoins());

		GameController.Instance.ShowRewardedInterstitial();
		World.Step();
		Assert.Equal(coins + JavaInterstitialManager.RewardedVideoCoins, GameController.Instance.GetPlayerCoins());
	}
}
