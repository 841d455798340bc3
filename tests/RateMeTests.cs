/*
 * Drives the rate and social prompts' timers through the controller and reads them back from the
 * save as DateTime ticks. Later steps through a list of delays, and Show answers whether a prompt
 * is due. Remove marks a prompt off with a negative timeout, which a restart keeps.
 */
using System;
using Xunit;

public class RateMeTests
{
	static RateMeFBController RateMe
	{
		get { return GameController.Instance.RateMeFBController; }
	}

	[Fact]
	public void LaterStepsThroughTheDelaysAndIsKeptAcrossARestart()
	{
		string data = GameWorld.NewDataFolder();
		GameWorld.Start(data);
		// A new save schedules the prompt 15 minutes on.
		Assert.False(RateMe.Show(RateMeFBController.Style.RateMe));
		AssertDueIn(GameWorld.Save.rateMeTimeout, 900);

		// The delays in seconds are 1 day, 3 days, then 7 days twice. The last step repeats, and
		// the index stays at 3.
		int[] steps = { 86400, 259200, 604800, 604800 };
		foreach (int seconds in steps)
		{
			RateMe.Later(RateMeFBController.Style.RateMe);
			AssertDueIn(GameWorld.Save.rateMeTimeout, seconds);
		}
		Assert.Equal(3, GameWorld.Save.rateMeIndex);

		GameWorld.Leave();
		GameWorld.Start(data);
		Assert.Equal(3, GameWorld.Save.rateMeIndex);
		AssertDueIn(GameWorld.Save.rateMeTimeout, 604800);
	}

	[Fact]
	public void ShowComesDueAndPushesTheSocialPromptBack()
	{
		GameWorld.Start(GameWorld.NewDataFolder());
		// Both timeouts are set 1 s in the past before Initialize, so both prompts are due.
		GameWorld.Save.rateMeTimeout = DateTime.Now.AddSeconds(-1).Ticks;
		GameWorld.Save.fbTimeout = DateTime.Now.AddSeconds(-1).Ticks;
		RateMe.Initialize();

		Assert.True(RateMe.Show(RateMeFBController.Style.RateMe));
		// Showing the rate prompt puts the social prompt five minutes off.
		Assert.False(RateMe.Show(RateMeFBController.Style.FB));
	}

	[Fact]
	public void RemoveDisablesForGoodAndNegativeTimeoutsStayDisabled()
	{
		string data = GameWorld.NewDataFolder();
		GameWorld.Start(data);
		RateMe.Remove(RateMeFBController.Style.RateMe);
		RateMe.Remove(RateMeFBController.Style.FB);
		// Removal writes -1 for the rate prompt and -2 for the social one.
		Assert.Equal(-1, GameWorld.Save.rateMeTimeout);
		Assert.Equal(-2, GameWorld.Save.fbTimeout);

		// A removed rate prompt is not rescheduled by Later.
		RateMe.Later(RateMeFBController.Style.RateMe);
		Assert.Equal(-1, GameWorld.Save.rateMeTimeout);

		GameWorld.Leave();
		GameWorld.Start(data);
		GameWorld.Save.rateMeTimeout = -1;
		Assert.False(RateMe.Show(RateMeFBController.Style.RateMe));
		Assert.False(RateMe.Show(RateMeFBController.Style.FB));
		Assert.Equal(-2, GameWorld.Save.fbTimeout);
	}

	static void AssertDueIn(long ticks, int seconds)
	{
		double left = (new DateTime(ticks) - DateTime.Now).TotalSeconds;
		// The window allows for time passed since the timeout was set, from 60 s under the
		// expected delay to 6 s over it.
		Assert.InRange(left, seconds - 60, seconds + 6);
	}
}
