// Stand-in for the Java class com.hg.android.cocos2dx.galrerel.BillingManager, the store's billing
// service: in-app purchases are supported, every item of a module's backend data is listed (name
// = id, at one price), and a purchase fails as cancelled unless a test's own call has marked the
// item paid. A paid consumable is used up by its purchase; a paid managed item stays owned and is
// what a restore answers. Purchases asked are kept in a list. Answers go through the proxy given to
// configure.
using System.Collections.Generic;
using UnityEngine;

namespace Android
{
	public static class JavaBillingManager
	{
		/// <summary>Error code of a purchase the player cancelled.</summary>
		public const int ErrorUserCancelled = 1;

		/// <summary>The price the store lists for every item.</summary>
		public const string Price = "0,99 €";

		const string ConsumablePrefix = "billingmanager.consumable.item.";
		const string ManagedPrefix = "billingmanager.managed.item.";

		static AndroidJavaProxy listener;
		static readonly Dictionary<string, JavaHashMap> modules = new Dictionary<string, JavaHashMap>();
		static readonly HashSet<string> paid = new HashSet<string>();

		/// <summary>The purchases asked of the store, in order, each with how it ended.</summary>
		public static readonly List<string> purchases = new List<string>();

		/// <summary>The player pays for the item: its next purchase succeeds.</summary>
		public static void MarkPaid(string itemIdentifier)
		{
			paid.Add(itemIdentifier);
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

		public static void requestInAppPurchaseSupported(string moduleIdentifier)
		{
			listener.Invoke("onInAppPurchaseAvailable", new object[] { moduleIdentifier, modules.ContainsKey(moduleIdentifier) });
		}

		public static void requestItemInformation(string moduleIdentifier)
		{
			foreach (string item in Items(moduleIdentifier, ConsumablePrefix))
				listener.Invoke("onItemInformation", new object[] { moduleIdentifier, item, item, Price, true });
			foreach (string item in Items(moduleIdentifier, ManagedPrefix))
				listener.Invoke("onItemInformation", new object[] { moduleIdentifier, item, item, Price, false });
			listener.Invoke("onReceivedProductInformation", new object[] { moduleIdentifier });
		}

		public static void requestRestorePurchases(string moduleIdentifier)
		{
			foreach (string item in Items(moduleIdentifier, ManagedPrefix))
				if (paid.Contains(item))
					listener.Invoke("onPurchaseRestored", new object[] { moduleIdentifier, item, 1 });
		}

		public static void requestPurchase(string moduleIdentifier, string itemIdentifier)
		{
			purchases.Add(itemIdentifier + (paid.Contains(itemIdentifier) ? ": paid" : ": cancelled"));
			if (!paid.Contains(itemIdentifier))
			{
				listener.Invoke("onPurchaseFailure", new object[] { moduleIdentifier, itemIdentifier, ErrorUserCancelled });
				return;
			}
			if (Items(moduleIdentifier, ConsumablePrefix).Contains(itemIdentifier))
				paid.Remove(itemIdentifier);
			listener.Invoke("onPurchaseSuccess", new object[] { moduleIdentifier, itemIdentifier, 1 });
		}

		/// <summary>The items numbered from 0 under the prefix in the module's backend data.</summary>
		static List<string> Items(string moduleIdentifier, string prefix)
		{
			var items = new List<string>();
			JavaHashMap data;
			if (modules.TryGetValue(moduleIdentifier, out data))
				for (int i = 0; data.get(prefix + i) != null; i++)
					items.Add((string)data.get(prefix + i));
			return items;
		}
	}
}
