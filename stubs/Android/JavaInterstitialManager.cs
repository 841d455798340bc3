// Stand-in for the Java class com.hg.android.cocos2dx.galrerel.InterstitialManager, the ad
// networks' interstitials: every initialised module has one ready at once and again after each
// showing; showing it presents and dismisses it, and a rewarded-video backend's completes with its
// reward first. Answers go through the proxy given to the last configure.
using System.Collections.Generic;
using UnityEngine;

namespace Android
{
	public static class JavaInterstitialManager
	{
		/// <summary>The coins a rewarded video pays, as set up on the network's side.</summary>
		public const int RewardedVideoCoins = 100;

		/// <summary>The backend class of the network whose videos pay a reward.</summary>
		const string RewardedBackend = "com.hg.android.cocos2dx.galrerel.InterstitialBackendSuperSonic";

		static AndroidJavaProxy listener;

		/// <summary>The initialised modules with their backend data.</summary>
		public static readonly Dictionary<string, JavaHashMap> modules = new Dictionary<string, JavaHashMap>();

		/// <summary>The modules whose interstitial was shown, in order.</summary>
		public static readonly List<string> shown = new List<string>();

		static readonly HashSet<string> rewarded = new HashSet<string>();

		public static void configure(AndroidJavaProxy proxy)
		{
			listener = proxy;
		}

		public static bool init(string moduleIdentifier, string moduleClass, JavaHashMap backendData)
		{
			modules[moduleIdentifier] = backendData;
			if (moduleClass == RewardedBackend)
				rewarded.Add(moduleIdentifier);
			Received(moduleIdentifier);
			return true;
		}

		public static void dispose(string moduleIdentifier)
		{
			modules.Remove(moduleIdentifier);
		}

		public static void requestInterstitial(string moduleIdentifier)
		{
			Received(moduleIdentifier);
		}

		public static bool isInterstitialReady(string moduleIdentifier)
		{
			return modules.ContainsKey(moduleIdentifier);
		}

		public static void showInterstitial(string moduleIdentifier)
		{
			shown.Add(moduleIdentifier);
			listener.Invoke("onPresentInterstitial", new object[] { moduleIdentifier });
			if (rewarded.Contains(moduleIdentifier))
				listener.Invoke("onRewardedInterstitialFinished", new object[] { moduleIdentifier, RewardedVideoCoins });
			listener.Invoke("onInterstitialDismissed", new object[] { moduleIdentifier });
		}

		static void Received(string moduleIdentifier)
		{
			if (rewarded.Contains(moduleIdentifier))
				listener.Invoke("onRewardedInterstitialReceived", new object[] { moduleIdentifier, RewardedVideoCoins });
			else
				listener.Invoke("onInterstitialReceived", new object[] { moduleIdentifier });
		}
	}
}
