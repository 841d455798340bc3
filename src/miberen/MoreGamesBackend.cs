namespace miberen
{
    #if UNITY_ANDROID
    /// <summary>
    /// The studio's more-games screen: the "moregames" module type of MoreGamesManager.
    /// </summary>
    [Plugin]
    public class MoreGamesBackend
    {
        public static void RegisterPlugin()
        {
            galrerel.PluginRegistry.RegisterModuleType(new ModuleDescriptor("moregames", CreateBackend), typeof(galrerel.MoreGamesManager));
            galrerel.PluginRegistry.RegisterPlugin(new galrerel.PluginDescriptor("MoreGamesBackend", "1.0.0", string.Empty));
        }

        public static MoreGamesConnector CreateBackend(string moduleType, string moduleIdentifier)
        {
            return new MoreGamesConnectorJava(moduleIdentifier, moduleType,
                                              "com.hg.android.cocos2dx.galrerel.MoreGamesBackend");
        }
    }
    #endif
}
