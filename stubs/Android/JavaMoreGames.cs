// Stand-in for the Java class com.hg.android.cocos2dx.galrerel.MoreGames, the studio's more-games
// screen: each display is kept and answered as if the player pressed its Play button at once.
// Answers go through the proxy given to configure.
using System.Collections.Generic;
using UnityEngine;

namespace Android
{
	public static class JavaMoreGames
	{
		static AndroidJavaProxy listener;
		static readonly HashSet<string> modules = new HashSet<string>();

		/// <summary>The modules whose screen was displayed, in order.</summary>
		public static readonly List<string> displayed = new List<string>();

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

		public static void displayMoreGames(string moduleIdentifier)
		{
			displayed.Add(moduleIdentifier);
			listener.Invoke("onPlayButtonClicked", new object[] { moduleIdentifier });
		}
	}
}
