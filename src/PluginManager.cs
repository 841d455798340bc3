/*
 * Sets up the game's third-party services at startup (localization font, virtual currency
 * offerwalls, cross-promotion, billing, local notifications) and serves as the single delegate
 * that receives their callbacks. Awake picks a font from the loaded locale, then Start keeps the
 * object alive across scenes and runs Init; ads are set up separately through InitializeAds, and
 * social login waits until the more-games play button fires. Each service follows the same order:
 * create named modules, set backend data per platform, add this object as delegate, then Init.
 * Callbacks grant coins, hearts or ad removal through GameController, save right away and update
 * HUD or panel spinners.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

using galrerel;
using miberen;

/// <summary>
/// Plugin manager.
/// </summary>
public class PluginManager : MonoBehaviour, 
	AdManager.Delegate, 
	BillingManager.Delegate, 
	InterstitialManager.Delegate, 
	MoreGamesManager.Delegate,
	VirtualCurrencyManager.Delegate
{
	
	//--------------------------------------------------------------------------//
	//																			//
	//			NESTED CLASSES AND VARIABLES									//
	//																			//

	#region NESTED CLASSES AND VARIABLES

	 /////////////////////////////////////////////////////////////////////////////
	// public variables
	/////////////////////////////////////////////////////////////////////////////
	
	public int interstitialVideoReward { get; private set; }
	
	/////////////////////////////////////////////////////////////////////////////
	// private variables
	/////////////////////////////////////////////////////////////////////////////

	private bool debug = false;
	/// <summary>
	/// Guards InitializeAds so it runs once; it is set even when ads were skipped because the
	/// player had removed them.
	/// </summary>
	private bool adsInitialized = false;

	/// <summary>
	/// Order matters: Billing registers the last entry as a managed item and every earlier one as a
	/// consumable, so a new consumable must go before the final entry. OnPurchaseSuccess also
	/// switches on these same strings.
	/// </summary>
	private List<string> iapList = new List<string>()
	{
		"com.hg.sdl.hearts1",
		"com.hg.sdl.hearts2",
		"com.hg.sdl.hearts3",
		"com.hg.sdl.coins1",
		"com.hg.sdl.coins2",
		"com.hg.sdl.coins3",
		"com.hg.sdl.removeads"

	};

	/// <summary>
	/// Empty until OnReceivedProductInformation replaces it with the billing module's available
	/// items, so callers reading it earlier get no entries.
	/// </summary>
	private Dictionary<string, BillingManager.PurchaseItem> iapItems = new Dictionary<string, BillingManager.PurchaseItem>();
	
	#endregion
	
	//--------------------------------------------------------------------------//
	//																			//
	//			UDK METHODS AND VARIABLES										//
	//																			//

	#region UDK METHODS AND VARIABLES

	/**
	 * Implement a variable for each class you want to intercept.
	 */
	private static Dictionary<string, int> iv;
	
	#endregion

	//--------------------------------------------------------------------------//
	//																			//
	//				MONOBEHAVIOUR METHODS										//
	//																			//

	#region MONOBEHAVIOUR METHODS

	/// <summary>
	/// Awake this instance.
	/// </summary>
	void Awake()
	{
		// The localization table must be loaded before currentLocale is read below and before
		// Notification calls Language.Get.
		Language.Load("Localization", null);

		// Picks a font by language code: "tr" gets Default, "th" gets Garuda, and any other code,
		// such as "en", falls to Slackey.
		if (Language.currentLocale.LanguageCode == "tr")
		{
			FontSwitcher.SetFont(FontSwitcher.Fonts.Default);
		}
		else if (Language.currentLocale.LanguageCode == "th")
		{
			FontSwitcher.SetFont(FontSwitcher.Fonts.Garuda);
		}
		else
		{
			FontSwitcher.SetFont(FontSwitcher.Fonts.Slackey);
		}
	}

	/// <summary>
	/// Start this instance.
	/// </summary>
	void Start()
	{
		// Keeps this object across scene loads, so the service modules keep a live delegate after
		// the scene changes.
		DontDestroyOnLoad(gameObject);
		
		// Runs in Start rather than Awake, so the font and language are already set when the
		// notification texts are fetched.
		Init();

	}

	#endregion
	
	//--------------------------------------------------------------------------//
	//																			//
	//				PUBLIC METHODS												//
	//																			//

	#region PUBLIC METHODS

	/// <summary>
	/// Init this instance.
	/// </summary>
	public void Init()
	{
		// Virtual currency goes first and reads offerwall weights from GameController's save data
		// when that instance exists. Ads are not set up here; InitializeAds does that, and social
		// login waits for OnPlayButtonClicked.
		InitVirtualCurrency();
		MoreGames();
		Billing();
		
		Notification();
	}	
	
	/// <summary>
	/// Initializes the ads.
	/// </summary>
	public void InitializeAds()
	{
		// A second call returns at once. If ads were away at the first call, later calls still do
		// nothing even when that state changes.
		if(adsInitialized){ return; }

		// Banner and interstitial modules are only created when the player has not removed ads.
		if(!GameController.Instance.GetAdsAway())
		{
			InitAd();
			InitInterstitial();
		}

		adsInitialized = true;
	}

	/// <summary>
	/// Notification this instance.
	/// </summary>
	private void Notification()
	{
		// Runs on each Init, and the clear comes before the two schedule calls below.
		SystemNotification.RequestNotificationPermission();
		// The last argument of each Schedule call is a time in seconds: 7 * 24 * 60 * 60 = 604800
		// (one week) for the weekly message and 24 * 60 * 60 = 86400 (one day) for the daily one.
		SystemNotification.Clear();

		//Weekly notification
		SystemNotification.Schedule(
			Language.Get("T_NOTIFICATION_WEEKLY_TITLE"),
			Language.Get("T_NOTIFICATION_WEEKLY_MESSAGE"),
			"sfx_notification",
			"notification_icon_sdl",
			true,
			7 * 24 * 60 * 60);

		//Daily notification
		SystemNotification.Schedule(
			Language.Get("T_NOTIFICATION_DAILY_TITLE"),
			Language.Get("T_NOTIFICATION_DAILY_MESSAGE"),
			"sfx_notification",
			"notification_icon_sdl",
			true,
			24 * 60 * 60);
	}

	/// <summary>
	/// Inits the analytics.
	/// </summary>
	public void InitAnalytics()
	{
		//Tracking Code for Google Analytics
		AnalyticsManager.Instance.CreateModule("MyAnalytics", "google");
		// Same order as the other services: the module is created, its backend data is set, then
		// the manager is initialized.
		AnalyticsManager.Instance.SetBackendData("MyAnalytics", "google.application.identifier", "YOUR_GOOGLE_ANALYTICS_TRACKING_ID");
		AnalyticsManager.Instance.Init();
	}

	#endregion
	
	//--------------------------------------------------------------------------//
	//																			//
	//				PRIVATE METHODS												//
	//																			//
	
	#region PRIVATE METHODS

	/// <summary>
	/// More games.
	/// </summary>
	private void MoreGames()
	{
		// The delegate is added before Init, so the first OnPlayButtonClicked reaches this object.
		// Display comes last, after the module exists and is initialized.
		MoreGamesManager.Instance.CreateModule("MyMoreGames", "moregames");
		MoreGamesManager.Instance.AddDelegate(this);
		MoreGamesManager.Instance.Init();
		MoreGamesManager.Instance.DisplayMoreGames("MyMoreGames");
	}

	/// <summary>
	/// Inits the ad.
	/// </summary>
	private void InitAd()
	{
		// Data passed with a platform argument is set for that platform only; the last four keys
		// are passed with no platform argument.
		AdManager.Instance.CreateModule("MyAds01", "admob");
		
		AdManager.Instance.SetBackendData("MyAds01", "admob.banner.id", "YOUR_ANDROID_BANNER_AD_UNIT_ID", (int)Platform.Android);
		AdManager.Instance.SetBackendData("MyAds01", "admob.leaderboard.id", "YOUR_ANDROID_BANNER_AD_UNIT_ID", (int)Platform.Android);
		AdManager.Instance.SetBackendData("MyAds01", "admob.banner.id", "YOUR_IOS_BANNER_AD_UNIT_ID", (int)Platform.IOS);
		AdManager.Instance.SetBackendData("MyAds01", "admob.leaderboard.id", "YOUR_IOS_BANNER_AD_UNIT_ID", (int)Platform.IOS);
		AdManager.Instance.SetBackendData("MyAds01", "admob.use.dfp", "true");
		AdManager.Instance.SetBackendData("MyAds01", "admob.border.enabled", "true");
		AdManager.Instance.SetBackendData("MyAds01", "admob.border.colorARGB", "0xFF000000");
		AdManager.Instance.SetBackendData("MyAds01", "admob.debug.logs", "false");
		
		// Added before Init so that the early ad callbacks (OnAdReceived, OnAdFailed) reach this
		// object.
		AdManager.Instance.AddDelegate(this);
		AdManager.Instance.Init();
		
		// Requests and shows a banner only when none is visible yet, so an ad that is already
		// showing is not requested twice.
		if(!AdManager.Instance.GetAdVisibility())
		{
			AdManager.Instance.RequestAd();
			AdManager.Instance.SetAdVisibility(true);
		}
		
		// Stores the banner height right away; OnAdReceived and OnAdFailed store it again later,
		// when a loaded or failed ad may have changed the size.
		SetAdHeight();
	}

	/// <summary>
	/// Inits the interstitial.
	/// </summary>
	private void InitInterstitial()
	{
		//Admob Interstitial
		InterstitialManager.Instance.CreateModule("AdmobInterstitial", "admob");
		
		// The same key is set twice, once per platform, each with its own id.
		InterstitialManager.Instance.SetBackendData("AdmobInterstitial", "admob.application.identifier", "YOUR_ADMOB_ANDROID_INTERSTITIAL_ID", (int)Platform.Android);
		InterstitialManager.Instance.SetBackendData("AdmobInterstitial", "admob.application.identifier", "YOUR_ADMOB_IOS_INTERSTITIAL_ID", (int)Platform.IOS);
		
		//Chartboost Interstitial
		InterstitialManager.Instance.CreateModule("ChartBoostInterstitial", "chartboost");
		// This module needs both an identifier and a signature on each platform, so four values
		// are set.
		InterstitialManager.Instance.SetBackendData("ChartBoostInterstitial", "chartboost.application.identifier", "YOUR_CHARTBOOST_ANDROID_APP_ID", (int)Platform.Android);
		InterstitialManager.Instance.SetBackendData("ChartBoostInterstitial", "chartboost.application.signature", "YOUR_CHARTBOOST_ANDROID_APP_SIGNATURE", (int)Platform.Android);
		InterstitialManager.Instance.SetBackendData("ChartBoostInterstitial", "chartboost.application.identifier", "YOUR_CHARTBOOST_IOS_APP_ID", (int)Platform.IOS);
		InterstitialManager.Instance.SetBackendData("ChartBoostInterstitial", "chartboost.application.signature", "YOUR_CHARTBOOST_IOS_APP_SIGNATURE", (int)Platform.IOS);
		
		//AdColony Interstitial
		InterstitialManager.Instance.CreateModule("AdColonyInterstitial", "adcolony", (int)Platform.Android);
		
		// The module above was created only for Android, so all of its data is passed for Android
		// only.
		InterstitialManager.Instance.SetBackendData("AdColonyInterstitial", "adcolony.application.identifier", "YOUR_ADCOLONY_APP_ID",  (int)Platform.Android );
		InterstitialManager.Instance.SetBackendData("AdColonyInterstitial", "adcolony.zone.identifier", "YOUR_ADCOLONY_ZONE_ID", (int)Platform.Android );
		InterstitialManager.Instance.SetBackendData("AdColonyInterstitial", "adcolony.client.options", "version:1.0,store:google", (int)Platform.Android);
		
		//SuperSonic Interstitial
		InterstitialManager.Instance.CreateModule("SuperSonicInterstitial", "supersonic");
		// The application name is passed with no platform argument, unlike the two identifiers.
		InterstitialManager.Instance.SetBackendData("SuperSonicInterstitial", "supersonic.application.identifier", "YOUR_SUPERSONIC_ANDROID_APP_ID", (int)Platform.Android);
		InterstitialManager.Instance.SetBackendData("SuperSonicInterstitial", "supersonic.application.identifier", "YOUR_SUPERSONIC_IOS_APP_ID", (int)Platform.IOS);
		InterstitialManager.Instance.SetBackendData("SuperSonicInterstitial", "supersonic.application.name", "stagedivelegends");
		
		//Meta Interstitial
		InterstitialManager.Instance.CreateModule("DefaultInterstitial", "metaconfig");
		// The metaconfig module lists its backends by index with a weight each. Only
		// AdmobInterstitial is listed here, at weight "1", so the other interstitial modules are
		// configured but are not backends of this module.
		InterstitialManager.Instance.SetBackendData("DefaultInterstitial", "backend.0", "AdmobInterstitial");
		InterstitialManager.Instance.SetBackendData("DefaultInterstitial", "AdmobInterstitial.weight", "1"); 
		
		// Delegate before Init, same as the other managers, so interstitial callbacks reach this
		// object.
		InterstitialManager.Instance.AddDelegate(this);
		InterstitialManager.Instance.Init();
	}

	/// <summary>
	/// Inits the virtual currency.
	/// </summary>
	private void InitVirtualCurrency()
	{
		//Sponsorpay
		VirtualCurrencyManager.Instance.CreateModule("Sponsorpay", "sponsorpay");
		
		// Identifier and security token are set separately for Android and iOS.
		VirtualCurrencyManager.Instance.SetBackendData("Sponsorpay", "sponsorpay.application.identifier", "YOUR_SPONSORPAY_ANDROID_APP_ID", (int)Platform.Android ); //Android
		VirtualCurrencyManager.Instance.SetBackendData("Sponsorpay", "sponsorpay.security.token", "YOUR_SPONSORPAY_ANDROID_SECURITY_TOKEN", (int)Platform.Android );
		VirtualCurrencyManager.Instance.SetBackendData("Sponsorpay", "sponsorpay.application.identifier", "YOUR_SPONSORPAY_IOS_APP_ID", (int)Platform.IOS ); //iOS
		VirtualCurrencyManager.Instance.SetBackendData("Sponsorpay", "sponsorpay.security.token", "YOUR_SPONSORPAY_IOS_SECURITY_TOKEN", (int)Platform.IOS );
		// Test mode is passed as the string "true" with no platform argument.
		VirtualCurrencyManager.Instance.SetBackendData("Sponsorpay", "sponsorpay.debug.testmode", "true");
		
		//SuperSonic
		VirtualCurrencyManager.Instance.CreateModule("SuperSonic", "supersonic");
		
		VirtualCurrencyManager.Instance.SetBackendData("SuperSonic", "supersonic.application.identifier", "YOUR_SUPERSONIC_ANDROID_APP_ID", (int)Platform.Android); //Android
		VirtualCurrencyManager.Instance.SetBackendData("SuperSonic", "supersonic.application.identifier", "YOUR_SUPERSONIC_IOS_APP_ID", (int)Platform.IOS); //iOS
		VirtualCurrencyManager.Instance.SetBackendData("SuperSonic", "supersonic.application.name", "stagedivelegends");
		
		VirtualCurrencyManager.Instance.SetBackendData("SuperSonic", "supersonic.debug.testmode", "true");		
		
		// Default weights, used when GameController.Instance is null at this point; both backends
		// then get "1".
		string sponsorpayWeightStr = "1";
		string supersonicWeightStr = "1";

		if (GameController.Instance != null) 
		{ 
			// Weights come from saved offerwall data and are turned into strings because
			// SetBackendData takes string values. With saved weights 3 and 1, the metaconfig below
			// gets "3" and "1".
			sponsorpayWeightStr = GameController.Instance.GetSaveDataContainer().offerwallInformationData.sponsorpay_weigth.ToString();
			supersonicWeightStr = GameController.Instance.GetSaveDataContainer().offerwallInformationData.supersonic_weight.ToString();
		}

		//Meta
		VirtualCurrencyManager.Instance.CreateModule("DefaultVirtualCurrency", "metaconfig");
		
		// backend.0 and backend.1 name the two modules created above; each weight key is the
		// module name plus ".weight", so the names must match the CreateModule identifiers
		// exactly.
		VirtualCurrencyManager.Instance.SetBackendData("DefaultVirtualCurrency", "backend.0", "Sponsorpay");
		VirtualCurrencyManager.Instance.SetBackendData("DefaultVirtualCurrency", "backend.1", "SuperSonic");
		VirtualCurrencyManager.Instance.SetBackendData("DefaultVirtualCurrency", "Sponsorpay.weight", sponsorpayWeightStr);
		VirtualCurrencyManager.Instance.SetBackendData("DefaultVirtualCurrency", "SuperSonic.weight", supersonicWeightStr);
		VirtualCurrencyManager.Instance.AddDelegate(this);
		VirtualCurrencyManager.Instance.Init();
	}

	/// <summary>
	/// Billing this instance.
	/// </summary>
	private void Billing()
	{
		// The same module identifier is created twice: the second call is for iOS only, so all
		// later calls that use "MyBillingModule" work on both platforms.
		BillingManager.Instance.CreateModule("MyBillingModule", "googleplay");
		BillingManager.Instance.CreateModule("MyBillingModule", "appstore", (int)galrerel.Platform.IOS);

		BillingManager.Instance.SetBackendData("MyBillingModule", "billingmanager.debug.logs", "true");
		BillingManager.Instance.SetBackendData("MyBillingModule", "googleplay.developer.key", "YOUR_GOOGLE_PLAY_LICENSE_PUBLIC_KEY");

		// With the 7 entries in iapList, i = 0..5 sets consumable.item.0 to consumable.item.5, and
		// i = 6 (the last) sets managed.item.0 to "com.hg.sdl.removeads". The managed key index is
		// always 0, so only one managed item can be registered this way.
		for(int i = 0; i < iapList.Count; i++)
		{
			if (i == iapList.Count - 1)
			{
				BillingManager.Instance.SetBackendData("MyBillingModule", "billingmanager.managed.item." + 0, iapList[i]);
			}
			else
			{
				BillingManager.Instance.SetBackendData("MyBillingModule", "billingmanager.consumable.item." + i, iapList[i]);
			}
		}

		// Delegate before Init, so the availability callback triggered below reaches this object.
		BillingManager.Instance.AddDelegate(this);
		BillingManager.Instance.Init();

		// Starts a chain: OnInAppPurchaseAvailable asks for item information, and
		// OnReceivedProductInformation then fills iapItems.
		BillingManager.Instance.RequestInAppPurchaseAvailable("MyBillingModule");
	}

	/// <summary>
	/// Googles the play services.
	/// </summary>
	private void GooglePlayServices()
	{
		// Called from OnPlayButtonClicked, so the module setup and login below run again on each
		// call. The same identifier is created twice; the second call is for iOS only.
		SocialGamingManager.Instance.CreateModule("GooglePlay", "googleplay");
		SocialGamingManager.Instance.CreateModule("GooglePlay", "gamecenter", (int)Platform.IOS);

		SocialGamingManager.Instance.SetBackendData("GooglePlay", "googleplay.popup.gravity.vertical", "bottom");
		
		// Achievements			
		SocialGamingManager.Instance.SetBackendData("GooglePlay", "googleplay.map.achievement.niceballoon", "YOUR_ACHIEVEMENT_ID_NICEBALLOON");
		// Each key maps a name used inside the game to a platform achievement id; the text after
		// "achievement." is that in-game name.
		SocialGamingManager.Instance.SetBackendData("GooglePlay", "googleplay.map.achievement.globetrotter", "YOUR_ACHIEVEMENT_ID_GLOBETROTTER");
		SocialGamingManager.Instance.SetBackendData("GooglePlay", "googleplay.map.achievement.ontheroad", "YOUR_ACHIEVEMENT_ID_ONTHEROAD");
		SocialGamingManager.Instance.SetBackendData("GooglePlay", "googleplay.map.achievement.masterofdisguise", "YOUR_ACHIEVEMENT_ID_MASTEROFDISGUISE");
		SocialGamingManager.Instance.SetBackendData("GooglePlay", "googleplay.map.achievement.rockstar", "YOUR_ACHIEVEMENT_ID_ROCKSTAR");
		SocialGamingManager.Instance.SetBackendData("GooglePlay", "googleplay.map.achievement.fashionvictim", "YOUR_ACHIEVEMENT_ID_FASHIONVICTIM");
		SocialGamingManager.Instance.SetBackendData("GooglePlay", "googleplay.map.achievement.carnival", "YOUR_ACHIEVEMENT_ID_CARNIVAL");
		SocialGamingManager.Instance.SetBackendData("GooglePlay", "googleplay.map.achievement.marathonman", "YOUR_ACHIEVEMENT_ID_MARATHONMAN");
		SocialGamingManager.Instance.SetBackendData("GooglePlay", "googleplay.map.achievement.hitthekeys", "YOUR_ACHIEVEMENT_ID_HITTHEKEYS");
		SocialGamingManager.Instance.SetBackendData("GooglePlay", "googleplay.map.achievement.headbanger", "YOUR_ACHIEVEMENT_ID_HEADBANGER");
		SocialGamingManager.Instance.SetBackendData("GooglePlay", "googleplay.map.achievement.slideguitar", "YOUR_ACHIEVEMENT_ID_SLIDEGUITAR");
		SocialGamingManager.Instance.SetBackendData("GooglePlay", "googleplay.map.achievement.dontstopmenow", "YOUR_ACHIEVEMENT_ID_DONTSTOPMENOW");
		SocialGamingManager.Instance.SetBackendData("GooglePlay", "googleplay.map.achievement.rocktheboat", "YOUR_ACHIEVEMENT_ID_ROCKTHEBOAT");
		SocialGamingManager.Instance.SetBackendData("GooglePlay", "googleplay.map.achievement.globalsuperstar", "YOUR_ACHIEVEMENT_ID_GLOBALSUPERSTAR");
		SocialGamingManager.Instance.SetBackendData("GooglePlay", "googleplay.map.achievement.perfectlyequipped", "YOUR_ACHIEVEMENT_ID_PERFECTLYEQUIPPED");
		SocialGamingManager.Instance.SetBackendData("GooglePlay", "googleplay.map.achievement.recordmillionaire", "YOUR_ACHIEVEMENT_ID_RECORDMILLIONAIRE");
		SocialGamingManager.Instance.SetBackendData("GooglePlay", "googleplay.map.achievement.timeforachange", "YOUR_ACHIEVEMENT_ID_TIMEFORACHANGE");
		SocialGamingManager.Instance.SetBackendData("GooglePlay", "googleplay.map.achievement.heartbreaker", "YOUR_ACHIEVEMENT_ID_HEARTBREAKER");
		SocialGamingManager.Instance.SetBackendData("GooglePlay", "googleplay.map.achievement.missionpossible", "YOUR_ACHIEVEMENT_ID_MISSIONPOSSIBLE");
		SocialGamingManager.Instance.SetBackendData("GooglePlay", "googleplay.map.achievement.iknowwhatsup", "YOUR_ACHIEVEMENT_ID_IKNOWWHATSUP");
		SocialGamingManager.Instance.SetBackendData("GooglePlay", "googleplay.map.achievement.hairyrocker", "YOUR_ACHIEVEMENT_ID_HAIRYROCKER");
		SocialGamingManager.Instance.SetBackendData("GooglePlay", "googleplay.map.achievement.turboboost", "YOUR_ACHIEVEMENT_ID_TURBOBOOST");
		SocialGamingManager.Instance.SetBackendData("GooglePlay", "googleplay.map.achievement.kingofthewaves", "YOUR_ACHIEVEMENT_ID_KINGOFTHEWAVES");
		SocialGamingManager.Instance.SetBackendData("GooglePlay", "googleplay.map.achievement.stagedivelegends", "YOUR_ACHIEVEMENT_ID_STAGEDIVELEGENDS");
		
		// Leaderboards
		SocialGamingManager.Instance.SetBackendData("GooglePlay", "googleplay.map.leaderboard.distance_europe", "YOUR_LEADERBOARD_ID_DISTANCE_EUROPE");  
		// Leaderboards use the same mapping scheme under the "leaderboard." prefix.
		SocialGamingManager.Instance.SetBackendData("GooglePlay", "googleplay.map.leaderboard.distance_north_america", "YOUR_LEADERBOARD_ID_DISTANCE_NORTH_AMERICA");  
		SocialGamingManager.Instance.SetBackendData("GooglePlay", "googleplay.map.leaderboard.stars", "YOUR_LEADERBOARD_ID_STARS");  
		
		// Social callbacks go to AchievementController.instance rather than to this object, so
		// that instance must exist before this runs.
		SocialGamingManager.Instance.AddDelegate(AchievementController.instance);
		SocialGamingManager.Instance.Init();
		
		// Login comes after Init, so the module is configured when login starts.
		GooglePlayServicesAuthenticate();
	}

	/// <summary>
	/// Googles the play services authenticate.
	/// </summary>
	public void GooglePlayServicesAuthenticate()
	{
		// Public so the login can be started again from outside without repeating the module
		// setup.
		SocialGamingManager.Instance.Login("GooglePlay");
	}

	/// <summary>
	/// Gets the items.
	/// </summary>
	/// <returns>The items.</returns>
	public Dictionary<string, BillingManager.PurchaseItem> GetIAPItems()
	{
		// Returns the field itself, not a copy. OnReceivedProductInformation later swaps in a new
		// dictionary, so callers should fetch it again after that callback.
		return iapItems;
	}

	/// <summary>
	/// Gets the IAP item.
	/// </summary>
	/// <returns>The IAP item.</returns>
	public List<string> GetIAPNameList()
	{
		// Returns the same list instance that Billing used for registration and that
		// OnPurchaseSuccess matches on.
		return iapList;
	}
	
	#endregion

	//--------------------------------------------------------------------------//
	//																			//
	//				DELEGATE METHODS											//
	//																			//

	#region DELEGATE METHODS

	/**
	 * Callback for MoreGames.
	 * @param moduleIdentifier
	 */
	public void OnPlayButtonClicked(string moduleIdentifier)
	{
		// debug is false and never changed here, so none of the logging in these callbacks runs.
		if (debug)
		{
			Debug.Log("PluginManager.OnPlayButtonClicked: " + moduleIdentifier);
		}

		// Compares the loaded scene index with the MoreGames scene's enum value; only in that
		// scene is the Intro panel opened.
		if (Application.loadedLevel == (int)GameController.Scenes.MoreGames) 
		{
			PanelsController.Instance.OpenPanel(PanelsController.Instance.Intro, true, 0);
		}

		// Social services are first set up here, after the play button, not during Init.
		GooglePlayServices();
	}

	/**
	 * Callback for BillingManager.
	 * @param moduleIdentifier
	 */
	public void OnInAppPurchaseAvailable(string moduleIdentifier, bool inAppPurchaseAvailable)
	{
		if (debug)
		{
			Debug.Log("OnInAppPurchaseAvailable(" + moduleIdentifier + ", " + inAppPurchaseAvailable + ")");
		}

		// Asks for item details whatever the availability flag says; the reply arrives in
		// OnReceivedProductInformation.
		BillingManager.Instance.RequestItemInformation(moduleIdentifier);
	}
	
	/**
	 * Callback for BillingManager.
	 * @param identifier
	 * @param info
	 */
	public void OnPurchaseSuccess(string moduleIdentifier, BillingManager.PurchaseInfo info)
	{
		if (debug)
		{
			Debug.Log("OnPurchaseSuccess(" + moduleIdentifier + ")");
			Debug.Log("ItemID: " + info.itemIdentifier);
			Debug.Log("Quantity: " + info.quantity);
		}

		// The sound plays before the item is checked, so it plays for any successful purchase,
		// even for an id not in the switch.
		AudioController.Instance.PlaySound(SoundClip.Kaching);

		// Grants by product id: hearts1/2/3 give 25/100/200 hearts, coins1/2/3 give
		// 10000/50000/100000 coins, and removeads turns ads off. An unknown id grants nothing but
		// still saves and shows the success message.
		switch (info.itemIdentifier) 
		{
		case "com.hg.sdl.hearts1":
			GameController.Instance.IncrementHearts(25);

			// MenuHUD may not exist in the current scene, so the label is only refreshed when it
			// is present.
			if (PanelsController.Instance.MenuHUD != null)
			{
				PanelsController.Instance.MenuHUD.UpdateHeartLabel(true);
			}
			break;
		case "com.hg.sdl.hearts2":
			GameController.Instance.IncrementHearts(100);

			if (PanelsController.Instance.MenuHUD != null)
			{
				PanelsController.Instance.MenuHUD.UpdateHeartLabel(true);
			}
			break;
		case "com.hg.sdl.hearts3":
			GameController.Instance.IncrementHearts(200);

			if (PanelsController.Instance.MenuHUD != null)
			{
				PanelsController.Instance.MenuHUD.UpdateHeartLabel(true);
			}
			break;
		case "com.hg.sdl.coins1":
			GameController.Instance.IncrementPlayerCoins(10000);

			if (PanelsController.Instance.MenuHUD != null)
			{
				PanelsController.Instance.MenuHUD.UpdateCoinLabel();
			}
			break;
		case "com.hg.sdl.coins2":
			GameController.Instance.IncrementPlayerCoins(50000);

			if (PanelsController.Instance.MenuHUD != null)
			{
				PanelsController.Instance.MenuHUD.UpdateCoinLabel();
			}
			break;
		case "com.hg.sdl.coins3":
			GameController.Instance.IncrementPlayerCoins(100000);

			if (PanelsController.Instance.MenuHUD != null)
			{
				PanelsController.Instance.MenuHUD.UpdateCoinLabel();
			}
			break;
		case "com.hg.sdl.removeads":
			// The static OnAdsDisable is called first, then the ads-away state that InitializeAds
			// checks is stored.
			GameController.OnAdsDisable();
			
			GameController.Instance.SetAdsAway(true);
			break;
		}

		// Saves right after the grant, so the bought items are written to the save.
		GameController.Instance.WriteSaveGame(true);

		GameNotification.instance.Show(Language.Get("T_IAP_SUCCESS"));

		// The spinner is cleared on the Offers panel when it is active in the hierarchy, otherwise
		// on the InApp panel.
		if (PanelsController.Instance.Offers != null && PanelsController.Instance.Offers.gameObject.activeInHierarchy)
		{
			Panel_Offers offers = PanelsController.Instance.Offers;
			offers.RemoveSpinner(info.itemIdentifier);
		}
		else
		{
			// An explicit cast: it throws InvalidCastException if InApp is not a Panel_InApp.
			Panel_InApp inApp = (Panel_InApp)PanelsController.Instance.InApp;
			inApp.RemoveSpinner(info.itemIdentifier);
		}
	}
	
	/**
	 * Callback for BillingManager.
	 * @param identifier
	 * @param info
	 */
	public void OnPurchaseFailure(string moduleIdentifier, BillingManager.PurchaseInfo info)
	{
		if (debug)
		{
			Debug.Log("OnPurchaseFailure(" + moduleIdentifier + ")");
			Debug.Log("ItemID: " + info.itemIdentifier);
			Debug.Log("Quantity: " + info.quantity);
			Debug.Log("Error: " + info.errorCode);
		}

		// A failure grants and saves nothing; only the spinner for that item is cleared, on the
		// same panel choice as in a success.
		if (PanelsController.Instance.Offers != null && PanelsController.Instance.Offers.gameObject.activeInHierarchy)
		{
			Panel_Offers offers = PanelsController.Instance.Offers;
			offers.RemoveSpinner(info.itemIdentifier);
		}
		else
		{
			Panel_InApp inApp = (Panel_InApp)PanelsController.Instance.InApp;
			inApp.RemoveSpinner(info.itemIdentifier);
		}
	}
	
	/**
	 * Callback for BillingManager.
	 * @param identifier
	 * @param info
	 */
	public void OnPurchaseRestored(string moduleIdentifier, BillingManager.PurchaseInfo info)
	{
		// Restores only log here; nothing is granted or saved, and no spinner is cleared.
		if (debug)
		{
			Debug.Log("OnPurchaseRestored(" + moduleIdentifier + ")");
			Debug.Log("ItemID: " + info.itemIdentifier);
			Debug.Log("Quantity: " + info.quantity);
		}
	}
	
	/**
	 * Callback for BillingManager.
	 * @param moduleIdentifier
	 */
	public void OnReceivedProductInformation(string moduleIdentifier)
	{
		// Replaces the whole dictionary with the module's current items instead of merging into
		// the old one.
		iapItems = BillingManager.Instance.GetAvailableItems(moduleIdentifier);
		
		if (debug)
		{
			Debug.Log("OnReceivedProductInformation(" + moduleIdentifier + ")");
			
			foreach(BillingManager.PurchaseItem item in iapItems.Values)
			{
				Debug.Log("Item: " + item.getItemIdentifier());
				Debug.Log("Name: " + item.getItemName());
				Debug.Log("Price: " + item.getItemPrice());
				Debug.Log("Consumable: " + item.getIsConsumeable());
			}
		}
	}

	/// <summary>
	/// Always returns false.
	/// </summary>
	public static bool IsAmazon()
	{
		return false;
	}

	public void SetAdHeight()
	{
		// Only the vertical size (y) of the banner is passed on to GameController.
		GameController.Instance.SetAdHeight(AdManager.Instance.GetAdDimension().y);
	}
	
	public void OnAdReceived(string moduleIdentifier)
	{
		if (debug) { Debug.Log("OnAdReceived"); }

		// A received ad can change the banner size, so the stored height is refreshed.
		SetAdHeight();
	}

	public void OnAdFailed(string moduleIdentifier, AdManager.Error errorCode)
	{
		if (debug) { Debug.Log("OnAdFailed: " + errorCode); }

		// Also refreshed on failure, so GameController gets the dimension the ad manager reports
		// after a failed load.
		SetAdHeight();
	}

	public void OnPresentAd(string moduleIdentifier)
	{
		if (debug) { Debug.Log("OnPresentAd"); }
	}

	public void OnAdDismissed(string moduleIdentifier)
	{
		if (debug) { Debug.Log("OnAdDismissed"); }
	}

	public void OnLeaveApplication(string moduleIdentifier)
	{
		if (debug) { Debug.Log("OnLeaveApplication"); }
	}
	
	public void OnRemoveAdButtonPressed(string moduleIdentifier)
	{
		if (debug) { Debug.Log("OnRemoveAdButtonPressed"); }
		
		// The remove-ads purchase is only requested when the panels are not fading, so a press
		// during a panel change does nothing.
		if (!PanelsController.Instance.IsFading())
		{
			BillingManager.Instance.RequestPurchase("com.hg.sdl.removeads", "MyBillingModule");
		}
	}
	
	/// <summary>
	/// Interstitial.
	/// </summary>
	/// <param name="moduleIdentifier">Module identifier.</param>
	public void OnInterstitialReceived(string moduleIdentifier)
	{
		if (debug) { Debug.Log("OnInterstitialReceived"); }
	}

	/// <summary>
	/// Ons the rewarded interstitial received.
	/// </summary>
	/// <param name="moduleIdentifier">Module identifier.</param>
	public void OnRewardedInterstitialReceived(string moduleIdentifier, int reward)
	{
		if (debug) { Debug.Log("OnRewardedInterstitialReceived"); }

		// Only stores the announced reward for reading through interstitialVideoReward; no coins
		// are given until OnRewardedInterstitialFinished.
		interstitialVideoReward = reward;
	}

	/// <summary>
	/// Ons the rewarded interstitial finished.
	/// </summary>
	/// <param name="moduleIdentifier">Module identifier.</param>
	public void OnRewardedInterstitialFinished(string moduleIdentifier, int reward)
	{
		if (debug) { Debug.Log("OnRewardedInterstitialFinished"); }

		// Adds the reward passed with this callback, not the stored interstitialVideoReward, and
		// saves right away.
		GameController.Instance.IncrementPlayerCoins(reward);
		GameController.Instance.WriteSaveGame(true);
	}

	/// <summary>
	/// Ons the interstitial error.
	/// </summary>
	/// <param name="moduleIdentifier">Module identifier.</param>
	public void OnFailedToReceiveInterstitial(string moduleIdentifier, InterstitialManager.Error errorCode)
	{
		if (debug) { Debug.Log ("OnFailedToReceiveInterstitial"); }
	}

	/// <summary>
	/// Ons the interstitial showed.
	/// </summary>
	/// <param name="moduleIdentifier">Module identifier.</param>
	public void OnPresentInterstitial(string moduleIdentifier)
	{
		if (debug) { Debug.Log ("OnPresentInterstitial"); }
	}

	/// <summary>
	/// Ons the interstitial closed.
	/// </summary>
	/// <param name="moduleIdentifier">Module identifier.</param>
	public void OnInterstitialDismissed(string moduleIdentifier)
	{
		if (debug) { Debug.Log ("OnInterstitialDismissed"); }

		// Hands the dismissal on to GameController; this object keeps no interstitial state of its
		// own.
		GameController.Instance.InterstitialDismissed();
	}

	/// <summary>
	/// Callback when deltaCoins were updated.
	/// </summary>
	/// <param name="moduleIdentifier">Module identifier.</param>
	public void OnCurrencyUpdate(string moduleIdentifier, int deltaCoins)
	{
		if (debug) { Debug.Log ("OnInterstitialDismissed - " + moduleIdentifier + " - " + deltaCoins); }

		// The delta reported by the offerwall module goes straight into the player's coins and is
		// saved at once, like a purchase.
		GameController.Instance.IncrementPlayerCoins(deltaCoins);
		GameController.Instance.WriteSaveGame(true);
	}

	/// <summary>
	/// Ons the offerwall closed.
	/// </summary>
	/// <param name="moduleIdentifier">Module identifier.</param>
	public void OnOfferwallClosed(string moduleIdentifier)
	{
		// Only logs; closing the offerwall changes no game state here.
		if (debug) { Debug.Log ("OnOfferwallClosed"); }
	}
	
	#endregion
}
