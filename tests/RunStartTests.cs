/*
 * Checks that mini game winnings and the chosen start power-up reach the player when the state
 * switches to Game. They are given only once: after two DecreaseShieldLayer calls remove the
 * shield, GameOver followed by a new Game switch gives none back.
 */
using UnityEngine;
using Xunit;

public class RunStartTests
{
	[Fact]
	public void MiniGameWinningsAndTheStartPowerUpGoToThePlayerOnceAsTheRunStarts()
	{
		GameWorld.Start(GameWorld.NewDataFolder());
		StateSwitcher player = new GameObject("Player").AddComponent<StateSwitcher>();
		GameController.Instance.SetMiniGamePowerUps(2, false, true);
		GameController.Instance.SetPowerupOnStart(StateSwitcher.PowerUps.Balloon);

		GameController.Instance.SetState(GameController.GameState.Game);
		Assert.True(player.HasShieldLayer());
		Assert.True(player.HasDoubleCoin());
		Assert.Equal((int)StateSwitcher.PowerUps.Balloon, player.currentPowerupID);

		player.DecreaseShieldLayer();
		player.DecreaseShieldLayer();
		GameController.Instance.SetState(GameController.GameState.GameOver);
		GameController.Instance.SetState(GameController.GameState.Game);
		Assert.False(player.HasShieldLayer());
	}
}
