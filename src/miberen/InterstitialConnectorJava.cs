namespace miberen
{
    #if UNITY_ANDROID
    using System;
    using UnityEngine;
    using galrerel;

	internal class InterstitialConnectorJava : InterstitialConnector
	{
		public InterstitialConnectorJava(String moduleIdentifier, String moduleType, String moduleClass) : base(moduleIdentifier, moduleType, moduleClass)
		{}
		
		public override bool Init()
		{
			if(mManagerClass == null)
			{
				mManagerClass = new AndroidJavaClass("com.hg.android.cocos2dx.galrerel.InterstitialManager");
                mManagerClass.CallStatic("configure", NativeProxy.Create(InterstitialManager.Instance));
			}
			
			return mManagerClass.CallStatic<bool>("init", ModuleIdentifier, ModuleClass, convertDictionary(InterstitialManager.Instance.GetBackendData(ModuleIdentifier)));
		}
		
		public override void Dispose()
		{
			mManagerClass.CallStatic("dispose", ModuleIdentifier);
		}

   		public override void RequestInterstitial()
    	{
        	mManagerClass.CallStatic("requestInterstitial", ModuleIdentifier);
    	}
    	
    	public override bool IsInterstitialReady()
    	{
        	return mManagerClass.CallStatic<bool>("isInterstitialReady", ModuleIdentifier);
    	}
    	
    	public override void ShowInterstitial()
    	{
			mManagerClass.CallStatic("showInterstitial", ModuleIdentifier);
    	}
		
		private AndroidJavaClass mManagerClass = null;
	}
	#endif
}
