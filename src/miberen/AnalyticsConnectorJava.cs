namespace miberen
{
    #if UNITY_ANDROID
    using System;
    using UnityEngine;
    using galrerel;

    /// <summary>
    /// An analytics module served by the Java AnalyticsManager; it only reports, so it sends no configure.
    /// </summary>
    internal class AnalyticsConnectorJava : AnalyticsConnector
    {
        public AnalyticsConnectorJava(String moduleIdentifier, String moduleType, String moduleClass) : base(moduleIdentifier, moduleType, moduleClass)
        {}

        public override bool Init()
        {
            if(sManagerClass == null)
            {
                sManagerClass = new AndroidJavaClass("com.hg.android.cocos2dx.galrerel.AnalyticsManager");
            }

            return sManagerClass.CallStatic<bool>("init", ModuleIdentifier, ModuleClass, convertDictionary(AnalyticsManager.Instance.GetBackendData(ModuleIdentifier)));
        }

        public override void Dispose()
        {
            sManagerClass.CallStatic("dispose", ModuleIdentifier);
        }

        public override void TrackView(string view)
        {
            sManagerClass.CallStatic("trackView", ModuleIdentifier, view);
        }

        public override void TrackEvent(string category, string action, string label)
        {
            sManagerClass.CallStatic("trackEvent", ModuleIdentifier, category, action, label);
        }

        private static AndroidJavaClass sManagerClass = null;
    }
    #endif
}
