namespace miberen
{
    #if UNITY_ANDROID
    using System;
    using UnityEngine;
    using galrerel;

    /// <summary>
    /// An offerwall module served by the Java VirtualCurrencyManager; the handle is shared, so
    /// configure is sent once.
    /// </summary>
    internal class VirtualCurrencyConnectorJava : VirtualCurrencyConnector
    {
        public VirtualCurrencyConnectorJava(String moduleIdentifier, String moduleType, String moduleClass) : base(moduleIdentifier, moduleType, moduleClass)
        {}

        public override bool Init()
        {
            if(sManagerClass == null)
            {
                sManagerClass = new AndroidJavaClass("com.hg.android.cocos2dx.galrerel.VirtualCurrencyManager");
                sManagerClass.CallStatic("configure", NativeProxy.Create(VirtualCurrencyManager.Instance));
            }

            return sManagerClass.CallStatic<bool>("init", ModuleIdentifier, ModuleClass, convertDictionary(VirtualCurrencyManager.Instance.GetBackendData(ModuleIdentifier)));
        }

        public override void Dispose()
        {
            sManagerClass.CallStatic("dispose", ModuleIdentifier);
        }

        public override void RequestOffers()
        {
            sManagerClass.CallStatic("requestOffers", ModuleIdentifier);
        }

        private static AndroidJavaClass sManagerClass = null;
    }
    #endif
}
