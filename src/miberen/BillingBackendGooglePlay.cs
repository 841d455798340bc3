/*
 * Registers Google Play billing as BillingManager's "googleplay" module type, whose factory binds
 * each such module to the Java billing backend class.
 */
namespace miberen
{
    /// <summary>
    /// Google Play billing: the "googleplay" module type of BillingManager.
    /// </summary>
    [Plugin]
    public class BillingBackendGooglePlay
    {
        /// <summary>
        /// PluginRegistry finds this method through the [Plugin] attribute and calls it once, so it
        /// must stay public, static and parameterless.
        /// </summary>
        public static void RegisterPlugin()
        {
            galrerel.PluginRegistry.RegisterModuleType(new ModuleDescriptor("googleplay", CreateBackend), typeof(galrerel.BillingManager));
            galrerel.PluginRegistry.RegisterPlugin(new galrerel.PluginDescriptor("BillingBackend-GooglePlay", "1.0.0", string.Empty));
        }

        public static BillingConnector CreateBackend(string moduleType, string moduleIdentifier)
        {
            return new BillingConnectorJava(moduleIdentifier, moduleType,
                                            "com.hg.android.cocos2dx.galrerel.BillingBackendGooglePlay");
        }
    }
}
