// Stand-in for the Java class com.hg.android.cocos2dx.galrerel.BillingManager, the store's billing
// service: in-app purchases are supported, every item of a module's backend data is listed (name
// = id, no price), and a purchase fails as cancelled since nothing is paid here. Answers go
// through the proxy given to configure.
using System.Collections.Generic;
using UnityEngine;

namespace Android
{
	public static class JavaBillingManager
	{
		/// <summary>Error code of a purchase the player cancelled.</summary>
		public const int ErrorUserCancelled = 1;

		static AndroidJavaProxy listener;
		static readonly Dictionary<string, JavaHashMap> modules = new Dictionary<string, JavaHashMap>();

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

		public static void requestInAppPurchaseSupported(string moduleIdentifier)
		{
			listener.Invoke("onInAppPurchaseAvailable", new object[] { moduleIdentifier, modules.ContainsKey(moduleIdentifier) });
		}

		public static void requestItemInformation(string moduleIdentifier)
		{
			JavaHashMap data;
			if (modules.TryGetValue(moduleIdentifier, out data))
			{
				ListItems(moduleIdentifier, data, "billingmanager.consumable.item.", true);
				ListItems(moduleIdentifier, data, "billingmanager.managed.item.", false);
			}
			listener.Invoke("onReceivedProductInformation", new object[] { moduleIdentifier });
		}

		public static void requestRestorePurchases(string moduleIdentifier)
		{
		}

		public static void requestPurchase(string moduleIdentifier, string itemIdentifier)
		{
			listener.Invoke("onPurchaseFailure", new object[] { moduleIdentifier, itemIdentifier, ErrorUserCancelled });
		}

		static void ListItems(string moduleIdentifier, JavaHashMap data, string prefix, bool consumable)
		{
			for (int i = 0; data.get(prefix + i) != null; i++)
			{
				string item = (string)data.get(prefix + i);
				listener.Invoke("onItemInformation", new object[] { moduleIdentifier, item, item, string.Empty, consumable });
			}
		}
	}
}
