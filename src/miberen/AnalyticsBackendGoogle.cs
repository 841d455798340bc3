namespace miberen
{
    #if UNITY_ANDROID
    /// <summary>
    /// Google Analytics: the "google" module type of AnalyticsManager.
    /// </summary>
    [Plugin]
    public class AnalyticsBackendGoogle
    {
        public static void RegisterPlugin()
        {
            galrerel.PluginRegistry.RegisterModuleType(new ModuleDescriptor("google", CreateBackend), typeof(galrerel.AnalyticsManager));
            galrerel.PluginRegistry.RegisterPlugin(new galrerel.PluginDescriptor("AnalyticsBackend-Google", "1.0.0", string.Empty));
        }

        public static AnalyticsConnector CreateBackend(string moduleType, string moduleIdentifier)
        {
            return new AnalyticsConnectorJava(moduleIdentifier, moduleType,
                                              "com.hg.android.cocos2dx.galrerel.AnalyticsBackendGoogle");
        }
    }
    #endif
}
