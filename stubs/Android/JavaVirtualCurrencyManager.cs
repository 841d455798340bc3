// Stand-in for the Java class com.hg.android.cocos2dx.galrerel.VirtualCurrencyManager, the
// offerwalls: requesting offers shows the module's offerwall, which the player closes at once; the
// coins of offers that a test's own call has completed are then reported as a currency update.
// Answers go through the proxy given to configure.
using System.Collections.Generic;
using UnityEngine;

namespace Android
{
	public static class JavaVirtualCurrencyManager
	{
		static AndroidJavaProxy listener;
		static int earnedCoins;

		/// <summary>The initialised modules with their backend data.</summary>
		public static readonly Dictionary<string, JavaHashMap> modules = new Dictionary<string, JavaHashMap>();

		/// <summary>The modules whose offerwall was shown, in order.</summary>
		public static readonly List<string> shown = new List<string>();

		/// <summary>The player completes an offer worth the coins.</summary>
		public static void CompleteOffer(int coins)
		{
			earnedCoins += coins;
		}

		public static void configure(AndroidJavaProxy proxy)
		{
			listener = proxy;
		}

		public static bool init(string moduleIdentifier, string moduleClass, JavaHashMap backendData)
		{
			modules[moduleIdentifier] = backendData;
			return true;
		}

		public static void dispose(string moduleIdentifier)
		{
			modules.Remove(moduleIdentifier);
		}

		public static void requestOffers(string moduleIdentifier)
		{
			shown.Add(moduleIdentifier);
			listener.Invoke("onOfferwallClosed", new object[] { moduleIdentifier });
			if (earnedCoins > 0)
			{
				listener.Invoke("onCurrencyUpdate", new object[] { moduleIdentifier, earnedCoins });
				earnedCoins = 0;
			}
		}
	}
}
