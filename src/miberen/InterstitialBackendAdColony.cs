namespace miberen
{
    #if UNITY_ANDROID
    /// <summary>
    /// AdColony video interstitials: the "adcolony" module type of InterstitialManager.
    /// </summary>
    [Plugin]
    public class InterstitialBackendAdColony
    {
        public static void RegisterPlugin()
        {
            galrerel.PluginRegistry.RegisterModuleType(new ModuleDescriptor("adcolony", CreateBackend), typeof(galrerel.InterstitialManager));
            galrerel.PluginRegistry.RegisterPlugin(new galrerel.PluginDescriptor("InterstitialBackend-AdColony", "1.0.0", string.Empty));
        }

        public static InterstitialConnector CreateBackend(string moduleType, string moduleIdentifier)
        {
            return new InterstitialConnectorJava(moduleIdentifier, moduleType,
                                                 "com.hg.android.cocos2dx.galrerel.InterstitialBackendAdColony");
        }
    }
    #endif
}
