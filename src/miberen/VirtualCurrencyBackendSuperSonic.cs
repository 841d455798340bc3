namespace miberen
{
    #if UNITY_ANDROID
    /// <summary>
    /// The SuperSonic offerwall: the "supersonic" module type of VirtualCurrencyManager.
    /// </summary>
    [Plugin]
    public class VirtualCurrencyBackendSuperSonic
    {
        public static void RegisterPlugin()
        {
            galrerel.PluginRegistry.RegisterModuleType(new ModuleDescriptor("supersonic", CreateBackend), typeof(galrerel.VirtualCurrencyManager));
            galrerel.PluginRegistry.RegisterPlugin(new galrerel.PluginDescriptor("VirtualCurrencyBackend-SuperSonic", "1.0.0", string.Empty));
        }

        public static VirtualCurrencyConnector CreateBackend(string moduleType, string moduleIdentifier)
        {
            return new VirtualCurrencyConnectorJava(moduleIdentifier, moduleType,
                                                    "com.hg.android.cocos2dx.galrerel.VirtualCurrencyBackendSuperSonic");
        }
    }
    #endif
}
