/*
 * Forwards availability, product, restore and purchase requests to the one connector named by a
 * module identifier, and turns native callbacks into PurchaseInfo objects for the delegates.
 * Product details arrive one item per onItemInformation call and are cached per module in mItems.
 * onReceivedProductInformation only notifies the delegates, and GetAvailableItems returns whatever
 * the cache holds at that moment.
 */
namespace galrerel {
	using System.Collections.Generic;
	using miberen;

	/// <summary>
	/// In-app purchases: availability, product information, purchases and restores, per billing module.
	/// </summary>
	public class BillingManager : AbstractManager<BillingManager, BillingConnector, BillingManager.Delegate> {

		public interface Delegate {
			void OnInAppPurchaseAvailable(string moduleIdentifier, bool inAppPurchaseAvailable);
			void OnPurchaseSuccess(string moduleIdentifier, PurchaseInfo info);
			void OnPurchaseFailure(string moduleIdentifier, PurchaseInfo info);
			void OnPurchaseRestored(string moduleIdentifier, PurchaseInfo info);
			void OnReceivedProductInformation(string moduleIdentifier);
		}

		/// <summary>A product as the store lists it.</summary>
		public class PurchaseItem {

			private readonly string mItemIdentifier;
			private readonly string mItemName;
			private readonly string mItemPrice;
			private readonly bool mIsConsumeable;

			public PurchaseItem(string itemIdentifier, string itemName, string itemPrice, bool isConsumeable) {
				mItemIdentifier = itemIdentifier;
				mItemName = itemName;
				mItemPrice = itemPrice;
				mIsConsumeable = isConsumeable;
			}

			public string getItemIdentifier() {
				return mItemIdentifier;
			}

			public string getItemName() {
				return mItemName;
			}

			public string getItemPrice() {
				return mItemPrice;
			}

			public bool getIsConsumeable() {
				return mIsConsumeable;
			}
		}

		/// <summary>The outcome of a purchase or restore.</summary>
		public class PurchaseInfo {
			public string itemIdentifier;
			public int quantity;
			public int errorCode;
		}

		/// <summary>
		/// Outer key is the module identifier, inner key the item identifier; entries are only
		/// added or replaced, never removed, so a product the store stops listing stays here.
		/// </summary>
		private readonly Dictionary<string, Dictionary<string, PurchaseItem>> mItems = new Dictionary<string, Dictionary<string, PurchaseItem>>();

		public void RequestInAppPurchaseAvailable(string moduleIdentifier) {
			// An unknown module yields no connector, and the request is then dropped without any
			// delegate callback.
			BillingConnector connector = GetConnector(moduleIdentifier);
			if (connector != null) {
				connector.RequestInAppPurchaseAvailable();
			}
		}

		public void RequestItemInformation(string moduleIdentifier) {
			BillingConnector connector = GetConnector(moduleIdentifier);
			if (connector != null) {
				connector.RequestItemInformation();
			}
		}

		public void RequestRestoreTransactions(string moduleIdentifier) {
			BillingConnector connector = GetConnector(moduleIdentifier);
			if (connector != null) {
				connector.RequestRestoreTransactions();
			}
		}

		public void RequestPurchase(string itemIdentifier, string moduleIdentifier) {
			BillingConnector connector = GetConnector(moduleIdentifier);
			if (connector != null) {
				connector.RequestPurchase(itemIdentifier);
			}
		}

		/// <summary>The products of a module by product id, as a copy the caller may change.</summary>
		public Dictionary<string, PurchaseItem> GetAvailableItems(string moduleIdentifier) {
			Dictionary<string, PurchaseItem> items;
			// The null check is needed because Dictionary.TryGetValue throws on a null key.
			if (moduleIdentifier != null && mItems.TryGetValue(moduleIdentifier, out items)) {
				// Only the dictionary is copied; the PurchaseItem objects are shared, but their
				// fields are readonly.
				return new Dictionary<string, PurchaseItem>(items);
			}
			return new Dictionary<string, PurchaseItem>();
		}

		// Callbacks of the native side, delivered by NativeProxy.

		private void onInAppPurchaseAvailable(string moduleIdentifier, bool available) {
			CallDelegates(d => d.OnInAppPurchaseAvailable(moduleIdentifier, available));
		}

		private void onItemInformation(string moduleIdentifier, string itemIdentifier, string itemName, string itemPrice, bool isConsumeable) {
			Dictionary<string, PurchaseItem> items;
			// The module's inner table is created with its first item.
			if (!mItems.TryGetValue(moduleIdentifier, out items)) {
				items = new Dictionary<string, PurchaseItem>();
				mItems[moduleIdentifier] = items;
			}
			// A repeated item id replaces the earlier entry, so the latest name and price win.
			items[itemIdentifier] = new PurchaseItem(itemIdentifier, itemName, itemPrice, isConsumeable);
		}

		private void onReceivedProductInformation(string moduleIdentifier) {
			CallDelegates(d => d.OnReceivedProductInformation(moduleIdentifier));
		}

		private void onPurchaseSuccess(string moduleIdentifier, string itemIdentifier, int quantity) {
			// errorCode keeps its default of 0 here and in restores, just as quantity stays 0 in a
			// failure.
			PurchaseInfo info = new PurchaseInfo { itemIdentifier = itemIdentifier, quantity = quantity };
			CallDelegates(d => d.OnPurchaseSuccess(moduleIdentifier, info));
		}

		private void onPurchaseFailure(string moduleIdentifier, string itemIdentifier, int errorCode) {
			PurchaseInfo info = new PurchaseInfo { itemIdentifier = itemIdentifier, errorCode = errorCode };
			CallDelegates(d => d.OnPurchaseFailure(moduleIdentifier, info));
		}

		private void onPurchaseRestored(string moduleIdentifier, string itemIdentifier, int quantity) {
			PurchaseInfo info = new PurchaseInfo { itemIdentifier = itemIdentifier, quantity = quantity };
			CallDelegates(d => d.OnPurchaseRestored(moduleIdentifier, info));
		}
	}
}
