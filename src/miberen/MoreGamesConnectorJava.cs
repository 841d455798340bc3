namespace miberen
{
    #if UNITY_ANDROID
    using System;
    using UnityEngine;
    using galrerel;

	internal class MoreGamesConnectorJava : MoreGamesConnector
	{
        public MoreGamesConnectorJava(String moduleIdentifier, String moduleType, String moduleClass) : base(moduleIdentifier, moduleType, moduleClass)
		{}
    
        public override bool Init()
        {
            if(sManagerClass == null)
            {
                sManagerClass = new AndroidJavaClass("com.hg.android.cocos2dx.galrerel.MoreGames");
                sManagerClass.CallStatic("configure", NativeProxy.Create(MoreGamesManager.Instance));
            }
            
            return sManagerClass.CallStatic<bool>("init", ModuleIdentifier, ModuleClass, convertDictionary(MoreGamesManager.Instance.GetBackendData(ModuleIdentifier)));
        }
        
        public override void Dispose()
        {
            sManagerClass.CallStatic("dispose", ModuleIdentifier);
        }
        
        public override void DisplayMoreGames()
        {
            sManagerClass.CallStatic("displayMoreGames", ModuleIdentifier);
        }
        
        private static AndroidJavaClass sManagerClass = null;
    }
    #endif
}
