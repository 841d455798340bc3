/*
 * Checks analytics consent: nothing is reported before the player answers, views and events are
 * reported once consent is saved, and nothing is reported after the manager is destroyed.
 */
using Android;
using galrerel;
using Xunit;

public class AnalyticsTests
{
	[Fact]
	public void ViewsAndEventsReachAnalyticsOnlyWhileThePlayerAllowsIt()
	{
		string data = GameWorld.NewDataFolder();
		GameWorld.Start(data);
		// Not asked yet: nothing is reported.
		GameController.Instance.TrackView("SCORE");
		Assert.Empty(JavaAnalyticsManager.reported);

		// Consent is written to the save and the game is restarted on the same folder, so the flag
		// is read at start.
		GameWorld.Save.analyticsEnabled = 1;
		GameController.Instance.WriteSaveGame(false);
		GameWorld.Start(data);
		GameController.Instance.TrackView("SCORE");
		GameController.Instance.TrackEvent("ANALYTICS_POPUP", "USE_ANALYTICS_ANSWER", "NO");
		// Declining drops the manager, then the flag.
		AnalyticsManager.DestroyInstance();
		GameWorld.Save.analyticsEnabled = 0;
		GameController.Instance.TrackView("INFO");

		Assert.Equal(new[] { "MyAnalytics: SCORE", "MyAnalytics: ANALYTICS_POPUP/USE_ANALYTICS_ANSWER/NO" }, JavaAnalyticsManager.reported);
	}
}
