// Stand-in for the Java class com.hg.android.cocos2dx.galrerel.AnalyticsManager, the analytics
// service: what an initialised module reports is kept in a list ("module: view" or
// "module: category/action/label"); nothing is sent anywhere.
using System.Collections.Generic;

namespace Android
{
	public static class JavaAnalyticsManager
	{
		static readonly HashSet<string> modules = new HashSet<string>();

		/// <summary>What the modules reported, in order.</summary>
		public static readonly List<string> reported = new List<string>();

		public static bool init(string moduleIdentifier, string moduleClass, JavaHashMap backendData)
		{
			modules.Add(moduleIdentifier);
			return true;
		}

		public static void dispose(string moduleIdentifier)
		{
			modules.Remove(moduleIdentifier);
		}

		public static void trackView(string moduleIdentifier, string view)
		{
			if (modules.Contains(moduleIdentifier)) reported.Add(moduleIdentifier + ": " + view);
		}

		public static void trackEvent(string moduleIdentifier, string category, string action, string label)
		{
			if (modules.Contains(moduleIdentifier)) reported.Add(moduleIdentifier + ": " + category + "/" + action + "/" + label);
		}
	}
}
