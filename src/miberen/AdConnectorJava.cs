namespace miberen
{
    #if UNITY_ANDROID
    using System;
    using UnityEngine;
    using galrerel;

    /// <summary>
    /// A banner module served by the Java AdManager; the handle is shared, so configure is sent once.
    /// </summary>
    internal class AdConnectorJava : AdConnector
    {
        public AdConnectorJava(String moduleIdentifier, String moduleType, String moduleClass) : base(moduleIdentifier, moduleType, moduleClass)
        {}

        public override bool Init()
        {
            if(sManagerClass == null)
            {
                sManagerClass = new AndroidJavaClass("com.hg.android.cocos2dx.galrerel.AdManager");
                sManagerClass.CallStatic("configure", NativeProxy.Create(AdManager.Instance));
            }

            return sManagerClass.CallStatic<bool>("init", ModuleIdentifier, ModuleClass, convertDictionary(AdManager.Instance.GetBackendData(ModuleIdentifier)));
        }

        public override void Dispose()
        {
            sManagerClass.CallStatic("dispose", ModuleIdentifier);
        }

        public override void RequestAd()
        {
            sManagerClass.CallStatic("requestAd", ModuleIdentifier);
        }

        public override void SetAdVisibility(bool visible)
        {
            sManagerClass.CallStatic("setAdVisibility", ModuleIdentifier, visible);
        }

        public override bool GetAdVisibility()
        {
            return sManagerClass.CallStatic<bool>("getAdVisibility", ModuleIdentifier);
        }

        /// <summary>The banner's size in pixels.</summary>
        public override Vector2 GetAdDimension()
        {
            return new Vector2(sManagerClass.CallStatic<int>("getAdWidth", ModuleIdentifier),
                               sManagerClass.CallStatic<int>("getAdHeight", ModuleIdentifier));
        }

        private static AndroidJavaClass sManagerClass = null;
    }
    #endif
}
