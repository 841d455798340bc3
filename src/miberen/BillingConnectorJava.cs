/*
 * Routes Android in-app billing calls from this connector to the static Java BillingManager class,
 * passing ModuleIdentifier with every call so the Java side can tell modules apart. Init must run
 * first, because the other methods call through the shared class reference it sets.
 */
namespace miberen {

    using OriginalDelegateType = galrerel.BillingManager.Delegate;

    internal class BillingConnectorJava : BillingConnector {

        public BillingConnectorJava(string moduleIdentifier, string moduleType, string moduleClass) :
            base(moduleIdentifier, moduleType, moduleClass) {
        }

        /// <summary>
        /// Shared by all connector instances and set by the first Init call.
        /// </summary>
        static UnityEngine.AndroidJavaClass sManagerClass = null;

        override public bool Init() {
            // The Java class is configured with the native proxy only once, so later connectors
            // reuse that first proxy.
            if (sManagerClass == null) {
                sManagerClass = new UnityEngine.AndroidJavaClass("com.hg.android.cocos2dx.galrerel.BillingManager");
                sManagerClass.CallStatic("configure",
                    NativeProxy.Create(Instance));
            }

            base.Init();

            // Init's result is whatever the Java init call returns for this module's backend data.
            return sManagerClass.CallStatic<bool>("init",
                ModuleIdentifier,
                ModuleClass,
                convertDictionary(Instance.GetBackendData(ModuleIdentifier)));
        }

        /// <summary>
        /// Only this module is released on the Java side; the shared class reference stays set.
        /// </summary>
        override public void Dispose() {
            sManagerClass.CallStatic("dispose",
                ModuleIdentifier);
        }

        override public void RequestInAppPurchaseAvailable() {
            sManagerClass.CallStatic("requestInAppPurchaseSupported",
                ModuleIdentifier);
        }

        override public void RequestItemInformation() {
            sManagerClass.CallStatic("requestItemInformation",
                ModuleIdentifier);
        }

        override public void RequestRestoreTransactions() {
            sManagerClass.CallStatic("requestRestorePurchases",
                ModuleIdentifier);
        }

        override public void RequestPurchase(string itemIdentifier) {
            sManagerClass.CallStatic("requestPurchase",
                ModuleIdentifier,
                itemIdentifier);
        }

    }

}
