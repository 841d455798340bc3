// Stand-in for the Java class com.hg.android.cocos2dx.galrerel.InterstitialManager, the ad
// networks' interstitials: every initialised module has one ready at once, and showing it
// presents and dismisses it. Answers go through the proxy given to the last configure.
using System.Collections.Generic;
using UnityEngine;

namespace Android
{
	public static class JavaInterstitialManager
	{
		static AndroidJavaProxy listener;
		static readonly HashSet<string> modules = new HashSet<string>();

		public static void configure(AndroidJavaProxy proxy)
		{
			listener = proxy;
		}

		public static bool init(string moduleIdentifier, string moduleClass, JavaHashMap backendData)
		{
			modules.Add(moduleIdentifier);
			return true;
		}

		public static void dispose(string moduleIdentifier)
		{
			modules.Remove(moduleIdentifier);
		}

		public static void requestInterstitial(string moduleIdentifier)
		{
			listener.Invoke("onInterstitialReceived", new object[] { moduleIdentifier });
		}

		public static bool isInterstitialReady(string moduleIdentifier)
		{
			return modules.Contains(moduleIdentifier);
		}

		public static void showInterstitial(string moduleIdentifier)
		{
			listener.Invoke("onPresentInterstitial", new object[] { moduleIdentifier });
			listener.Invoke("onInterstitialDismissed", new object[] { moduleIdentifier });
		}
	}
}
