namespace miberen
{
    #if UNITY_ANDROID
    /// <summary>
    /// SuperSonic rewarded videos: the "supersonic" module type of InterstitialManager.
    /// </summary>
    [Plugin]
    public class InterstitialBackendSuperSonic
    {
        public static void RegisterPlugin()
        {
            galrerel.PluginRegistry.RegisterModuleType(new ModuleDescriptor("supersonic", CreateBackend), typeof(galrerel.InterstitialManager));
            galrerel.PluginRegistry.RegisterPlugin(new galrerel.PluginDescriptor("InterstitialBackend-SuperSonic", "1.0.0", string.Empty));
        }

        public static InterstitialConnector CreateBackend(string moduleType, string moduleIdentifier)
        {
            return new InterstitialConnectorJava(moduleIdentifier, moduleType,
                                                 "com.hg.android.cocos2dx.galrerel.InterstitialBackendSuperSonic");
        }
    }
    #endif
}
