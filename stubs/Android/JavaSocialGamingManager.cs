// Stand-in for the Java class com.hg.android.cocos2dx.galrerel.SocialGamingManager, Play Games
// sign-in and achievements: a login signs in a local player, unless a test has the player refuse
// the sign-in first; unlocked achievements are kept by the id of their module's achievement map.
// Answers go through the proxy given to configure.
using System.Collections.Generic;
using UnityEngine;

namespace Android
{
	public static class JavaSocialGamingManager
	{
		public const string LocalPlayerId = "local-player";

		static AndroidJavaProxy listener;
		static readonly Dictionary<string, JavaHashMap> modules = new Dictionary<string, JavaHashMap>();

		/// <summary>Login requests that reached the service.</summary>
		public static int loginRequests { get; private set; }

		/// <summary>Set by a test: the player refuses the sign-in.</summary>
		public static bool refuseSignIn;

		public static readonly List<string> unlockedAchievements = new List<string>();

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

		public static void login(string moduleIdentifier)
		{
			loginRequests++;
			if (refuseSignIn || !modules.ContainsKey(moduleIdentifier))
				listener.Invoke("onLoginFailed", new object[] { moduleIdentifier });
			else
				listener.Invoke("onLogin", new object[] { moduleIdentifier, LocalPlayerId, "Player" });
		}

		public static void unlockAchievement(string moduleIdentifier, string achievementIdentifier)
		{
			JavaHashMap data;
			string mapped = modules.TryGetValue(moduleIdentifier, out data) ? (string)data.get("googleplay.map.achievement." + achievementIdentifier) : null;
			if (mapped == null)
			{
				listener.Invoke("onFailedToSubmitAchievement", new object[] { moduleIdentifier, achievementIdentifier });
				return;
			}
			unlockedAchievements.Add(mapped);
			listener.Invoke("onAchievementSubmitted", new object[] { moduleIdentifier, achievementIdentifier });
		}
	}
}
