namespace miberen
{
    #if UNITY_ANDROID
    /// <summary>
    /// AdMob banners: the "admob" module type of AdManager.
    /// </summary>
    [Plugin]
    public class AdBackendAdmob
    {
        public static void RegisterPlugin()
        {
            galrerel.PluginRegistry.RegisterModuleType(new ModuleDescriptor("admob", CreateBackend), typeof(galrerel.AdManager));
            galrerel.PluginRegistry.RegisterPlugin(new galrerel.PluginDescriptor("AdBackend-Admob", "1.0.0", string.Empty));
        }

        public static AdConnector CreateBackend(string moduleType, string moduleIdentifier)
        {
            return new AdConnectorJava(moduleIdentifier, moduleType,
                                       "com.hg.android.cocos2dx.galrerel.AdBackendAdmob");
        }
    }
    #endif
}
