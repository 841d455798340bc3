namespace galrerel {
	using UnityEngine;

	/// <summary>
	/// Local notifications, scheduled on the device by the native side.
	/// </summary>
	public static class SystemNotification {

		private const string NativeClass = "com.hg.android.cocos2dx.galrerel.SystemNotification";

		public static void RequestNotificationPermission() {
#if UNITY_ANDROID
			new AndroidJavaClass(NativeClass).CallStatic("requestNotificationPermission");
#endif
		}

		/// <summary>Cancels every notification scheduled before.</summary>
		public static void Clear() {
#if UNITY_ANDROID
			new AndroidJavaClass(NativeClass).CallStatic("clear");
#endif
		}

		/// <summary>Shows a notification after the given seconds, again every that many seconds when repeating.</summary>
		public static void Schedule(string title, string message, string sound, string icon, bool repeat, int seconds) {
#if UNITY_ANDROID
			new AndroidJavaClass(NativeClass).CallStatic("schedule", title, message, sound, icon, repeat, seconds);
#endif
		}
	}
}
