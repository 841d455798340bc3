// Stand-in for the Java class com.hg.android.cocos2dx.galrerel.SystemNotification, the device's
// local notifications: scheduled notifications are kept in a list.
using System.Collections.Generic;

namespace Android
{
	/// <summary>
	/// Schedule appends a record, clear empties them, and the permission request only sets a flag.
	/// </summary>
	public static class JavaSystemNotification
	{
		public class Notification
		{
			public string title, message, sound, icon;
			public bool repeat;
			public int seconds;
		}

		public static readonly List<Notification> scheduled = new List<Notification>();

		public static bool permissionRequested { get; private set; }

		public static void requestNotificationPermission()
		{
			permissionRequested = true;
		}

		public static void clear()
		{
			scheduled.Clear();
		}

		public static void schedule(string title, string message, string sound, string icon, bool repeat, int seconds)
		{
			scheduled.Add(new Notification { title = title, message = message, sound = sound, icon = icon, repeat = repeat, seconds = seconds });
		}
	}
}
