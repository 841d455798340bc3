namespace miberen
{
    #if UNITY_ANDROID
    using System;
    using UnityEngine;
    using galrerel;

	internal class SocialGamingConnectorJava : SocialGamingConnector
	{
		public SocialGamingConnectorJava(String moduleIdentifier, String moduleType, String moduleClass) : base(moduleIdentifier, moduleType, moduleClass)
		{}

		public override bool Init()
		{
			if(mManagerClass == null)
			{
				mManagerClass = new AndroidJavaClass("com.hg.android.cocos2dx.galrerel.SocialGamingManager");
				mManagerClass.CallStatic("configure", NativeProxy.Create(galrerel.SocialGamingManager.Instance));
			}

			return mManagerClass.CallStatic<bool>("init", ModuleIdentifier, ModuleClass, convertDictionary(galrerel.SocialGamingManager.Instance.GetBackendData(ModuleIdentifier)));
		}

		public override void Dispose()
		{
			mManagerClass.CallStatic("dispose", ModuleIdentifier);
		}

		public override void Login()
		{
			mManagerClass.CallStatic("login", ModuleIdentifier);
		}

		public override void UnlockAchievement(string achievementIdentifier)
		{
			mManagerClass.CallStatic("unlockAchievement", ModuleIdentifier, achievementIdentifier);
		}

		private AndroidJavaClass mManagerClass = null;
	}
	#endif
}
