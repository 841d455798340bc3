namespace miberen
{
    #if UNITY_ANDROID
    /// <summary>
    /// Google Play Games sign-in and achievements: the "googleplay" module type of SocialGamingManager.
    /// </summary>
    [Plugin]
    public class SocialGamingBackendGooglePlay
    {
        public static void RegisterPlugin()
        {
            galrerel.PluginRegistry.RegisterModuleType(new ModuleDescriptor("googleplay", CreateBackend), typeof(galrerel.SocialGamingManager));
            galrerel.PluginRegistry.RegisterPlugin(new galrerel.PluginDescriptor("SocialGamingBackend-GooglePlay", "1.0.0", string.Empty));
        }

        public static SocialGamingConnector CreateBackend(string moduleType, string moduleIdentifier)
        {
            return new SocialGamingConnectorJava(moduleIdentifier, moduleType,
                                                 "com.hg.android.cocos2dx.galrerel.SocialGamingBackendGooglePlay");
        }
    }
    #endif
}
