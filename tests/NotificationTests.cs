/*
 * Checks that starting the game asks for notification permission and schedules two repeating
 * notifications: the weekly one first at 7 × 24 × 60 × 60 = 604800 s, then the daily one at 86400
 * s, both with the same sound and icon.
 */
using Android;
using Xunit;

public class NotificationTests
{
	[Fact]
	public void StartSchedulesTheWeeklyAndTheDailyNotification()
	{
		GameWorld.Start(GameWorld.NewDataFolder());

		Assert.True(JavaSystemNotification.permissionRequested);
		Assert.Collection(JavaSystemNotification.scheduled,
			weekly => Assert.Equal(("We miss you!", "It has been a week. Time to get back on stage!", 7 * 24 * 60 * 60),
				(weekly.title, weekly.message, weekly.seconds)),
			daily => Assert.Equal(("Your fans are waiting!", "Come back and play today's show.", 24 * 60 * 60),
				(daily.title, daily.message, daily.seconds)));
		Assert.All(JavaSystemNotification.scheduled, n =>
			Assert.Equal(("sfx_notification", "notification_icon_sdl", true), (n.sound, n.icon, n.repeat)));
	}
}
