// Stand-in for the Java class com.hg.android.cocos2dx.galrerel.AdManager, the ad networks'
// banners: a requested banner is received at once and takes its room on screen while visible.
// Answers go through the proxy given to configure.
using System.Collections.Generic;
using UnityEngine;

namespace Android
{
	public static class JavaAdManager
	{
		/// <summary>A banner's size in pixels.</summary>
		public const int BannerWidth = 640, BannerHeight = 100;

		static AndroidJavaProxy listener;
		static readonly HashSet<string> modules = new HashSet<string>();
		static readonly HashSet<string> received = new HashSet<string>();
		static readonly HashSet<string> visible = new HashSet<string>();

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
			received.Remove(moduleIdentifier);
			visible.Remove(moduleIdentifier);
		}

		public static void requestAd(string moduleIdentifier)
		{
			if (!modules.Contains(moduleIdentifier)) return;
			received.Add(moduleIdentifier);
			listener.Invoke("onAdReceived", new object[] { moduleIdentifier });
		}

		public static void setAdVisibility(string moduleIdentifier, bool show)
		{
			if (show) visible.Add(moduleIdentifier); else visible.Remove(moduleIdentifier);
		}

		public static bool getAdVisibility(string moduleIdentifier)
		{
			return visible.Contains(moduleIdentifier);
		}

		public static int getAdWidth(string moduleIdentifier)
		{
			return Shown(moduleIdentifier) ? BannerWidth : 0;
		}

		public static int getAdHeight(string moduleIdentifier)
		{
			return Shown(moduleIdentifier) ? BannerHeight : 0;
		}

		static bool Shown(string moduleIdentifier)
		{
			return visible.Contains(moduleIdentifier) && received.Contains(moduleIdentifier);
		}
	}
}
