namespace miberen
{
    [Plugin]
    public class InterstitialBackendChartboost
    {
        public InterstitialBackendChartboost()
        {}

        public static void RegisterPlugin()
        {
            // Registers CreateBackend as the factory for modules of type "chartboost", attached to
            // galrerel.InterstitialManager.
            galrerel.PluginRegistry.RegisterModuleType( new ModuleDescriptor("chartboost", CreateBackend), typeof(galrerel.InterstitialManager)  );
            galrerel.PluginRegistry.RegisterPlugin( new galrerel.PluginDescriptor("InterstitialdBackend-Chartboost", "1.0.0", string.Empty ) );
        }

        /// <summary>
        /// Invoked through the descriptor registered above, and each call builds a new connector.
        /// </summary>
        public static InterstitialConnector CreateBackend(string moduleType, string moduleIdentifier)
        {
            // The connector receives moduleIdentifier before moduleType, the reverse of this
            // method's parameter order, plus the Java class it binds to.
            return new InterstitialConnectorJava(moduleIdentifier, moduleType,
                                                    "com.hg.android.cocos2dx.galrerel.InterstitialBackendChartboost");
        }

    }
}
