/*
 * The billing connector's request methods are empty virtual hooks that a backend subclass
 * overrides, and subclasses reach the billing manager through the protected Instance property.
 */
namespace miberen {

	/// <summary>
	/// A billing module; without a native backend it sells nothing.
	/// </summary>
	public class BillingConnector : AbstractConnector {

		public BillingConnector(string moduleIdentifier, string moduleType, string moduleClass) :
			base(moduleIdentifier, moduleType, moduleClass) {
		}

		/// <summary>
		/// A static shortcut, so subclass code can write Instance instead of
		/// galrerel.BillingManager.Instance.
		/// </summary>
		protected static galrerel.BillingManager Instance {
			get { return galrerel.BillingManager.Instance; }
		}

		public virtual void RequestInAppPurchaseAvailable() {
		}

		public virtual void RequestItemInformation() {
		}

		public virtual void RequestRestoreTransactions() {
		}

		public virtual void RequestPurchase(string itemIdentifier) {
		}
	}
}
