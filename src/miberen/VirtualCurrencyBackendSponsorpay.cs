namespace miberen
{
    #if UNITY_ANDROID
    /// <summary>
    /// The Sponsorpay offerwall: the "sponsorpay" module type of VirtualCurrencyManager.
    /// </summary>
    [Plugin]
    public class VirtualCurrencyBackendSponsorpay
    {
        public static void RegisterPlugin()
        {
            galrerel.PluginRegistry.RegisterModuleType(new ModuleDescriptor("sponsorpay", CreateBackend), typeof(galrerel.VirtualCurrencyManager));
            galrerel.PluginRegistry.RegisterPlugin(new galrerel.PluginDescriptor("VirtualCurrencyBackend-Sponsorpay", "1.0.0", string.Empty));
        }

        public static VirtualCurrencyConnector CreateBackend(string moduleType, string moduleIdentifier)
        {
            return new VirtualCurrencyConnectorJava(moduleIdentifier, moduleType,
                                                    "com.hg.android.cocos2dx.galrerel.VirtualCurrencyBackendSponsorpay");
        }
    }
    #endif
}
