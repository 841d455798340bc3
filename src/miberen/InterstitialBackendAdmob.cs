namespace miberen
{
    #if UNITY_ANDROID
    /// <summary>
    /// AdMob interstitials: the "admob" module type of InterstitialManager.
    /// </summary>
    [Plugin]
    public class InterstitialBackendAdmob
    {
        public static void RegisterPlugin()
        {
            galrerel.PluginRegistry.RegisterModuleType(new ModuleDescriptor("admob", CreateBackend), typeof(galrerel.InterstitialManager));
            galrerel.PluginRegistry.RegisterPlugin(new galrerel.PluginDescriptor("InterstitialBackend-Admob", "1.0.0", string.Empty));
        }

        public static InterstitialConnector CreateBackend(string moduleType, string moduleIdentifier)
        {
            return new InterstitialConnectorJava(moduleIdentifier, moduleType,
                                                 "com.hg.android.cocos2dx.galrerel.InterstitialBackendAdmob");
        }
    }
    #endif
}
